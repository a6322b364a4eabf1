/*
 * Draws eye fixations as circles whose size grows with how long each fixation lasted, building on
 * GazePointsPlot. The constructor splits each eye's fixations into positions, stored in the
 * inherited leftEyeData and rightEyeData, and durations, kept in this class, then calls
 * findGazePointsRange. drawEyeCoordinates pairs each position with the duration at the same index,
 * so both collections for an eye must keep the same length and order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;

namespace QuariLix.Gaze.Plots
{
    public class GazeEventsPlot : GazePointsPlot
    {
        /// <summary>
        /// Milliseconds for each fixation, in the same order as the extracted positions; read by
        /// index when drawing.
        /// </summary>
        private ICollection<double> leftEyeFixationDurations;
        private ICollection<double> rightEyeFixationDurations;

        /// <summary>
        /// Fills two parallel lists sized to the input, one holding start times with scaled
        /// averaged coordinates and one holding durations as given; empty input gives two empty
        /// lists.
        /// </summary>
        private static void _extractFixationData(ICollection<GazeFixation> eyeFixationPositionsAndDurations, out ICollection<GazeTimeAndPosition> eyeFixationTimeAndPositions, out ICollection<double> eyeFixationDurations, float scale = 1f)
        {
            eyeFixationTimeAndPositions = new List<GazeTimeAndPosition>(eyeFixationPositionsAndDurations.Count);
            eyeFixationDurations = new List<double>(eyeFixationPositionsAndDurations.Count);
            GazeTimeAndPosition gazeTimeAndPosition;
            foreach (GazeFixation item in eyeFixationPositionsAndDurations)
            {
                // Only the coordinates are multiplied by scale; the duration added below stays
                // unscaled, in milliseconds.
                gazeTimeAndPosition = new GazeTimeAndPosition(GazeDataHelper.MilisecondsToMicroseconds(item.StartTimeMiliseconds), scale * item.AveragedGazeCoordinates);
                eyeFixationTimeAndPositions.Add(gazeTimeAndPosition);
                eyeFixationDurations.Add(item.DurationMiliseconds);
            }
        }

        private void extractFixationCoordinatesAndPositions(ICollection<GazeFixation> leftEyeFixations, ICollection<GazeFixation> rightEyeFixations, float scale = 1f)
        {
            _extractFixationData(leftEyeFixations, out leftEyeData, out leftEyeFixationDurations, scale);
            _extractFixationData(rightEyeFixations, out rightEyeData, out rightEyeFixationDurations, scale);
        }
        
        /// <summary>
        /// creates gazePointsPlot using eye fixation points instead of all gaze points
        /// </summary>
        public GazeEventsPlot(List<GazeFixation> leftEyeFixations, List<GazeFixation> rightEyeFixations, int? calibrationAreaX, int? calibrationAreaY, bool markPointsOutsideCalbrationArea = true, float scale = 1f)
            : base(calibrationAreaX, calibrationAreaY)
        {
            // Throws only when both eyes have no fixations and neither calibration size is given;
            // a calibration size alone is enough to build a plot with no fixations.
            if (leftEyeFixations.Count == 0 && rightEyeFixations.Count == 0 && !calibrationAreaX.HasValue && !calibrationAreaY.HasValue)
                throw new Exception("No fixations. It is not possible to prepare the events plot");
            extractFixationCoordinatesAndPositions(leftEyeFixations, rightEyeFixations, scale);
            findGazePointsRange();
        }

        protected override void drawEyeCoordinates(Graphics g, float scale, ICollection<GazePositionCoordinates> eyeData, bool isLeftEye, GazePlotSettings plotSettings)
        {
            ICollection<double> eyeFixationDurations = isLeftEye ? this.leftEyeFixationDurations : this.rightEyeFixationDurations;
            for (int i = 0; i < eyeData.Count; i++)
            {
                GazePositionCoordinates position = eyeData.ElementAt(i);
                // The circle's width before scaling is 0.2 per millisecond, so a 250 ms fixation
                // gives r = 50 and a 500 ms one gives r = 100.
                float r = (float)eyeFixationDurations.ElementAt(i) * 0.2f;

                if (plotSettings.OmitPointsOutsideCalibrationArea && isGazePositionOutsideCalibrationArea(position))
                {
                    //don't paint the point
                }
                else
                {
                    PointF point = CalculatePlotCoordinatesFromEyeCoordinates(position);
                    bool outsideArea = plotSettings.MarkPointsOutsideCalibrationArea && isGazePositionOutsideCalibrationArea(position);

                    if (isLeftEye)
                    {
                        // Left eye: the fill uses alpha 127 of 255 so overlapping circles stay
                        // visible, and only the outline colour shows a point outside the area;
                        // subtracting r / 2 centres the r-wide circle on the point.
                        using (Brush brush = new SolidBrush(Color.FromArgb(127, plotSettings.FixationsColor)))
                            g.FillEllipse(brush, (point.X - r / 2) * scale, (point.Y - r / 2) * scale, r * scale, r * scale);
                        using (Pen pen = new Pen(outsideArea ? plotSettings.LeftEyePointsOutsideCalibrationAreaColor :  plotSettings.LeftEyePointsColor))
                            g.DrawEllipse(pen, (point.X - r / 2) * scale, (point.Y - r / 2) * scale, r * scale, r * scale);
                    }
                    else
                    {
                        // Right eye: a solid dot of width r / 2, centred by subtracting r / 4, so
                        // it is half as wide as a left-eye circle for the same duration.
                        using (Brush brush = new SolidBrush(outsideArea ? plotSettings.RightEyePointsOutsideCalibrationAreaColor : plotSettings.RightEyePointsColor))
                            g.FillEllipse(brush, (point.X - r / 4) * scale, (point.Y - r / 4) * scale, r / 2 * scale, r / 2 * scale);
                    }
                }
            }
        }
    }
}
