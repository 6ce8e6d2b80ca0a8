using System;
using CustomSerializer;



namespace TurboVUi
{
    [Serializable]  	
    public class Channel 
    {
		[FieldOrder(0)]public ushort id;	
		[FieldOrder(1)]public string name = "";
		[FieldOrder(2)]public CHANNEL_TYPE type;
		[FieldOrder(3)]public bool visible = true;

        

        public Channel() { }
        public Channel(ushort id, string name, bool visible, CHANNEL_TYPE type) 
        {
            this.id = id;
            this.name = name;
            this.type = type;
            this.visible = visible;
        }

        public Channel(Channel chan)
        {
            this.id = chan.id;
            this.name = chan.name;
            this.type = chan.type;
            this.visible = chan.visible;
        }

		//required to be backwards compat since jboss will only send translated alias not the original alias
		//and since we use the serial number to zone matching, we need to be able to rename
		public void ApplyAliasAndVisibility(Channel aliasChannel)
        {
            if (aliasChannel != null)
            {
                name = aliasChannel.name;
                visible = aliasChannel.visible;                
            }
        }

        public override string ToString()
        {
            return name;
        }
    }

    
}
