using System.Windows.Forms;

namespace TurboVUi
{
    /// <summary>
    /// Menu item that carries one typed object in its public obj field.
    /// </summary>
    class ListItemEx<T> : ToolStripMenuItem
    {
        public T obj;
    }
}
