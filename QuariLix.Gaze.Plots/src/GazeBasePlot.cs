/*
 * Holds both eyes' gaze samples and the calibration area shared by the plot types, and converts
 * gaze coordinates into plot coordinates. The constructor copies the samples, can rescale them,
 * and finds their ranges through GazeDataHelper. AdjustPlotRange then sets min and max from those
 * ranges or from the calibration area and outputs the bitmap size, which callers pass to the
 * subclasses' CreateBitmapWithPlot. CalculatePlotCoordinatesFromEyeCoordinates subtracts min, so
 * its results depend on the range set by AdjustPlotRange or copyPlotRangeTo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data;
using System.Drawing;

namespace QuariLix.Gaze.Plots
{
    public abstract class GazeBasePlot : IGazePlot
    {
        protected ICollection<GazeTimeAndPosition> leftEyeData, rightEyeData;

        protected int? calibrationAreaX, calibrationAreaY;

        /// <summary>
        /// minGaze and maxGaze span all samples. min and max are the plot range exposed as
        /// MinPosition and MaxPosition; the constructor does not set them, and AdjustPlotRange or
        /// copyPlotRangeTo does.
        /// </summary>
        private GazePositionCoordinates minGaze = GazePositionCoordinates.Empty, maxGaze = GazePositionCoordinates.Empty,
            min, max;

        protected GazePositionCoordinates minGazeInsideCalibrationArea = GazePositionCoordinates.Empty,
            maxGazeInsideCalibrationArea = GazePositionCoordinates.Empty;

        protected Image stimulusImage = null;

        public abstract Bitmap CreateBitmapWithPlot(int nx, int ny, GazePlotSettings plotSettings);

        /// <summary>
        /// Sets only the calibration area and leaves the data fields and ranges unset.
        /// </summary>
        protected GazeBasePlot(int? calibrationAreaX, int? calibrationAreaY)
        {
            this.calibrationAreaX = calibrationAreaX;
            this.calibrationAreaY = calibrationAreaY;
        }

        protected GazeBasePlot(ICollection<GazeTimeAndPosition> leftEyeData, ICollection<GazeTimeAndPosition> rightEyeData, 
            int? calibrationAreaX, int? calibrationAreaY, float scale = 1)
            : this(calibrationAreaX, calibrationAreaY)
        {
            // Input is rejected only when both eye collections are empty and neither calibration
            // dimension is given. Samples for one eye, or a single calibration dimension, are
            // enough.
            if (leftEyeData.Count == 0 && rightEyeData.Count == 0 && !calibrationAreaX.HasValue && !calibrationAreaY.HasValue)
                throw new Exception("Niewystarczające dane do przygotowania wykresu");

            this.leftEyeData = leftEyeData.ToList();
            this.rightEyeData = rightEyeData.ToList();
            if (scale != 1)
            {
                foreach (var d in leftEyeData)
                {
                    GazeTimeAndPosition dd = d;
                    dd.RescalePosition(scale);
                }
                foreach (var d in rightEyeData)
                {
                    GazeTimeAndPosition dd = d;
                    dd.RescalePosition(scale);
                }
            }

            // Fills the four range fields that AdjustPlotRange chooses from.
            findGazePointsRange();
        }

        protected bool isGazePositionOutsideCalibrationArea(GazePositionCoordinates gazePosition)
        {
            return GazeDataHelper.IsGazePositionOutsideCalibrationArea(calibrationAreaX, calibrationAreaY, gazePosition);
        }

        protected void findGazePointsRange()
        {
            GazeDataHelper.FindGazePointsRange(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY, out minGaze, out maxGaze,
                out minGazeInsideCalibrationArea, out maxGazeInsideCalibrationArea);
        }

        /// <summary>
        /// Gives another plot this plot's range, so that bitmaps of the same size drawn by both
        /// line up.
        /// </summary>
        protected void copyPlotRangeTo(GazeBasePlot plot)
        {
            plot.min = min;
            plot.max = max;
        }

        #region IGazePlot Members

        public GazePositionCoordinates MinPosition
        {
            get { return min; }
        }

        public GazePositionCoordinates MaxPosition
        {
            get { return max; }
        }

        public string RangeDescription
        {
            // Text of the current plot range, for example "X: -10 - 1930; Y: 0 - 1090".
            get { return "X: " + min.X + " - " + max.X + "; Y: " + min.Y + " - " + max.Y; }
        }

        /// <summary>
        /// Shifts gaze coordinates so that min sits at (0, 0). No scaling happens here; callers
        /// multiply by their own bitmap scale.
        /// </summary>
        public PointF CalculatePlotCoordinatesFromEyeCoordinates(GazePositionCoordinates c)
        {
            double x = c.X - min.X;
            double y = c.Y - min.Y;

            return new PointF((float)x, (float)y);
        }

        public Image StimulusImage 
        {
            get { return stimulusImage; }
            // If either calibration dimension is missing, the lifted int? comparison is true, so
            // any image is then rejected.
            set 
            {
                stimulusImage = value;
                if (stimulusImage.Width != calibrationAreaX || stimulusImage.Height != calibrationAreaY)
                    throw new Exception("Size of stimulus is different than size of calibration area\nimage size: " + stimulusImage.Width + " x " +
                        stimulusImage.Height + ", calibration area: " + calibrationAreaX + " x " + calibrationAreaY);
            }
        }

        /// <summary>
        /// Sets the plot range and outputs the plot size in whole units. Without both calibration
        /// dimensions, every mode falls back to ClipToPoints.
        /// </summary>
        public void AdjustPlotRange(ClipMode clipMode, int margin, bool omitPointsOutsideCalibrationArea, out int nx, out int ny)
        {
            if (!calibrationAreaX.HasValue || !calibrationAreaY.HasValue)
                clipMode = ClipMode.ClipToPoints;

            switch (clipMode)
            {
                case ClipMode.ClipToCalibrationArea:
                    nx = calibrationAreaX.Value;
                    ny = calibrationAreaY.Value;
                    min = GazePositionCoordinates.Zero;
                    max = new GazePositionCoordinates(nx, ny);
                    break;
                case ClipMode.ClipToPoints:
                case ClipMode.ClipToCalibrationAreaAndPoints:
                default:
                    if (!omitPointsOutsideCalibrationArea)
                    {
                        min = minGaze;
                        max = maxGaze;
                    }
                    else
                    {
                        // Each bound falls back to the full gaze range when its inside-area value
                        // is Empty.
                        min = minGazeInsideCalibrationArea != GazePositionCoordinates.Empty ? minGazeInsideCalibrationArea : minGaze;
                        max = maxGazeInsideCalibrationArea != GazePositionCoordinates.Empty ? maxGazeInsideCalibrationArea : maxGaze;
                    }
                    // Widens the point range so it also covers the calibration area, from (0, 0)
                    // to its size.
                    if (clipMode == ClipMode.ClipToCalibrationAreaAndPoints)
                    {
                        if (min.X > 0) min.X = 0;
                        if(min.Y>0) min.Y = 0;
                        if (max.X < calibrationAreaX.Value) max.X = calibrationAreaX.Value;
                        if (max.Y < calibrationAreaY.Value) max.Y = calibrationAreaY.Value;
                    }
                    double calculatedMaxWidth = max.X - min.X;
                    double calculatedMaxHeight = max.Y - min.Y;
                    // Rounded up so fractional extents fit. min.X −12.3 and max.X 1900.2 give a
                    // width of 1912.5 and nx 1913.
                    nx = (int)Math.Ceiling(calculatedMaxWidth);
                    ny = (int)Math.Ceiling(calculatedMaxHeight);
                    break;
            }

            // This check runs before the margin is added, so a margin cannot rescue a zero-size
            // range.
            if (nx == 0 || ny == 0) throw new Exception("It is impossible to prepare the plot for selected data and parameters (nx=" + nx.ToString() +
                ", ny=" + ny.ToString() + ")");

            //powiększenie rozmiarów z marginesem
            if (margin != 0)
            {
                // The margin is added on every side, so nx and ny grow by twice its value; margin
                // 10 turns 1913 into 1933. A negative margin shrinks the range.
                int marginWidth = margin;
                int marginHeight = margin;
                min = new GazePositionCoordinates(min.X - marginWidth, min.Y - marginHeight);
                max = new GazePositionCoordinates(max.X + marginWidth, max.Y + marginHeight);
                nx = nx + 2 * marginWidth;
                ny = ny + 2 * marginHeight;
            }
        }

        #endregion
    }
}
