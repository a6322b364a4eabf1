/*
 * Reads per-eye gaze positions out of a gaze data sheet and summarizes them. The two extractors
 * walk the sheet's samples. They use the sheet's presence flags and column indices to pick X and Y
 * out of each sample's Data, giving one list per eye, with or without the sample time.
 * FindGazePointsRange takes those time-and-position lists and computes bounding boxes over both
 * eyes: once for all points, and once for points that pass IsGazePositionOutsideCalibrationArea.
 * The unit helpers convert between microsecond, millisecond and second values.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace QuariLix.Gaze.Data
{
    public static class GazeDataHelper
    {
        /// <summary>
        /// The cast truncates toward zero, so fractions of a microsecond are dropped: 1.2345 ms
        /// gives 1234.5, which is stored as 1234 µs, and -0.0005 ms gives 0.
        /// </summary>
        public static long MilisecondsToMicroseconds(double miliseconds)
        {
            return (long)(miliseconds * 1000.0);
        }

        public static double MicrosecondsToMiliseconds(long microseconds)
        {
            return microseconds / 1000.0;
        }

        /// <summary>
        /// The cast truncates toward zero rather than rounding: 1,999,999 µs gives 1.999999 and
        /// returns 1 second.
        /// </summary>
        public static int MicrosecondsToSeconds(long microseconds)
        {
            return (int)(microseconds / 1000000.0);
        }

        /// <summary>
        /// The long literal makes the multiplication run in 64 bits, so 3000 seconds gives
        /// 3,000,000,000 µs instead of wrapping in int arithmetic.
        /// </summary>
        public static long SecondsToMicroseconds(int seconds)
        {
            return seconds * 1000000L;
        }

        public static double MilisecondsToSeconds(double miliseconds)
        {
            return miliseconds / 1000.0;
        }

        public static double SecondsToMiliseconds(double seconds)
        {
            return seconds * 1000.0;
        }

        /// <summary>
        /// Extracts eye position data from IDF data structure. Ignores record type (GLS = saccade, FIX = fixation, BLK = blink, etc.).
        /// </summary>
        public static void ExtractEyePositionFromGazeData(IGazeDataSheet gazeData, out List<GazePositionCoordinates> leftEyeData, out List<GazePositionCoordinates> rightEyeData)
        {
            // A null sheet yields null lists rather than empty ones, so callers must check both
            // outputs.
            if (gazeData == null)
            {
                leftEyeData = null;
                rightEyeData = null;
            }
            else
            {
                // Capacity is set to the sample count; an eye whose presence flag is false gets an
                // empty list, not null.
                leftEyeData = new List<GazePositionCoordinates>(gazeData.Samples.Count);
                rightEyeData = new List<GazePositionCoordinates>(gazeData.Samples.Count);
                // While an eye's flag is set, its list gets one entry per sample, so entry k in
                // each list belongs to sample k. The flags come from the sheet and are read again
                // on every row.
                foreach (IdfDataSample row in gazeData.Samples)
                {
                    if (gazeData.IsLeftEyeGazePositionPresent)
                    {
                        GazePositionCoordinates leftEye = new GazePositionCoordinates()
                        {
                            X = row.Data[gazeData.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                            Y = row.Data[gazeData.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble()
                        };
                        leftEyeData.Add(leftEye);
                    }
                    if (gazeData.IsRightEyeGazePositionPresent)
                    {
                        GazePositionCoordinates rightEye = new GazePositionCoordinates()
                        {
                            X = row.Data[gazeData.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                            Y = row.Data[gazeData.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble()
                        };
                        rightEyeData.Add(rightEye);
                    }
                }
            }
        }

        /// <summary>
        /// Same walk as ExtractEyePositionFromGazeData, but each position is paired with the
        /// sample's Microseconds; the resulting lists are the input type FindGazePointsRange takes.
        /// </summary>
        public static void ExtractTimeAndEyePositionFromGazeData(IGazeDataSheet gazeData, out List<GazeTimeAndPosition> leftEyeData, out List<GazeTimeAndPosition> rightEyeData)
        {
            if (gazeData == null)
            {
                leftEyeData = null;
                rightEyeData = null;
            }
            else
            {
                leftEyeData = new List<GazeTimeAndPosition>(gazeData.Samples.Count);
                rightEyeData = new List<GazeTimeAndPosition>(gazeData.Samples.Count);
                foreach (IdfDataSample row in gazeData.Samples)
                {
                    if (gazeData.IsLeftEyeGazePositionPresent)
                    {
                        GazePositionCoordinates coordinates = new GazePositionCoordinates()
                        {
                            X = row.Data[gazeData.ColumnIndexOfLeftEyeGazePositionXCoordinate].ToDouble(),
                            Y = row.Data[gazeData.ColumnIndexOfLeftEyeGazePositionYCoordinate].ToDouble()
                        };
                        var eyePositionAndTime = new GazeTimeAndPosition(row.Microseconds, coordinates);
                        leftEyeData.Add(eyePositionAndTime);
                    }
                    if (gazeData.IsRightEyeGazePositionPresent)
                    {
                        GazePositionCoordinates coordinates = new GazePositionCoordinates()
                        {
                            X = row.Data[gazeData.ColumnIndexOfRightEyeGazePositionXCoordinate].ToDouble(),
                            Y = row.Data[gazeData.ColumnIndexOfRightEyeGazePositionYCoordinate].ToDouble()
                        };
                        var eyePositionAndTime = new GazeTimeAndPosition(row.Microseconds, coordinates);
                        rightEyeData.Add(eyePositionAndTime);
                    }
                }
            }
        }

        /// <summary>
        /// A point counts as inside when 0 &lt; X &lt;= calibrationAreaX and 0 &lt; Y &lt;=
        /// calibrationAreaY, so zero is outside. With an area of 1280 by 1024, (1280, 1024) is
        /// inside, while (0, 500) and (1281, 10) are outside. A null bound makes its lifted
        /// comparison false, so that axis is then checked only against zero.
        /// </summary>
        public static bool IsGazePositionOutsideCalibrationArea(int? calibrationAreaX, int? calibrationAreaY, GazePositionCoordinates gazePosition)
        {
            return gazePosition.X <= 0 || gazePosition.Y <= 0 || gazePosition.X > calibrationAreaX || gazePosition.Y > calibrationAreaY;
        }

        /// <summary>
        /// Bounds are computed per axis, so minGaze can combine the X of one point with the Y of
        /// another: left points (10, 50) and (30, 20) give minGaze (10, 20) and maxGaze (30, 50).
        /// Both eyes feed the same four results, and both inputs must be non-null because each is
        /// enumerated.
        /// </summary>
        public static void FindGazePointsRange(IEnumerable<GazeTimeAndPosition> leftEyeData, IEnumerable<GazeTimeAndPosition> rightEyeData, int? calibrationAreaX, int? calibrationAreaY, out GazePositionCoordinates minGaze, out GazePositionCoordinates maxGaze, out GazePositionCoordinates minGazeInsideCalibrationArea, out GazePositionCoordinates maxGazeInsideCalibrationArea)
        {
            // Empty marks a result that no point has set yet. If the inputs hold no points, or
            // none inside the calibration area, the matching outputs come back as Empty.
            minGaze = GazePositionCoordinates.Empty;
            maxGaze = GazePositionCoordinates.Empty;
            minGazeInsideCalibrationArea = GazePositionCoordinates.Empty;
            maxGazeInsideCalibrationArea = GazePositionCoordinates.Empty;
            // The first point seeds both min and max, so the comparisons below start from real
            // data instead of from Empty.
            foreach (var gaze in leftEyeData)
            {
                if (minGaze == GazePositionCoordinates.Empty)
                    minGaze = gaze.Position;
                if (maxGaze == GazePositionCoordinates.Empty)
                    maxGaze = gaze.Position;
                if (gaze.Position.X < minGaze.X)
                    minGaze.X = gaze.Position.X;
                if (gaze.Position.Y < minGaze.Y)
                    minGaze.Y = gaze.Position.Y;
                if (gaze.Position.X > maxGaze.X)
                    maxGaze.X = gaze.Position.X;
                if (gaze.Position.Y > maxGaze.Y)
                    maxGaze.Y = gaze.Position.Y;
                // The inside-area box is tracked separately and is seeded by the first point that
                // passes the calibration test, not by the first point overall.
                if (!IsGazePositionOutsideCalibrationArea(calibrationAreaX, calibrationAreaY, gaze.Position))
                {
                    if (minGazeInsideCalibrationArea == GazePositionCoordinates.Empty)
                        minGazeInsideCalibrationArea = gaze.Position;
                    if (maxGazeInsideCalibrationArea == GazePositionCoordinates.Empty)
                        maxGazeInsideCalibrationArea = gaze.Position;
                    if (gaze.Position.X < minGazeInsideCalibrationArea.X)
                        minGazeInsideCalibrationArea.X = gaze.Position.X;
                    if (gaze.Position.Y < minGazeInsideCalibrationArea.Y)
                        minGazeInsideCalibrationArea.Y = gaze.Position.Y;
                    if (gaze.Position.X > maxGazeInsideCalibrationArea.X)
                        maxGazeInsideCalibrationArea.X = gaze.Position.X;
                    if (gaze.Position.Y > maxGazeInsideCalibrationArea.Y)
                        maxGazeInsideCalibrationArea.Y = gaze.Position.Y;
                }
            }
            // Right-eye points extend the same bounds the left-eye loop built; they are not reset
            // between eyes.
            foreach (var gaze in rightEyeData)
            {
                if (minGaze == GazePositionCoordinates.Empty)
                    minGaze = gaze.Position;
                if (maxGaze == GazePositionCoordinates.Empty)
                    maxGaze = gaze.Position;
                if (gaze.Position.X < minGaze.X)
                    minGaze.X = gaze.Position.X;
                if (gaze.Position.Y < minGaze.Y)
                    minGaze.Y = gaze.Position.Y;
                if (gaze.Position.X > maxGaze.X)
                    maxGaze.X = gaze.Position.X;
                if (gaze.Position.Y > maxGaze.Y)
                    maxGaze.Y = gaze.Position.Y;
                if (!IsGazePositionOutsideCalibrationArea(calibrationAreaX, calibrationAreaY, gaze.Position))
                {
                    if (minGazeInsideCalibrationArea == GazePositionCoordinates.Empty)
                        minGazeInsideCalibrationArea = gaze.Position;
                    if (maxGazeInsideCalibrationArea == GazePositionCoordinates.Empty)
                        maxGazeInsideCalibrationArea = gaze.Position;
                    if (gaze.Position.X < minGazeInsideCalibrationArea.X)
                        minGazeInsideCalibrationArea.X = gaze.Position.X;
                    if (gaze.Position.Y < minGazeInsideCalibrationArea.Y)
                        minGazeInsideCalibrationArea.Y = gaze.Position.Y;
                    if (gaze.Position.X > maxGazeInsideCalibrationArea.X)
                        maxGazeInsideCalibrationArea.X = gaze.Position.X;
                    if (gaze.Position.Y > maxGazeInsideCalibrationArea.Y)
                        maxGazeInsideCalibrationArea.Y = gaze.Position.Y;
                }
            }
        }
    }
}
