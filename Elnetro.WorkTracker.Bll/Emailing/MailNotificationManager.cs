namespace Elnetro.WorkTracker.Bll.Emailing
{
    using System;
    using System.Collections.Generic;
    using System.Net.Mail;

    [Serializable]
    public class MailNotificationManager : IMailNotification
    {
        public MailNotificationManager()
        {
        }

        /// <summary>
        /// Sends each mail over SMTP as the caller's config sets it (system.net/mailSettings). Each
        /// attempt counts in TryNumber; a failure is kept in LastException and the others are still
        /// sent. Virtual so derived classes can supply another delivery.
        /// </summary>
        public virtual void SendEmail(List<Mail> emails)
        {
            using (var client = new SmtpClient())
            {
                foreach (var email in emails)
                {
                    email.TryNumber++;
                    try
                    {
                        using (var message = EmailHelperBll.ToMailMessage(email))
                        {
                            client.Send(message);
                        }

                        email.LastException = null;
                    }
                    catch (Exception exception)
                    {
                        email.LastException = exception.Message;
                    }
                }
            }
        }
    }
}
