namespace TurboVUi
{
    /// <summary>
    /// The list OnArrayListChangeDel reports.
    /// </summary>
    public class ArrayListEx : System.Collections.ArrayList
    {
    }
}
