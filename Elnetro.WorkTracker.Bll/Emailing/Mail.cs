/*
 * Holds one outgoing message's addresses, content and image paths, plus the attempt count and last
 * error the sender updates.
 */
namespace Elnetro.WorkTracker.Bll.Emailing
{
    using System;
    using System.Collections.Generic;

    [Serializable]
    public class Mail
    {
        public Mail()
        {
        }

        public string From { get; set; }

        public string FromUserName { get; set; }

        /// <summary>
        /// To and CC hold semicolon-separated addresses, split by SplitEMails.
        /// </summary>
        public string To { get; set; }

        public string CC { get; set; }

        public string Subject { get; set; }

        public string Body { get; set; }

        public bool IsBodyHtml { get; set; }

        public int TryNumber { get; set; }

        public string LastException { get; set; }

        private List<string> imagesFullPathList { get; set; }

        /// <summary>
        /// Starts null; ToMailMessage needs it set, even to an empty list.
        /// </summary>
        public List<string> ImagesFullPathList
        {
            get { return imagesFullPathList; }
            set { imagesFullPathList = value; }
        }
    }
}
