/*
 * Exception type for the business layer, carrying a message and optionally the exception that
 * caused it.
 */
using System;

namespace Elnetro.WorkTracker.Bll
{
    public class BLLException : Exception
    {
        public BLLException(string message, Exception innerException) : base(message, innerException)
        {
        }

        public BLLException(string message) : base(message)
        {
        }
    }
}
