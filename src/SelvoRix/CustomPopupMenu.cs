using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// Drop-down that shows one control (e.g. a volume slider) as its only item.
    /// </summary>
    public class CustomPopupMenu : ToolStripDropDown
    {
        public CustomPopupMenu(Control content)
        {
            AutoSize = false;
            Padding = Padding.Empty;
            Margin = Padding.Empty;
            ToolStripControlHost host = new ToolStripControlHost(content) { AutoSize = false, Margin = Padding.Empty, Padding = Padding.Empty, Size = content.Size };
            Items.Add(host);
            Size = content.Size;
        }
    }
}
