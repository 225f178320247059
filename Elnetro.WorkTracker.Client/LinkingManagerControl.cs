/*
 * Drives a sign-in page in an embedded browser to link or unlink an account and reports the
 * outcome through events. Link and Unlink only record the wanted action and first load the page
 * for the None action. When that page finishes, the document-completed handler clears the
 * browser's authentication cache and only then navigates to the page for the recorded action. A
 * later page whose address contains "clocking" is treated as the final result: LoginCompleted
 * fires, the control hides, and the page title or JSON body is turned into
 * ActionCompletedEventArgs for ActionCompleted.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Elnetro.WorkTracker.Common;
using Newtonsoft.Json;

namespace Elnetro.WorkTracker.Client
{
    public class LinkingManagerControl : WebBrowser
    {
        /// <summary>
        /// Action of the most recent navigation; None marks the cache-clearing step.
        /// </summary>
        private LinkingManager.ActionType _lastAction;
        /// <summary>
        /// Set when the cache-clearing page starts loading and cleared once its completion is
        /// handled, so the queued action is started only once.
        /// </summary>
        private bool _newAction;
        /// <summary>
        /// Action to run once the authentication cache has been cleared.
        /// </summary>
        private LinkingManager.ActionType _nextAction;

        [Browsable(true)]
        public event EventHandler<ActionCompletedEventArgs> ActionCompleted;

        [Browsable(true)]
        public event EventHandler<EventArgs> LoginCompleted;

        public LinkingManagerControl()
        {
            AllowNavigation = true;

            DocumentCompleted += LinkingManagerControl_DocumentCompleted;
        }

        public void Link()
        {
            _nextAction = LinkingManager.ActionType.Link;
            ClearCookies();
        }

        public void Unlink()
        {
            _nextAction = LinkingManager.ActionType.Unlink;
            ClearCookies();
        }

        protected virtual void OnActionCompleted(ActionCompletedEventArgs args)
        {
            ActionCompleted?.Invoke(this, args);
        }

        protected virtual void OnLoginCompleted()
        {
            LoginCompleted?.Invoke(this, EventArgs.Empty);
        }

        private void InitLinkAction(LinkingManager.ActionType action)
        {
            try
            {
                // Both fields are set before navigating so the completion handler sees the state
                // of this navigation.
                _newAction = true;
                _lastAction = action;
                this.BringToFront();

                var url = LinkingManager.BuildLinkActionUrl(action);
                Url = new Uri(url);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
            }
        }

        private void LinkingManagerControl_DocumentCompleted(object sender,
            WebBrowserDocumentCompletedEventArgs e)
        {
            var doc = Document;

            if (doc == null)
                return;

            // Only the first completion after the None page starts the queued action; later
            // completions find _newAction false.
            if (_lastAction == LinkingManager.ActionType.None && _newAction)
            {
                doc.ExecCommand("ClearAuthenticationCache", true, null);
                _newAction = false;
                InitLinkAction(_nextAction);
            }

            // Every other page, including the None page and intermediate sign-in pages, ends here
            // without raising events.
            if (!e.Url.ToString().Contains("clocking"))
                return;

            OnLoginCompleted();

            var args = new ActionCompletedEventArgs();

            Visible = false;

            // Read from the control's current address: a path ending in unlink reports Unlink,
            // anything else Link.
            var actionType = Url.LocalPath.EndsWith("unlink") ? LinkingManager.ActionType.Unlink : LinkingManager.ActionType.Link;
            args.Action = actionType;

            try
            {
                if (!doc.Title.ToLower().Contains("error"))
                {
                    dynamic jsonConfig = JsonConvert.DeserializeObject(DocumentText);
                    // A body with no ErrorCode counts as success; for Link the user id and key are
                    // also read, for Unlink only Result is set.
                    int? errCode = jsonConfig.ErrorCode;
                    args.Result = errCode == null;

                    if (errCode != null)
                    {
                        args.ErrorCode = errCode.ToString();
                        args.ErrorMessage = jsonConfig.ErrorMessage;
                    }
                    else if (actionType == LinkingManager.ActionType.Link)
                    {
                        args.LinkedUser = jsonConfig.UserId;
                        args.LinkKey = jsonConfig.Key;
                    }
                }
                else
                {
                    // Code and message are taken only when the title has exactly two hyphens, e.g.
                    // "Error - 404 - Not found" gives 404 and Not found; Result stays false either
                    // way.
                    var splitTitle = doc.Title.Split('-');

                    if (splitTitle.Length == 3)
                    {
                        args.ErrorCode = splitTitle[1].Trim();
                        args.ErrorMessage = splitTitle[2].Trim();
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // A final page that can't be read still completes the action, as a failure.
                args.Result = false;
                args.ErrorMessage = ex.Message;
            }

            OnActionCompleted(args);
        }

        public void ClearCookies()
        {
            InitLinkAction(LinkingManager.ActionType.None);
        }

        public class ActionCompletedEventArgs : EventArgs
        {
            public LinkingManager.ActionType Action { get; set; }

            public bool Result { get; set; }

            public string ErrorCode { get; set; }

            public string ErrorMessage { get; set; }

            public string LinkedUser { get; set; }

            public string LinkKey { get; set; }
        }
    }
}
