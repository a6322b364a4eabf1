/*
 * A Windows Forms control that plots up to four curves, each supplied by a callback that maps an x
 * value to a y value, sampled from MinimumX to MaximumX in increments of Step. On each paint it
 * recomputes the pixel rectangle for the graph and, if AutoDetectYRange is set, rescans the y
 * range. It then draws, in order, the grid, the curves, the horizontal and vertical reference
 * lines, and the border, so later layers cover earlier ones. rescaleX and rescaleY map data values
 * to pixels through the shared graphRectangle, and the mouse-move handler inverts that mapping to
 * report plot coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuariLix.Graphs
{
    public partial class LineGraph : UserControl
    {

        /// <summary>
        /// Pixel area of the plot inside the margin. It is rebuilt by updateGraphRectangle and read
        /// by the scaling methods, the painter and the mouse handler.
        /// </summary>
        private Rectangle graphRectangle;

        private int graphMargin=0;

        public int GraphMargin
        {
            get { return graphMargin; }
            // Negative values are clamped to 0. The rectangle is rebuilt at once so hit tests work
            // before the next paint.
            set 
            {
                if (value < 0) value = 0;
                graphMargin = value;
                updateGraphRectangle();
                Invalidate();
            }
        }

        private bool autoDetectYRange = false;

        public bool AutoDetectYRange
        {
            get { return autoDetectYRange; }
            // Setting this to true rescans the y range immediately, but nothing is repainted until
            // the control is next invalidated.
            set
            {
                autoDetectYRange = value;
                if (autoDetectYRange)
                    DetectYRange();
            }
        }



        /// <summary>
        /// The callback receives the sample x and must return its y through the out parameter.
        /// </summary>
        public delegate void GetYValueHandler(double x, out double y);

        public event GetYValueHandler GetYValue;

        public event GetYValueHandler GetY1Value;

        public event GetYValueHandler GetY2Value;

        public event GetYValueHandler GetY3Value;

        /// <summary>
        /// Plot numbers 1 to 3 select their own events, and any other number, including 0, falls
        /// back to GetYValue. The paint and detection loops use 0 to 3 to cover all four events.
        /// </summary>
        private GetYValueHandler getYValueHandler(int plotNumber)
        {
            switch (plotNumber)
            {
                case 1:
                    return GetY1Value;
                case 2:
                    return GetY2Value;
                case 3:
                    return GetY3Value;
            }
            return GetYValue;
        }



        /// <summary>
        /// Uses the same numbering as getYValueHandler, so GetYValue is drawn in PlotColor.
        /// </summary>
        private Color getPlotColor(int plotNumber)
        {
            switch (plotNumber)
            {
                case 1:
                    return PlotColor1;
                case 2:
                    return PlotColor2;
                case 3:
                    return PlotColor3;
            }
            return PlotColor;
        }

        /// <summary>
        /// Extra reference lines in data units. They are drawn only while non-null.
        /// </summary>
        private double[] verticalLines = null;

        private double[] horizontalLines = null;

        public Color BorderColor { get; set; }

        public Color PlotColor { get; set; }

        public Color PlotColor1 { get; set; }

        public Color PlotColor2 { get; set; }

        public Color PlotColor3 { get; set; }

        public Color HorizontalLinesColor { get; set; }

        public Color VerticalLinesColor { get; set; }

        public double MinimumX { get; set; }

        public double MaximumX { get; set; }

        /// <summary>
        /// Spacing between samples on the x axis. It sets both the curve resolution and the cost of
        /// DetectYRange.
        /// </summary>
        public double Step { get; set; }

        public double MinimumY { get; set; }

        public double MaximumY { get; set; }

        public bool TicksXVisible { get; set; }

        public double TicksXStart { get; set; }

        public double TicksXEnd { get; set; }

        public double TicksXStep { get; set; }

        public bool TicksYVisible { get; set; }

        public double TicksYStart { get; set; }

        public double TicksYEnd { get; set; }

        public double TicksYStep { get; set; }

        public bool GridVisible { get; set; }

        public Color GridColor { get; set; }

        /// <summary>
        /// Ticks span the data range rounded outward to whole numbers. The step is a power of ten
        /// no smaller than 1, chosen near the range divided by the desired count: a range of 0 to
        /// 100 gives 100/10=10, log10 1, so step 10; a range of 0 to 350 gives 35, log10 about
        /// 1.54, rounded to 2, so step 100; a range of 0 to 7 gives 0.7, rounded to 1, so step 1.
        /// </summary>
        public void AutoAdjustTicks(int desiredNumberOfTicks = 10)
        {
            TicksXStart = Math.Floor(MinimumX);
            TicksXEnd = Math.Ceiling(MaximumX);
            TicksYStart = Math.Floor(MinimumY);
            TicksYEnd = Math.Ceiling(MaximumY);

            TicksXStep = Math.Pow(10,Math.Round(Math.Log10(Math.Max(1, Math.Round((TicksXEnd - TicksXStart) / desiredNumberOfTicks)))));
            TicksYStep = Math.Pow(10,Math.Round(Math.Log10(Math.Max(1, Math.Round((TicksYEnd - TicksYStart) / desiredNumberOfTicks)))));
        }


        public LineGraph()
        {
            InitializeComponent();
            MinimumX = 0;
            MaximumX = 100;
            Step = 1;
            MinimumY = 0;
            MaximumY = 100;
            // Goes through the property setter, which also builds the initial graphRectangle.
            GraphMargin = 0;
            BorderColor = SystemColors.ControlDark;
            PlotColor = SystemColors.ControlText;
            PlotColor1 = Color.Red;
            PlotColor2 = Color.Green;
            PlotColor3 = Color.Navy;
            HorizontalLinesColor = SystemColors.ControlDark;
            VerticalLinesColor = SystemColors.ControlDark;

            TicksXVisible = false;
            TicksXStart = Math.Floor(MinimumX);
            TicksXEnd = Math.Ceiling(MaximumX);
            TicksXStep = 1;

            TicksYVisible = false;
            TicksYStart = Math.Floor(MinimumY);
            TicksYEnd = Math.Ceiling(MaximumY);
            TicksYStep = 1;

            GridVisible = true;
            GridColor = SystemColors.Control;
        }


        /// <summary>
        /// Linear map from data x to pixels. With Left 0, Width 591 and x range 0 to 100, x=50 maps
        /// to 295.5.
        /// </summary>
        private double rescaleX(double x)
        {
            return graphRectangle.Left + graphRectangle.Width * (x - MinimumX) / (MaximumX - MinimumX);
        }

        /// <summary>
        /// Pixel y grows downward, so MinimumY maps to Bottom and MaximumY maps to Bottom minus
        /// Height, which is Top.
        /// </summary>
        private double rescaleY(double y)
        {
            return graphRectangle.Bottom - graphRectangle.Height * (y - MinimumY) / (MaximumY - MinimumY);
        }


        /// <summary>
        /// Starting from the opposite extremes means the first sample replaces both bounds. If no
        /// handler is attached, MinimumY stays at double.MaxValue and MaximumY at double.MinValue.
        /// </summary>
        public void DetectYRange()
        {
            MinimumY = double.MaxValue;
            MaximumY = double.MinValue;
            for (int plotNumber = 0; plotNumber < 4; plotNumber++)
            {
                GetYValueHandler getPlotFunction = getYValueHandler(plotNumber);
                if (getPlotFunction == null) continue;
                // Samples the same x values that the painter later draws.
                for (double x = MinimumX; x <= MaximumX; x += Step)
                {
                    if (getPlotFunction != null)
                    {
                        double y;
                        getPlotFunction(x, out y);
                        if (y < MinimumY) MinimumY = y;
                        if (y > MaximumY) MaximumY = y;
                    }
                }
            }
        }


        private void LineGraph_Paint(object sender, PaintEventArgs e)
        {
            updateGraphRectangle();

            if (AutoDetectYRange)
                DetectYRange();

            Graphics graphic = e.Graphics;

            if (GridVisible)
            {
                Pen linesPen = new Pen(GridColor);
                // Grid lines are placed at the tick positions, not at every data unit.
                for (double x = TicksXStart; x <= TicksXEnd; x += TicksXStep)
                {
                    int xPixel = (int)rescaleX(x);
                    // Grid lines lie within the graph rectangle, which the margin moves in from
                    // the control's edges.
                    if (xPixel >= graphRectangle.Left && xPixel <= graphRectangle.Right)
                        graphic.DrawLine(linesPen, xPixel, graphRectangle.Top, xPixel, graphRectangle.Bottom);
                }
                for (double y = TicksYStart; y <= TicksYEnd; y += TicksYStep)
                {
                    int yPixel = (int)rescaleY(y);
                    if (yPixel >= graphRectangle.Top && yPixel <= graphRectangle.Bottom)
                        graphic.DrawLine(linesPen, graphRectangle.Left, yPixel, graphRectangle.Right, yPixel);
                }
                linesPen.Dispose();
            }


            for (int plotNumber = 0; plotNumber < 4; plotNumber++)
            {
                GetYValueHandler getPlotFunction = getYValueHandler(plotNumber);
                if (getPlotFunction == null) continue;

                Pen linePen = new Pen(getPlotColor(plotNumber));
                // Point.Empty marks that no previous sample exists yet, so the first sample only
                // sets the start point.
                Point prevPoint = Point.Empty;
                for (double x = MinimumX; x <= MaximumX; x += Step)
                {
                    if (getPlotFunction != null)
                    {
                        double y;
                        getPlotFunction(x, out y);

                        Point point = new Point((int)rescaleX(x), (int)rescaleY(y));
                        if (!prevPoint.IsEmpty)
                        {
                            // Only the new point's y is checked against the rectangle, so a
                            // segment whose earlier end lies outside is still drawn, and x is not
                            // checked at all.
                            if (point.Y >= graphRectangle.Top && point.Y <= graphRectangle.Bottom)
                                graphic.DrawLine(linePen, prevPoint, point);
                        }
                        prevPoint = point;
                    }
                }
                linePen.Dispose();
            }



            // Reference lines are drawn after the curves, so they stay visible on top of them.
            if (horizontalLines != null)
            {
                Pen linesPen = new Pen(HorizontalLinesColor);
                foreach (double y in horizontalLines)
                {
                    int yPixel = (int)rescaleY(y);
                    if (yPixel >= graphRectangle.Top && yPixel <= graphRectangle.Bottom)
                        graphic.DrawLine(linesPen, graphRectangle.Left, yPixel, graphRectangle.Right, yPixel);
                }
                linesPen.Dispose();
            }
            if (verticalLines != null)
            {
                Pen linesPen = new Pen(VerticalLinesColor);
                foreach (double x in verticalLines)
                {
                    int xPixel = (int)rescaleX(x);
                    if (xPixel >= graphRectangle.Left && xPixel <= graphRectangle.Right)
                        graphic.DrawLine(linesPen, xPixel, graphRectangle.Top, xPixel, graphRectangle.Bottom);
                }
                linesPen.Dispose();
            }

            // The border is drawn last so nothing covers its edge.
            Pen borderPen = new Pen(BorderColor);
            graphic.DrawRectangle(borderPen, graphRectangle);
            borderPen.Dispose();
        }

        private void LineGraph_Resize(object sender, EventArgs e)
        {
            updateGraphRectangle();
            Invalidate();
        }

        private void updateGraphRectangle()
        {
            // The width and height are reduced by 1 because DrawRectangle paints its right and
            // bottom edges at X+Width and Y+Height. With a 592 by 373 client area and margin 0
            // this gives 0,0,591,372, keeping the border inside the control.
            graphRectangle = new Rectangle(
                GraphMargin,
                GraphMargin,
                this.ClientRectangle.Width - 2 * GraphMargin - 1,
                this.ClientRectangle.Height - 2 * GraphMargin - 1
            );
        }

        /// <summary>
        /// Keeps the passed array itself without repainting, so the lines appear on the next paint.
        /// A call with no arguments stores an empty array, which draws nothing, while passing null
        /// hides the lines.
        /// </summary>
        public void setVerticalLinesAt(params double[] xValues)
        {
            verticalLines = xValues;
        }

        public void setHorizontalLinesAt(params double[] yValues)
        {
            horizontalLines = yValues;
        }


        /// <summary>
        /// Mouse data extended with the cursor position in plot units. Either coordinate is NaN
        /// when the cursor lies outside the graph rectangle on that axis.
        /// </summary>
        public class PointUnderCursorEventArgs : MouseEventArgs
        {
            public double PlotValueX;
            public double PlotValueY;

            public PointUnderCursorEventArgs(MouseButtons button, int clicks, int x, int y, int delta, double plotValueX, double plotValueY)
                : base(button, clicks, x, y, delta)
            {
                PlotValueX = plotValueX;
                PlotValueY = plotValueY;
            }


            public PointUnderCursorEventArgs(MouseEventArgs e, double plotValueX, double plotValueY)
                : this(e.Button, e.Clicks, e.X, e.Y, e.Delta, plotValueX, plotValueY)
            {

            }

        }

        public delegate void PointUnderCursorHandler(object sender, PointUnderCursorEventArgs e);

        public event PointUnderCursorHandler PointUnderCursor;

        /// <summary>
        /// Does nothing unless a PointUnderCursor handler is attached.
        /// </summary>
        private void LineGraph_MouseMove(object sender, MouseEventArgs e)
        {
            if (PointUnderCursor != null)
            {
                // Offsets relative to the rectangle's top-left corner, which are then scaled by
                // the inverse of rescaleX and rescaleY.
                double plotValueX = e.X - graphRectangle.X;
                double plotValueY = e.Y - graphRectangle.Y;

                if (plotValueX < 0 || plotValueX > graphRectangle.Width) plotValueX = double.NaN;
                else plotValueX = MinimumX + (plotValueX / graphRectangle.Width) * (MaximumX - MinimumX); 

                // The y axis is flipped: with Height 372, a cursor at the rectangle's top (offset
                // 0) gives 372/372 of the range, which is MaximumY.
                if (plotValueY < 0 || plotValueY > graphRectangle.Height) plotValueY = double.NaN;
                else plotValueY = MinimumY + ((graphRectangle.Height - plotValueY) / graphRectangle.Height) * (MaximumY - MinimumY);

                PointUnderCursorEventArgs args = new PointUnderCursorEventArgs(e, plotValueX, plotValueY);
                PointUnderCursor(this, args);
            }
        }
    }
}
