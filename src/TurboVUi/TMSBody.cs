using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// The messages of one text conversation: time, sender, text and delivery state. An outgoing
    /// row keeps the gateway's text id (tmsid) in its Tag once the gateway has reported it sent.
    /// </summary>
    public class TMSBody : ListView
    {
        public const string Sending = "Sending", Sent = "Sent", Delivered = "Delivered", Failed = "Failed", Received = "Received";

        public TMSBody()
        {
            View = View.Details;
            FullRowSelect = true;
            HeaderStyle = ColumnHeaderStyle.Nonclickable;
            Columns.Add("Time", 120);
            Columns.Add("From", 110);
            Columns.Add("Message", 260);
            Columns.Add("State", 80);
        }

        public Font CtiFont
        {
            get { return Font; }
            set { Font = value; }
        }

        public ListViewItem AddMessage(DateTime time, string from, string text, string state)
        {
            ListViewItem item = new ListViewItem(new string[] { time.ToLocalTime().ToString("g"), from, text, state });
            Items.Add(item);
            // Under Mono, scrolling a list that was never shown can throw (larger fonts).
            if (Visible)
                item.EnsureVisible();
            return item;
        }

        /// <summary>The oldest outgoing row with this text that the gateway has not yet confirmed.</summary>
        public ListViewItem FindPending(string text)
        {
            foreach (ListViewItem item in Items)
                if (item.SubItems[3].Text == Sending && item.SubItems[2].Text == text)
                    return item;
            return null;
        }

        public ListViewItem FindByTmsId(ushort tmsid)
        {
            foreach (ListViewItem item in Items)
                if (item.Tag is ushort && (ushort)item.Tag == tmsid)
                    return item;
            return null;
        }
    }
}
