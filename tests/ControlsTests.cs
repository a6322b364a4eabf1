/*
 * Drives the LineGraph and SectionTrackBar controls without showing a form. The graph is rendered
 * off screen with DrawToBitmap and checked pixel by pixel. The track bar is set through its
 * properties, or fed mouse events through TestData.Mouse and an OnMouseLeave call reached by
 * reflection, since that method is not public.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using QuariLix.Graphs;
using QuariLix.StudentsControls;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class ControlsTests
    {
        [Fact]
        public void LineGraphDrawsWithinItsMargin()
        {
            using (LineGraph graph = new LineGraph { Size = new Size(120, 120), GraphMargin = 10, GridVisible = false, PlotColor = Color.Red })
            using (Bitmap bitmap = new Bitmap(120, 120))
            {
                // Near the minimum, the line lies between the rectangle's height and its bottom.
                graph.GetYValue += (double x, out double y) => y = 5;
                graph.DrawToBitmap(bitmap, new Rectangle(0, 0, 120, 120));
                // The constant y of 5 must be drawn in red at the middle column, row 104, just
                // above the 10-pixel bottom margin.
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(60, 104).ToArgb());
            }
        }

        [Fact]
        public void SectionTrackBarKeepsItsSlidersApart()
        {
            using (SectionTrackBar bar = new SectionTrackBar { ValuesMinimumDifference = 3 })
            {
                bar.Value1 = 9;
                // A Value1 of 9 is pulled back to 7, which keeps it ValuesMinimumDifference (3)
                // below the second slider at 10.
                Assert.Equal(7, bar.Value1);
                bar.Value1 = 0;
                bar.Value2 = 1;
                // With Value1 at 0, asking for a Value2 of 1 raises it to 0 + 3 = 3.
                Assert.Equal(3, bar.Value2);
            }
        }

        [Fact]
        public void SectionTrackBarSelectionIsDraggedBelowZero()
        {
            using (SectionTrackBar bar = new SectionTrackBar { Size = new Size(267, 49), Minimum = -10, Value1 = -8, Value2 = -4 })
            {
                List<MouseButtons> mouseUps = new List<MouseButtons>();
                bar.MouseUp += (s, e) => mouseUps.Add(e.Button);
                // The selection lies between x 38 and 83; x 61 is over -7 and x 120 over -2.
                TestData.Mouse(bar, "MouseDown", 60, 16);
                TestData.Mouse(bar, "MouseMove", 60, 16);
                TestData.Mouse(bar, "MouseMove", 61, 16);
                TestData.Mouse(bar, "MouseMove", 120, 16);
                // Both sliders move by the five steps the pointer covered, so -8 and -4 become -3
                // and 1 and the width of 4 is kept.
                Assert.Equal(-3, bar.Value1);
                Assert.Equal(1, bar.Value2);

                // Leaving the control lets go of the selection without a MouseUp.
                typeof(Control).GetMethod("OnMouseLeave", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(bar, new object[] { EventArgs.Empty });
                Assert.Empty(mouseUps);
            }
        }
    }
}
