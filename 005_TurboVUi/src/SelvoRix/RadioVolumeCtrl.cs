/*
 * Wraps a vertical track bar as a volume control whose value is a percentage that is never
 * reported below MinVolume. Both the Volume setter and user drags on the track bar raise
 * OnVolumeChange, and a drag below the floor is pushed back up through the setter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoRix
{
    public partial class RadioVolumeCtrl : UserControl
    {
        public event MethodInvoker OnVolumeChange;

        public RadioVolumeCtrl()
        {
            InitializeComponent();
            // Makes the size set in the designer the smallest size the control can take.
            MinimumSize = Size;
        }

        float minVol;
        public float MinVolume { get => minVol; set => minVol = value; }
        public float Volume
        {
            get
            {
                return Math.Max(MinVolume, TrackbarHelper.GetPercentFromTrackbar(trackBar));
            }
            set
            {
                value = Math.Max(MinVolume, value);
                int val = TrackbarHelper.GetTrackbarValueFromPercent(trackBar.Minimum, trackBar.Maximum, value);

                if (trackBar.Value != val)
                {
                    trackBar.Value = val;
                    OnVolumeChange?.Invoke();
                }
            }
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // Dragging under the floor sets Volume, which moves the thumb back to the floor value.
            if (TrackbarHelper.GetPercentFromTrackbar(trackBar) < MinVolume)
            {
                Volume = MinVolume;
            }
            OnVolumeChange?.Invoke();
        }
    }
}
