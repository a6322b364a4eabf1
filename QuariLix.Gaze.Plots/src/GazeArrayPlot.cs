/*
 * Draws gaze data as a grid of cells, each coloured by how many samples fall in it, over an
 * optional stimulus image. CreateBitmapWithPlot first calls _calculateHistogram. That method
 * builds a GazeHistogram for the requested grid and time window, fills one count array per eye and
 * can smear them with smearEyeData. The result is cached in fields and rebuilt only when one of
 * its six inputs changes. Each eye's array is then painted cell by cell through drawEyeHistogram,
 * where getColor maps a count onto a colour map, scaled against the histogram's MaxValue. Cell
 * positions are shifted by the base class's MinPosition, so the plot range has to be set before
 * drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;

namespace QuariLix.Gaze.Plots
{
    public class GazeArrayPlot : GazeBasePlot
    {
        /// <summary>
        /// Static readonly: both arrays are shared by every instance, and readonly guards only the
        /// array reference, not its elements.
        /// </summary>
        public static readonly Color[] DefaultColorMap = createDefaultColorMap();
        public static readonly Color[] AttentionColorMap = createAttentionColorMap();

        /// <summary>
        /// When true, CreateBitmapWithPlot uses AttentionColorMap in place of the colour map from
        /// the plot settings.
        /// </summary>
        private bool attentionMap;

        public GazeArrayPlot(ICollection<GazeTimeAndPosition> leftEyeData, ICollection<GazeTimeAndPosition> rightEyeData,
            int? calibrationAreaX, int? calibrationAreaY,float scale=1, bool attentionMap=false)
            : base(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY,scale)
        {
            this.attentionMap = attentionMap;
        }

        /// <summary>
        /// The loop starts at 1, so entry 0 stays Color.Transparent and cells whose counts map to
        /// index 0 leave the background or stimulus visible. The other four entries get the given
        /// alpha, 200 by default, so the stimulus also shows through them.
        /// </summary>
        private static Color[] createDefaultColorMap(byte alpha=200)
        {
            Color[] colorMap = new Color[]{Color.Transparent,
                Color.Yellow,
                Color.Orange,
                Color.Red,
                Color.Black};

            for (int i = 1; i < colorMap.Length; i++)
            {
                colorMap[i] = Color.FromArgb(alpha, colorMap[i]);
            }

            return colorMap;
        }

        /// <summary>
        /// Builds n shades of black whose alpha falls with the index. For n = 15, speed is 255 / 15
        /// = 17, so entry 0 is opaque black and entry 14 has alpha 255 − 14·17 = 17. Low counts
        /// therefore darken the image, while the most-viewed cells stay almost clear. Because of
        /// integer division, any n above 255 gives speed 0 and makes every entry opaque.
        /// </summary>
        private static Color[] createAttentionColorMap(int n=15)
        {
            int speed = 255 / n;
            Color[] colorMap = new Color[n];
            for (int i = 0; i < n; i++)
            {
                colorMap[i] = Color.FromArgb(255 - i * speed, Color.Black);
            }
            return colorMap;
        }

        /// <summary>
        /// Count arrays for each eye, filled by GazeHistogram.CalculateHistogram and, when smearing
        /// is on, overwritten in place by smearEyeData.
        /// </summary>
        private int[,] leftEyeDataHistogram = null, rightEyeDataHistogram = null;

        /// <summary>
        /// Inputs of the last histogram calculation; _calculateHistogram compares them to decide
        /// whether the cached arrays can be reused.
        /// </summary>
        private int _inx, _iny;
        private long _startTimeMicroseconds, _endTimeMicroseconds;
        /// <summary>
        /// Kept after calculation because calculateCellSize and drawEyeHistogram read its
        /// MinGazePosition and MaxGazePosition, and CreateBitmapWithPlot reads its MaxValue.
        /// </summary>
        private GazeHistogram histogram = null;
        private bool _smearData;
        private double _smearDataRange;

        private void _calculateHistogram(int inx, int iny, long startTimeMicroseconds, long endTimeMicroseconds, bool smearData, double smearDataRange)
        {
            if (inx == _inx && iny == _iny && startTimeMicroseconds == _startTimeMicroseconds && endTimeMicroseconds == _endTimeMicroseconds &&
                smearData == _smearData && smearDataRange == _smearDataRange) return; //histogram is already calculated

            _inx = inx;
            _iny = iny;
            _startTimeMicroseconds = startTimeMicroseconds;
            _endTimeMicroseconds = endTimeMicroseconds;
            _smearData = smearData;
            _smearDataRange = smearDataRange;

            // histogram has to be assigned before smearEyeData runs, because calculateCellSize
            // takes the cell size from this instance's gaze range.
            histogram = new GazeHistogram(inx, iny, leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY);
            histogram.CalculateHistogram(out leftEyeDataHistogram, out rightEyeDataHistogram, startTimeMicroseconds, endTimeMicroseconds);

            // A range of zero or less keeps the raw counts even when smearing is requested.
            if (smearData && smearDataRange > 0)
            {
                smearEyeData(leftEyeDataHistogram, smearDataRange);
                smearEyeData(rightEyeDataHistogram, smearDataRange);
            }

        }

        /// <summary>
        /// Spreads each cell's count onto neighbours within range, using a Gaussian weight on the
        /// distance in gaze units divided by range, then rescales so the peak equals the peak
        /// before smearing.
        /// </summary>
        private void smearEyeData(int[,] eyeData, double range)
        {
            int inx = eyeData.GetLength(0);
            int iny = eyeData.GetLength(1);
            SizeF cellSize = calculateCellSize(inx, iny);

            // Half-width of the neighbourhood in cells, truncated. With range 50 and cells 20 wide
            // it is 2, so each cell spreads over a 5 by 5 block. A range smaller than one cell
            // gives 0, and only the cell itself is used in that direction.
            int maxWindowX = (int)(range / cellSize.Width);
            int maxWindowY = (int)(range / cellSize.Height);

            //MaxValue before [smearing
            int originalMaxValue = 0;
            for (int i = 0; i < inx; i++)
            {
                for (int j = 0; j < iny; j++)
                {
                    if (eyeData[i, j] > originalMaxValue)
                        originalMaxValue = eyeData[i, j];
                }
            }
            // An all-zero array is left unchanged, which also keeps the later multiplier from
            // being built on a zero peak.
            if (originalMaxValue == 0) return;

            //smearing
            double newMaxValue = 0;

            // Receives the smeared sums. eyeData is only read during the loops, so one cell's
            // spread never feeds into a later cell's.
            double[,] originalData = new double[inx, iny];

            for (int i = 0; i < inx; i++)
            {
                for (int j = 0; j < iny; j++)
                {
                    int currentValue = eyeData[i, j];

                    for (int k = i - maxWindowX; k <= i + maxWindowX; k++)
                    {
                        for (int l = j - maxWindowY; l <= j + maxWindowY; l++)
                        {

                            // Neighbours outside the grid are skipped, so weight spread past the
                            // edges is lost rather than folded back.
                            if (k >= 0 && k < inx && l >= 0 && l < iny)
                            {
                                int dx = k - i;
                                int dy = l - j;
                                double distance = Math.Sqrt(dx * dx * cellSize.Width * cellSize.Width + dy * dy * cellSize.Height * cellSize.Height);
                                distance /= range;
                                // The factor 100 narrows the Gaussian to sigma = range / 10 in
                                // gaze units, so the weight is negligible long before the window
                                // edge.
                                double factor = Math.Exp(-0.5 * (distance * distance) * 100);
                                originalData[k, l] += currentValue * factor;
                                if (originalData[k, l] > newMaxValue) newMaxValue = originalData[k, l];
                            }

                        }
                    }
                }
            }
            // Each cell adds its own count to itself with weight exp(0) = 1, so newMaxValue is at
            // least originalMaxValue and the multiplier is at most 1. For example, a peak of 8
            // that grows to 8.6 is multiplied by 8 / 8.6 and returns to 8.
            double multiplier = (double)originalMaxValue / newMaxValue;

            for (int i = 0; i < inx; i++)
                for (int j = 0; j < iny; j++)
                {
                    double newValueDouble = originalData[i, j] * multiplier;
                    // The cast truncates, so scaled values below 1 become 0.
                    eyeData[i, j] = (int)newValueDouble;
                }
        }

        /// <summary>
        /// Size of one histogram cell in gaze units: the histogram's gaze extent divided by the
        /// cell count. An extent of 1920 over 48 columns gives 40.
        /// </summary>
        private SizeF calculateCellSize(int inx, int iny)
        {
            double histogramWidth = histogram.MaxGazePosition.X - histogram.MinGazePosition.X;
            double histogramHeight = histogram.MaxGazePosition.Y - histogram.MinGazePosition.Y;
            float cellWidth = (float)(histogramWidth / inx);
            float cellHeight = (float)(histogramHeight / iny);

            return new SizeF(cellWidth, cellHeight);
        }

        /// <summary>
        /// Fills every cell, empty ones included, with its mapped colour. Empty cells are
        /// transparent with the default map and opaque black with the attention map. Positions are
        /// in plot units and are multiplied by scale to fit the downsized bitmap.
        /// </summary>
        private void drawEyeHistogram(Graphics g, int[,] eyeData, bool drawGrid, float scale, Color[] colorMap, int maxValue)
        {
            int inx = eyeData.GetLength(0);
            int iny = eyeData.GetLength(1);
            SizeF cellSize = calculateCellSize(inx, iny);
            for (int i = 0; i < inx; i++)
            {
                for (int j = 0; j < iny; j++)
                {
                        Color color = getColor(colorMap, maxValue, eyeData[i, j]);
                        // A new brush is made for each cell and disposed at the end of that
                        // iteration.
                        Brush b = new SolidBrush(color);
                        // Cell i starts at the histogram's own minimum plus i cells, in gaze
                        // units, and is shifted by the plot's minimum like every other point.
                        float x = (float)(histogram.MinGazePosition.X + i * cellSize.Width - MinPosition.X);
                        float y = (float)(histogram.MinGazePosition.Y + j * cellSize.Height - MinPosition.Y);
                        g.FillRectangle(b, x * scale, y * scale,cellSize.Width*scale, cellSize.Height*scale);
                        if (drawGrid)
                            g.DrawRectangle(Pens.LightGray, x * scale, y * scale, cellSize.Width*scale, cellSize.Height*scale);
                        b.Dispose();
                }
            }
        }

        /// <summary>
        /// nx and ny are sizes in plot units, such as those AdjustPlotRange outputs.
        /// </summary>
        public override Bitmap CreateBitmapWithPlot(int nx, int ny, GazePlotSettings plotSettings)
        {
            _calculateHistogram(plotSettings.HistogramGridX, plotSettings.HistogramGridY, plotSettings.PlotStartTimeMicroseconds,
                plotSettings.PlotEndTimeMicroseconds, plotSettings.HistogramSmearData, plotSettings.HistogramSmearDataRange);

            int width = nx;
            int height = ny;

            int maxSize = Math.Max(width, height);
            float scale = 1;
            // The longer side is capped at 2048 pixels, and every drawing coordinate is multiplied
            // by the same factor. A 4096 by 1000 plot gives scale 0.5 and a 2048 by 500 bitmap.
            if (maxSize > 2048)
            {
                scale = 2048f / maxSize;
                width = (int)(width*scale);
                height = (int)(height*scale);
            }

            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);

                if (stimulusImage != null && plotSettings.DrawStimulus)
                {
                    PointF eyePosition = CalculatePlotCoordinatesFromEyeCoordinates(GazePositionCoordinates.Zero);
                    g.DrawImage(stimulusImage, eyePosition.X * scale, eyePosition.Y * scale, stimulusImage.Width * scale, stimulusImage.Height * scale);
                }

                if (histogram.MaxValue > 0) // tylko w przypadku, gdy jakiekolwiek dane zostały umieszczone w tablicy. w przeciwnym przypadku program
                                            // spróbowałby podzielić przez 0, co spowodowałoby błąd
                {
                    // The attention flag set in the constructor overrides the colour map from the
                    // settings.
                    Color[] colorMap = attentionMap ? AttentionColorMap : plotSettings.HistogramColorMap;
                    if (plotSettings.DrawLeftEyePoints)
                        drawEyeHistogram(g, leftEyeDataHistogram, plotSettings.DrawHistogramGrid, scale, colorMap, histogram.MaxValue);
                    // The right eye is drawn after the left eye on the same bitmap, so when both
                    // are on, its non-transparent cells cover the left eye's.
                    if (plotSettings.DrawRightEyePoints)
                        drawEyeHistogram(g, rightEyeDataHistogram, plotSettings.DrawHistogramGrid, scale, colorMap, histogram.MaxValue);
                }

                // Dashed lines through gaze coordinate zero: a vertical line at X = 0 spanning
                // MinPosition.Y to MaxPosition.Y, and a horizontal line at Y = 0 across the X
                // range.
                if (plotSettings.DrawZeroAxes)
                {
                    Pen p = new Pen(Color.Black);
                    p.DashPattern = new float[] { 4, 2, 1, 3 };
                    PointF eyePosition1 = CalculatePlotCoordinatesFromEyeCoordinates(GazePositionCoordinates.Zero);
                    PointF eyePosition2 = CalculatePlotCoordinatesFromEyeCoordinates(MinPosition);
                    PointF eyePosition3 = CalculatePlotCoordinatesFromEyeCoordinates(MaxPosition);
                    g.DrawLine(p, eyePosition1.X * scale, eyePosition2.Y * scale, eyePosition1.X * scale, eyePosition3.Y * scale);
                    g.DrawLine(p, eyePosition2.X * scale, eyePosition1.Y * scale, eyePosition3.X * scale, eyePosition1.Y * scale);
                    p.Dispose();
                }
            }
            return bitmap;
        }

        /// <summary>
        /// Maps value linearly onto the map indices, with rounding. With 5 colours and maxValue 10,
        /// value 3 gives round(1.5) = 2, and value 10 gives 5, which is clamped to the last index
        /// 4. Math.Round rounds halves to even by default, so value 1 gives round(0.5) = 0.
        /// </summary>
        private static Color getColor(Color[] colorMap, int maxValue, int value)
        {
            int mapLength = colorMap.Length;
            int colorMapIndex = (int)Math.Round((double)(value * mapLength) / maxValue);
            if (colorMapIndex == mapLength) colorMapIndex = mapLength - 1;
            return colorMap[colorMapIndex];
        }

    }
}
