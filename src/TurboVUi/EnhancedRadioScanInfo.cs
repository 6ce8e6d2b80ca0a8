/*
 * Serializable data for a scan group and its member scan channels. A group names a zone and a
 * channel, and holds a friendly name, an attachment ID and an array of EnhancedUIScanChannel
 * entries, each naming its own zone, channel and name. Both types offer a parameterless
 * constructor, a field-setting constructor and a copy constructor, and ToString returns the name
 * alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CustomSerializer;

namespace TurboVUi
{
    [Serializable]
    public class EnhancedUIScanGroup 
    {		
		[FieldOrder(0)]public ushort zoneId;
		[FieldOrder(1)]public ushort channelId;
        [FieldOrder(2)]public EnhancedUIScanChannel[] scanChannels = new EnhancedUIScanChannel[0];	// The scan channel if its a scanlist (Red Button)
        [FieldOrder(3)]public string name = "";	// Friendly name
		[FieldOrder(4)]public AttachmentID attachment_id = new AttachmentID();	// Attachment ID of associated ICUAttachment record

    

        public EnhancedUIScanGroup() { }
        public EnhancedUIScanGroup(ushort zoneId, ushort channelId, string name, EnhancedUIScanChannel[] scanChannels, AttachmentID attachment_id)
        {
			this.zoneId			= zoneId;
			this.channelId		= channelId;
			this.name		= name;
			this.scanChannels = scanChannels;
			this.attachment_id = attachment_id;

            // A null array passed in is replaced by an empty one, so later code, including the
            // copy constructor's loop over scanChannels, can iterate without a null check.
            if (this.scanChannels == null)
                this.scanChannels = new EnhancedUIScanChannel[0];
        }

        public EnhancedUIScanGroup(EnhancedUIScanGroup enhancedUIScanGroup)
        {
            this.zoneId				= enhancedUIScanGroup.zoneId;
			this.channelId			= enhancedUIScanGroup.channelId;
            this.name				= enhancedUIScanGroup.name;

          // Each scan channel is copied into a new EnhancedUIScanChannel in the same order, so
          // edits to the copy's channels do not reach the source group's channels.
          List<EnhancedUIScanChannel> list = new List<EnhancedUIScanChannel>();
            foreach (EnhancedUIScanChannel scanChan in enhancedUIScanGroup.scanChannels)
            {
                list.Add(new EnhancedUIScanChannel(scanChan));
            }

            this.scanChannels = list.ToArray();

			this.attachment_id = enhancedUIScanGroup.attachment_id;

        }

        public override string ToString()
        {
            return name;
        }
    }

    [Serializable]
    public class EnhancedUIScanChannel 
    {
		[FieldOrder(0)] public ushort zoneId;
        [FieldOrder(1)] public ushort channelId;
        [FieldOrder(2)] public string name = "";

        public EnhancedUIScanChannel() { }
        public EnhancedUIScanChannel(ushort zoneId, ushort channelId, string name)
        {
            this.zoneId = zoneId;
            this.channelId = channelId;
            this.name = name;
        }

        public EnhancedUIScanChannel(EnhancedUIScanChannel scanChan)
        {
            this.zoneId		= scanChan.zoneId;
            this.channelId  = scanChan.channelId;
			this.name		= scanChan.name;

        }
        public override string ToString()
        {
            return name;
        }

    }

   
}
