/*
 * Draws region outlines onto a Graphics surface, scaling each border by separate x and y factors.
 * UpdateRegionsPreview outlines every region in the control text colour. It then redraws the
 * selected one in the highlight colour with its name, a dashed frame and eight square handles, and
 * it can outline one extra region in the highlight colour without handles.
 */
using QuariLix.Gaze.Regions;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Region = QuariLix.Gaze.Regions.Region;

namespace QuariLix.StudentsControls
{
    public class RegionDrawingHelper
    {
        /// <summary>
        /// Uses Math.Round's default midpoint rule, which rounds halves to the even neighbour, so
        /// 2.5 becomes 2 and 3.5 becomes 4.
        /// </summary>
        private static int round(double arg)
        {
            return (int)Math.Round(arg);
        }
        /// <summary>
        /// Scales position and size separately: (10, 20, 30, 40) with scaleX 2 and scaleY 0.5
        /// becomes (20, 10, 60, 20).
        /// </summary>
        private static Rectangle rescaleRectangle(Rectangle rectangle, double scaleX, double scaleY)
        {
            return new Rectangle(round(rectangle.X * scaleX), round(rectangle.Y * scaleY), round(rectangle.Width * scaleX), round(rectangle.Height * scaleY));
        }
        /// <summary>
        /// The selected region is drawn after all the others, so its highlight and handles lie on
        /// top. selectedRegionIndex must be a valid index into regions or -1.
        /// </summary>
        public static void UpdateRegionsPreview(Graphics g, List<Region> regions, int nix, int niy, int selectedRegionIndex = -1, Region redRegion = null, double scaleX = 1, double scaleY = 1)
        {
            for (int i = 0; i < regions.Count; i++)
            {
                Region region = regions[i];
                showRegion(region, g, SystemColors.ControlText, false, scaleX, scaleY);
            }
            if (regions != null && regions.Count > 0 && selectedRegionIndex >= 0)
                showRegion(regions[selectedRegionIndex], g, SystemColors.Highlight, true, scaleX, scaleY);
            if (redRegion != null && regions.Count > 0)
                showRegion(redRegion, g, SystemColors.Highlight, false, scaleX, scaleY);
        }



        /// <summary>
        /// Outlines a region's scaled border: a rectangle for RectangularRegion, an ellipse
        /// inscribed in it for EllipticRegion, and no outline for other Region types. When
        /// selected, it also writes the name at the scaled top-left corner and adds the dashed
        /// frame and handles.
        /// </summary>
        private static void showRegion(Region region, Graphics g, Color color, bool selected, double scaleX, double scaleY)
        {
            Rectangle drawingRectangle = new Rectangle(region.Border.Left, region.Border.Top, region.Border.Width, region.Border.Height);
            drawingRectangle = rescaleRectangle(drawingRectangle, scaleX, scaleY);
            Pen pen = new Pen(color);
            if (region is RectangularRegion)
                g.DrawRectangle(pen, drawingRectangle);
            if (region is EllipticRegion)
                g.DrawEllipse(pen, drawingRectangle);
            pen.Dispose();
            Brush brush = new SolidBrush(color);
            if (selected)
            {
                using (Font font = new Font(FontFamily.GenericSansSerif, 10))
                    g.DrawString(region.Name, font, brush, drawingRectangle.Left, drawingRectangle.Top);

                // delta is both the total growth of the frame in width and height and the side
                // length of each handle: border (100, 50, 200, 100) gives frame (95, 45, 210,
                // 110).
                int delta = 10;

                // The dashed frame and handles follow the scaled outline. The frame lies delta/2
                // outside each side.
                Rectangle cornerHelpersRectangle = new Rectangle(drawingRectangle.Left - delta / 2, drawingRectangle.Top - delta / 2, drawingRectangle.Width + delta, drawingRectangle.Height + delta);
                Pen dashedPen = new Pen(SystemColors.ControlDarkDark, 1);
                dashedPen.DashPattern = new float[]{ 5f,5f};
                g.DrawRectangle(dashedPen, cornerHelpersRectangle);
                dashedPen.Dispose();

                Size helpersSize = new Size(delta, delta);
                int deltaHalf = delta / 2;

                // Handles go clockwise from the top-left corner of the frame, with corners at even
                // k and side midpoints at odd k. Each handle is delta square and centred on its
                // point, so handle 0 for the frame above starts at (90, 40).
                for (int k = 0; k < 8; k++)
                {
                    Point helpersLocation = new Point();
                    switch (k)
                    {
                        case 0:
                            helpersLocation.X = cornerHelpersRectangle.Left - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Top - deltaHalf;
                            break;
                        case 1:
                            helpersLocation.X = cornerHelpersRectangle.Left + cornerHelpersRectangle.Width / 2 - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Top - deltaHalf;
                            break;
                        case 2:
                            helpersLocation.X = cornerHelpersRectangle.Right - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Top - deltaHalf;
                            break;
                        case 3:
                            helpersLocation.X = cornerHelpersRectangle.Right - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Top + cornerHelpersRectangle.Height / 2 - deltaHalf;
                            break;
                        case 4:
                            helpersLocation.X = cornerHelpersRectangle.Right - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Bottom - deltaHalf;
                            break;
                        case 5:
                            helpersLocation.X = cornerHelpersRectangle.Left + cornerHelpersRectangle.Width / 2 - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Bottom - deltaHalf;
                            break;
                        case 6:
                            helpersLocation.X = cornerHelpersRectangle.Left - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Bottom - deltaHalf;
                            break;
                        case 7:
                            helpersLocation.X = cornerHelpersRectangle.Left - deltaHalf;
                            helpersLocation.Y = cornerHelpersRectangle.Top + cornerHelpersRectangle.Height / 2 - deltaHalf;
                            break;
                    }
                    Rectangle helperRectangle = new Rectangle(helpersLocation, helpersSize);
                    // Filling before outlining covers the dashed frame under the handle.
                    g.FillRectangle(SystemBrushes.Window, helperRectangle);
                    g.DrawRectangle(SystemPens.WindowFrame, helperRectangle);
                }
            }
            brush.Dispose();
        }
    }
}
