/*
 * Represents a Channel as a menu item: it keeps the channel, shows its name as text and picks an
 * icon by channel type, with icons loaded from the assembly's resources.
 */
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace TurboVUi {
    class ChannelToolStripMenuItem : ToolStripMenuItem {
        Image digitalImage;
        Image analogImage;
        public Channel channel;
        public ChannelToolStripMenuItem() {
            // The resource base name is the program assembly's name plus .Properties.Resources.
            System.Resources.ResourceManager resManager = new System.Resources.ResourceManager(typeof(TurboVUi.Program).Assembly.GetName().Name + ".Properties.Resources", typeof(TurboVUi.Properties.Resources).Assembly);
            this.digitalImage = ((System.Drawing.Image)(resManager.GetObject("user_empty")));
            this.analogImage= ((System.Drawing.Image)(resManager.GetObject("user_empty")));
        }

        public ChannelToolStripMenuItem(Channel chan) : this() {

            channel = chan;

            // A type that is neither digital nor analog leaves Image unset.
            if ( chan.type == CHANNEL_TYPE.DIGITAL) {
                this.Image = digitalImage;
            }
            if (chan.type == CHANNEL_TYPE.ANALOG) {
                this.Image = analogImage;
            }

            this.Text = chan.name;
        }
    }
}
