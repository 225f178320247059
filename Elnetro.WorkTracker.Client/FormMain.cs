/*
 * Lays out four buttons and four labels above a linking control that stays hidden until Link or
 * Unlink is pressed, and sends every click and timer tick through Try, so an exception from
 * LinkingManager becomes the status text. After each action ShowState reads the linked user and
 * last check-in back from LinkingManager. While a check-in is open it keeps _activeCheckIn and
 * runs the one-second timer, whose ticks store and show the elapsed whole seconds. A background
 * thread started on Load waits for a signal from another copy of the program and restores this
 * window on the UI thread; OnFormClosed sets _closed to end that thread.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Elnetro.WorkTracker.Bll.BO;

namespace Elnetro.WorkTracker.Client
{
    /// <summary>
    /// The client's window: links this computer to a user through the web service's sign-in pages,
    /// and clocks the linked user in and out.
    /// </summary>
    public class FormMain : Form
    {
        private readonly LinkingManagerControl _linking = new LinkingManagerControl { Dock = DockStyle.Fill, Visible = false };
        private readonly Label _user = new Label { Name = "LinkedUser", AutoSize = true };
        private readonly Label _lastCheckIn = new Label { Name = "LastCheckIn", AutoSize = true };
        private readonly Label _elapsed = new Label { Name = "ElapsedTime", AutoSize = true };
        private readonly Label _status = new Label { Name = "Status", AutoSize = true };
        /// <summary>
        /// A Windows Forms timer ticks on the UI thread, so its handler may set label text
        /// directly.
        /// </summary>
        private readonly System.Windows.Forms.Timer _elapsedTimer = new System.Windows.Forms.Timer { Interval = 1000 };
        /// <summary>
        /// Written by the UI thread on close and read by the WaitForOtherInstances thread; volatile
        /// makes the background loop see the change.
        /// </summary>
        private volatile bool _closed;
        /// <summary>
        /// Null unless the last check-in is open; it gates both the timer and the saving of elapsed
        /// time.
        /// </summary>
        private ClockingRecord _activeCheckIn;

        public FormMain()
        {
            Text = "WorkTracker";
            Width = 520;
            Height = 420;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            buttons.Controls.Add(NewButton("Link", () => StartLinking(_linking.Link)));
            buttons.Controls.Add(NewButton("Unlink", () => StartLinking(_linking.Unlink)));
            buttons.Controls.Add(NewButton("Check in", () => Report(LinkingManager.CheckIn(), "Checked in.", "Check-in refused.")));
            buttons.Controls.Add(NewButton("Check out", () =>
            {
                // Stores the span up to this click first, so the check-out does not go out with
                // one that is up to a second old.
                SaveElapsedTime();
                Report(LinkingManager.CheckOut(DateTime.Now.TimeOfDay), "Checked out.", "Check-out refused.");
            }));
            var labels = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, FlowDirection = FlowDirection.TopDown };
            labels.Controls.AddRange(new Control[] { _user, _lastCheckIn, _elapsed, _status });
            // Added first because docking lays out the last-added controls first: the buttons,
            // then the labels, take the top, and the linking control fills what remains.
            Controls.Add(_linking);
            Controls.Add(labels);
            Controls.Add(buttons);

            _linking.LoginCompleted += (sender, e) => _status.Text = "Signed in.";
            _linking.ActionCompleted += (sender, e) =>
            {
                _status.Text = e.Result ? $"{e.Action} done." : $"{e.Action} failed: {e.ErrorCode} {e.ErrorMessage}";
                ShowState();
            };
            _elapsedTimer.Tick += (sender, e) => Try(SaveElapsedTime);
            Load += (sender, e) =>
            {
                ShowState();
                // A background thread does not keep the process running once the window has
                // closed.
                new Thread(WaitForOtherInstances) { IsBackground = true }.Start();
            };
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            _closed = true;
            _elapsedTimer.Stop();
            base.OnFormClosed(e);
        }

        private Button NewButton(string text, Action click)
        {
            var button = new Button { Text = text, AutoSize = true };
            button.Click += (sender, e) => Try(click);
            return button;
        }

        /// <summary>
        /// The control shows the sign-in pages and hides itself when the action completes.
        /// </summary>
        private void StartLinking(Action action)
        {
            _linking.Visible = true;
            _status.Text = "Sign in to go on.";
            action();
        }

        private void Report(bool done, string success, string failure)
        {
            _status.Text = done ? success : failure;
            ShowState();
        }

        private void ShowState()
        {
            Try(() =>
            {
                var user = LinkingManager.GetUser();
                _user.Text = "Linked user: " + (user ?? "none");
                var last = user == null ? null : LinkingManager.GetLastCheckIn();
                _lastCheckIn.Text = "Last check-in: " + (last == null ? "none" : last.CheckIn.ToString("g") + (last.CheckOut == null ? "" : ", out at " + last.CheckOut.Value.ToString("g")));
                _activeCheckIn = last != null && LinkingManager.IsActiveCheck() ? last : null;
                _elapsedTimer.Enabled = _activeCheckIn != null;
                // Called even with no open check-in, so the label still shows the stored span
                // without the checked-in note.
                SaveElapsedTime();
            });
        }

        /// <summary>
        /// The span that Check out sends is the one saved here: the whole seconds since the open
        /// check-in.
        /// </summary>
        private void SaveElapsedTime()
        {
            if (_activeCheckIn != null)
            {
                // A check-in at 09:00:00 and a time now of 09:30:15.7 give 1815.7 seconds, floored
                // to 1815 and stored as 00:30:15.
                LinkingManager.SaveElapsedTime(TimeSpan.FromSeconds(Math.Floor((DateTime.Now - _activeCheckIn.CheckIn).TotalSeconds)));
            }

            ShowElapsedTime();
        }

        private void ShowElapsedTime()
        {
            _elapsed.Text = "Elapsed time: " + LinkingManager.GetElapsedTime() + (_activeCheckIn != null ? " (checked in)" : "");
        }

        /// <summary>
        /// The calls to the web service throw when it fails; the window shows why and goes on.
        /// </summary>
        private void Try(Action action)
        {
            try
            {
                action();
            }
            catch (Exception exception)
            {
                _status.Text = exception.GetBaseException().Message;
            }
        }

        /// <summary>
        /// A second copy of the program signals before it exits; this window then comes forward.
        /// </summary>
        private void WaitForOtherInstances()
        {
            var otherInstance = new OtherInstanceEvent(Program.AppGuid);
            while (!_closed)
            {
                // The one-second timeout lets the loop notice _closed; the second test keeps
                // BeginInvoke from being called on a window that closed during the wait.
                if (otherInstance.Wait(TimeSpan.FromSeconds(1)) && !_closed)
                {
                    BeginInvoke((Action)(() =>
                    {
                        Show();
                        WindowState = FormWindowState.Normal;
                        Activate();
                    }));
                }
            }
        }
    }
}
