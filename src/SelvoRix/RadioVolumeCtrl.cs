/*
 * Wraps a vertical track bar as a volume control whose value is a percentage that is never
 * reported below MinVolume. Both the Volume setter and user drags on the track bar raise
 * OnVolumeChange once, and a drag below the floor is pushed back up to it.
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
                    // ValueChanged is held off while the thumb moves, so this change is raised once.
                    trackBar.ValueChanged -= trackBar_ValueChanged;
                    trackBar.Value = val;
                    trackBar.ValueChanged += trackBar_ValueChanged;
                    OnVolumeChange?.Invoke();
                }
            }
        }

        private void trackBar_ValueChanged(object sender, EventArgs e)
        {
            // Dragging under the floor moves the thumb back to the floor value; the drag is raised
            // once, below.
            if (TrackbarHelper.GetPercentFromTrackbar(trackBar) < MinVolume)
            {
                trackBar.ValueChanged -= trackBar_ValueChanged;
                TrackbarHelper.SetTrackbarFromPercent(trackBar, MinVolume);
                trackBar.ValueChanged += trackBar_ValueChanged;
            }
            OnVolumeChange?.Invoke();
        }
    }
}
