/*
 * Requests go out through client.GetPreviousHistoryEvents. Answers come back on
 * OnGetPreviousHistoryEvents, are marshalled to the UI thread and are shown by ShowPage. ShowPage
 * replaces the rows and records the oldest and newest timestamps that the buttons page from.
 * OnShow resets the list to the newest page. RecentHistoryForm helpers build the list, its rows
 * and the audio ids.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace TurboVUi
{
    /// <summary>
    /// View ▸ Browse History: pages of earlier events fetched from the gateway, PageSize at a
    /// time; Earlier asks for the events before the oldest row shown, Later for those after the
    /// newest. Double-clicking an audio row plays it. Closing only hides the window.
    /// </summary>
    public class BrowseHistoryForm : BrandedForm
    {
        public const uint PageSize = 50;

        TurboVUi_Gateway_Client client;
        ListView historyList = RecentHistoryForm.CreateHistoryListView("historyList");
        Button earlierButton = new Button() { Name = "earlierButton", Text = "< Earlier", Dock = DockStyle.Left };
        Button laterButton = new Button() { Name = "laterButton", Text = "Later >", Dock = DockStyle.Right };
        Label pageLabel = new Label() { Name = "pageLabel", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter };
        /// <summary>
        /// Both hold default(DateTime) until the first non-empty page arrives.
        /// </summary>
        DateTime oldest, newest;

        public BrowseHistoryForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Browse History";
            Size = new Size(640, 480);
            Panel bottom = new Panel() { Dock = DockStyle.Bottom, Height = 28 };
            bottom.Controls.Add(pageLabel);
            bottom.Controls.Add(earlierButton);
            bottom.Controls.Add(laterButton);
            Controls.Add(historyList);
            Controls.Add(bottom);

            earlierButton.Click += (s, e) => client.GetPreviousHistoryEvents(oldest, PageSize, false);
            laterButton.Click += (s, e) => client.GetPreviousHistoryEvents(newest, PageSize, true);
            historyList.DoubleClick += historyList_DoubleClick;
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };
            // Every answer is shown, whichever button or OnShow asked for it.
            client.OnGetPreviousHistoryEvents += (events, searchForward) => UIHandler.Instance.Invoke(new MethodInvoker(() => ShowPage(events, searchForward)));
        }

        /// <summary>Starts again from the newest events.</summary>
        public void OnShow()
        {
            historyList.Items.Clear();
            pageLabel.Text = "Loading…";
            // Uses UtcNow because the timestamps are compared in UTC; ShowPage converts them to
            // local time only for display.
            client.GetPreviousHistoryEvents(DateTime.UtcNow, PageSize, false);
        }

        private void ShowPage(HistoryEvent[] events, bool searchForward)
        {
            // An empty answer keeps the rows and bounds, so clicking again repeats the same
            // request.
            if (events.Length == 0)
            {
                // Nothing further that way: the page shown stays.
                pageLabel.Text = searchForward ? "No later events" : "No earlier events";
                return;
            }
            historyList.BeginUpdate();
            historyList.Items.Clear();
            // Sorted ascending, so the oldest event is on top whatever order the gateway sends.
            foreach (HistoryEvent e in events.OrderBy(ev => ev.timestamp))
                historyList.Items.Add(RecentHistoryForm.CreateItem(e));
            historyList.EndUpdate();
            // Example: events at 10:05, 09:50 and 10:00 give oldest 09:50 and newest 10:05, and
            // the label reads "09:50 – 10:05" in local time.
            oldest = events.Min(ev => ev.timestamp);
            newest = events.Max(ev => ev.timestamp);
            pageLabel.Text = oldest.ToLocalTime().ToString("g") + " – " + newest.ToLocalTime().ToString("g");
        }

        private void historyList_DoubleClick(object sender, EventArgs e)
        {
            if (historyList.SelectedItems.Count == 0)
                return;
            // The cast holds because every row comes from RecentHistoryForm.CreateItem.
            AudioID aid = RecentHistoryForm.GetAudioId(((HistoryEventListItem)historyList.SelectedItems[0]).Event);
            // Events that carry no audio give null and are ignored.
            if (aid != null)
                client.PlayAudioHistoryEvent(aid, 0);
        }
    }
}
