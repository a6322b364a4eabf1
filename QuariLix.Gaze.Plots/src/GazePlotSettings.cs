/*
 * Holds the options a plot is drawn with, plus converters that turn colours into strings and back
 * for the QuariLix settings store. GazePlotSettings inherits the histogram fields from
 * HistogramSettings, so one object carries every option, and Default supplies a starting set of
 * values. ColorArrayValueConverter reuses ColorValueConverter for each element and joins the
 * results with ':'.
 */
using System;
using System.Drawing;

namespace QuariLix.Gaze.Plots
{
    public enum PlotType { PositionsPlot, VelocitiesPlot, HeatMapHistogramPlot, FocusMapHistogramPlot, EventsPlot, PositionsAndEventsPlot }
    public enum PlotClippingType { ClipToCalibrationArea, ClipToGazePoints, ClipToCalibrationAreaAndClipPoints }

    public class HistogramSettings
    {
        public int HistogramGridX;
        public int HistogramGridY;
        public bool HistogramSmearData;
        public double HistogramSmearDataRange;
        public Color[] HistogramColorMap;
    }
    
    public class GazePlotSettings : HistogramSettings
    {
        public PlotType PlotType;

        public bool DrawStimulus;
        public bool DrawHistogramGrid;
        public bool DrawZeroAxes;
        public bool DrawLeftEyePoints;
        public bool DrawRightEyePoints;
        public bool DrawAveragedEyePoints;
        public bool DrawLeftEyePaths;
        public bool DrawRightEyePaths;
        public bool DrawAveragedEyePaths;
        public bool DrawLineBetweenEyePoints;
        public bool OmitPointsOutsideCalibrationArea;
        public bool MarkPointsOutsideCalibrationArea;
        public bool AddMargins;
        public PlotClippingType ClippingType;

        public Color BackgroundColor;
        public Color LeftEyePointsColor;
        public Color RightEyePointsColor;
        public Color LeftEyePointsOutsideCalibrationAreaColor;
        public Color RightEyePointsOutsideCalibrationAreaColor;
        public Color LeftEyePathsColor;
        public Color RightEyePathsColor;
        public Color FixationsColor;

        public long PlotStartTimeMicroseconds;
        public long PlotEndTimeMicroseconds;

        /// <summary>
        /// A single static instance shared by all users, so assigning to its fields changes the
        /// defaults for everyone who reads it later; because it is not read-only, the whole
        /// instance can also be replaced. HistogramColorMap holds the same array object as
        /// GazeArrayPlot.DefaultColorMap, not a copy, so changing an element changes both.
        /// </summary>
        public static GazePlotSettings Default = new GazePlotSettings()
        {
            PlotType = PlotType.PositionsPlot,
            DrawStimulus = false,
            DrawHistogramGrid = false,
            DrawZeroAxes = false,
            DrawLeftEyePoints = true,
            DrawRightEyePoints = true,
            DrawAveragedEyePoints = false,
            DrawLeftEyePaths = true,
            DrawRightEyePaths = false,
            DrawAveragedEyePaths = false,
            DrawLineBetweenEyePoints = false,
            OmitPointsOutsideCalibrationArea = true,
            MarkPointsOutsideCalibrationArea = false,
            AddMargins = false,
            ClippingType = PlotClippingType.ClipToGazePoints,

            BackgroundColor = Color.White,
            LeftEyePointsColor = Color.Black,
            RightEyePointsColor = Color.Black,
            LeftEyePointsOutsideCalibrationAreaColor = Color.Red,
            RightEyePointsOutsideCalibrationAreaColor = Color.Red,
            LeftEyePathsColor = Color.Black,
            RightEyePathsColor = Color.Black,
            FixationsColor = Color.MediumSlateBlue,

            PlotStartTimeMicroseconds = 0,
            PlotEndTimeMicroseconds = 100,

            HistogramGridX = 100,
            HistogramGridY = 100,
            HistogramSmearData = true,
            HistogramSmearDataRange = 50,
            HistogramColorMap = GazeArrayPlot.DefaultColorMap

        };
    }

    /// <summary>
    /// Implements ISettingsValueConverter for Color type.
    /// </summary>
    public class ColorValueConverter : QuariLix.Settings.ISettingsValueConverter
    {
        /// <summary>
        /// The System.Drawing ColorConverter handles both directions; this class only adapts it to
        /// the settings interface.
        /// </summary>
        private ColorConverter colorConverter = new ColorConverter();

        public Type ValueType
        {
            get 
            {
                return typeof(Color);
            }
        }

        public string ConvertValueToString(object value)
        {
            // The value must be a Color; named colours come back as their names.
            return colorConverter.ConvertToString(value);
        }

        public object ConvertValueFromString(string s)
        {
            return colorConverter.ConvertFromString(s);
        }
    }

    /// <summary>
    /// Implements ISettingsValueConverter for Color array type.
    /// </summary>
    public class ColorArrayValueConverter : QuariLix.Settings.ISettingsValueConverter
    {
        private const char separator = ':';
        private ColorValueConverter colorConverter = new ColorValueConverter();

        public Type ValueType
        {
            get
            {
                return typeof(Color[]);
            }
        }

        /// <summary>
        /// The cast means any value that is not a Color[] throws InvalidCastException. Each colour
        /// is written followed by ':', and then every trailing ':' is trimmed: {Red, Blue} gives
        /// "Red:Blue:" and then "Red:Blue", while an empty array gives "".
        /// </summary>
        public string ConvertValueToString(object value)
        {
            Color[] array = (Color[])value;
            string result = "";
            foreach (Color element in array)
            {
                result += colorConverter.ConvertValueToString(element) + separator;
            }
            return result.TrimEnd(separator);
        }

        public object ConvertValueFromString(string s)
        {
            // One piece per colour written; an empty string, written for an empty map, gives no
            // piece and so no colour.
            string[] substrings = s.Split(new[] { separator }, StringSplitOptions.RemoveEmptyEntries);
            // The array length follows the pieces left after Split, and RemoveEmptyEntries also
            // drops empty pieces between doubled separators: "Red::Blue" gives two colours, and a
            // string made only of separators gives an empty array.
            Color[] array = new Color[substrings.Length];
            for (int i = 0; i < array.Length; i++)
			{
                array[i] = (Color)colorConverter.ConvertValueFromString(substrings[i]);
			}
            return array;
        }
    }
}
