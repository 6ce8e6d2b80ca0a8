/*
 * Paints a rounded, radio-style panel and lays out a list of text lines in equal rows inside it.
 * The setters for DisplayText and ShowDivider trigger a repaint. The Resize handler rebuilds the
 * rounded outline that the background fill, the text clip and the border all share. Each paint
 * pass fills the outline, draws the rows clipped to it, strokes the border and finally draws the
 * optional divider.
 */
using Shared;
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace SelvoRix
{
    public partial class RadioDisplayCtrl : UserControl
    {
        /// <summary>
        /// Starts empty and is rebuilt only by the Resize handler, so it uses BorderWidth and
        /// RoundedRadius as they were at the last resize.
        /// </summary>
        private GraphicsPath roundedPath = new GraphicsPath();
        private TextDisplayParams[] textLines = Array.Empty<TextDisplayParams>();
        private bool showDivider;

        public RadioDisplayCtrl()
        {
            InitializeComponent();

            RoundedRadius = 20f;
            BorderWidth = 3f;
            BackColor = Color.Transparent;
            DisplayColor = Color.FromArgb(207, 217, 155);
            BorderColor = Color.FromArgb(146, 153, 111);
            FontColor = Color.FromArgb(80, 80, 80);
        }

        float roundedRadius;

        public float RoundedRadius { get => roundedRadius; set => roundedRadius = value; }

        float borderWidth;

        public float BorderWidth { get => borderWidth; set => borderWidth = value; }

        Color displayColor;

        public Color DisplayColor { get => displayColor; set => displayColor = value; }

        Color borderColor;

        public Color BorderColor { get => borderColor; set => borderColor = value; }

        Color fontColor;

        public Color FontColor { get => fontColor; set => fontColor = value; }

        private void RadioDisplayCtrl_Resize(object sender, EventArgs e)
        {
            // Insets the outline by BorderWidth on every side so the border stroke stays inside
            // the control; a 396x231 control with width 3 gives a 390x225 shape at (3,3). The
            // outline it replaces is disposed.
            roundedPath.Dispose();
            roundedPath = RoundedRectangle.Create(BorderWidth, BorderWidth, Width - (BorderWidth * 2), Height - (BorderWidth * 2), RoundedRadius);
        }

        public TextDisplayParams[] DisplayText
        {
            get => textLines;
            set
            {
                textLines = value;
                Invalidate();
            }
        }

        public bool ShowDivider
        {
            get => showDivider;
            set
            {
                showDivider = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            e.Graphics.TextRenderingHint = TextRenderingHint.AntiAlias;

            // The order matters: text is drawn over the fill and clipped to the outline, the
            // border then covers the text edges, and the divider lands on top.
            DrawBackground(e.Graphics);
            DrawText(e.Graphics);
            DrawBorder(e.Graphics);
            DrawDivider(e.Graphics);
        }

        private void DrawBackground(Graphics g)
        {
            using (SolidBrush brush = new SolidBrush(DisplayColor))
                g.FillPath(brush, roundedPath);
        }

        private void DrawText(Graphics g)
        {
            // Keeps about 9% of the height clear above and below the rows; at a height of 231 this
            // is 20 pixels.
            int borderClearance = (int)(Height * 0.09f);
            int horzMargin = 8;

            g.SetClip(roundedPath);

            if (textLines.Length > 0)
            {
                // Splits the remaining height evenly with integer division; at 231 high with three
                // lines, (231 - 40) / 3 = 63, so the rows start at 20, 83 and 146.
                int rowHeight = (Height - (borderClearance * 2)) / textLines.Length;

                for (int i = 0; i < textLines.Length; i++)
                {
                    TextDisplayParams param = textLines[i];
                    Rectangle rect = new Rectangle(horzMargin, (rowHeight * i) + borderClearance, Width - (horzMargin * 2), rowHeight);
                    DrawTextLine(g, param, rect);
                }
            }

            g.ResetClip();
        }

        private void DrawTextLine(Graphics g, TextDisplayParams text, Rectangle rect)
        {
            // An inverted line fills its whole row with FontColor, and RenderText then draws the
            // text in DisplayColor.
            if (text.Inverted)
            {
                using (SolidBrush brush = new SolidBrush(FontColor))
                    g.FillRectangle(brush, rect);
            }

            RenderText(g, rect, text);
        }

        private void DrawBorder(Graphics g)
        {
            using (Pen pen = new Pen(BorderColor, BorderWidth))
                g.DrawPath(pen, roundedPath);
        }

        private void DrawDivider(Graphics g)
        {
            if (showDivider)
            {
                // Draws a one pixel line across the middle of the whole control, regardless of
                // where the rows fall.
                using (Pen pen = new Pen(BorderColor, 1f))
                    g.DrawLine(pen, 2, Height / 2, Width - 4, Height / 2);
            }
        }

        private void RenderText(Graphics g, Rectangle rect, TextDisplayParams textParams)
        {
            int fontHeight = GetFontSize(textParams.Size, rect.Height);
            Font f = new Font(Font.FontFamily, fontHeight, textParams.Bold ? FontStyle.Bold : FontStyle.Regular, GraphicsUnit.Pixel);

            SizeF textSize = g.MeasureString(textParams.Text, f);

            float y = rect.Top + (rect.Height / 2) - (textSize.Height / 2);
            float x = 0;
            // Text wider than its row is left-aligned whatever Align says, so it runs off to the
            // right and is cut by the clip.
            if (textParams.Align == TextDisplayAlign.Left || textSize.Width > rect.Width)
            {
                x = rect.Left;
            }
            else if (textParams.Align == TextDisplayAlign.Right)
            {
                x = rect.Right - textSize.Width;
            }
            else if (textParams.Align == TextDisplayAlign.Center)
            {
                x = rect.Left + (rect.Width / 2) - (textSize.Width / 2);
            }

            SolidBrush textBrush = textParams.Inverted ? new SolidBrush(DisplayColor) : new SolidBrush(FontColor);

            g.DrawString(textParams.Text, f, textBrush, x, y);
            textBrush.Dispose();
            f.Dispose();
        }

        private int GetFontSize(TextDisplaySize relativeSize, int maxHeight)
        {
            // The font size is a share of the row height: a 63 pixel row gives 63 for Large, 50
            // for Medium and 37 for Small. Any other value leaves 0, which is raised to 1 so the
            // Font gets a positive size.
            int height = 0;
            if (relativeSize == TextDisplaySize.Large)
            {
                height = maxHeight;
            }
            else if (relativeSize == TextDisplaySize.Medium)
            {
                height = (int)(maxHeight * 0.8);
            }
            else if (relativeSize == TextDisplaySize.Small)
            {
                height = (int)(maxHeight * 0.6);
            }

            return Math.Max(1, height);
        }

        /// <summary>
        /// Another name for DisplayColor that reads and writes the same field.
        /// </summary>
        public Color DisplayBackColor { get => DisplayColor; set => DisplayColor = value; }
    }
}
