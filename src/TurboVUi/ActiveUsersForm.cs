/*
 * Fills a details ListView that is rebuilt from scratch on every reload. The clients in
 * client.PCUsers come first, minus those in loggedOut, then the non-client statuses from a
 * DispatchSubscriberList fed by a GatewaySubscriberList that holds this one client. Gateway and
 * subscriber events may come on other threads, so they reload through UIHandler.Instance.Invoke.
 * Those handlers and Reload share loggedOut, so every access locks it. While the client reports
 * that it is not connected, the list stays empty.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DispatchCore.UserManager;
using Shared;

namespace TurboVUi
{
    /// <summary>
    /// View ▸ Active Users: the clients logged into the gateway (client.PCUsers) and the radios and
    /// groups it reports, with their icons and availability. Closing only hides the window.
    /// </summary>
    public class ActiveUsersForm : BrandedForm
    {
        TurboVUi_Gateway_Client client;
        DispatchSubscriberList subscribers;
        /// <summary>
        /// ShowItemToolTips is needed for the client rows' tooltips to show.
        /// </summary>
        ListView userList = new ListView() { Name = "userList", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, ShowItemToolTips = true };
        // Clients the gateway reported logged out since its last full list.
        List<ulong> loggedOut = new List<ulong>();

        public ActiveUsersForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Active Users";
            Size = new Size(520, 400);
            // Icons are indexed by TurboVUi_Client_Helper.GetImageIndexFromUser, so the list must
            // use the same helper's image list.
            userList.SmallImageList = TurboVUi_Client_Helper.GetUserImageList();
            userList.Columns.Add("Name", 160);
            userList.Columns.Add("Id", 70);
            userList.Columns.Add("Status", 90);
            userList.Columns.Add("Details", 170);
            Controls.Add(userList);
            // Only a user close becomes a hide; any other close reason closes the form.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
            // Reloads whenever the window is shown, so it opens with current data.
            VisibleChanged += (s, e) => { if (Visible) Reload(); };

            GatewaySubscriberList gatewayList = new GatewaySubscriberList(true);
            gatewayList.AddClient(client);
            subscribers = new DispatchSubscriberList(gatewayList);
            subscribers.OnStatusChange += status => ReloadOnUIThread();
            subscribers.OnStatusesChange += statuses => ReloadOnUIThread();
            subscribers.OnStatusRemove += user => ReloadOnUIThread();
            subscribers.OnStatusesRemove += users => ReloadOnUIThread();
            // This event clears the logged-out ids, so client.PCUsers alone decides which clients
            // are listed.
            client.OnChangePcUserExStatus += (c, msg) => { lock (loggedOut) loggedOut.Clear(); ReloadOnUIThread(); };
            // Ids may be added more than once until the next clear; Contains still works with
            // duplicates.
            client.OnChangePcUserStatusUnavailable += (c, msg) => { lock (loggedOut) loggedOut.AddRange(msg.users.Select(u => u.id)); ReloadOnUIThread(); };
            // After a disconnect, Reload lists nothing if IsConnected reports false.
            client.OnDisconnect += (c, trialExpired) => ReloadOnUIThread();
        }

        private void ReloadOnUIThread()
        {
            UIHandler.Instance.Invoke(new MethodInvoker(Reload));
        }

        private void Reload()
        {
            // BeginUpdate/EndUpdate batch the clear and re-add into one repaint.
            userList.BeginUpdate();
            userList.Items.Clear();
            if (client.IsConnected())
            {
                foreach (PCUserEx user in client.PCUsers)
                {
                    // The lock is taken for each user, so a logged-out event can land between
                    // rows.
                    lock (loggedOut)
                        if (loggedOut.Contains(user.id))
                            continue;
                    Add(user, true, "Logged in", user.computerName + " (" + user.loginTime.ToLocalTime().ToString("g") + ")").ToolTipText = user.GetToolTipText();
                }
                // Clients are left out here because they are already listed from PCUsers.
                foreach (DispatchSubscriberStatus status in subscribers.GetAllUserStatuses().Where(s => !s.User.isClient))
                {
                    // Emergency wins over every other state, including Group. Then a call wins
                    // over availability. Example: an available radio that is transmitting, with no
                    // emergency, shows "In call".
                    string state = status.User.isGroup ? "Group" : status.IsAvailable ? "Available" : "Unavailable";
                    if (status.HasEmergency) state = "Emergency";
                    else if (status.IsTransmitting || status.IsReceiving) state = "In call";
                    // Availability picks the icon; client rows always pass true.
                    Add(status.User, status.IsAvailable, state, status.LastUpdated.ToLocalTime().ToString("g"));
                }
            }
            userList.EndUpdate();
        }

        private ListViewItem Add(User user, bool available, string state, string details)
        {
            ListViewItem item = new ListViewItem(new string[] { user.ToString(), user.id.ToString(), state, details }, TurboVUi_Client_Helper.GetImageIndexFromUser(user, available));
            userList.Items.Add(item);
            return item;
        }
    }
}
