/*
 * Wraps a list of single-eye samples as a gaze data sheet with a fixed layout: X and Y are the
 * first two Data entries, the left eye is the only eye present, and the right eye reports index
 * -1. Optional stimuli map sample times to the stimulus shown then. Save writes the samples as
 * separator-delimited text, and Clone copies them into a new sheet.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace QuariLix.Gaze.Data
{
    /// <summary>
    /// Store gaze position data in simple tab-separated format suitable for storing experimental data.
    /// </summary>
    public class SimpleGazePositionsSheet : IGazeDataSheet
    {
        public List<IGazeDataSample> Samples { get; private set; }
        public List<GazeStimulus> Stimuli { get; set; }

        /// <summary>
        /// Returns the first stimulus in list order whose inclusive window holds the time, so with
        /// overlapping windows the earlier entry wins. Returns null when there are no stimuli or
        /// none matches.
        /// </summary>
        public GazeStimulus GetStimulus(long timeMicroseconds)
        {
            if (Stimuli == null || Stimuli.Count == 0)
                return null;

            foreach (var stimulus in Stimuli)
            {
                if (stimulus.IsTimeInRange(timeMicroseconds))
                    return stimulus;
            }
            return null;
        }

        /// <summary>
        /// Samples and stimuli are copied into new lists, but the sample and stimulus objects
        /// themselves are shared with the caller's lists.
        /// </summary>
        public SimpleGazePositionsSheet(List<SimpleGazePositionSample> data, int calibrationAreaX, int calibrationAreaY, List<GazeStimulus> stimuli = null)
        {
            CalibrationAreaX = calibrationAreaX;
            CalibrationAreaY = calibrationAreaY;

            Samples = new List<IGazeDataSample>();
            foreach (var item in data)
            {
                Samples.Add(item);
            }

            if (stimuli != null)
            {
                Stimuli = new List<GazeStimulus>();
                Stimuli.AddRange(stimuli);
            } else
            {
                Stimuli = null;
            }
        }
        /// <summary>
        /// Start and end come from the first and last samples as stored, so both throw on an empty
        /// sheet.
        /// </summary>
        public long StartTimeMicroseconds { get { return Samples[0].Microseconds; } }
        public long EndTimeMicroseconds { get { return Samples[Samples.Count - 1].Microseconds; } }
        public int SampleCount { get { return Samples.Count; } }

        public int? CalibrationAreaX { get; private set; }
        public int? CalibrationAreaY { get; private set; }
        public int ColumnCount { get { return 4; } }
        public string[] ColumnNames { get { return new string[] { "Time", "Trial", "X", "Y" }; } }
        /// <summary>
        /// The four column names include Time and Trial, which are not in Data. The offset of two
        /// skips them, so Data entries 0 and 1 are X and Y, matching the left-eye indices below.
        /// </summary>
        public int SampleDataColumnOffset { get { return 2; } }
        public bool IsLeftEyeGazePositionPresent { get { return true; } }
        public bool IsRightEyeGazePositionPresent { get { return false; } }
        int IGazeDataSheet.ColumnIndexOfLeftEyeGazePositionXCoordinate { get { return 0; } }
        int IGazeDataSheet.ColumnIndexOfLeftEyeGazePositionYCoordinate { get { return 1; } }
        /// <summary>
        /// The -1 indices pair with IsRightEyeGazePositionPresent being false; code that checks the
        /// flag first, as the extractors in GazeDataHelper do, never uses them.
        /// </summary>
        int IGazeDataSheet.ColumnIndexOfRightEyeGazePositionXCoordinate { get { return -1; } }
        int IGazeDataSheet.ColumnIndexOfRightEyeGazePositionYCoordinate { get { return -1; } }

        /// <summary>
        /// Gets gaze position coordinates and time stamp of the sample identified by its recordIndex.
        /// </summary>
        /// <param name="recordIndex">Index of selected sample (equal to its ordinal number in data sheet)</param>
        /// <param name="time">Time stamp of the record identified be recordIndex parameter</param>
        /// <param name="leftEyeCoordinates">Coordinates of the gaze position for the left eye</param>
        /// <param name="rightEyeCoordinates">Coordinates of the gaze position for the right eye</param>
        public void GetGazePosition(int recordIndex, out DateTime time, out GazePositionCoordinates leftEyeCoordinates, out GazePositionCoordinates rightEyeCoordinates)
        {
            // The as cast gives null for a sample of another type, and the next line then throws;
            // the constructor adds only SimpleGazePositionSample objects. The right eye is always
            // reported as Empty.
            var sample = Samples[recordIndex] as SimpleGazePositionSample;

            time = sample.Time;
            leftEyeCoordinates = sample.GazePosition;
            rightEyeCoordinates = GazePositionCoordinates.Empty;
        }

        /// <summary>
        /// This sheet offers no lookup by time with smoothing; calling it through the interface
        /// throws NotSupportedException.
        /// </summary>
        void IGazeDataSheet.GetGazePosition(double seconds, out int recordIndex, out GazePositionCoordinates leftEyeCoordinates, out GazePositionCoordinates rightEyeCoordinates, SmoothingType smoothingType, double smoothingRangeInSeconds)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Only the left-eye argument is stored; the right-eye one is ignored because the sheet
        /// holds one position per sample.
        /// </summary>
        public void UpdateGazePosition(int recordIndex, GazePositionCoordinates newLeftEyeCoordinates, GazePositionCoordinates newRightEyeCoordinates)
        {
            var sample = Samples[recordIndex] as SimpleGazePositionSample;
            sample.GazePosition = newLeftEyeCoordinates;
        }

        void IGazeDataSheet.GetPupilDiameter(int recordIndex, out double leftPupilDiameterX, out double leftPupilDiameterY, out double rightPupilDiameterX, out double rightPupilDiameterY)
        {
            throw new Exception("No data on pupil diameter stored");
        }

        /// <summary>
        /// The time filter applies only when both bounds are non-negative, and it keeps samples
        /// whose time lies within them inclusively: with 1000 and 2000, samples at 1000 and 2000
        /// are both written. With either bound left at -1, every sample is written, and equal
        /// bounds are rejected.
        /// </summary>
        public void Save(string filename, char separator = '\t', bool overrideFile = false, IFormatProvider formatProvider = null, long microsecondsStart = -1, long microsecondsEnd = -1)
        {
            bool timeLimitations = microsecondsStart >= 0 && microsecondsEnd >= 0;
            if (timeLimitations && (microsecondsEnd <= microsecondsStart))
                throw new ArgumentException("Value of microsecondsEnd is less or equal to value of microsecondsStart");
            var timeMatch = timeLimitations ? ((Func<long, bool>)(microseconds => microseconds >= microsecondsStart && microseconds <= microsecondsEnd)) : ((Func<long, bool>)(microseconds => true));

            if (!overrideFile && File.Exists(filename))
                throw new Exception("File already exists '" + filename + "'");

            if (formatProvider == null)
                formatProvider = GazeDataSettings.DefaultCultureInfo;
            
            var lines = new List<string>(SampleCount + 1);
            // The metadata lines always put a tab between label and value, whatever separator is
            // passed.
            lines.Add("## Date:\t" + DateTime.Now.ToString());
            lines.Add("## Trial Count:\t1");
            lines.Add("## Number of Samples:\t" + SampleCount.ToString());
            var colNames = GazeDataColumnNames.IdfDefault;
            // The header ends with a separator, and the stimulus columns add another one, so they
            // begin after an empty column. Each data line keeps the same layout: its coordinates
            // end with a separator, and a stimulus adds another before its name.
            var header = colNames.ColumnNameOfTimeTicks + separator + colNames.ColumnNameOfRecordType + separator + colNames.ColumnNameOfTrialNumber + separator +
                colNames.ColumnNameOfLeftEyeGazePositionXCoordinate + separator + colNames.ColumnNameOfLeftEyeGazePositionYCoordinate + separator;
            if (Stimuli != null)
                header += separator + "Stimuli name" + separator + "Stimuli filepath";
            lines.Add("#" + header);

            for (int i = 0; i < SampleCount; i++)
            {
                var sample = Samples[i] as SimpleGazePositionSample;
                var microseconds = sample.Microseconds;
                if (timeMatch(microseconds))
                {
                    // Every data line is marked with the fixed record type SMP, and its numbers
                    // use formatProvider, which defaults to GazeDataSettings.DefaultCultureInfo.
                    var line = microseconds.ToString(formatProvider) + separator + "SMP" + separator + sample.Trial.ToString(formatProvider) + separator +
                        sample.GazePosition.X.ToString(formatProvider) + separator + sample.GazePosition.Y.ToString(formatProvider) + separator;
                    var stimulus = GetStimulus(microseconds);
                    // Without a matching stimulus, including when Stimuli is null, the else branch
                    // still adds one separator, so every data line ends with an empty column.
                    if (stimulus != null)
                        line += separator + stimulus.Name + separator + stimulus.AbsoluteFilePath;
                    else
                        line += separator;
                    lines.Add(line);
                }
            }
            File.WriteAllLines(filename, lines);
        }

        /// <summary>
        /// Samples are cloned one by one, so changing positions in the copy leaves this sheet
        /// unchanged; the stimulus list is copied, but its GazeStimulus objects are shared.
        /// </summary>
        public IGazeDataSheet Clone(GazePositionAbsenceHandling gazePositionAbsenceHandling = GazePositionAbsenceHandling.IgnoreGazePositionAbsence)
        {
            List<SimpleGazePositionSample> newData = new List<SimpleGazePositionSample>(SampleCount);
            foreach (var item in Samples)
            {
                newData.Add((SimpleGazePositionSample)item.Clone());
            }

            return new SimpleGazePositionsSheet(newData, CalibrationAreaX.HasValue ? CalibrationAreaX.Value : -1, CalibrationAreaY.HasValue ? CalibrationAreaY.Value : -1, Stimuli);
        }
    }
}
