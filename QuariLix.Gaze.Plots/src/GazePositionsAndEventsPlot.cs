using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.Plots
{
    /// <summary>
    /// It is similar to a GazeEventsPlot (that show fixations),but it can also show points from a GazePositionsPlot (all gaze points)
    /// </summary>
    public class GazePositionsAndEventsPlot : GazeEventsPlot
    {
        /// <summary>
        /// A second, independent plot of all gaze points that is drawn over the fixation plot.
        /// </summary>
        GazePointsPlot gazePositionsPlot=null;

        public GazePositionsAndEventsPlot(List<GazeTimeAndPosition> leftEyeData, List<GazeTimeAndPosition> rightEyeData,
                                  List<GazeFixation> leftEyeFixations, List<GazeFixation> rightEyeFixations, int? calibrationAreaX, int? calibrationAreaY,
                                  bool markPointsOutsideCalbrationArea = true, float scale = 1)
            : base(leftEyeFixations, rightEyeFixations, calibrationAreaX, calibrationAreaY, markPointsOutsideCalbrationArea, scale)
        {
            gazePositionsPlot = new GazePointsPlot(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY, scale);
        }


        public override Bitmap CreateBitmapWithPlot(int nx, int ny, GazePlotSettings plotSettings)
        {
            Bitmap fixationsPlot = base.CreateBitmapWithPlot(nx, ny, plotSettings);
            // The overlay is drawn over this plot's range, and without the stimulus, so that it
            // is not drawn twice; the caller's DrawStimulus is restored afterwards.
            copyPlotRangeTo(gazePositionsPlot);
            bool drawStimulus = plotSettings.DrawStimulus;
            plotSettings.DrawStimulus = false;
            Bitmap positionsPlot = gazePositionsPlot.CreateBitmapWithPlot(nx, ny, plotSettings);
            plotSettings.DrawStimulus = drawStimulus;
            // Background pixels become transparent, so only the gaze points cover the fixation
            // picture underneath.
            positionsPlot.MakeTransparent(plotSettings.BackgroundColor);

            // Both bitmaps were created with the same nx and ny, so drawing at (0, 0) lines them
            // up exactly.
            using (Graphics graphics = Graphics.FromImage(fixationsPlot))
                graphics.DrawImage(positionsPlot, 0, 0);
            positionsPlot.Dispose();

            return fixationsPlot;
        }
    }
}
