using System.Drawing;
using QuariLix.Graphs;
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
                Assert.Equal(Color.Red.ToArgb(), bitmap.GetPixel(60, 104).ToArgb());
            }
        }
    }
}
