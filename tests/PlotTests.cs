/*
 * Renders gaze plots from one TestData document and checks bitmap sizes, plot ranges and single
 * pixel colours. The constructor extracts per-eye time and position lists, and per-eye fixations
 * from a default event analysis. Each test then asks a plot for its range with AdjustPlotRange and
 * draws a bitmap of that size, so the range call has to come before drawing. xUnit creates a new
 * class instance for each test, so the document is loaded again every time.
 */
using System.Collections.Generic;
using System.Drawing;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Plots;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class PlotTests
    {
        private readonly IdfTxtDocument data = TestData.LoadIdfTxt(TestData.NewFolder());
        private readonly List<GazeTimeAndPosition> left, right;
        private readonly List<GazeFixation> leftFixations, rightFixations;

        public PlotTests()
        {
            GazeDataHelper.ExtractTimeAndEyePositionFromGazeData(data, out left, out right);
            GazeFixationHelper.ExtractEyeFixationsFromEvents(new GazeAnalysis(data, GazeEventsAnalysisSettings.Default).Events, out leftFixations, out rightFixations);
        }

        /// <summary>
        /// Fresh settings on each call let a test change them without affecting others. They draw
        /// points for both eyes and left-eye paths on a white background over the document's full
        /// time span.
        /// </summary>
        private GazePlotSettings settings()
        {
            return new GazePlotSettings
            {
                DrawLeftEyePoints = true, DrawRightEyePoints = true, DrawLeftEyePaths = true,
                BackgroundColor = Color.White, LeftEyePointsColor = Color.Black, RightEyePointsColor = Color.Blue,
                FixationsColor = Color.Lime, HistogramGridX = 10, HistogramGridY = 10, HistogramColorMap = GazeArrayPlot.DefaultColorMap,
                PlotStartTimeMicroseconds = data.StartTimeMicroseconds, PlotEndTimeMicroseconds = data.EndTimeMicroseconds,
            };
        }

        private static Bitmap draw(IGazePlot plot, ClipMode clipMode, GazePlotSettings settings)
        {
            int nx, ny;
            // Uses margin 0 and false for the last flag; nx and ny return the pixel size of the
            // resulting range.
            plot.AdjustPlotRange(clipMode, 0, false, out nx, out ny);
            return plot.CreateBitmapWithPlot(nx, ny, settings);
        }

        private static void assertColor(Color expected, Bitmap bitmap, int x, int y)
        {
            Assert.Equal(expected.ToArgb(), bitmap.GetPixel(x, y).ToArgb());
        }

        [Fact]
        public void EachPlotTypeDrawsItsBitmap()
        {
            Bitmap points = draw(new GazePointsPlot(left, right, 1280, 1024), ClipMode.ClipToCalibrationArea, settings());
            Assert.Equal(new Size(1280, 1024), points.Size);
            // The left eye sits near (400, 300) and the right near (410, 300), so these pixels
            // fall on drawn points, while (100, 900) is far from any sample.
            assertColor(Color.Black, points, 395, 300);
            assertColor(Color.Blue, points, 410, 300);
            assertColor(Color.White, points, 100, 900);

            Bitmap heatMap = draw(new GazeArrayPlot(left, right, 1280, 1024), ClipMode.ClipToCalibrationArea, settings());
            // In the heat map the cell around the samples is dark and an empty cell stays white.
            Assert.True(heatMap.GetPixel(420, 320).R < 128);
            assertColor(Color.White, heatMap, 600, 320);

            // Smearing over 100 pixels hardly reaches the next cell, 41 pixels away.
            GazePlotSettings smeared = settings();
            smeared.HistogramSmearData = true;
            smeared.HistogramSmearDataRange = 100;
            assertColor(Color.White, draw(new GazeArrayPlot(left, right, 1280, 1024), ClipMode.ClipToCalibrationArea, smeared), 460, 320);

            Bitmap focusMap = draw(new GazeArrayPlot(left, right, 1280, 1024, attentionMap: true), ClipMode.ClipToCalibrationArea, settings());
            // The attention map reverses this: the sampled cell is bright and empty cells are
            // black.
            Assert.True(focusMap.GetPixel(420, 320).R > 200);
            assertColor(Color.Black, focusMap, 600, 320);

            Bitmap events = draw(new GazeEventsPlot(leftFixations, rightFixations, 1280, 1024), ClipMode.ClipToCalibrationArea, settings());
            // Blue marks a right-eye fixation at (810, 700). The test expects a full green channel
            // at (770, 700), as in the lime fixation colour, and no fixation over the first
            // samples.
            assertColor(Color.Blue, events, 810, 700);
            Assert.Equal(255, events.GetPixel(770, 700).G);
            assertColor(Color.White, events, 420, 320);
        }

        [Fact]
        public void PositionsOverEventsShareThePlotRange()
        {
            GazePositionsAndEventsPlot plot = new GazePositionsAndEventsPlot(left, right, leftFixations, rightFixations, 1280, 1024);
            GazePlotSettings plotSettings = settings();
            plotSettings.DrawStimulus = true;
            // ClipToPoints sizes the bitmap from the data, so pixel positions are counted from
            // MinPosition.
            Bitmap bitmap = draw(plot, ClipMode.ClipToPoints, plotSettings);

            // The fixations span (600, 500) to (810.25, 700); the saccade sample (760, 660) lies
            // on its circle 160 pixels in from both edges of that range.
            Assert.Equal(new GazePositionCoordinates(600, 500), new GazePositionCoordinates(System.Math.Round(plot.MinPosition.X), plot.MinPosition.Y));
            assertColor(Color.Black, bitmap, 155, 160);
            // Drawing must leave the caller's settings unchanged.
            Assert.True(plotSettings.DrawStimulus);
        }

        [Fact]
        public void PlotRangeFollowsTheClipModeAndMargin()
        {
            GazePointsPlot plot = new GazePointsPlot(left, right, 1280, 1024);
            int nx, ny;
            plot.AdjustPlotRange(ClipMode.ClipToCalibrationArea, 20, false, out nx, out ny);
            // A 20-pixel margin on each side gives 1280 + 2 × 20 = 1320 pixels wide, starting at
            // (-20, -20).
            Assert.Equal(1320, nx);
            Assert.Equal(new GazePositionCoordinates(-20, -20), plot.MinPosition);

            plot.AdjustPlotRange(ClipMode.ClipToPoints, 0, false, out nx, out ny);
            // ClipToPoints ignores the calibration area and takes the extent of the samples.
            Assert.Equal(411, nx);
            Assert.Equal(400, ny);

            plot.AdjustPlotRange(ClipMode.ClipToCalibrationAreaAndPoints, 0, false, out nx, out ny);
            Assert.Equal(new GazePositionCoordinates(0, 0), plot.MinPosition);
            // The samples lie inside the calibration area, so the union is the area itself.
            Assert.Equal(1280, nx);

            GazePointsPlot noCalibration = new GazePointsPlot(left, right, null, null);
            noCalibration.AdjustPlotRange(ClipMode.ClipToCalibrationArea, 0, false, out nx, out ny);
            // Without a calibration area, ClipToCalibrationArea takes the points' extent instead.
            Assert.Equal(411, nx);
        }

        [Fact]
        public void PathsGoOnAfterPointsOutsideTheCalibrationArea()
        {
            // Three left-eye samples, of which the first, at (0, 0), is expected to count as
            // outside the 300 by 300 calibration area.
            List<GazeTimeAndPosition> outsideFirst = new List<GazeTimeAndPosition>
            {
                new GazeTimeAndPosition(0, new GazePositionCoordinates(0, 0)),
                new GazeTimeAndPosition(1, new GazePositionCoordinates(100, 100)),
                new GazeTimeAndPosition(2, new GazePositionCoordinates(200, 100)),
            };
            GazePlotSettings plotSettings = settings();
            plotSettings.OmitPointsOutsideCalibrationArea = true;
            plotSettings.DrawLeftEyePoints = plotSettings.DrawRightEyePoints = false;
            plotSettings.PlotStartTimeMicroseconds = 0;
            Bitmap bitmap = draw(new GazePointsPlot(outsideFirst, new List<GazeTimeAndPosition>(), 300, 300), ClipMode.ClipToCalibrationArea, plotSettings);
            assertColor(SystemColors.ControlText, bitmap, 150, 100);
            // Only the segment from (100, 100) to (200, 100) is drawn, in the default ControlText
            // colour. The segment from the omitted first point is not drawn, so (50, 50) stays
            // white.
            assertColor(Color.White, bitmap, 50, 50);
        }
    }
}
