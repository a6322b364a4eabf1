/*
 * Draws raw gaze samples in layers: optional stimulus image, per-eye paths joining consecutive
 * samples, per-eye markers, lines joining each left sample to the right sample with the same
 * index, and dashed zero axes. They are drawn in that order, so later layers cover earlier ones.
 * CreateBitmapWithPlot filters each eye's samples to the settings' time window and passes the
 * position lists to the drawing methods; each list is built only when a setting needs it.
 * Positions go through the base class's CalculatePlotCoordinatesFromEyeCoordinates and then the
 * bitmap scale, so the plot range must be set before drawing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data;
using System.Drawing;

namespace QuariLix.Gaze.Plots
{
    public class GazePointsPlot : GazeBasePlot
    {
        /// <summary>
        /// Copies the gaze coordinates as they are, without the shift to plot coordinates.
        /// </summary>
        public static PointF ToPointF(GazePositionCoordinates eyeCoordinates)
        {
            return new PointF((float)eyeCoordinates.X, (float)eyeCoordinates.Y);
        }

        /// <summary>
        /// Leaves both data collections null and finds no ranges. CreateBitmapWithPlot enumerates
        /// these collections whenever an eye setting is on, so they must be set before such a call.
        /// </summary>
        protected GazePointsPlot(int? calibrationAreaX, int? calibrationAreaY)
            : base(calibrationAreaX, calibrationAreaY)
        {
            this.leftEyeData = null;
            this.rightEyeData = null;
        }

        public GazePointsPlot(List<GazeTimeAndPosition> leftEyeData, List<GazeTimeAndPosition> rightEyeData, int? calibrationAreaX, int? calibrationAreaY,
           float scale=1)
            : base(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY, scale)
        {
        }

        public override Bitmap CreateBitmapWithPlot(int nx, int ny, GazePlotSettings plotSettings)
        {
            int width = nx;
            int height = ny;

            int maxSize = Math.Max(width, height);
            float scale = 1;
            // The longer side is capped at 2048 pixels, and every coordinate is multiplied by
            // scale.
            if (maxSize > 2048)
            {
                scale = 2048f / maxSize;
                width = (int)(width * scale);
                height = (int)(height * scale);
            }

            Bitmap bitmap = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(plotSettings.BackgroundColor);
                if (stimulusImage != null && plotSettings.DrawStimulus)
                {
                    PointF eyePosition = CalculatePlotCoordinatesFromEyeCoordinates(GazePositionCoordinates.Zero);
                    g.DrawImage(stimulusImage, eyePosition.X * scale, eyePosition.Y * scale, stimulusImage.Width * scale, stimulusImage.Height * scale);
                }

                List<GazePositionCoordinates> leftEyePositionList = null, rightEyePositionList = null;  // używam list po to, żeby móc odnieść się do poprzednich punktów

                // Time filtering includes both ends of the window. The connection lines need both
                // lists, so each eye's list is also built whenever they are enabled.
                if (plotSettings.DrawLeftEyePaths || plotSettings.DrawLeftEyePoints || plotSettings.DrawLineBetweenEyePoints)
                {
                    leftEyePositionList = new List<GazePositionCoordinates>();
                    foreach (GazeTimeAndPosition d in leftEyeData)
                    {
                        if (d.TimeMicroseconds >= plotSettings.PlotStartTimeMicroseconds && d.TimeMicroseconds <= plotSettings.PlotEndTimeMicroseconds)
                            leftEyePositionList.Add(d.Position);
                    }
                }
                if (plotSettings.DrawRightEyePaths || plotSettings.DrawRightEyePoints || plotSettings.DrawLineBetweenEyePoints)
                {
                    rightEyePositionList = new List<GazePositionCoordinates>();
                    foreach (GazeTimeAndPosition d in rightEyeData)
                    {
                        if (d.TimeMicroseconds >= plotSettings.PlotStartTimeMicroseconds && d.TimeMicroseconds <= plotSettings.PlotEndTimeMicroseconds)
                            rightEyePositionList.Add(d.Position);
                    }
                }

                if(plotSettings.DrawLeftEyePaths)
                    drawEyePaths(g, scale, leftEyePositionList,plotSettings);
                if (plotSettings.DrawRightEyePaths)
                    drawEyePaths(g, scale, rightEyePositionList,plotSettings);
                if (plotSettings.DrawLeftEyePoints)
                    drawEyeCoordinates(g, scale, leftEyePositionList, true, 
                        plotSettings);
                if (plotSettings.DrawRightEyePoints)
                    drawEyeCoordinates(g, scale, rightEyePositionList, false, 
                        plotSettings);

                // Samples are paired by their index in the filtered lists, so both eyes must keep
                // the same number of samples inside the window.
                if (plotSettings.DrawLineBetweenEyePoints)
                    drawEyeConnections(g, scale, leftEyePositionList, rightEyePositionList, 
                        plotSettings);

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
        /// Left-eye samples are drawn as hollow circles 10 units wide and right-eye samples as
        /// filled dots 5 units wide, both centred on the sample. At plot point (100, 50) and scale
        /// 0.5, the left circle's box starts at (47.5, 22.5) and is 5 pixels wide.
        /// </summary>
        protected virtual void drawEyeCoordinates(Graphics g, float scale, ICollection<GazePositionCoordinates> eyeData, bool isLeftEye,
            GazePlotSettings plotSettings)
        {

            foreach (GazePositionCoordinates d in eyeData)
            {
                // Omitting drops the point entirely; marking only swaps in the outside-area
                // colour.
                if (plotSettings.OmitPointsOutsideCalibrationArea && isGazePositionOutsideCalibrationArea(d)) continue;
                PointF eyePosition = CalculatePlotCoordinatesFromEyeCoordinates(d);
                bool markOutsideCalibrationArea = plotSettings.MarkPointsOutsideCalibrationArea && isGazePositionOutsideCalibrationArea(d);
                if (isLeftEye)
                    using (Pen pen = new Pen(markOutsideCalibrationArea ?
                        plotSettings.LeftEyePointsOutsideCalibrationAreaColor : plotSettings.LeftEyePointsColor))
                        g.DrawEllipse(pen, (eyePosition.X - 5f) * scale, (eyePosition.Y - 5f) * scale, 10 * scale, 10 * scale);
                else
                    using (Brush brush = new SolidBrush(markOutsideCalibrationArea ? 
                        plotSettings.RightEyePointsOutsideCalibrationAreaColor : plotSettings.RightEyePointsColor))
                        g.FillEllipse(brush, (eyePosition.X - 2.5f) * scale, (eyePosition.Y - 2.5f) * scale, 5 * scale, 5 * scale);
            }
        }

        protected virtual void drawEyeConnections(Graphics g, float scale,
            ICollection<GazePositionCoordinates> leftEyeData,
            ICollection<GazePositionCoordinates> rightEyeData, GazePlotSettings plotSettings)
        {
            // Throws when the lists differ in length, which happens if the time window keeps a
            // different number of samples for each eye.
            if (leftEyeData.Count != rightEyeData.Count) throw new Exception("Gaze data for left and right eye have different size");

            for (int i = 0; i < leftEyeData.Count; i++)
            {
                GazePositionCoordinates l = leftEyeData.ElementAt(i);
                GazePositionCoordinates r = rightEyeData.ElementAt(i);
                // A pair is omitted or marked only when both ends are outside the calibration
                // area. With just one end outside, the line is drawn in the normal colour.
                if (plotSettings.OmitPointsOutsideCalibrationArea && isGazePositionOutsideCalibrationArea(l)
                    && isGazePositionOutsideCalibrationArea(r)) continue;
                PointF lPosition = CalculatePlotCoordinatesFromEyeCoordinates(l);
                PointF rPosition = CalculatePlotCoordinatesFromEyeCoordinates(r);
                bool markOutsideCalibrationArea = plotSettings.MarkPointsOutsideCalibrationArea && isGazePositionOutsideCalibrationArea(l)
                    && isGazePositionOutsideCalibrationArea(r);
                
                //points are not wider than nonlinear range
                if (Math.Abs(lPosition.X) < 100 && Math.Abs(lPosition.Y) < 100
                    || Math.Abs(rPosition.X) < 100 && Math.Abs(rPosition.Y) < 100) continue;

                // Both the normal and the outside-area line colour come from the left eye's
                // settings.
                using (Pen pen = new Pen(markOutsideCalibrationArea ?
                    plotSettings.LeftEyePointsOutsideCalibrationAreaColor : plotSettings.LeftEyePointsColor))
                    g.DrawLine(pen, lPosition.X * scale, lPosition.Y * scale, rPosition.X * scale, rPosition.Y * scale);
            }

        }

        /// <summary>
        /// Joins each sample to the previous one in time-filtered order; Empty means there is no
        /// previous sample yet. When omitting, a segment with either end outside the area is
        /// skipped, but last still moves on. The path therefore resumes from the next sample
        /// instead of bridging the gap.
        /// </summary>
        private void drawEyePaths(Graphics g, float scale, ICollection<GazePositionCoordinates> eyeData, GazePlotSettings plotSettings)
        {
            GazePositionCoordinates last = GazePositionCoordinates.Empty;
            foreach (GazePositionCoordinates d in eyeData)
            {
                if (last != GazePositionCoordinates.Empty)
                {
                    bool isValid = !isGazePositionOutsideCalibrationArea(d) && !isGazePositionOutsideCalibrationArea(last);
                    if (plotSettings.OmitPointsOutsideCalibrationArea && !isValid)
                    {
                        last = d;
                        continue;
                    }
                    PointF lastPosition = CalculatePlotCoordinatesFromEyeCoordinates(last);
                    PointF newPosition = CalculatePlotCoordinatesFromEyeCoordinates(d);
                    // SystemPens.ControlText is a shared system pen, so it is used without a using
                    // block and is not disposed.
                    g.DrawLine(SystemPens.ControlText, lastPosition.X * scale, lastPosition.Y * scale, newPosition.X * scale, newPosition.Y * scale);
                }
                last = d;
            }
        }

    }
}
