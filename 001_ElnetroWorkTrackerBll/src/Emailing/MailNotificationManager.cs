namespace Elnetro.WorkTracker.Bll.Emailing
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class MailNotificationManager : IMailNotification
    {
        public MailNotificationManager()
        {
        }

        /// <summary>
        /// Virtual so derived classes can supply delivery; this base does nothing.
        /// </summary>
        public virtual void SendEmail(List<Mail> emails)
        {
        }
    }
}
