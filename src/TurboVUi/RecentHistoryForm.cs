/*
 * A window built in code that mirrors the gateway's history. The client's add, update and remove
 * events are marshalled onto the UI thread through UIHandler.Instance.Invoke and applied to
 * historyList, whose rows come from CreateItem. GetAudioId decides whether a row can be replayed
 * through client.PlayAudioHistoryEvent. The zone combo is bound to a BindingSource supplied from
 * outside; choosing a zone refills the channel combo with that zone's visible channels, and a
 * user's channel choice is sent back with SelectZoneChannel.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SelvoRix;
using Shared;

namespace TurboVUi
{
    /// <summary>
    /// View ▸ Recent History: the gateway's events as they arrive, the mirrored radio display, the
    /// zone/channel pickers and the channel type. Double-clicking an audio row (or the main
    /// window's Replay) plays that call again through the client's history playback. Closing only
    /// hides the window.
    /// </summary>
    public class RecentHistoryForm : BrandedForm
    {
        TurboVUi_Gateway_Client client;
        /// <summary>
        /// The mirrored display is docked to the top at a fixed 110 px height.
        /// </summary>
        RadioDisplayCtrl display = new RadioDisplayCtrl() { Dock = DockStyle.Top, Height = 110 };
        ComboBox zoneCombo = new ComboBox() { Name = "zoneCombo", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        ComboBox channelCombo = new ComboBox() { Name = "channelCombo", DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        Label channelType = new Label() { Name = "channelType", AutoSize = true, Padding = new Padding(0, 5, 0, 0) };
        ListView historyList = CreateHistoryListView("historyList");

        public RecentHistoryForm(TurboVUi_Gateway_Client client)
        {
            this.client = client;
            Text = "Recent History";
            Size = new Size(640, 480);

            FlowLayoutPanel pickers = new FlowLayoutPanel() { Dock = DockStyle.Top, AutoSize = true };
            pickers.Controls.Add(new Label() { Text = "Zone:", AutoSize = true, Padding = new Padding(0, 5, 0, 0) });
            pickers.Controls.Add(zoneCombo);
            pickers.Controls.Add(new Label() { Text = "Channel:", AutoSize = true, Padding = new Padding(0, 5, 0, 0) });
            pickers.Controls.Add(channelCombo);
            pickers.Controls.Add(channelType);
            // Docked controls added later are laid out first, so display takes the very top, the
            // pickers sit under it, and historyList fills the rest.
            Controls.Add(historyList);
            Controls.Add(pickers);
            Controls.Add(display);

            // SelectedIndexChanged fires for programmatic changes too, so binding and setZone also
            // refill the channels. SelectionChangeCommitted fires only on a user choice, so
            // setChannel never echoes a selection back to the gateway.
            zoneCombo.SelectedIndexChanged += (s, e) => FillChannels();
            channelCombo.SelectionChangeCommitted += channelCombo_SelectionChangeCommitted;
            // Only the first selected row is replayed.
            historyList.DoubleClick += (s, e) => { if (historyList.SelectedItems.Count > 0) Replay((HistoryEventListItem)historyList.SelectedItems[0]); };
            // Only a user close is turned into a hide, which keeps the history; closing for any
            // other reason proceeds normally.
            FormClosing += (s, e) => { if (e.CloseReason == CloseReason.UserClosing) { e.Cancel = true; Hide(); } };

            // Invoke blocks the raising thread until the row update has run on the UI thread.
            client.OnHistoryEvent += (sender, e) => UIHandler.Instance.Invoke(new MethodInvoker(() => AddEvent(e)));
            client.OnHistoryEventV2 += (sender, e) => UIHandler.Instance.Invoke(new MethodInvoker(() => AddEvent(e)));
            client.OnRemoveHistoryEvent += e => UIHandler.Instance.Invoke(new MethodInvoker(() => RemoveEvent(e)));
        }

        internal static ListView CreateHistoryListView(string name)
        {
            ListView list = new ListView() { Name = name, Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, SmallImageList = new ImageList() };
            // These image keys are the names CreateItem assigns to its rows.
            list.SmallImageList.Images.Add("speaker.gif", DrawIcon("♪", Color.RoyalBlue));
            list.SmallImageList.Images.Add("exclamation.gif", DrawIcon("!", Color.Red));
            list.Columns.Add("Time", 140);
            list.Columns.Add("User", 120);
            list.Columns.Add("Zone / Channel", 90);
            list.Columns.Add("Event", 260);
            return list;
        }

        static Image DrawIcon(string glyph, Color color)
        {
            // Each icon is a 16×16 bitmap with the glyph drawn in bold 10 px type, offset 3 px
            // right and 1 px down.
            Bitmap bitmap = new Bitmap(16, 16);
            using (Graphics g = Graphics.FromImage(bitmap))
            using (Font font = new Font(FontFamily.GenericSansSerif, 10f, FontStyle.Bold, GraphicsUnit.Pixel))
            using (Brush brush = new SolidBrush(color))
                g.DrawString(glyph, font, brush, 3, 1);
            return bitmap;
        }

        /// <summary>The row for an event: the typed rows of HistoryEventListItem.cs, else its details text.</summary>
        internal static HistoryEventListItem CreateItem(HistoryEvent e)
        {
            // The three typed rows are tested first; V2 events and any other kind fall through to
            // a generic row, with a speaker or exclamation image chosen by type and an empty image
            // name otherwise.
            if (e is AudioHistoryEvent) return new AudioHistoryEventListItem((AudioHistoryEvent)e);
            if (e is CallAlertHistoryEvent) return new CallAlertHistoryEventListItem((CallAlertHistoryEvent)e);
            if (e is EmergencyHistoryEvent) return new EmergencyHistoryEventListItem(e);
            string image = e is AudioHistoryEventV2 ? "speaker.gif" : (e is CallAlertHistoryEventV2 || e is EmergencyHistoryEventV2) ? "exclamation.gif" : "";
            HistoryEventListItem item = new HistoryEventListItem(e, image);
            // A generic row shows the event's details text as a single extra column.
            item.SubItems.Add(e.GetDetails());
            return item;
        }

        internal static AudioID GetAudioId(HistoryEvent e)
        {
            // Only these two audio event kinds carry an audio id; every other event yields null,
            // which Replay and ReplayLastAudioStream treat as not replayable.
            if (e is AudioHistoryEvent) return ((AudioHistoryEvent)e).audio_id;
            if (e is AudioHistoryEventV2) return ((AudioHistoryEventV2)e).audio_id;
            return null;
        }

        private void AddEvent(HistoryEvent e)
        {
            // A known event (same id and kind) coming again, e.g. a call that has ended, updates its row.
            HistoryEventListItem known = historyList.Items.Cast<HistoryEventListItem>().FirstOrDefault(i => e.uid != 0 && i.Event.uid == e.uid && i.Event.GetType() == e.GetType());
            if (known != null)
            {
                // The replacement takes the old row's index, so an updated event keeps its place
                // in the list.
                historyList.Items[known.Index] = CreateItem(e);
                return;
            }
            ListViewItem added = historyList.Items.Add(CreateItem(e));
            // The new row is scrolled into view only while the window is shown.
            if (Visible)
                added.EnsureVisible();
        }

        private void RemoveEvent(HistoryEvent e)
        {
            // Matching uses uid and timestamp but not type, and every matching row is removed.
            // ToArray takes a snapshot first so rows can be removed without changing the
            // collection being enumerated.
            foreach (HistoryEventListItem item in historyList.Items.Cast<HistoryEventListItem>().Where(i => i.Event.uid == e.uid && i.Event.timestamp == e.timestamp).ToArray())
                historyList.Items.Remove(item);
        }

        private void Replay(HistoryEventListItem item)
        {
            AudioID aid = GetAudioId(item.Event);
            if (aid != null)
                client.PlayAudioHistoryEvent(aid, 0);
        }

        public void ReplayLastAudioStream()
        {
            // This picks the last row in list order that has an audio id; rows that were updated
            // in place keep their original position.
            HistoryEventListItem last = historyList.Items.Cast<HistoryEventListItem>().LastOrDefault(i => GetAudioId(i.Event) != null);
            if (last != null)
                Replay(last);
        }

        public void RefreshItems()
        {
            // Each row's Update is called, and then the list scrolls to its last row if there is
            // one.
            foreach (HistoryEventListItem item in historyList.Items)
                item.Update();
            if (historyList.Items.Count > 0)
                historyList.Items[historyList.Items.Count - 1].EnsureVisible();
        }

        public void UpdateRadioDisplay(TextDisplayParams[] lines)
        {
            display.DisplayText = lines;
        }

        public void SetZoneDataSource(BindingSource zones)
        {
            zoneCombo.DataSource = zones;
        }

        public void setZone(ushort zone)
        {
            // There is no break, so if several zones share an id the last one wins, and with no
            // match the selection is left unchanged. Changing the index refills channelCombo, so
            // call this before setChannel.
            for (int i = 0; i < zoneCombo.Items.Count; i++)
                if (((Zone)zoneCombo.Items[i]).id == zone)
                    zoneCombo.SelectedIndex = i;
        }

        public void setChannel(ushort chan)
        {
            // Only the visible channels of the currently selected zone are searched, so a hidden
            // or unknown id leaves the selection as it was.
            for (int i = 0; i < channelCombo.Items.Count; i++)
                if (((Channel)channelCombo.Items[i]).id == chan)
                    channelCombo.SelectedIndex = i;
        }

        public void SetChannelType(CHANNEL_TYPE type)
        {
            // Any other channel type blanks the label.
            channelType.Text = type == CHANNEL_TYPE.DIGITAL ? "Digital" : type == CHANNEL_TYPE.ANALOG ? "Analog" : "";
        }

        private void FillChannels()
        {
            // The list is cleared first, so it stays empty when no Zone is selected.
            channelCombo.Items.Clear();
            Zone zone = zoneCombo.SelectedItem as Zone;
            if (zone != null)
                channelCombo.Items.AddRange(zone.channels.Where(c => c.visible).ToArray());
        }

        private void channelCombo_SelectionChangeCommitted(object sender, EventArgs e)
        {
            Zone zone = zoneCombo.SelectedItem as Zone;
            Channel chan = channelCombo.SelectedItem as Channel;
            // The gateway is told only when both a zone and a channel are chosen, and the zone id
            // is passed before the channel id.
            if (zone != null && chan != null)
                client.SelectZoneChannel(zone.id, chan.id);
        }
    }
}
