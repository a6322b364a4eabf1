/*
 * Counts each eye's gaze samples into an nx by ny grid of position cells over a time window. The
 * constructor stores both eyes' data and at once computes the overall and calibration-area
 * position ranges into the public fields. CalculateHistogram bins each eye over either the stored
 * overall range or a range the caller passes, then records the peak cell counts. The three Max
 * properties stay 0 until CalculateHistogram is first called and reflect only the latest call.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuariLix.Gaze.Data.Analysis
{
    public class GazeHistogram
    {
        private int nx, ny;
        private ICollection<GazeTimeAndPosition> leftEyeData;
        private ICollection<GazeTimeAndPosition> rightEyeData;
        /// <summary>
        /// Calibration area sizes may be null; they are passed unchanged to the range search.
        /// </summary>
        private int? calibrationAreaX;
        private int? calibrationAreaY;

        public GazePositionCoordinates MinGazePosition;
        public GazePositionCoordinates MaxGazePosition;
        public GazePositionCoordinates MinGazeInsideCalibrationArea;
        public GazePositionCoordinates MaxGazeInsideCalibrationArea;
        public int MaxValueForLeftEye { get; private set; }
        public int MaxValueForRightEye { get; private set; }
        public int MaxValue { get; private set; }

        public GazeHistogram(int nx, int ny, ICollection<GazeTimeAndPosition> leftEyeData, ICollection<GazeTimeAndPosition> rightEyeData, int? calibrationAreaX, int? calibrationAreaY)
        {
            this.nx = nx;
            this.ny = ny;
            this.leftEyeData = leftEyeData;
            this.rightEyeData = rightEyeData;
            this.calibrationAreaX = calibrationAreaX;
            this.calibrationAreaY = calibrationAreaY;
            // The range fields must be set before any CalculateHistogram call, because the shorter
            // overload reads MinGazePosition and MaxGazePosition.
            findGazePointsRange();
        }
        private void findGazePointsRange()
        {
            GazeDataHelper.FindGazePointsRange(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY, out MinGazePosition, out MaxGazePosition, out MinGazeInsideCalibrationArea, out MaxGazeInsideCalibrationArea);
        }
        public void CalculateHistogram(out int[,] leftEyeDataHistogram, out int[,] rightEyeDataHistogram, long startTimeMicroseconds, long endTimeMicroseconds)
        {
            // Bins over the overall range found in the constructor.
            CalculateHistogram(out leftEyeDataHistogram, out rightEyeDataHistogram, MinGazePosition, MaxGazePosition, startTimeMicroseconds, endTimeMicroseconds);
        }
        /// <summary>
        /// The cell width is the range divided by the count, so a range of 0 to 100 with nx 10
        /// gives cells 10 wide, and a sample at 37 goes to cell 3. An axis of zero width has all
        /// samples in its first cell. The time window includes both ends.
        /// </summary>
        private static int[,] calculateHistogramOneEye(ICollection<GazeTimeAndPosition> eyeData, int nx, int ny, GazePositionCoordinates minGazePosition, GazePositionCoordinates maxGazePosition, long startTimeMicroseconds, long endTimeMicroseconds)
        {
            double dlx = (maxGazePosition.X - minGazePosition.X) / nx;
            double dly = (maxGazePosition.Y - minGazePosition.Y) / ny;
            // Throws only when both widths are zero.
            if (dlx == 0 && dly == 0) throw new System.Exception("Wrong data. Histogram array size is equal to zero");
            int[,] eyeDataHistogram = new int[nx, ny];
            foreach (GazeTimeAndPosition gazeProcessedData in eyeData)
            {
                if (gazeProcessedData.TimeMicroseconds >= startTimeMicroseconds && gazeProcessedData.TimeMicroseconds <= endTimeMicroseconds)
                {
                    // The cast truncates toward zero, so a value less than one cell below the
                    // minimum still gives 0. A value from the maximum up to one cell past it gives
                    // nx and is folded into the last cell below.
                    int cellX = dlx == 0 ? 0 : (int)((gazeProcessedData.Position.X - minGazePosition.X) / dlx);
                    int cellY = dly == 0 ? 0 : (int)((gazeProcessedData.Position.Y - minGazePosition.Y) / dly);
                    // A sample exactly on the maximum would index one past the last cell, so it is
                    // folded into the last one. A sample outside the min to max range is skipped.
                    if (cellX==nx)
                        cellX = nx - 1;
                    if (cellY == ny)
                        cellY = ny - 1;
                    // With minimum 0, nx 10 and cell width 10, a sample at 125 gives 12 and is
                    // dropped here, while one at 105 gives 10 and was already folded into cell 9.
                    if (cellX < 0 || cellX >= nx || cellY < 0 || cellY >= ny)
                        continue;
                    eyeDataHistogram[cellX, cellY]++;
                }
            }
            return eyeDataHistogram;
        }
        /// <summary>
        /// Any min and max can be passed, such as the calibration-area range, and samples outside
        /// it are skipped. A null eye collection yields a null grid for that eye.
        /// </summary>
        public void CalculateHistogram(out int[,] leftEyeDataHistogram, out int[,] rightEyeDataHistogram, GazePositionCoordinates min, GazePositionCoordinates max, long startTime, long endTime)
        {
            if(leftEyeData!=null)
                leftEyeDataHistogram = calculateHistogramOneEye(leftEyeData, nx, ny, min, max, startTime, endTime);
            else
                leftEyeDataHistogram = null;
            if(rightEyeData!=null)
                rightEyeDataHistogram = calculateHistogramOneEye(rightEyeData, nx, ny, min, max, startTime, endTime);
            else
                rightEyeDataHistogram = null;
            // Cast flattens the two-dimensional grid so Max sees every cell. A null grid counts as
            // a peak of 0, so MaxValue is 0 when neither eye has data.
            MaxValueForLeftEye = leftEyeDataHistogram != null ? leftEyeDataHistogram.Cast<int>().Max() : 0;
            MaxValueForRightEye = rightEyeDataHistogram != null ? rightEyeDataHistogram.Cast<int>().Max() : 0;
            MaxValue = System.Math.Max(MaxValueForLeftEye, MaxValueForRightEye);
        }
    }
}
