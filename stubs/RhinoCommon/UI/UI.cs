// Stand-in of the CAD host's API (RhinoCommon), written from the plug-in's calls.
// Message boxes are written to standard output with their buttons, as a prompt is, and
// answered by the next word typed at the host's command line that names one of them.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Rhino.Display;

namespace Rhino.UI
{
    public class LocalizeStringPair
    {
        public LocalizeStringPair(string english, string local)
        {
            English = english;
            Local = local;
        }

        public string English { get; private set; }
        public string Local { get; private set; }
    }

    public static class Dialogs
    {
        public static DialogResult ShowMessageBox(string message, string title)
        {
            return ShowMessageBox(message, title, MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// An empty line or no word left takes the first button, as Enter would; other words are
        /// reported and the next one is read.
        /// </summary>
        public static DialogResult ShowMessageBox(string message, string title, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult[] answers = Answers(buttons);
            // The icon is not shown, unlike the host's message box.
            RhinoApp.WriteLine(string.Format("{0}: {1} ( {2} ):", title, message, string.Join(" ", answers)));
            for (; ; )
            {
                string word = RhinoApp.NextInput();
                if (string.IsNullOrWhiteSpace(word))
                    return answers[0];
                foreach (DialogResult answer in answers)
                {
                    if (string.Equals(word.Trim(), answer.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        RhinoApp.WriteLine(answer.ToString());
                        return answer;
                    }
                }
                RhinoApp.WriteLine("Unknown input: " + word);
            }
        }

        private static DialogResult[] Answers(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    return new[] { DialogResult.OK, DialogResult.Cancel };
                case MessageBoxButtons.AbortRetryIgnore:
                    return new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                case MessageBoxButtons.YesNo:
                    return new[] { DialogResult.Yes, DialogResult.No };
                case MessageBoxButtons.YesNoCancel:
                    return new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                case MessageBoxButtons.RetryCancel:
                    return new[] { DialogResult.Retry, DialogResult.Cancel };
                default:
                    return new[] { DialogResult.OK };
            }
        }
    }

    public abstract class OptionsDialogPage
    {
        private readonly List<OptionsDialogPage> children = new List<OptionsDialogPage>();

        protected OptionsDialogPage(string englishPageTitle)
        {
            EnglishPageTitle = englishPageTitle;
        }

        public string EnglishPageTitle { get; private set; }
        public List<OptionsDialogPage> Children { get { return children; } }
        public abstract Control PageControl { get; }

        public virtual void OnCreateParent(IntPtr hwndParent)
        {
        }

        public virtual void OnSizeParent(int cx, int cy)
        {
        }

        /// <summary>
        /// Called by the host's options dialog on each page when it is closed with OK.
        /// </summary>
        public virtual bool OnApply()
        {
            return true;
        }
    }

    public class MouseCallbackEventArgs : EventArgs
    {
        internal MouseCallbackEventArgs(RhinoView view, Point viewportPoint, MouseButtons button)
        {
            View = view;
            ViewportPoint = viewportPoint;
            Button = button;
        }

        public RhinoView View { get; private set; }
        public Point ViewportPoint { get; private set; }
        public MouseButtons Button { get; private set; }
        public bool Cancel { get; set; }
    }

    /// <summary>
    /// The view fills the host's main window, so an enabled callback gets the mouse events of
    /// that window's client area.
    /// </summary>
    public abstract class MouseCallback
    {
        private static readonly List<MouseCallback> enabled = new List<MouseCallback>();
        private static Form hooked;

        public bool Enabled
        {
            get
            {
                return enabled.Contains(this);
            }
            set
            {
                enabled.Remove(this);
                if (!value)
                    return;
                enabled.Add(this);
                Hook();
            }
        }

        private static void Hook()
        {
            Form main = RhinoApp.MainForm;
            if (main == null || main == hooked)
                return;
            hooked = main;
            main.MouseDown += (s, e) => Dispatch(e, (c, a) => c.OnMouseDown(a));
            main.MouseUp += (s, e) => Dispatch(e, (c, a) => c.OnMouseUp(a));
            main.MouseMove += (s, e) => Dispatch(e, (c, a) => c.OnMouseMove(a));
            main.MouseDoubleClick += (s, e) => Dispatch(e, (c, a) => c.OnMouseDoubleClick(a));
        }

        private static void Dispatch(MouseEventArgs e, Action<MouseCallback, MouseCallbackEventArgs> handler)
        {
            var args = new MouseCallbackEventArgs(RhinoView.Active, e.Location, e.Button);
            // Cancel is never read: every enabled callback gets each event and nothing is held
            // back, whereas the host does not process a cancelled event further.
            foreach (MouseCallback callback in enabled.ToArray())
                handler(callback, args);
        }

        protected virtual void OnMouseDown(MouseCallbackEventArgs e)
        {
        }

        protected virtual void OnMouseUp(MouseCallbackEventArgs e)
        {
        }

        protected virtual void OnMouseMove(MouseCallbackEventArgs e)
        {
        }

        protected virtual void OnMouseDoubleClick(MouseCallbackEventArgs e)
        {
        }
    }
}
