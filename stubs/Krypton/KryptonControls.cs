// Stand-in for the Krypton Toolkit controls (ComponentFactory.Krypton.Toolkit), which is not available here:
// each control is the matching Windows Forms control; its state colours and fonts are applied to that control.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>Values.Text is the control's own Text.</summary>
    public class TextValues
    {
        private readonly Control owner;
        internal TextValues(Control owner) { this.owner = owner; }
        public string Text { get { return owner.Text; } set { owner.Text = value; } }
    }

    /// <summary>
    /// A plain Windows Forms button here, whereas Krypton draws its own. Only the StateNormal back
    /// colour and the StateCommon short-text font reach the control; the other states, the
    /// overrides, Palette and PaletteMode are stored but never used.
    /// </summary>
    public class KryptonButton : Button
    {
        public KryptonButton()
        {
            Values = new TextValues(this);
            StateNormal.Back.ColorSet = c => { BackColor = c; if (c.IsEmpty) UseVisualStyleBackColor = true; };
            StateCommon.Content.ShortText.FontSet = f => Font = f;
        }
        public TextValues Values { get; }
        public KryptonPalette Palette { get; set; }
        public PaletteMode PaletteMode { get; set; }
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
        public PaletteTriple StateDisabled { get; } = new PaletteTriple();
        public PaletteTriple StateNormal { get; } = new PaletteTriple();
        public PaletteTriple StatePressed { get; } = new PaletteTriple();
        public PaletteTriple StateTracking { get; } = new PaletteTriple();
        public PaletteTriple OverrideDefault { get; } = new PaletteTriple();
        public PaletteTriple OverrideFocus { get; } = new PaletteTriple();
    }

    public class KryptonLabel : Label
    {
        public KryptonLabel()
        {
            AutoSize = true;
            Values = new TextValues(this);
            StateCommon.ShortText.ColorSet = c => ForeColor = c;
            StateCommon.ShortText.FontSet = f => Font = f;
        }
        public TextValues Values { get; }
        public PaletteContent StateCommon { get; } = new PaletteContent();
        public PaletteContent StateDisabled { get; } = new PaletteContent();
        public PaletteContent StateNormal { get; } = new PaletteContent();
    }

    public class KryptonWrapLabel : Label
    {
        public KryptonWrapLabel() { StateCommon = new WrapLabelState(this); }
        public WrapLabelState StateCommon { get; }
    }

    public class WrapLabelState
    {
        private readonly Control owner;
        internal WrapLabelState(Control owner) { this.owner = owner; }
        public Color TextColor { get { return owner.ForeColor; } set { owner.ForeColor = value; } }
        public Font Font { get { return owner.Font; } set { owner.Font = value; } }
    }

    public class KryptonPanel : Panel, ISupportInitialize
    {
        public KryptonPanel() { StateCommon.ColorSet = c => BackColor = c; }
        public PaletteBack StateCommon { get; } = new PaletteBack();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class KryptonTextBox : TextBox
    {
        public KryptonTextBox() { StateCommon.Content.FontSet = f => Font = f; }
        public PaletteTriple StateCommon { get; } = new PaletteTriple();
    }

    public class KryptonCheckBox : CheckBox
    {
        public KryptonCheckBox() { StateCommon.ShortText.FontSet = f => Font = f; }
        public PaletteContent StateCommon { get; } = new PaletteContent();
    }

    public class ComboBoxState
    {
        public PaletteTriple ComboBox { get; } = new PaletteTriple();
        public PaletteTriple Item { get; } = new PaletteTriple();
    }

    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public KryptonComboBox() { StateCommon.ComboBox.Content.FontSet = f => Font = f; }
        public ComboBoxState StateCommon { get; } = new ComboBoxState();
        public ComboBoxState StateDisabled { get; } = new ComboBoxState();
        public ComboBoxState StateNormal { get; } = new ComboBoxState();
        public ComboBoxState StateTracking { get; } = new ComboBoxState();
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>
    /// DrawBackground and VolumeControl are only stored and change nothing drawn, unlike Krypton's
    /// track bar.
    /// </summary>
    public class KryptonTrackBar : TrackBar
    {
        public bool DrawBackground { get; set; }
        public bool VolumeControl { get; set; }
    }

    /// <summary>
    /// Each overload forwards to the standard MessageBox, unlike Krypton, which shows its own
    /// themed dialog.
    /// </summary>
    public static class KryptonMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
