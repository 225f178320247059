/*
 * Checks the emailing helpers: turning a Mail into a System.Net.Mail message, splitting and
 * joining address lists, sending through a local netDumbster SMTP server, and listing the
 * templates. ToMailMessage is expected to trim recipients and drop repeats, add a footer to the
 * HTML body and link each image under its file name as the content id. SendEmail keeps going after
 * a failed mail and records the try count and any exception on each Mail.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Elnetro.WorkTracker.Bll.Emailing;
using netDumbster.smtp;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Bll
{
    public class EmailTests
    {
        [Fact]
        public void ToMailMessage_builds_the_recipients_and_an_html_view_with_footer_and_linked_images()
        {
            var logo = Path.Combine(Path.GetTempPath(), "LogoElnetro.png");
            // A few bytes are enough here, because the file only has to exist to be attached as a
            // linked resource.
            File.WriteAllBytes(logo, new byte[] { 137, 80, 78, 71 });
            // The To list has a repeat and an empty entry at the double semicolon, and both are
            // dropped. CC has surrounding spaces, which are trimmed.
            var mail = new Mail
            {
                From = "app@example.test", FromUserName = "WorkTracker", To = "ana@example.test; luis@example.test;;ana@example.test",
                CC = " boss@example.test ", Subject = "Holidays", Body = "<p>Approved</p>", ImagesFullPathList = new List<string> { logo }
            };

            var message = EmailHelperBll.ToMailMessage(mail);

            Assert.Equal(new[] { "ana@example.test", "luis@example.test" }, message.To.Select(a => a.Address));
            Assert.Equal("boss@example.test", message.CC.Single().Address);
            Assert.Equal("WorkTracker", message.From.DisplayName);
            Assert.Equal("Holidays", message.Subject);
            var view = message.AlternateViews.Single();
            Assert.Equal("text/html", view.ContentType.MediaType);
            var html = new StreamReader(view.ContentStream).ReadToEnd();
            // The body is followed by a space and a div footer, and that footer refers to the logo
            // by cid.
            Assert.StartsWith("<p>Approved</p> <div>", html);
            Assert.Contains("src=cid:LogoElnetro", html);
            // The content id is the image file name without its extension, so LogoElnetro.png
            // becomes LogoElnetro.
            Assert.Equal("LogoElnetro", view.LinkedResources.Single().ContentId);

            // A blank display name becomes an empty string, and a null CC gives an empty
            // collection rather than an error.
            mail.FromUserName = " ";
            mail.CC = null;
            message = EmailHelperBll.ToMailMessage(mail);
            Assert.Equal("", message.From.DisplayName);
            Assert.Empty(message.CC);
        }

        [Fact]
        public void SendEmail_delivers_each_mail_over_the_configured_smtp_server_and_keeps_the_failures()
        {
            var good = new Mail { From = "app@example.test", To = "ana@example.test;luis@example.test", Subject = "Holidays", Body = "Approved", ImagesFullPathList = new List<string>() };
            // The invalid To address makes this mail fail. It is listed first to show that a
            // failure does not stop the mail after it.
            var bad = new Mail { From = "app@example.test", To = "not an address", Subject = "Broken", Body = "-", ImagesFullPathList = new List<string>() };

            // The server listens on port 48025, so the sender's SMTP settings must point there for
            // the good mail to arrive.
            using (var server = SimpleSmtpServer.Start(48025))
            {
                new MailNotificationManager().SendEmail(new List<Mail> { bad, good });

                var received = server.ReceivedEmail.Single();
                Assert.Equal("Holidays", received.Subject);
                Assert.Equal(new[] { "ana@example.test", "luis@example.test" }, received.ToAddresses.Select(a => a.Address));
            }

            // Each mail is tried once here. Success leaves LastException null, and failure stores
            // the exception on the Mail.
            Assert.Equal(1, good.TryNumber);
            Assert.Null(good.LastException);
            Assert.Equal(1, bad.TryNumber);
            Assert.NotNull(bad.LastException);
        }

        [Fact]
        public void Addresses_are_split_trimmed_and_joined_without_repeats()
        {
            // Entries are trimmed, blank ones are dropped and repeats are removed in first-seen
            // order.
            Assert.Equal(new[] { "a", "b" }, EmailHelperBll.SplitEMails(" a ;b; ;a"));
            // With a comma as the separator, semicolons stay inside the entries.
            Assert.Equal(new[] { "a;b", "c" }, EmailHelperBll.SplitEMails("a;b,c", ','));
            Assert.Empty(EmailHelperBll.SplitEMails("  "));
            // Joining removes repeats and separates the addresses with a semicolon and a space.
            Assert.Equal("a; b", EmailHelperBll.GetEmailsAsString(new List<string> { "a", "b", "a" }));
        }

        [Fact]
        public void The_templates_are_named_by_member_and_described_by_their_subject()
        {
            // The keys are template member names and the values their bracketed subject text, and
            // there are exactly two entries.
            var templates = TemplateManager.GetAllEmailTemplates();

            Assert.Equal("[Aviso usuario solicitud de vacaciones creada correctamente]", templates["UserTemplate"]);
            Assert.Equal("[Aviso responsable de nueva solicitud generada]", templates["ResponsibleTemplate"]);
            Assert.Equal(2, templates.Count);
        }
    }
}
