namespace Elnetro.WorkTracker.Entities
{
    using System;

    public partial class Email
    {
        public int Id { get; set; }
        public string From { get; set; }
        public string To { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public System.DateTime Creation { get; set; }
        /// <summary>
        /// Null until the first delivery attempt; TryNumber and LastException follow the attempts.
        /// </summary>
        public Nullable<System.DateTime> LastTry { get; set; }
        public string LastException { get; set; }
        public int TryNumber { get; set; }
        public bool HtmlBody { get; set; }
        public string BBCMail { get; set; }
    }
}
