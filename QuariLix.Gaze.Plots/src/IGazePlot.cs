/*
 * Declares what a gaze plot exposes: fitting its range to a clip mode and margin, which returns
 * sizes nx and ny, its extent and range text, a stimulus image, and bitmap rendering.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.Plots
{
    /// <summary>
    /// This enum is separate from PlotClippingType, so values have to be mapped from one to the
    /// other.
    /// </summary>
    public enum ClipMode { ClipToCalibrationArea, ClipToPoints, ClipToCalibrationAreaAndPoints }

    public interface IGazePlot
    {
	    void AdjustPlotRange(ClipMode clipMode, int margin, bool omitPointsOutsideCalibrationArea, 
		    out int nx, out int ny);

        string RangeDescription { get; }

        GazePositionCoordinates MinPosition { get; }
        GazePositionCoordinates MaxPosition { get; }
        Image StimulusImage { set;}
        Bitmap CreateBitmapWithPlot(int nx, int ny, GazePlotSettings plotSettings);
    }
}
