/*
 * Shows a RadioVolumeCtrl slider in a CustomPopupMenu under the button on mouse-down, and the
 * Volume property reads and writes straight through to that slider. When the slider reports a
 * change, volumeCtrl_OnVolumeChange remembers the last nonzero level, refreshes the mute image and
 * raises this control's OnVolumeChange. Double-click toggles between zero and that remembered
 * level.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TurboVUi
{
    public partial class VolumeCtrl : UserControl
    {
        public event MethodInvoker OnVolumeChange;

        SelvoRix.RadioVolumeCtrl volumeCtrl = new SelvoRix.RadioVolumeCtrl();
        SelvoRix.CustomPopupMenu volumePopup;

        /// <summary>
        /// Last nonzero volume. It starts at 1.0, so unmuting before any change restores full
        /// volume.
        /// </summary>
        float restoreVolume = 1.0f;
        /// <summary>
        /// Starts at MinValue, so the first mouse-down is never suppressed.
        /// </summary>
        DateTime lastPopupClosedTime = DateTime.MinValue;
        private Image muteImage;

        public VolumeCtrl()
        {
            InitializeComponent();

            volumePopup = new SelvoRix.CustomPopupMenu(volumeCtrl);
            volumePopup.Closed += new ToolStripDropDownClosedEventHandler(volumePopup_Closed);
            volumeCtrl.OnVolumeChange += new MethodInvoker(volumeCtrl_OnVolumeChange);
        }

        void volumeCtrl_OnVolumeChange()
        {
            // Zero is not stored, so muting keeps the level that double-click later restores.
            if (Volume != 0)
            {
                restoreVolume = Volume;
            }
            UpdateMuteImage();

            if (OnVolumeChange != null)
            {
                OnVolumeChange();
            }
        }

        private void pictureBox_MouseEnter(object sender, EventArgs e)
        {
            pictureBox.BackColor = Color.FromArgb(100, Color.White);
        }

        private void pictureBox_MouseLeave(object sender, EventArgs e)
        {
            pictureBox.BackColor = Color.Transparent;
        }

        private void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // A press within 50 ms of the popup closing is taken as the click that closed it and
            // is ignored, so clicking the button while the popup is open does not reopen it at
            // once.
            if (DateTime.UtcNow.Subtract(lastPopupClosedTime).TotalMilliseconds < 50)
            {
                return;
            }

            // Centres the popup under the button using integer division: a width of 79 and a
            // slider width of 40 give x = 39 - 20 = 19, and y = Height puts it just below the
            // button.
            volumePopup.Show(this, this.Width / 2 - volumeCtrl.Width / 2, this.Height);
        }

        private void pictureBox_DoubleClick(object sender, EventArgs e)
        {
            // Hides the popup that the first click of the double-click opened.
            volumePopup.Hide();
            if (Volume == 0)
            {
                // Very low remembered levels unmute to full volume instead: 0.05 gives 1.0, while
                // 0.5 restores 0.5.
                if (restoreVolume > 0.1)
                {
                    Volume = restoreVolume;
                }
                else
                {
                    Volume = 1.0f;
                }
            }
            else
            {
                Volume = 0;
            }
        }

        private void volumePopup_Closed(object sender, ToolStripDropDownClosedEventArgs e)
        {
            lastPopupClosedTime = DateTime.UtcNow;
        }

        public float Volume
        {
            get { return volumeCtrl.Volume; }
            set
            {
                // Writes only on a real change, so an equal value never reaches the slider.
                if (volumeCtrl.Volume != value)
                {
                    volumeCtrl.Volume = value;
                }
            }
        }

        public Image MuteImage
        {
            get { return muteImage; }
            set
            {
                muteImage = value;
                UpdateMuteImage();
            }
        }

        void UpdateMuteImage()
        {
            // Uses a small threshold rather than exact zero, so 0.005 already shows the mute
            // image. Otherwise the image is cleared and the control's background shows through.
            if (Volume <= 0.01f && MuteImage != null)
            {
                pictureBox.Image = MuteImage;
                pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                pictureBox.Image = null;
            }
        }
    }
}
