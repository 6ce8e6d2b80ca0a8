/*
 * Draws a vertical bar level meter from audio that callers feed in. Samples go into a CalculateAudioLevel
 * instance created by the SampleRate setter. A timer polls its GetAverageGraph and invalidates the
 * control only when that value changes, and painting reads GetAverageDb to decide which bars are lit.
 * While levelCalculator is null, every entry point returns early.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Shared {
    public class MiniVUMeter : UserControl {
        #region variables

        /// <summary>
        /// The bars span MinDb to MaxDb. The bottom bar stands for MinDb, and each higher bar adds
        /// an equal step.
        /// </summary>
        const float MinDb = -20.0f;
        const float MaxDb = -2.0f;
        const float MaxGreenDb = -5.5f;
        const float MaxYellowDb = -3.0f;
        GraphicsPath borderPath = new GraphicsPath();
        GraphicsPath clipPath = new GraphicsPath();
        public MiniVUMeter() {
            InitializeComponent();
            this.SizeChanged += MiniVUMeter_SizeChanged;
            SampleRate = 8000;
        }
        void MiniVUMeter_SizeChanged(object sender, EventArgs e) {
            int cornerRadius = 5;
            int margin = 2;
            // The paths they replace are disposed.
            borderPath.Dispose();
            clipPath.Dispose();
            borderPath = RoundedRectangle.Create(0, 0, this.Width - 1, this.Height - 1, cornerRadius, RoundedRectangle.RectangleCorners.All);
            clipPath = RoundedRectangle.Create(margin, margin, this.Width - margin * 2, this.Height - margin * 2, cornerRadius - 1, RoundedRectangle.RectangleCorners.All);
        }

        #endregion

        #region props     

        private TurboVUi.CalculateAudioLevel levelCalculator;

        #endregion

        #region properties

        public int SampleRate {
            get {
                return sampleRate;
            }
            set {

                // This also passes while levelCalculator is null, so in design mode, where it is never
                // created, every assignment passes this check again.
                if (sampleRate != value || levelCalculator == null) {
                    sampleRate = value;
                    if (!DesignMode) {

                        // Only recreate levelCalculator when the sampleRate has changed
                        if (levelCalculator != null) {
                            // The previous instance is disposed before it is replaced.
                            levelCalculator.Dispose();
                        }
                        levelCalculator = new TurboVUi.CalculateAudioLevel(sampleRate, 20, 10);
                    }
                }
            }
        }

        private int sampleRate;

        #endregion

        #region public methods
        /// <summary>
        /// Reads the bytes as 16-bit samples and turns each into an unsigned 8-bit sample; for
        /// example 16384 gives 64, halved to 32, plus 128 is 160, and -32768 gives 64.
        /// </summary>
        public void Set16BitData(byte[] data) {
            if (levelCalculator != null) {
                short[] sData = new short[data.Length / 2];
                System.Buffer.BlockCopy(data, 0, sData, 0, data.Length);
                byte[] mData = new byte[sData.Length];
                for (int p = 0; p < sData.Length; p++) {
                    // scale the 16-bit sample down to 8 bits, halve it to avoid clipping and shift it to unsigned (128 is silence)
                    mData[p] = (byte)((sData[p] / 256) / 2 + 128);
                }
                levelCalculator.WriteData(mData);
            }
        }

        private void voiceRecorder_OnRecordNewData(object sender, TurboVUi.AudioID aid, byte[] data, int pNum) {
            if (levelCalculator != null) {
                levelCalculator.WriteData(data);
            }
        }
        /// <summary>
        /// Holds the last AverageGraph seen, so a tick repaints only when it changes.
        /// </summary>
        byte lastVal;
        void updateTimer_Tick(object sender, EventArgs e) {
            if (levelCalculator != null) {
                byte newLastVal = levelCalculator.GetAverageGraph();
                if (lastVal != newLastVal) {
                    lastVal = newLastVal;
                    this.Invalidate();
                }
            }
        }
        void MiniVUMeter_Paint(object sender, PaintEventArgs e) {
            PaintMeter(e.Graphics);
        }


        #endregion

        #region PaintMeter
        private void PaintMeter(Graphics g) {
            if (levelCalculator == null) {
                return;
            }
            g.SmoothingMode = SmoothingMode.AntiAlias;

            int cornerRadius = 5;
            int margin = 2;

            int x = Padding.Left;
            int width = Width - Padding.Horizontal;
            float db = MinDb;
            // Bars sit every 7 pixels. At the default height of 176, integer division gives 176/7
            // = 25 steps, so each bar rises 18/25 = 0.72 dB.
            float incVal = (MaxDb - MinDb) / (Height / (cornerRadius + margin));
            for (int y = 0; y <= Height; y += cornerRadius + margin) {
                Color leadingBarColor;
                // A bar is lit when its level is below the average: green below -5.5 dB, yellow
                // from -5.5 dB up to -3 dB, and red from -3 dB upward.
                if (db < levelCalculator.GetAverageDb()) {
                    leadingBarColor = Color.FromArgb(200, Color.Green);
                    if (db >= MaxGreenDb) {
                        leadingBarColor = Color.FromArgb(200, Color.Yellow);
                    }
                    if (db >= MaxYellowDb) {
                        leadingBarColor = Color.FromArgb(200, Color.Red);
                    }
                } else {
                    leadingBarColor = Color.FromArgb(10, 0, 0, 0);
                }

                using (SolidBrush b = new SolidBrush(leadingBarColor)) {
                    // Bars stack up from the bottom. For y = 0 this fills rows Height-6 to
                    // Height-2, which leaves a two-pixel gap below the next bar.
                    g.FillRectangle(b, x, Height - y - cornerRadius - 1, width, cornerRadius);
                }

                db += incVal;
            }
        }
        #endregion

        #region Dispose

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            if (disposing) {
                if (levelCalculator != null) {
                    levelCalculator.Dispose();
                }
                borderPath.Dispose();
                clipPath.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// The timer is enabled here, so polling starts as soon as the control is built. Double
        /// buffering keeps the repaints from flickering.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.updateTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // updateTimer
            // 
            this.updateTimer.Enabled = true;
            this.updateTimer.Interval = 1;
            this.updateTimer.Tick += new System.EventHandler(this.updateTimer_Tick);
            // 
            // MiniVUMeter
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.DoubleBuffered = true;
            this.Name = "MiniVUMeter";
            this.Size = new System.Drawing.Size(74, 176);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MiniVUMeter_Paint);
            this.ResumeLayout(false);
        }

        private Timer updateTimer;
        private System.ComponentModel.IContainer components;

        #endregion
    }
}
