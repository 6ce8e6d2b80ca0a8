/*
 * Builds a closed GraphicsPath for a rectangle, going clockwise from the top-left corner. Each
 * chosen corner adds a quarter-circle arc. Each other corner adds a zero-length line at the corner
 * point. CloseFigure then joins the pieces with straight edges.
 */
using System;
using System.Drawing.Drawing2D;

namespace Shared {
    public static class RoundedRectangle {
        [Flags]
        public enum RectangleCorners {
            None = 0, TopLeft = 1, TopRight = 2, BottomLeft = 4, BottomRight = 8,
            All = TopLeft | TopRight | BottomLeft | BottomRight
        }

        /// <summary>
        /// A closed outline of the rectangle whose chosen corners are quarter circles of the given radius.
        /// </summary>
        public static GraphicsPath Create(float x, float y, float width, float height, float radius, RectangleCorners corners = RectangleCorners.All) {
            // The diameter is twice the radius, capped by the shorter side, and at least 1.
            // Example: radius 10 with width 15 gives min(20, 15) = 15; radius 0 gives 1.
            float d = Math.Max(1, Math.Min(radius * 2, Math.Min(width, height)));
            GraphicsPath path = new GraphicsPath();
            if ((corners & RectangleCorners.TopLeft) != 0) {
                // Angles run clockwise from the positive x axis because y points down, so 180→270
                // is the top-left quarter.
                path.AddArc(x, y, d, d, 180, 90);
            } else {
                // The zero-length line puts the sharp corner on the path, so the edges meet at it.
                path.AddLine(x, y, x, y);
            }
            if ((corners & RectangleCorners.TopRight) != 0) {
                path.AddArc(x + width - d, y, d, d, 270, 90);
            } else {
                path.AddLine(x + width, y, x + width, y);
            }
            if ((corners & RectangleCorners.BottomRight) != 0) {
                path.AddArc(x + width - d, y + height - d, d, d, 0, 90);
            } else {
                path.AddLine(x + width, y + height, x + width, y + height);
            }
            if ((corners & RectangleCorners.BottomLeft) != 0) {
                path.AddArc(x, y + height - d, d, d, 90, 90);
            } else {
                path.AddLine(x, y + height, x, y + height);
            }
            // Closes the figure, which draws the left edge back to the start.
            path.CloseFigure();
            return path;
        }
    }
}
