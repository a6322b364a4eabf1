/*
 * Keeps the comment-marked header lines of an .idf file with the marker stripped, and pulls three
 * numbers out of them: the sample count and the calibration area's width and height. Lines are
 * added one at a time, and Analyze must run before the properties reflect them; the numeric
 * constructor and Clone call Analyze themselves. Until a matching line is analyzed, each value
 * stays -1.
 */
using System.Collections.Generic;
using System.Linq;

namespace QuariLix.Gaze.Data
{
    /// <summary>
    /// Represents the header of a .idf file
    /// </summary>
    public class IdfHeader
    {
        private const string numberOfSamplesText = "Number of Samples:";
        private const string calibrationAreaText = "Calibration Area:";
        private List<string> lines;
        public List<string> Lines
        {
            get { return this.lines; }
            private set { this.lines = value; }
        }

        #region Analyzed information from lines

        private long numberOfSamples = -1;
        private int calibrationAreaX = -1;
        private int calibrationAreaY = -1;

        #endregion

        #region Constructors

        public IdfHeader()
        {
            this.Lines = new List<string>();
        }

        /// <summary>
        /// Drops the first CommentMarker.Length characters without checking that they are the
        /// marker, then trims. The line needs at least that many characters or Substring throws.
        /// Null is ignored, and Analyze is not called.
        /// </summary>
        public void AddLine(string line)
        {
            if (line != null)
                this.Lines.Add(line.Substring(GazeDataSettings.CommentMarker.Length).Trim());
        }

        /// <summary>
        /// Copies the line list so the two headers do not share it, then re-analyzes the lines
        /// instead of copying the parsed fields.
        /// </summary>
        public IdfHeader Clone()
        {
            IdfHeader result = new IdfHeader();
            result.Lines = Lines.ToList();
            result.Analyze();
            return result;
        }

        /// <summary>
        /// Builds marker-prefixed lines so that AddLine's stripping leaves, for (1000, 1280, 1024),
        /// "Number of Samples:" tab 1000 and "Calibration Area:" tab 1280 tab 1024. Analyze reads
        /// these back as 1000, 1280 and 1024.
        /// </summary>
        public IdfHeader(long numberOfSamples, int calibrationAreaX, int calibrationAreaY)
            : this()
        {
            AddLine(GazeDataSettings.CommentMarker + numberOfSamplesText + GazeDataSettings.Separator + numberOfSamples.ToString(GazeDataSettings.DefaultCultureInfo));
            AddLine(GazeDataSettings.CommentMarker + calibrationAreaText + GazeDataSettings.Separator + calibrationAreaX.ToString(GazeDataSettings.DefaultCultureInfo) + GazeDataSettings.Separator + calibrationAreaY.ToString(GazeDataSettings.DefaultCultureInfo));
            Analyze();
        }

        #endregion

        /// <summary>
        /// The fields are not reset first, so a value from an earlier run survives when no line
        /// matches now.
        /// </summary>
        public void Analyze()
        {
            foreach (string l in this.Lines)
            {
                if (l.StartsWith(numberOfSamplesText))
                {
                    string restOfLine = l.Substring(numberOfSamplesText.Length).Trim();
                    // A failed parse leaves -1. The last matching line wins.
                    if (!long.TryParse(restOfLine, out numberOfSamples))
                        numberOfSamples = -1;
                }
                if (l.StartsWith(calibrationAreaText))
                {
                    string restOfLine = l.Substring(calibrationAreaText.Length).Trim();
                    // A missing second value, or one that fails to parse, leaves -1. Double
                    // spaces produce empty tokens, which give -1 too.
                    string[] parts = restOfLine.Split(new[] { ' ', '\t' });
                    string xPart = parts[0].Trim();
                    string yPart = parts.Length > 1 ? parts[1].Trim() : "";
                    if (!int.TryParse(xPart, out calibrationAreaX))
                        calibrationAreaX = -1;
                    if (!int.TryParse(yPart, out calibrationAreaY))
                        calibrationAreaY = -1;
                }
            }
        }

        #region Analyzed properties

        public long NumberOfSamples { get { return numberOfSamples; } }

        public int CalibrationAreaX { get { return calibrationAreaX; } }

        public int CalibrationAreaY { get { return calibrationAreaY; } }

        #endregion
    }
}
