using System;
using System.Windows.Forms;
using ClientSettingsLib;
using ComponentFactory.Krypton.Navigator;

namespace TurboVUi
{
    /// <summary>
    /// One conversation of the text-messaging window: the messages with one user, a quick-text
    /// pick list from the client settings, the text to send and the Send button.
    /// </summary>
    public class UserTabPage : KryptonPage
    {
        public event Action<UserTabPage, string> OnSend;

        public User User { get; private set; }
        public TMSBody Body { get; } = new TMSBody() { Dock = DockStyle.Fill };
        private TextBox input = new TextBox() { Dock = DockStyle.Fill, Name = "input" };
        private ComboBox quickTexts = new ComboBox() { Dock = DockStyle.Left, Width = 140, DropDownStyle = ComboBoxStyle.DropDownList, Name = "quickTexts" };
        private Button sendButton = new Button() { Dock = DockStyle.Right, Text = "Send", Name = "sendButton" };

        public UserTabPage(User user)
        {
            User = user;
            Text = user.ToString();
            Name = "tab_" + user.id;
            Panel bottom = new Panel() { Dock = DockStyle.Bottom, Height = 26 };
            bottom.Controls.Add(input);
            bottom.Controls.Add(quickTexts);
            bottom.Controls.Add(sendButton);
            Controls.Add(Body);
            Controls.Add(bottom);
            // The send row grows with the font size of the client settings (room for the button text).
            FontChanged += (s, e) => bottom.Height = Math.Max(26, Font.Height + 14);

            quickTexts.Items.AddRange(GlobalClientSettings.ClientSettings.quickTextStrings.ToArray());
            quickTexts.SelectedIndexChanged += (s, e) => { if (quickTexts.SelectedItem != null) input.Text = (string)quickTexts.SelectedItem; };
            sendButton.Click += (s, e) => Send();
            input.KeyPress += (s, e) => { if (e.KeyChar == (char)Keys.Enter) { e.Handled = true; Send(); } };
        }

        private void Send()
        {
            if (input.Text.Length > 0)
            {
                OnSend?.Invoke(this, input.Text);
                input.Text = "";
            }
        }
    }
}
