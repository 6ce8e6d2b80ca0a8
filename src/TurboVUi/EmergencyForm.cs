/*
 * Shows a red, top-most window naming one user and flashes it with a timer. It closes when
 * Acknowledge is clicked, and the timer is disposed on close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// Emergency popup for one radio user; it flashes until the operator acknowledges it, and
    /// EmergencyFormController keeps the alarm sounding until it is closed.
    /// </summary>
    public class EmergencyForm : Shared.BrandedForm
    {
        Label message = new Label() { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 14f, FontStyle.Bold) };
        Button acknowledgeButton = new Button() { Name = "acknowledgeButton", Text = "Acknowledge", Dock = DockStyle.Bottom, Height = 32 };
        Timer flashTimer = new Timer() { Interval = 500 };

        public User User { get; private set; }

        public EmergencyForm(User user)
        {
            User = user;
            Text = "Emergency";
            Size = new Size(360, 180);
            StartPosition = FormStartPosition.CenterParent;
            TopMost = true;
            message.Text = "EMERGENCY\n" + user.ToString();
            BackColor = Color.Red;
            Controls.Add(message);
            Controls.Add(acknowledgeButton);
            // Without its own color, the button would take the form's background as an ambient
            // value and flash with it.
            acknowledgeButton.BackColor = SystemColors.Control;
            acknowledgeButton.Click += (s, e) => Close();
            // Each tick swaps red and dark red, so at 500 ms a full cycle of both colors takes one
            // second.
            flashTimer.Tick += (s, e) => BackColor = BackColor == Color.Red ? Color.DarkRed : Color.Red;
            flashTimer.Start();
            FormClosed += (s, e) => flashTimer.Dispose();
        }
    }
}
