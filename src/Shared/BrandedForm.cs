using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// Common base of the program's windows.
    /// </summary>
    public class BrandedForm : Form
    {
    }
}
