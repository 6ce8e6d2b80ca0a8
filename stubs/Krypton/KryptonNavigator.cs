// Stand-in for the Krypton Navigator (ComponentFactory.Krypton.Navigator), which is not available here:
// the navigator is a TabControl and a page a TabPage; the tab font is applied to the control's Font.
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    public class NavigatorState
    {
        public PaletteTriple Tab { get; } = new PaletteTriple();
    }

    public class KryptonNavigator : TabControl
    {
        public KryptonNavigator() { StateCommon.Tab.Content.ShortText.FontSet = f => Font = f; }
        public NavigatorState StateCommon { get; } = new NavigatorState();
    }

    public class KryptonPage : TabPage
    {
        public KryptonPage() { StateCommon.Tab.Content.ShortText.FontSet = f => Font = f; }
        public NavigatorState StateCommon { get; } = new NavigatorState();
    }
}
