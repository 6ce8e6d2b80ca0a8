/*
 * Serializable zone: an id, a name, a visibility flag and an array of Channel. The constructors
 * keep channels non-null, the copy constructor duplicates each Channel through Channel's copy
 * constructor, and ApplyAliasAndVisibility overwrites name and visibility on the zone and its
 * channels from another Zone.
 */
using System;
using System.Collections.Generic;
using CustomSerializer;

namespace TurboVUi
{
    [Serializable]  
    public class Zone 
    {
        [FieldOrder(0)]public ushort id;
        [FieldOrder(1)]public Channel[] channels = new Channel[0];
        [FieldOrder(2)]public string name = "";
        [FieldOrder(3)]public bool visible = true;


        public Zone() { }
        public Zone(ushort id, string name, bool visible, Channel[] channels) 
        {
            this.id = id;
            this.name = name;
            this.channels = channels;
            this.visible = visible;
            // A null array becomes an empty one, so the copy constructor's loop can run over
            // channels.
            if (this.channels == null)
                this.channels = new Channel[0];
        }

        public Zone(Zone zone)
        {
            this.id = zone.id;
            this.name = zone.name;
            this.visible = zone.visible;

            List<Channel> list = new List<Channel>();
            foreach (Channel chan in zone.channels)
            {
                list.Add(new Channel(chan));
            }

            this.channels = list.ToArray();
        }

        //required to be backwards compat since jboss will only send translated alias not the original alias
        //and since we use the serial number to zone matching, we need to be able to rename
        public void ApplyAliasAndVisibility(Zone alias)
        {
            if (alias != null)
            {
                name = alias.name;
                visible = alias.visible;
                if (channels != null && alias.channels != null)
                {
                    // Channels are paired by position, not by id, up to the shorter array; for
                    // example, 5 channels against an alias with 3 renames the first 3 and leaves
                    // the last 2 as they were.
                    for (int i = 0; i < Math.Min(channels.Length, alias.channels.Length); i++)
                    {
                        channels[i].ApplyAliasAndVisibility(alias.channels[i]);
                    }
                }

            }
        }

        public override string ToString()
        {
            return name;
        }

       
    }

   
  

   
   
}
