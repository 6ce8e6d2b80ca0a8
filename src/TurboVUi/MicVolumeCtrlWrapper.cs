/*
 * Status-bar microphone button: like VolumeCtrl, but the popup holds a MicVolumeCtrl, whose floor
 * (MinVolume, 0-99) follows the microphone's minimum level setting. Double-click mutes/unmutes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace TurboVUi
{
    public class MicVolumeCtrlWrapper : UserControl
    {
        public event MethodInvoker OnVolumeChange;

        MicVolumeCtrl volumeCtrl = new MicVolumeCtrl();
        SelvoRix.CustomPopupMenu volumePopup;
        PictureBox pictureBox = new PictureBox() { Dock = DockStyle.Fill };
        /// <summary>
        /// The last nonzero volume, which a double-click restores when unmuting; it starts at full
        /// volume, 1.0.
        /// </summary>
        float restoreVolume = 1.0f;
        /// <summary>
        /// The UTC time the popup last closed; MinValue lets the very first click always open the
        /// popup.
        /// </summary>
        DateTime lastPopupClosedTime = DateTime.MinValue;
        Image muteImage;

        public MicVolumeCtrlWrapper()
        {
            BackColor = Color.Transparent;
            BackgroundImageLayout = ImageLayout.Zoom;
            Controls.Add(pictureBox);
            pictureBox.MouseEnter += (s, e) => pictureBox.BackColor = Color.FromArgb(100, Color.White);
            pictureBox.MouseLeave += (s, e) => pictureBox.BackColor = Color.Transparent;
            pictureBox.MouseDown += pictureBox_MouseDown;
            pictureBox.DoubleClick += pictureBox_DoubleClick;

            volumePopup = new SelvoRix.CustomPopupMenu(volumeCtrl);
            // The close time is recorded here so that pictureBox_MouseDown can compare against it.
            volumePopup.Closed += (s, e) => lastPopupClosedTime = DateTime.UtcNow;
            volumeCtrl.OnVolumeChange += volumeCtrl_OnVolumeChange;
        }

        void volumeCtrl_OnVolumeChange()
        {
            // A change to 0 leaves restoreVolume alone, so unmuting returns to the level in use
            // just before the mute.
            if (Volume != 0)
                restoreVolume = Volume;
            UpdateMuteImage();
            OnVolumeChange?.Invoke();
        }

        private void pictureBox_MouseDown(object sender, MouseEventArgs e)
        {
            // The click that closed the popup does not open it again.
            if (DateTime.UtcNow.Subtract(lastPopupClosedTime).TotalMilliseconds < 50)
                return;
            // Centres the popup horizontally under the button, with its top at the button's bottom
            // edge.
            volumePopup.Show(this, Width / 2 - volumeCtrl.Width / 2, Height);
        }

        private void pictureBox_DoubleClick(object sender, EventArgs e)
        {
            volumePopup.Hide();
            // Mute if sound is on; otherwise unmute to the remembered level, or to 1.0 when that
            // level is 0.1 or less. For example, restoreVolume 0.05 unmutes to 1.0 and 0.6 unmutes
            // to 0.6.
            Volume = Volume == 0 ? (restoreVolume > 0.1 ? restoreVolume : 1.0f) : 0;
        }

        public float Volume
        {
            get { return volumeCtrl.Volume; }
            set { volumeCtrl.Volume = value; }
        }

        /// <summary>Floor of the slider in percent (the microphone's minimum level).</summary>
        public int MinVolume
        {
            get { return volumeCtrl.MinVolume; }
            set { volumeCtrl.MinVolume = value; }
        }

        public Image MuteImage
        {
            get { return muteImage; }
            // Setting the image refreshes the picture at once, so it can be assigned before or
            // after the volume.
            set { muteImage = value; UpdateMuteImage(); }
        }

        void UpdateMuteImage()
        {
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            // The mute image appears only at 0.01 or below, which also covers tiny nonzero levels
            // such as 0.005. Above that, the picture box holds no image.
            pictureBox.Image = Volume <= 0.01f ? MuteImage : null;
        }
    }
}
