/*
 * Builds a zone submenu with one drop-down item per visible channel. A click on any of those items
 * becomes a single OnMenuSelectZoneChannel call carrying the zone id and the channel id.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace TurboVUi
{
    class ZoneToolStripMenuItem : ToolStripMenuItem
    {
        public Zone zone;

        public event OnMenuSelectZoneChannelDel OnMenuSelectZoneChannel;


        public ZoneToolStripMenuItem(Zone zone)
        {
            this.zone = zone;
            this.Text = zone.name;

            // Channels whose visible flag is false get no item, so they can't be chosen from this
            // menu.
            foreach (Channel c in zone.channels)
            {
                if (c.visible)
                {
                    ChannelToolStripMenuItem i = new ChannelToolStripMenuItem(c);
                    i.Click += new EventHandler(item_Click);
                    this.DropDownItems.Add(i);
                }
            }
        }

        private void item_Click(Object sender, EventArgs e)
        {
            if (sender is ChannelToolStripMenuItem)
            {
                ChannelToolStripMenuItem chanItem = (ChannelToolStripMenuItem)sender;
                // The zone id comes from the clicked item's owner, so a click on an item outside a
                // zone menu is ignored.
                if (chanItem.OwnerItem is ZoneToolStripMenuItem)
                {
                    ZoneToolStripMenuItem zoneItem = (ZoneToolStripMenuItem)chanItem.OwnerItem;
                    // With no subscriber, the click does nothing.
                    if (OnMenuSelectZoneChannel != null)
                    {
                        OnMenuSelectZoneChannel(zoneItem.zone.id, chanItem.channel.id);
                    }
                }
            }
        }
    }
}
