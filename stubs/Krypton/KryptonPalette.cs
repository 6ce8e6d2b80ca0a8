// Stand-in for the Krypton Toolkit palette/state objects (ComponentFactory.Krypton.Toolkit), which is not
// available here: plain value holders; a control that owns a state applies its colours and fonts to itself.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// These enums hold only the members named here, fewer than Krypton's own.
    /// </summary>
    public enum PaletteMode { Global, Custom }
    public enum PaletteColorStyle { Solid, Linear25, OneNote }
    public enum PaletteDrawBorders { None, All }
    public enum InheritBool { Inherit, True }
    public enum PaletteRelativeAlign { Inherit, Center }

    public class PaletteImage
    {
        public float Transparency { get; set; }
    }

    public class PaletteText
    {
        /// <summary>
        /// Only Color1 and Font are passed on, through these callbacks set by the owning control.
        /// Color2, MultiLine and MultiLineH are stored but never drawn. On a text object that no
        /// control wired, setting any value changes nothing on screen.
        /// </summary>
        internal Action<Color> ColorSet;
        internal Action<Font> FontSet;
        private Color color1;
        private Font font;
        public Color Color1 { get { return color1; } set { color1 = value; ColorSet?.Invoke(value); } }
        public Color Color2 { get; set; }
        public Font Font { get { return font; } set { font = value; FontSet?.Invoke(value); } }
        public InheritBool MultiLine { get; set; }
        public PaletteRelativeAlign MultiLineH { get; set; }
    }

    public class PaletteContent
    {
        internal Action<Font> FontSet;
        private Font font;
        public PaletteImage Image { get; } = new PaletteImage();
        public PaletteText ShortText { get; } = new PaletteText();
        public Padding Padding { get; set; }
        public Font Font { get { return font; } set { font = value; FontSet?.Invoke(value); } }
    }

    /// <summary>
    /// Color2 and ColorStyle are stored only, so no gradient is drawn as Krypton would draw one.
    /// </summary>
    public class PaletteBack
    {
        internal Action<Color> ColorSet;
        private Color color1;
        public Color Color1 { get { return color1; } set { color1 = value; ColorSet?.Invoke(value); } }
        public Color Color2 { get; set; }
        public PaletteColorStyle ColorStyle { get; set; }
    }

    /// <summary>
    /// Border values are stored only; the Windows Forms control shows no border colour, rounding or
    /// width from them.
    /// </summary>
    public class PaletteBorder
    {
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
        public PaletteDrawBorders DrawBorders { get; set; }
        public int Rounding { get; set; }
        public int Width { get; set; }
    }

    public class PaletteTriple
    {
        public PaletteBack Back { get; } = new PaletteBack();
        public PaletteBorder Border { get; } = new PaletteBorder();
        public PaletteContent Content { get; } = new PaletteContent();
    }

    public class PaletteMenuState
    {
        public PaletteTriple Heading { get; } = new PaletteTriple();
        public PaletteTriple ItemImage { get; } = new PaletteTriple();
    }

    /// <summary>The states and overrides the palette styles name; T is the state object of the style.</summary>
    public class PaletteStates<T> where T : new()
    {
        public T OverrideBolded { get; } = new T();
        public T OverrideDefault { get; } = new T();
        public T OverrideFocus { get; } = new T();
        public T OverrideNotVisited { get; } = new T();
        public T OverridePressed { get; } = new T();
        public T OverrideToday { get; } = new T();
        public T OverrideVisited { get; } = new T();
        public T StateActive { get; } = new T();
        public T StateChecked { get; } = new T();
        public T StateCheckedNormal { get; } = new T();
        public T StateCheckedPressed { get; } = new T();
        public T StateCheckedTracking { get; } = new T();
        public T StateCommon { get; } = new T();
        public T StateDisabled { get; } = new T();
        public T StateNormal { get; } = new T();
        public T StateOthers { get; } = new T();
        public T StatePressed { get; } = new T();
        public T StateSelected { get; } = new T();
        public T StateTracking { get; } = new T();
    }

    public class PaletteButtonStyles
    {
        public PaletteStates<PaletteTriple> ButtonAlternate { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonBreadCrumb { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonButtonSpec { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCalendarDay { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCluster { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCommand { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCommon { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCustom1 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCustom2 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonCustom3 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonForm { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonFormClose { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonGallery { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonInputControl { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonListItem { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonLowProfile { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonNavigatorMini { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonNavigatorOverflow { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonNavigatorStack { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> ButtonStandalone { get; } = new PaletteStates<PaletteTriple>();
    }

    public class PaletteHeaderStyles
    {
        public PaletteStates<PaletteTriple> HeaderCalendar { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderCommon { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderCustom1 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderCustom2 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderDockActive { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderDockInactive { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderForm { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderPrimary { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> HeaderSecondary { get; } = new PaletteStates<PaletteTriple>();
    }

    public class PaletteInputControlStyles
    {
        public PaletteStates<PaletteTriple> InputControlCommon { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> InputControlCustom1 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> InputControlRibbon { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> InputControlStandalone { get; } = new PaletteStates<PaletteTriple>();
    }

    public class PaletteLabelStyles
    {
        public PaletteStates<PaletteContent> LabelBoldControl { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelBoldPanel { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelCaptionPanel { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelCommon { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelCustom1 { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelCustom2 { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelCustom3 { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelItalicControl { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelItalicPanel { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelKeyTip { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelNormalControl { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelNormalPanel { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelSuperTip { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelTitleControl { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelTitlePanel { get; } = new PaletteStates<PaletteContent>();
        public PaletteStates<PaletteContent> LabelToolTip { get; } = new PaletteStates<PaletteContent>();
    }

    public class PaletteTabStyles
    {
        public PaletteStates<PaletteTriple> TabCommon { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabCustom1 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabCustom2 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabCustom3 { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabDock { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabDockAutoHidden { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabHighProfile { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabLowProfile { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabOneNote { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> TabStandardProfile { get; } = new PaletteStates<PaletteTriple>();
    }

    /// <summary>
    /// Every style and state here is a plain holder with no callbacks, so values set on a palette
    /// never reach any control, unlike Krypton, where a control using the palette is restyled.
    /// </summary>
    public class KryptonPalette : Component
    {
        public KryptonPalette(IContainer container) { container?.Add(this); }
        public PaletteButtonStyles ButtonStyles { get; } = new PaletteButtonStyles();
        public PaletteStates<PaletteTriple> CalendarDay { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteTriple> Common { get; } = new PaletteStates<PaletteTriple>();
        public PaletteStates<PaletteMenuState> ContextMenu { get; } = new PaletteStates<PaletteMenuState>();
        public PaletteHeaderStyles HeaderStyles { get; } = new PaletteHeaderStyles();
        public PaletteInputControlStyles InputControlStyles { get; } = new PaletteInputControlStyles();
        public PaletteLabelStyles LabelStyles { get; } = new PaletteLabelStyles();
        public PaletteTabStyles TabStyles { get; } = new PaletteTabStyles();
    }

    public class KryptonManager : Component
    {
        /// <summary>
        /// Does nothing beyond joining the container, unlike Krypton, where the manager sets the
        /// global palette for all controls.
        /// </summary>
        public KryptonManager(IContainer container) { container?.Add(this); }
    }
}
