using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// Shows the version text while the main form loads. It runs its own message loop on another
    /// thread, so FinishedLoading may be called from any thread, any number of times, even before
    /// the window exists.
    /// </summary>
    public class SplashScreen : Form
    {
        private bool finished;

        public SplashScreen(string versionText)
        {
            Label versionLabel = new Label();
            versionLabel.Dock = DockStyle.Fill;
            versionLabel.TextAlign = ContentAlignment.MiddleCenter;
            versionLabel.Font = new Font(FontFamily.GenericSansSerif, 14F, FontStyle.Bold);
            versionLabel.ForeColor = Color.White;
            versionLabel.Text = versionText;
            Controls.Add(versionLabel);

            BackColor = Color.SteelBlue;
            FormBorderStyle = FormBorderStyle.None;
            ClientSize = new Size(420, 160);
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            TopMost = true;
            Text = versionText;
        }

        public void FinishedLoading()
        {
            lock (this)
            {
                finished = true;
                CloseOnOwnThread();
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            lock (this)
            {
                if (finished)
                {
                    CloseOnOwnThread();
                }
            }
        }

        private void CloseOnOwnThread()
        {
            try
            {
                if (IsHandleCreated && !IsDisposed)
                {
                    BeginInvoke(new MethodInvoker(Close));
                }
            }
            catch (InvalidOperationException)
            {
                // the window is already gone
            }
        }
    }
}
