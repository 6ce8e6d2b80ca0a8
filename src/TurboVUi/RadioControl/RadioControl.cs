/*
 * The radio face: LED column, mirrored display and the front-panel keys panel1…panel12 (panel5 is
 * not a key). Pressing and releasing a key raises OnPressButton with its PUI id, so the main form
 * can hand it straight to the gateway client; a context menu set on the control goes to every key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SelvoRix;

namespace TurboVUi.RadioControl
{
    public class RadioControl : UserControl
    {
        /// <summary>
        /// Raised once with PRESS on a left-button mouse-down on a key and once with RELEASE on the
        /// matching mouse-up, carrying that key's PUI id.
        /// </summary>
        public event Action<PUI_ID, PUI_STATE> OnPressButton;

        private ledStatus leds = new ledStatus();
        private RadioDisplayCtrl display = new RadioDisplayCtrl();
        private TableLayoutPanel layout = new TableLayoutPanel();
        private TableLayoutPanel navKeys = new TableLayoutPanel();
        private TableLayoutPanel progKeys = new TableLayoutPanel();
        /// <summary>
        /// The order is fixed by the constructor: entries 0–6 are the bottom navigation row and
        /// entries 7–10 are P1–P4, which the layout loops index directly.
        /// </summary>
        private Label[] keys;
        /// <summary>
        /// Backing fields only; the layout changes happen in the property setters below.
        /// </summary>
        private bool squashHorizontally;
        private bool squashVertically;

        public RadioControl()
        {
            // The first seven entries fill navKeys from left to right and the last four fill
            // progKeys from top to bottom, so reordering this list moves keys on screen. Number 5
            // is skipped, so no key is named panel5.
            keys = new Label[]
            {
                CreateKey(1, "Menu", PUI_ID.MENU), CreateKey(2, "◄", PUI_ID.LEFT_ARROW), CreateKey(3, "►", PUI_ID.RIGHT_ARROW),
                CreateKey(4, "Back", PUI_ID.BACK_HOME), CreateKey(6, "OK", PUI_ID.OK_SELECT), CreateKey(7, "Ch ▲", PUI_ID.CHANNEL_UP),
                CreateKey(8, "Ch ▼", PUI_ID.CHANNEL_DOWN), CreateKey(9, "P1", PUI_ID.RADIO_PROG_1), CreateKey(10, "P2", PUI_ID.RADIO_PROG_2),
                CreateKey(11, "P3", PUI_ID.RADIO_PROG_3), CreateKey(12, "P4", PUI_ID.RADIO_PROG_4)
            };

            navKeys.Dock = DockStyle.Fill;
            navKeys.Margin = new Padding(0);
            navKeys.RowCount = 1;
            navKeys.ColumnCount = 7;
            for (int i = 0; i < 7; i++)
            {
                // Each of the seven columns gets 100/7, about 14.29 percent, so the navigation
                // keys share the row equally.
                navKeys.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f / 7));
                navKeys.Controls.Add(keys[i], i, 0);
            }

            progKeys.Dock = DockStyle.Fill;
            progKeys.Margin = new Padding(0);
            progKeys.ColumnCount = 1;
            progKeys.RowCount = 4;
            for (int i = 0; i < 4; i++)
            {
                progKeys.RowStyles.Add(new RowStyle(SizeType.Percent, 25f));
                // The offset 7 skips the navigation keys: i = 0 places keys[7] (P1) in the top
                // row, and i = 3 places keys[10] (P4) at the bottom.
                progKeys.Controls.Add(keys[7 + i], 0, i);
            }

            leds.Dock = DockStyle.Fill;
            // The main form's signal strength picture sits above the lamps.
            leds.Margin = new Padding(0, 54, 0, 0);
            display.Dock = DockStyle.Fill;

            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 3;
            layout.RowCount = 2;
            // There are three columns: a fixed 60 px LED column, a display column that takes the
            // remaining width, and a fixed 60 px program-key column. At the default width of 687,
            // the display column gets 687 − 120 = 567 px, before borders and padding.
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 60));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 36));
            layout.Controls.Add(leds, 0, 0);
            layout.Controls.Add(display, 1, 0);
            layout.Controls.Add(progKeys, 2, 0);
            // The navigation row spans only the display column, so the cells below the LEDs and
            // below the program keys stay empty.
            layout.Controls.Add(navKeys, 1, 1);
            Controls.Add(layout);
            Size = new Size(687, 233);
        }

        private Label CreateKey(int number, string text, PUI_ID id)
        {
            // The name follows the key number, so CreateKey(6, "OK", …) yields a label named
            // "panel6".
            Label key = new Label()
            {
                Name = "panel" + number,
                Text = text,
                Dock = DockStyle.Fill,
                Margin = new Padding(2),
                TextAlign = ContentAlignment.MiddleCenter,
                BorderStyle = BorderStyle.FixedSingle,
                BackColor = Color.FromArgb(70, 70, 70),
                ForeColor = Color.White
            };
            // Only the left button presses a key, which leaves right-clicks free for the context
            // menu copied onto each key.
            key.MouseDown += (s, e) => { if (e.Button == MouseButtons.Left) Press(key, id, PUI_STATE.PRESS); };
            key.MouseUp += (s, e) => { if (e.Button == MouseButtons.Left) Press(key, id, PUI_STATE.RELEASE); };
            return key;
        }

        private void Press(Label key, PUI_ID id, PUI_STATE state)
        {
            // The pressed shade is lighter, and release restores the same idle colour CreateKey
            // gives every key.
            key.BackColor = state == PUI_STATE.PRESS ? Color.FromArgb(120, 120, 120) : Color.FromArgb(70, 70, 70);
            // With no subscriber the key still changes colour, and nothing is raised.
            OnPressButton?.Invoke(id, state);
        }

        protected override void OnContextMenuStripChanged(EventArgs e)
        {
            base.OnContextMenuStripChanged(e);
            // Each label has its own ContextMenuStrip, so the control's menu is copied to every
            // key; setting the control's menu to null clears it from the keys too.
            foreach (Label key in keys)
                key.ContextMenuStrip = ContextMenuStrip;
        }

        public ledStatus LedStatus => leds;

        public RadioDisplayCtrl Display => display;

        /// <summary>Hides the LED column and the P1–P4 keys when the window is narrow.</summary>
        public bool SquashHorizontally
        {
            get => squashHorizontally;
            set
            {
                squashHorizontally = value;
                // A width of 0 collapses both side columns so the display takes the full width;
                // false restores the 60 px set in the constructor.
                layout.ColumnStyles[0].Width = value ? 0 : 60;
                layout.ColumnStyles[2].Width = value ? 0 : 60;
            }
        }

        /// <summary>Hides the row of navigation keys when the window is low.</summary>
        public bool SquashVertically
        {
            get => squashVertically;
            set
            {
                squashVertically = value;
                // A height of 0 collapses the navigation row; false restores the constructor's 36
                // px.
                layout.RowStyles[1].Height = value ? 0 : 36;
            }
        }
    }
}
