/*
 * Keeps one tab per user, each holding that user's conversation. The client's receive, sent and
 * acknowledge events are passed through UIHandler.Instance.Invoke, so the tab and list updates run
 * on the UI thread. An outgoing text moves through three steps: SendText adds a Sending row,
 * TextSent matches that row by its text and stamps it with the gateway's tmsid, and
 * TextAcknowledged finds the row again by that tmsid and sets its final state. GetConversation
 * finds or creates the tab for every path, so a tab removed when the window closes is created
 * again on the next message.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ClientSettingsLib;
using ComponentFactory.Krypton.Navigator;
using DispatchCore.UserManager;
using Shared;

namespace TurboVUi
{
    /// <summary>
    /// View ▸ Text Messaging: one tab (UserTabPage) per user. A sent text shows "Sending" until the
    /// gateway reports it sent, then the radio's acknowledgement marks it delivered or failed. A
    /// received text opens its user's tab and shows the window. Closing hides the window and,
    /// when the client settings say so, clears the conversations.
    /// </summary>
    public class TextMessagingForm : BrandedForm
    {
        TurboVUi_Gateway_Client client;
        KryptonNavigator conversations = new KryptonNavigator() { Name = "conversations", Dock = DockStyle.Fill };
        TurboVUi_User_Combobox userComboBox = new TurboVUi_User_Combobox() { Name = "userComboBox", Width = 200 };
        Button openButton = new Button() { Name = "openButton", Text = "Open", AutoSize = true };

        public TextMessagingForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Text Messaging";
            Size = new Size(620, 420);

            // The combo box gets its own subscriber list fed by this client.
            GatewaySubscriberList gatewayList = new GatewaySubscriberList(true);
            gatewayList.AddClient(client);
            userComboBox.DispatchSubscriberList = new DispatchSubscriberList(gatewayList);
            FlowLayoutPanel top = new FlowLayoutPanel() { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.Add(new Label() { Text = "To:", AutoSize = true, Padding = new Padding(0, 5, 0, 0) });
            top.Controls.Add(userComboBox);
            top.Controls.Add(openButton);
            Controls.Add(conversations);
            Controls.Add(top);

            openButton.Click += openButton_Click;
            FormClosing += TextMessagingForm_FormClosing;
            // Each handler hops through UIHandler.Instance.Invoke because the client raises these
            // events off the UI thread.
            client.OnReceiveTextMessage += (sender, user, text, dt) => UIHandler.Instance.Invoke(new MethodInvoker(() => ReceiveText(user, text, dt)));
            client.OnSentTextMessage += (sender, fromUser, toUser, tmsid, text, dt) => UIHandler.Instance.Invoke(new MethodInvoker(() => TextSent(fromUser, toUser, tmsid, text, dt)));
            client.OnAckTextMessage += (sender, tmsid, success) => UIHandler.Instance.Invoke(new MethodInvoker(() => TextAcknowledged(tmsid, success)));
        }

        private void openButton_Click(object sender, EventArgs e)
        {
            User user = userComboBox.SelectedUser;
            // An id of 0 means no list entry is selected, so the typed text is tried as a numeric
            // MOTOTRBO id instead; for example, "1234" opens a tab for radio 1234 with an empty
            // name, while "0" or "abc" does nothing.
            if (user.id == 0)
            {
                ulong id;
                if (!ulong.TryParse(userComboBox.Text, out id) || id == 0)
                    return;
                user = User.CreateRadioId(XCMP_CALLCTRL_REMOTE_ADDR_TYPE.MOTOTRBO_ID, id, "");
            }
            conversations.SelectedTab = GetConversation(user, true);
        }

        private UserTabPage GetConversation(User user, bool create)
        {
            // Tabs are matched with IsEqualTo, not by reference, so a User built from an event
            // finds the tab opened from the combo box.
            foreach (UserTabPage page in conversations.TabPages)
                if (page.User.IsEqualTo(user))
                    return page;
            if (!create)
                return null;
            UserTabPage newPage = new UserTabPage(user);
            // Only pages created here are wired to SendText, and each page is wired once, when it
            // is created.
            newPage.OnSend += SendText;
            conversations.TabPages.Add(newPage);
            return newPage;
        }

        private void SendText(UserTabPage page, string text)
        {
            // The Sending row is added before the send, so it is already in place when TextSent
            // looks for it by its text.
            page.Body.AddMessage(DateTime.UtcNow, "Me", text, TMSBody.Sending);
            client.SendTextMessage(page.User, text);
        }

        private void ReceiveText(User user, string text, DateTime dt)
        {
            UserTabPage page = GetConversation(user, true);
            page.Body.AddMessage(dt, user.ToString(), text, TMSBody.Received);
            conversations.SelectedTab = page;
            // An incoming text shows the hidden window and restores it if minimized, so a message
            // is never left unseen in the background.
            if (!Visible)
                Show();
            WindowState = FormWindowState.Normal;
        }

        private void TextSent(User fromUser, User toUser, ushort tmsid, string text, DateTime dt)
        {
            UserTabPage page = GetConversation(toUser, true);
            // FindPending takes the oldest Sending row with the same text; with no such row, for
            // example after the tabs were cleared, a new row is added under fromUser. Two
            // identical texts "ok" are therefore matched in order: the first report marks the
            // first row and the second report marks the second.
            ListViewItem item = page.Body.FindPending(text) ?? page.Body.AddMessage(dt, fromUser.ToString(), text, TMSBody.Sending);
            item.Tag = tmsid;
            item.SubItems[3].Text = TMSBody.Sent;
        }

        private void TextAcknowledged(ushort tmsid, bool success)
        {
            // Every tab is searched, and in each tab the first row holding this tmsid is updated;
            // when no row holds it, the acknowledgement changes nothing.
            foreach (UserTabPage page in conversations.TabPages)
            {
                ListViewItem item = page.Body.FindByTmsId(tmsid);
                if (item != null)
                    item.SubItems[3].Text = success ? TMSBody.Delivered : TMSBody.Failed;
            }
        }

        private void TextMessagingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is turned into a hide; application exit and system shutdown
            // let the form close normally.
            if (e.CloseReason != CloseReason.UserClosing)
                return;
            // Hiding instead of closing keeps the form and its client event handlers alive, so
            // later incoming texts can show it again.
            e.Cancel = true;
            Hide();
            if (GlobalClientSettings.ClientSettings.ClearTextsOnWindowClose)
                conversations.TabPages.Clear();
        }
    }
}
