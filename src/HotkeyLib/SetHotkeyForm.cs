/*
 * Asks for a hotkey: the first key pressed (with the Ctrl, Alt and Shift held with it) closes the dialog
 * with OK; Escape cancels.
 */
using System.Drawing;
using System.Windows.Forms;

namespace HotkeyLib
{
    public class SetHotkeyForm : Form
    {
        public KeyCmd KeyCmd { get; private set; }

        public SetHotkeyForm(string name)
        {
            Text = "Set Hotkey";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(280, 70);
            Controls.Add(new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Text = "Press the key for " + name });
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            Keys key = keyData & Keys.KeyCode;
            if (key == Keys.ShiftKey || key == Keys.ControlKey || key == Keys.Menu)
                return base.ProcessCmdKey(ref msg, keyData);

            if (key == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                return true;
            }
            KeyCmd = new KeyCmd(key, (keyData & Keys.Control) != 0, (keyData & Keys.Alt) != 0, (keyData & Keys.Shift) != 0);
            DialogResult = DialogResult.OK;
            return true;
        }
    }
}
