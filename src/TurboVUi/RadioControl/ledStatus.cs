/*
 * Draws three lamps stacked top to bottom, red, yellow then green, each off, on or blinking
 * according to its LEDMode. Setting a mode repaints at once. The 300 ms timer flips one shared
 * blinkStateOn flag and repaints only while some lamp blinks, so all blinking lamps flash in step.
 * Each paint works out the geometry again from the current control size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TurboVUi.RadioControl
{
    public partial class ledStatus : UserControl
    {
        private LEDMode greenLedMode;
        private LEDMode yellowLedMode;
        private LEDMode redLedMode;
        /// <summary>
        /// Shared blink phase. It stays frozen while nothing blinks, so a lamp switched to Blink
        /// starts lit or dark depending on the last phase.
        /// </summary>
        private Boolean blinkStateOn = false;

        public ledStatus()
        {
            InitializeComponent();
        }

        public LEDMode GreenLedMode
        {
            get { return greenLedMode; }
            set { greenLedMode = value; Invalidate(); }
        }

        public LEDMode YellowLedMode
        {
            get { return yellowLedMode; }
            set { yellowLedMode = value; Invalidate(); }
        }

        public LEDMode RedLedMode
        {
            get { return redLedMode; }
            set { redLedMode = value; Invalidate(); }
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // With no blinking lamp the tick does nothing, so there is no flag change and no
            // repaint.
            if (greenLedMode == LEDMode.Blink || yellowLedMode == LEDMode.Blink || redLedMode == LEDMode.Blink)
            {
                blinkStateOn = !blinkStateOn;
                this.Invalidate();
            }
        }

        private void ledStatus_Paint(object sender, PaintEventArgs e)
        {
            Color green = Color.LightGreen;
            Color yellow = Color.Yellow;
            Color red = Color.Red;
            Color borderColor = Color.FromArgb(50, 50, 50);

            int onBackAlpha = 200;
            int offBackAlpha = 0;

            PointF center = new PointF(this.Width / 2f, this.Height / 2f);

            // Slot radius is the smaller of half the width and a sixth of the height, so three
            // diameters fit the height. For the default 160x212 size: min(80, 35) = 35 and the
            // offset is 70, so the lamp centres fall at y = 36, 106 and 176. After the 2-pixel
            // margin each lamp is drawn with radius 33.
            float radius = Math.Min(this.Width / 2, this.Height / 6);
            SizeF offset = new SizeF(0, 2 * radius);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

            int margin = 2;

            DrawLed(e.Graphics, center - offset, radius - margin, redLedMode, Color.FromArgb(offBackAlpha, red), borderColor, Color.FromArgb(onBackAlpha, red), borderColor);
            DrawLed(e.Graphics, center, radius - margin, yellowLedMode, Color.FromArgb(offBackAlpha, yellow), borderColor, Color.FromArgb(onBackAlpha, yellow), borderColor);
            DrawLed(e.Graphics, center + offset, radius - margin, greenLedMode, Color.FromArgb(offBackAlpha, green), borderColor, Color.FromArgb(onBackAlpha, green), borderColor);
        }

        private void DrawLed(Graphics g, PointF pos, float radius, LEDMode mode, Color offBack, Color offBorder, Color onBack, Color onBorder)
        {
            Color back;
            Color border;

            // A lamp is lit when its mode is On, or when it is Blink during the on phase. Off, and
            // Blink in the off phase, use the off colours.
            bool on = (mode == LEDMode.On || (mode == LEDMode.Blink && blinkStateOn));

            if (on)
            {
                back = onBack;
                border = onBorder;
            }
            else
            {
                back = offBack;
                border = offBorder;
            }

            // Square bounding box around the centre, with a side of twice the radius.
            RectangleF rect = new RectangleF(pos.X - radius, pos.Y - radius, radius * 2, radius * 2);

            Draw3DLed(g, rect, on, back);

            // The border is drawn after the fill so it sits on top of the gradient's edge.
            using (Pen pen = new Pen(border, 2))
                g.DrawEllipse(pen, rect);
        }

        private void Draw3DLed(Graphics g, RectangleF rectangle, bool on, Color color)
        {
            Color dark = ControlPaint.Dark(color);
            // Dark is always the base fill. A lit lamp gets a lighter centre, and an unlit one
            // fades from dark to dark, so it shows no glow.
            Color main = on ? ControlPaint.Light(color) : dark;

            using (SolidBrush brush = new SolidBrush(dark))
                g.FillEllipse(brush, rectangle);

            GraphicsPath path = new GraphicsPath();
            path.AddEllipse(rectangle);
            PathGradientBrush pgb = new PathGradientBrush(path);
            pgb.CenterColor = main;
            // The gradient runs from main at the centre to main at alpha 100 on the rim, which
            // gives a rounded look.
            pgb.SurroundColors = new Color[] { Color.FromArgb(100, main) };

            g.FillEllipse(pgb, rectangle);

            // Draw a highlight at the top.
            g.SetClip(path);

            Brush b  = new SolidBrush(Color.FromArgb(on ? 50 : 10, Color.White));

            // With drawing clipped to the lamp circle, this same-size ellipse is shifted up by
            // half its height. Only its lower half overlaps the lamp's top half, which leaves a
            // crescent highlight: alpha 50 when lit and 10 when dark.
            g.FillEllipse(b, rectangle.X, rectangle.Y - (rectangle.Height / 2), rectangle.Width, rectangle.Height);
            // Clearing the clip is required, because otherwise the border DrawLed draws next, and
            // the following lamps, would be cut to this circle.
            g.ResetClip();
            b.Dispose();
            pgb.Dispose();
            path.Dispose();
        }
    }
}
