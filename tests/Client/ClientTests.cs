/*
 * Runs the desktop client's LinkingManager and FormMain against WebServiceStandIn, which
 * WebServiceFixture starts once and shares with every test in ClientTests. LinkingManager is
 * static and the service keeps its state between tests, so each test first brings the link and
 * check-in state to what it needs through Linked and NothingOpen. Browse reaches the private URL
 * builder by reflection and fetches that URL the way a browser would, which makes the service link
 * or unlink this machine for User. StoredLast reads the last check-in straight from the service's
 * store to check what the client sent. Some tests change the client config file and registry
 * values and restore them where other tests rely on them.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using Elnetro.WorkTracker.Bll.BO;
using Elnetro.WorkTracker.Client;
using Elnetro.WorkTracker.Common;
using Elnetro.WorkTracker.Stubs;
using log4net.Appender;
using Microsoft.Win32;
using Xunit;

namespace Elnetro.WorkTracker.Tests.Client
{
    /// <summary>
    /// The web service stand-in, started on the loopback address that the test config gives the
    /// client as ApiHostBase.
    /// </summary>
    public class WebServiceFixture : IDisposable
    {
        public const string User = "ana@example.test";

        public WebServiceFixture()
        {
            // The trailing slash is added to the configured base so the service listens on the
            // whole path below it.
            Service = new WebServiceStandIn(ConfigurationManager.AppSettings["ApiHostBase"] + "/", User);
            Service.Start();
        }

        public WebServiceStandIn Service { get; }

        public void Dispose() => Service.Dispose();
    }

    public class ClientTests : IClassFixture<WebServiceFixture>
    {
        /// <summary>
        /// The client's config file path comes from a private static field, so the tests check the
        /// file the client really writes.
        /// </summary>
        private static readonly string ConfigPath = (string)typeof(LinkingManager).GetField("ConfigPath", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        private readonly WebServiceFixture _web;

        public ClientTests(WebServiceFixture web)
        {
            _web = web;
        }

        /// <summary>
        /// What the link control's browser does once the user has signed in.
        /// </summary>
        private static string Browse(LinkingManager.ActionType action)
        {
            // The private URL builder gives the address of the action; fetching it stands in for
            // the user completing it in the browser.
            var url = (string)typeof(LinkingManager).GetMethod("BuildLinkActionUrl", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { action });
            using (var browser = new HttpClient())
            {
                // Blocks on the task so the link state has changed before the caller goes on.
                return browser.GetStringAsync(url).Result;
            }
        }

        private static void Linked(bool linked)
        {
            // Browses only when the state differs, so calling this again leaves the link as it is.
            if (LinkingManager.IsLinked != linked)
            {
                Browse(linked ? LinkingManager.ActionType.Link : LinkingManager.ActionType.Unlink);
            }
        }

        private static void NothingOpen()
        {
            // Linked first, because check-in calls are refused while unlinked.
            Linked(true);
            if (LinkingManager.IsActiveCheck())
            {
                LinkingManager.CheckOut();
            }
        }

        /// <summary>
        /// Goes straight to the service's store, bypassing the client, to see what was saved.
        /// </summary>
        private ClockingRecord StoredLast() => new ClockingRecordBll(_web.Service.UnitOfWork).GetLastCheckIn(WebServiceFixture.User);

        [Fact]
        public void The_machine_key_is_made_once_and_kept_in_the_config_file()
        {
            var key = LinkingManager.GetMachineKey();

            Assert.True(Guid.TryParse(key, out _));
            Assert.Equal(key, LinkingManager.GetMachineKey());
            // The config file holds nothing but the key as a JSON object under MUID.
            Assert.Equal($"{{\"MUID\":\"{key}\"}}", File.ReadAllText(ConfigPath));
        }

        [Fact]
        public void An_older_key_in_the_registry_moves_to_the_config_file()
        {
            // Ensures the file exists with a key so it can be restored in the finally block.
            LinkingManager.GetMachineKey();
            var kept = File.ReadAllText(ConfigPath);
            // A new AppDomain has its own static state, so the key is read there from the emptied
            // file and the registry rather than from anything already loaded here.
            var domain = AppDomain.CreateDomain("fresh client", null, AppDomain.CurrentDomain.SetupInformation);
            try
            {
                // Emptying the file makes the registry the only place the key can come from.
                File.WriteAllText(ConfigPath, "");
                using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Elnetro"))
                {
                    key.SetValue("MUID", "older-key");
                }

                // The key read in the other domain is passed back through its domain data.
                domain.DoCallBack(ReadKeyInThisDomain);

                Assert.Equal("older-key", domain.GetData("key"));
                Assert.Equal("{\"MUID\":\"older-key\"}", File.ReadAllText(ConfigPath));
                // After the move the registry value is deleted, so the key lives only in the file.
                Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\Elnetro").GetValue("MUID"));
            }
            finally
            {
                AppDomain.Unload(domain);
                // Puts back the key that other tests and later runs expect.
                File.WriteAllText(ConfigPath, kept);
            }
        }

        /// <summary>
        /// Static so the delegate passed to DoCallBack carries no test instance into the other
        /// domain.
        /// </summary>
        private static void ReadKeyInThisDomain() => AppDomain.CurrentDomain.SetData("key", LinkingManager.GetMachineKey());

        [Fact]
        public void The_linked_user_is_known_only_while_the_machine_is_linked()
        {
            Linked(false);
            Assert.Null(LinkingManager.GetUser());
            Assert.False(LinkingManager.IsLinked);

            Browse(LinkingManager.ActionType.Link);

            Assert.Equal(WebServiceFixture.User, LinkingManager.GetUser());
            Assert.True(LinkingManager.IsLinked);
        }

        [Fact]
        public void Check_in_then_check_out_at_a_time_with_the_saved_span()
        {
            NothingOpen();

            Assert.True(LinkingManager.CheckIn());
            Assert.True(LinkingManager.IsActiveCheck());
            var last = LinkingManager.GetLastCheckIn();
            Assert.Null(last.CheckOut);
            Assert.Equal(StoredLast().Id, last.Id);

            // The span saved locally is what CheckOut sends as the record's elapsed time.
            LinkingManager.SaveElapsedTime(new TimeSpan(8, 30, 0));
            // The time is taken as a time of day today: 17:45 becomes today plus 17.75 hours, as
            // checked below.
            Assert.True(LinkingManager.CheckOut(new TimeSpan(17, 45, 0)));

            Assert.False(LinkingManager.IsActiveCheck());
            Assert.Equal(DateTime.Today.AddHours(17.75), StoredLast().CheckOut);
            Assert.Equal(new TimeSpan(8, 30, 0), StoredLast().ElapsedTime);
            Assert.Equal(new TimeSpan(8, 30, 0), LinkingManager.GetLastCheckIn().ElapsedTime);
        }

        [Fact]
        public void Check_out_without_a_time_closes_the_record_now_with_no_span()
        {
            NothingOpen();
            LinkingManager.CheckIn();

            Assert.True(LinkingManager.CheckOut());

            // Without a time the record closes at the current moment, checked within a minute.
            Assert.True(DateTime.Now - StoredLast().CheckOut < TimeSpan.FromMinutes(1));
            Assert.Null(StoredLast().ElapsedTime);
        }

        [Fact]
        public void A_refused_check_in_or_check_out_gives_false_and_a_refused_read_throws()
        {
            NothingOpen();
            // With nothing open, a check-out is refused and gives false instead of throwing.
            Assert.False(LinkingManager.CheckOut(new TimeSpan(9, 0, 0)));
            Assert.True(LinkingManager.CheckIn());
            // A second check-in while one is open is refused.
            Assert.False(LinkingManager.CheckIn());

            Browse(LinkingManager.ActionType.Unlink);

            Assert.False(LinkingManager.CheckIn());
            Assert.False(LinkingManager.CheckOut());
            // Reading the last check-in while unlinked throws instead of returning false.
            Assert.Throws<HttpException>(() => LinkingManager.GetLastCheckIn());
        }

        [Fact]
        public void A_failing_request_is_tried_three_more_times_before_it_throws()
        {
            Linked(false);
            // The test configuration has one MemoryAppender, so error messages logged by the
            // client can be counted.
            var memory = Log.LoggerGeneral.Logger.Repository.GetAppenders().OfType<MemoryAppender>().Single();
            memory.Clear();

            // Unlinked, this call fails; the exception reaches the caller after the retries.
            Assert.Throws<HttpRequestException>(() => LinkingManager.IsActiveCheck());

            // Three logged errors go with the attempts described by the test name.
            Assert.Equal(3, memory.GetEvents().Count(e => e.RenderedMessage.StartsWith("LinkingManager: IsActiveCheck. Error:")));
        }

        [Fact]
        public void The_elapsed_time_is_saved_and_read_back_and_counts_as_zero_when_missing()
        {
            LinkingManager.SaveElapsedTime(new TimeSpan(1, 2, 3));
            Assert.Equal(new TimeSpan(1, 2, 3), LinkingManager.GetElapsedTime());

            using (var key = Registry.CurrentUser.CreateSubKey(@"SOFTWARE\Elnetro"))
            {
                // A value that does not parse as a time is read as zero rather than failing.
                key.SetValue("ElapsedTime", "not a time");
            }

            Assert.Equal(TimeSpan.Zero, LinkingManager.GetElapsedTime());
        }

        [Fact]
        public void The_window_shows_the_linked_user_and_checks_out_with_the_open_check_ins_own_span()
        {
            NothingOpen();
            // Five hours saved beforehand; the check below shows the window does not send this
            // span for a check-in it opened itself.
            LinkingManager.SaveElapsedTime(TimeSpan.FromHours(5));

            using (var form = new FormMain())
            {
                form.Show();
                Application.DoEvents();
                // The buttons sit inside FlowLayoutPanels on the form and are found by their text.
                void Click(string text) => form.Controls.OfType<FlowLayoutPanel>().SelectMany(p => p.Controls.OfType<Button>()).Single(b => b.Text == text).PerformClick();

                Click("Check in");
                Assert.Equal("Linked user: ana@example.test", form.Controls.Find("LinkedUser", true).Single().Text);
                Assert.EndsWith("(checked in)", form.Controls.Find("ElapsedTime", true).Single().Text);
                Click("Check out");
                form.Close();
            }

            Assert.NotNull(StoredLast().CheckOut);
            // The stored span is under a minute, the time since the click on Check in, not the
            // five hours saved before.
            Assert.True(StoredLast().ElapsedTime < TimeSpan.FromMinutes(1));
        }

        [Fact]
        public void A_second_copy_of_the_program_brings_the_window_forward()
        {
            Linked(false);
            var appGuid = typeof(FormMain).Assembly.GetCustomAttribute<GuidAttribute>().Value;
            using (var form = new FormMain())
            {
                form.Show();
                Application.DoEvents();
                // Hidden so the loop can see the form come back when the other-instance signal is
                // handled.
                form.Hide();
                var deadline = DateTime.Now.AddSeconds(10);
                // Signals repeatedly for up to ten seconds, pumping messages with DoEvents so the
                // form's handler can run on this thread.
                while (!form.Visible && DateTime.Now < deadline)
                {
                    new OtherInstanceEvent(appGuid).Signal();
                    Application.DoEvents();
                    Thread.Sleep(50);
                }

                Assert.True(form.Visible);
                form.Close();
            }
        }
    }
}
