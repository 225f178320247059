/*
 * Builds System.Net.Mail messages from Mail objects and handles the semicolon-separated address
 * strings they carry. ToMailMessage splits To and CC with SplitEMails and puts the body plus the
 * footer from CreateEmailFooterWithImage into one HTML alternate view. It then links each image
 * file by content id so cid references in that view resolve. GetEmailsAsString does the reverse
 * join for a list.
 */
namespace Elnetro.WorkTracker.Bll.Emailing
{
    #region Using

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Net.Mail;
    using System.Text;
    using Elnetro.WorkTracker.Common.Extensions;

    #endregion

    [Serializable]
    public static class EmailHelperBll
    {
        /// <summary>
        /// Default separator for SplitEMails; GetEmailsAsString joins with "; ", which SplitEMails
        /// reads back after trimming.
        /// </summary>
        public const char SeparatorCharacter = ';';

        public static string GetEmailsAsString(List<string> emailList)
        {
            // Distinct uses case-sensitive string equality, e.g. [a@x, b@x, a@x] gives "a@x; b@x".
            return string.Join("; ", emailList.Distinct());
        }

        public static string CreateEmailFooterWithImage()
        {
            StringBuilder emailForm = new StringBuilder();

            // The image tag refers to content id LogoElnetro, so a linked image whose file name
            // without extension is LogoElnetro must be passed for the logo to show.
            emailForm.Append(
                "<div><table><tr><td style='border:none;padding:0cm 0cm 0cm 0cm'></td><td valign=top style='border:none;padding:0cm 0cm 0cm 0cm'><p style='line-height:115%'><img width=118 height=61 id='0 Imagen' src=cid:LogoElnetro></p></td><td style='border:none;padding:0cm 0cm 0cm 0cm'><div style='margin-left:35.4pt; font-size:10.0pt'>Aplicación WorkTracker</div><div style='margin-left:35.4pt; font-size:10.0pt'>ElneTro</div><div style='margin-left:35.4pt'><a href='http://www.elnetro.example/'><span style='font-size:10.0pt'>www.elnetro.example/</span></a><span style='font-size:10.0pt'> </span></div></td><td style='border:none;padding:0cm 0cm 0cm 0cm'></td></tr></table></div>");

            return emailForm.ToString();
        }

        public static MailMessage ToMailMessage(Mail email)
        {
            string[] toAddressList = SplitEMails(email.To);
            string[] ccAddressList = SplitEMails(email.CC);

            MailMessage message = new MailMessage();
            message.Subject = email.Subject;
            // The alternate view below is always typed HTML whatever this flag says, and
            // message.Body itself is left unset.
            message.IsBodyHtml = email.IsBodyHtml;

            // A blank display name falls back to the bare From address; From must parse as an
            // address or MailAddress throws.
            MailAddress sender = email.FromUserName.IsNullOrWhiteSpace() ? new MailAddress(email.From) : new MailAddress(email.From, email.FromUserName);

            message.From = sender;

            foreach (var toAddress in toAddressList)
            {
                message.To.Add(toAddress);
            }

            foreach (var ccAddress in ccAddressList)
            {
                message.CC.Add(ccAddress);
            }

            AlternateView alternateView = AlternateView.CreateAlternateViewFromString(
                string.Format("{0} {1}", email.Body, CreateEmailFooterWithImage()), null,
                System.Net.Mime.MediaTypeNames.Text.Html);

            // ImagesFullPathList must be non-null here, since it is enumerated without a check.
            foreach (var imagePath in email.ImagesFullPathList)
            {
                // The content id is the file name without extension, e.g.
                // "C:\img\LogoElnetro.png" gives LogoElnetro, matching cid references in the
                // body.
                LinkedResource linkedResource = new LinkedResource(imagePath)
                {
                    ContentId = Path.GetFileNameWithoutExtension(imagePath),
                };

                alternateView.LinkedResources.Add(linkedResource);
            }

            message.AlternateViews.Add(alternateView);

            return message;
        }

        public static string[] SplitEMails(string emails, char separatorCharacter = SeparatorCharacter)
        {
            if (emails.IsNullOrWhiteSpace()) return new string[0];

            // Trimming comes before Distinct, so "a@x; ;b@x ;a@x" gives [a@x, b@x]: the blank
            // piece is dropped and the padded duplicates merge.
            return
                emails.Split(new[] { separatorCharacter }, StringSplitOptions.RemoveEmptyEntries)
                .Where(o => o.IsNotNullOrWhiteSpace())
                .Select(o => o.Trim())
                .Distinct()
                .ToArray();
        }
    }
}
