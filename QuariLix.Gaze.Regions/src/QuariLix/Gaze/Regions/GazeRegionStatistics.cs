using System;
using System.Collections.Generic;
using System.Linq;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Csv;
using QuariLix.Geometry;

namespace QuariLix.Gaze.Regions
{
  /// <summary>
  /// Extension methods converting gaze data to geometry types.
  /// </summary>
  public static class GeometryExtension
  {
    /// <summary>
    /// Converts <see cref="Gaze.Data.GazePositionCoordinates"/> value to <see cref="Geometry.Point"/>.
    /// </summary>
    /// <param name="c">Coordinates.</param>
    /// <returns>Point.</returns>
    public static Point ToPoint(this Data.GazePositionCoordinates c)
    {
      // Averaged gaze coordinates are rounded to whole pixels before the region hit test, so 10.5
      // and 11.4 both land on pixel 11 (banker's rounding sends halves to even).
      return new Point((int)Math.Round(c.X), (int)Math.Round(c.Y));
    }
  }

  /// <summary>
  /// Contains all basic eye movement-related statistics for given trial (and subject/stimulus).
  /// </summary>
  public class RegionStatistics : ICsvRecord
  {
    #region Fields

    /// <summary>
    /// Index of the region.
    /// </summary>
    private int index;

    /// <summary>
    /// Corresponding region.
    /// </summary>
    private Region region;

    /// <summary>
    /// Name of the trial.
    /// </summary>
    private string trial;

    /// <summary>
    /// Name of the subject.
    /// </summary>
    private string subject;

    /// <summary>
    /// Name of the stimulus.
    /// </summary>
    private string stimulus;

    /// <summary>
    /// Start time in miliseconds.
    /// </summary>
    private double startTimeMiliseconds;

    /// <summary>
    /// End time in miliseconds.
    /// </summary>
    private double endTimeMiliseconds;

    /// <summary>
    /// Number of fixations.
    /// </summary>
    private int fixationCount;

    /// <summary>
    /// Total duration of all fixations.
    /// </summary>
    private double fixationsTotalDurationMiliseconds;

    /// <summary>
    /// Maximal duration of all fixations.
    /// </summary>
    private double fixationsMaximalDurationMiliseconds;

    /// <summary>
    /// Minimal duration of all fixations.
    /// </summary>
    private double fixationsMinimalDurationMiliseconds;

    /// <summary>
    /// Total dispersions of all fixations.
    /// </summary>
    private double fixationsTotalDispersion;

    /// <summary>
    /// Maximal dispersion of all fixations.
    /// </summary>
    private double fixationsMaximalDispersion;

    /// <summary>
    /// Minimal dispersion of all fixations.
    /// </summary>
    private double fixationsMinimalDispersion;

    /// <summary>
    /// Number of gazes.
    /// </summary>
    private int gazes;

    /// <summary>
    /// Number of saccades.
    /// </summary>
    private int saccadeCount;

    /// <summary>
    /// Total duration of all saccades.
    /// </summary>
    private double saccadesTotalDurationMiliseconds;

    /// <summary>
    /// Maximal duration of all saccades.
    /// </summary>
    private double saccadesMaximalDurationMiliseconds;

    /// <summary>
    /// Minimal duration of all saccades.
    /// </summary>
    private double saccadesMinimalDurationMiliseconds;

    /// <summary>
    /// Total amplitude of all saccades.
    /// </summary>
    private double saccadesTotalAmplitude;

    /// <summary>
    /// Maximal saccade amplitude.
    /// </summary>
    private double saccadesMaximalAmplitude;

    /// <summary>
    /// Minimal saccade amplitude.
    /// </summary>
    private double saccadesMinimalAmplitude;

    /// <summary>
    /// Total saccade speed.
    /// </summary>
    private double saccadesTotalSpeed;

    /// <summary>
    /// Maximal saccade speed.
    /// </summary>
    private double saccadesMaximalSpeed;

    /// <summary>
    /// Minimal saccade speed.
    /// </summary>
    private double saccadesMinimalSpeed;

    /// <summary>
    /// Number of blinks.
    /// </summary>
    private int blinkCount;

    /// <summary>
    /// Total duration of all blinks.
    /// </summary>
    private double blinksTotalDurationMiliseconds;

    /// <summary>
    /// Maximal duration of all blinks.
    /// </summary>
    private double blinksMaximalDurationMiliseconds;

    /// <summary>
    /// Minimal duration of all blinks.
    /// </summary>
    private double blinksMinimalDurationMiliseconds;
    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the index of this analisys.
    /// </summary>
    /// <value>
    /// The index.
    /// </value>
    public int Index { get { return index; } private set { index = value; } }

    /// <summary>
    /// Gets the statistical region.
    /// </summary>
    /// <value>The statistical region.</value>
    public Region Region { get { return region; } private set { region = value; } }

    /// <summary>
    /// Gets or sets the trial.
    /// </summary>
    /// <value>The trial.</value>
    public string Trial { get { return trial; } set { trial = value; } }

    /// <summary>
    /// Gets or sets the subject.
    /// </summary>
    /// <value>The subject.</value>
    public string Subject { get { return subject; } set { subject = value; } }

    /// <summary>
    /// Gets or sets the stimulus.
    /// </summary>
    /// <value>The stimulus.</value>
    public string Stimulus { get { return stimulus; } set { stimulus = value; } }

    /// <summary>
    /// Gets or sets the start time in miliseconds.
    /// </summary>
    /// <value>The start time miliseconds.</value>
    public double StartTimeMiliseconds { get { return startTimeMiliseconds; } set { startTimeMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the end time in miliseconds.
    /// </summary>
    /// <value>The end time miliseconds.</value>
    public double EndTimeMiliseconds { get { return endTimeMiliseconds; } set { endTimeMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the number of fixations.
    /// </summary>
    /// <value>The fixation count.</value>
    public int FixationCount { get { return fixationCount; } set { fixationCount = value; } }

    /// <summary>
    /// Gets or sets the total duration of all fixations.
    /// </summary>
    /// <value>The fixations total duration miliseconds.</value>
    public double FixationsTotalDurationMiliseconds { get { return fixationsTotalDurationMiliseconds; } set { fixationsTotalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the maximal duration of all fixations.
    /// </summary>
    /// <value>The maximal duration of all fixations.</value>
    public double FixationsMaximalDurationMiliseconds { get { return fixationsMaximalDurationMiliseconds; } set { fixationsMaximalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the minimal duration of all fixations.
    /// </summary>
    /// <value>The minimal duration of all fixations.</value>
    public double FixationsMinimalDurationMiliseconds { get { return fixationsMinimalDurationMiliseconds; } set { fixationsMinimalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the total dispersion of all fixations.
    /// </summary>
    /// <value>The total dispersion of all fixations.</value>
    public double FixationsTotalDispersion { get { return fixationsTotalDispersion; } set { fixationsTotalDispersion = value; } }

    /// <summary>
    /// Gets or sets the maximal dispersion of all fixations.
    /// </summary>
    /// <value>The maximal dispersion of all fixations.</value>
    public double FixationsMaximalDispersion { get { return fixationsMaximalDispersion; } set { fixationsMaximalDispersion = value; } }

    /// <summary>
    /// Gets or sets the minimal dispersion of all fixations.
    /// </summary>
    /// <value>The minimal dispersion of all fixations.</value>
    public double FixationsMinimalDispersion { get { return fixationsMinimalDispersion; } set { fixationsMinimalDispersion = value; } }

    /// <summary>
    /// Gets or sets the gazes.
    /// </summary>
    /// <value>The gazes.</value>
    public int Gazes { get { return gazes; } set { gazes = value; } }

    /// <summary>
    /// Gets the regressions.
    /// </summary>
    /// <value>The regressions.</value>
    public int Regressions { get { return Gazes - 1; } }

    /// <summary>
    /// Gets or sets the number of saccades.
    /// </summary>
    /// <value>The saccade count.</value>
    public int SaccadeCount { get { return saccadeCount; } set { saccadeCount = value; } }

    /// <summary>
    /// Gets or sets the total duration of all saccades.
    /// </summary>
    /// <value>The total duration of all saccades.</value>
    public double SaccadesTotalDurationMiliseconds { get { return saccadesTotalDurationMiliseconds; } set { saccadesTotalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the maximal duration of all saccades.
    /// </summary>
    /// <value>The maximal duration of all saccades.</value>
    public double SaccadesMaximalDurationMiliseconds { get { return saccadesMaximalDurationMiliseconds; } set { saccadesMaximalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the minimal duration of all saccades.
    /// </summary>
    /// <value>The minimal duration of all saccades.</value>
    public double SaccadesMinimalDurationMiliseconds { get { return saccadesMinimalDurationMiliseconds; } set { saccadesMinimalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the total amplitude of all saccades.
    /// </summary>
    /// <value>The total amplitude of all saccades.</value>
    public double SaccadesTotalAmplitude { get { return saccadesTotalAmplitude; } set { saccadesTotalAmplitude = value; } }

    /// <summary>
    /// Gets or sets the maximal saccade amplitude.
    /// </summary>
    /// <value>The maximal saccade amplitude.</value>
    public double SaccadesMaximalAmplitude { get { return saccadesMaximalAmplitude; } set { saccadesMaximalAmplitude = value; } }

    /// <summary>
    /// Gets or sets the minimal saccade amplitude.
    /// </summary>
    /// <value>The minimal saccade amplitude.</value>
    public double SaccadesMinimalAmplitude { get { return saccadesMinimalAmplitude; } set { saccadesMinimalAmplitude = value; } }

    /// <summary>
    /// Gets or sets the total saccade speed.
    /// </summary>
    /// <value>The total saccade speed.</value>
    public double SaccadesTotalSpeed { get { return saccadesTotalSpeed; } set { saccadesTotalSpeed = value; } }

    /// <summary>
    /// Gets or sets the maximal saccade speed.
    /// </summary>
    /// <value>The maximal saccade speed.</value>
    public double SaccadesMaximalSpeed { get { return saccadesMaximalSpeed; } set { saccadesMaximalSpeed = value; } }

    /// <summary>
    /// Gets or sets the minimal saccade speed.
    /// </summary>
    /// <value>The minimal saccade speed.</value>
    public double SaccadesMinimalSpeed { get { return saccadesMinimalSpeed; } set { saccadesMinimalSpeed = value; } }


    /// <summary>
    /// Czas końca poprzedniej sakkady.
    /// Służy do obliczenia czasu fiksacji przed sakkadą.
    /// </summary>
    public double CzasKońcaPoprzedniejSakkady{get;set;}

    /// <summary>
    /// Całkowita latencja sakkady (dla wszystkich sakkad) 
    /// </summary>
    public double CałkowitaLatencjaSakkadyDlaWszystkichSakkad { get; set; }

    /// <summary>
    /// Średnia latencja sakkady.
    /// </summary>
    public double ŚredniaLatencjaSakkad
    {
      // Latency is averaged over all saccades in the region and reads 0 when there are none,
      // instead of dividing by zero.
      get { return SaccadeCount == 0 ? 0 : CałkowitaLatencjaSakkadyDlaWszystkichSakkad / SaccadeCount; }
    }

    /// <summary>
    /// Gets or sets the number of blinks.
    /// </summary>
    /// <value>The blink count.</value>
    public int BlinkCount { get { return blinkCount; } set { blinkCount = value; } }

    /// <summary>
    /// Gets or sets the total duration of all blinks.
    /// </summary>
    /// <value>The total duration of all blinks.</value>
    public double BlinksTotalDurationMiliseconds { get { return blinksTotalDurationMiliseconds; } set { blinksTotalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the maximal duration of all blinks.
    /// </summary>
    /// <value>The maximal duration of all blinks.</value>
    public double BlinksMaximalDurationMiliseconds { get { return blinksMaximalDurationMiliseconds; } set { blinksMaximalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets or sets the minimal duration of all blinks.
    /// </summary>
    /// <value>The minimal duration of all blinks.</value>
    public double BlinksMinimalDurationMiliseconds { get { return blinksMinimalDurationMiliseconds; } set { blinksMinimalDurationMiliseconds = value; } }

    /// <summary>
    /// Gets the total time of statistics in miliseconds.
    /// </summary>
    /// <value>The total time miliseconds.</value>
    public double TotalTimeMiliseconds { get { return EndTimeMiliseconds - StartTimeMiliseconds; } }

    /// <summary>
    /// Gets the total time of statistics in seconds.
    /// </summary>
    /// <value>The total time seconds.</value>
    public double TotalTimeSeconds { get { return TotalTimeMiliseconds / 1.0e3; } }

    /// <summary>
    /// Gets the fixation frequency in Hz.
    /// </summary>
    /// <value>The fixation frequency Hz.</value>
    public double FixationFrequencyHz { get { return FixationCount / TotalTimeSeconds; } }

    /// <summary>
    /// Gets the saccade frequency in Hz.
    /// </summary>
    /// <value>The saccade frequency Hz.</value>
    public double SaccadeFrequencyHz { get { return SaccadeCount / TotalTimeSeconds; } }

    /// <summary>
    /// Gets the blink frequency in Hz.
    /// </summary>
    /// <value>The blink frequency Hz.</value>
    public double BlinkFrequencyHz { get { return BlinkCount / TotalTimeSeconds; } }

    /// <summary>
    /// Gets the fixations average duration miliseconds.
    /// </summary>
    /// <value>The fixations average duration miliseconds.</value>
    public double FixationsAverageDurationMiliseconds { get { return FixationCount == 0 ? 0 : FixationsTotalDurationMiliseconds / FixationCount; } }

    /// <summary>
    /// Gets the saccades average duration miliseconds.
    /// </summary>
    /// <value>The saccades average duration miliseconds.</value>
    public double SaccadesAverageDurationMiliseconds { get { return SaccadeCount == 0 ? 0 : SaccadesTotalDurationMiliseconds / SaccadeCount; } }

    /// <summary>
    /// Gets the blinks averaged duration miliseconds.
    /// </summary>
    /// <value>The blinks averaged duration miliseconds.</value>
    public double BlinksAveragedDurationMiliseconds { get { return BlinkCount == 0 ? 0 : BlinksTotalDurationMiliseconds / BlinkCount; } }

    /// <summary>
    /// Gets the fixation averaged dispersion.
    /// </summary>
    /// <value>The fixation averaged dispersion.</value>
    public double FixationAveragedDispersion { get { return FixationCount == 0 ? 0 : FixationsTotalDispersion / FixationCount; } }

    /// <summary>
    /// Gets the saccades averaged amplitude.
    /// </summary>
    /// <value>The saccades averaged amplitude.</value>
    public double SaccadesAveragedAmplitude { get { return SaccadeCount == 0 ? 0 : SaccadesTotalAmplitude / SaccadeCount; } }

    /// <summary>
    /// Gets the saccades averaged speed.
    /// </summary>
    /// <value>The saccades averaged speed.</value>
    public double SaccadesAveragedSpeed { get { return SaccadeCount == 0 ? 0 : SaccadesTotalSpeed / SaccadeCount; } }
    #endregion


    #region Methods

    /// <summary>
    /// Gets the column names matching the values returned by <see cref="GetValues"/>.
    /// </summary>
    /// <returns>Array of column names.</returns>
    public static string[] GetColumnNames()
    {
      // The order and count of these names must match GetValues item for item, since ToString
      // pairs them by index.
      List<string> columnNames = new List<string>();

      columnNames.Add("Total time [ms]");
      columnNames.Add("Total time [s]");

      columnNames.Add("Region shape");
      columnNames.Add("Region position");
      columnNames.Add("Region area");

      columnNames.Add("Fixation count");
      columnNames.Add("Fixation frequency [Hz]");
      columnNames.Add("Fixations total duration [ms]");
      columnNames.Add("Fixations maximal duration [ms]");
      columnNames.Add("Fixations minimal duration [ms]");
      columnNames.Add("Fixations average duration [ms]");
      columnNames.Add("Fixations total dispersion [px]");
      columnNames.Add("Fixations maximal dispersion [px]");
      columnNames.Add("Fixations minimal dispersion [px]");
      columnNames.Add("Fixation averaged dispersion [px]");

      columnNames.Add("Gazes");

      columnNames.Add("Saccade count");
      columnNames.Add("Saccades frequency [Hz]");
      columnNames.Add("Saccades total duration [ms]");
      columnNames.Add("Saccades maximal duration [ms]");
      columnNames.Add("Saccades minimal duration [ms]");
      columnNames.Add("Saccades average duration [ms]");
      columnNames.Add("Saccades total amplitude [px]");
      columnNames.Add("Saccades maximal amplitude [px]");
      columnNames.Add("Saccades minimal amplitude [px]");
      columnNames.Add("Saccades averaged amplitude [px]");
      columnNames.Add("Saccades total speed [px]");
      columnNames.Add("Saccades maximal speed [px/ms]");
      columnNames.Add("Saccades minimal speed [px/ms]");
      columnNames.Add("Saccades averaged speed [px/ms]");

      columnNames.Add("Blink count");
      columnNames.Add("Blink frequency [Hz]");
      columnNames.Add("Blink total duration [ms]");
      columnNames.Add("Blink maximal duration [ms]");
      columnNames.Add("Blink minimal duration [ms]");
      columnNames.Add("Blink average duration [ms]");

      return columnNames.ToArray();
    }

    /// <summary>
    /// Gets the values as array of strings and doubles.
    /// </summary>
    /// <returns>Array of strings and doubles.</returns>
    public StringDouble[] GetValues()
    {
      List<StringDouble> values = new List<StringDouble>();

      // Each Add relies on implicit conversion of strings and numbers to StringDouble, so a string
      // column and a number column share one array.
      values.Add(TotalTimeMiliseconds);
      values.Add(TotalTimeSeconds);

      // region params
      if (region is RectangularRegion)
        values.Add("Rectangle");
      if (region is EllipticRegion)
        values.Add("Ellipse");
      // Region is dereferenced here, so a record built by the parameterless constructor, whose
      // region is null, throws at this point.
      values.Add(Region.Border.ToString());
      values.Add(Region.Area);

      // fixations
      values.Add(FixationCount);
      values.Add(FixationFrequencyHz);

      values.Add(FixationsTotalDurationMiliseconds);
      values.Add(FixationsMaximalDurationMiliseconds);
      values.Add(FixationsMinimalDurationMiliseconds);
      values.Add(FixationsAverageDurationMiliseconds);

      values.Add(FixationsTotalDispersion);
      values.Add(FixationsMaximalDispersion);
      values.Add(FixationsMinimalDispersion);
      values.Add(FixationAveragedDispersion);

      // Gazes is filled from the transition pass, not from the fixation count.
      values.Add(Gazes);

      // saccades
      values.Add(SaccadeCount);
      values.Add(SaccadeFrequencyHz);

      values.Add(SaccadesTotalDurationMiliseconds);
      values.Add(SaccadesMaximalDurationMiliseconds);
      values.Add(SaccadesMinimalDurationMiliseconds);
      values.Add(SaccadesAverageDurationMiliseconds);

      values.Add(SaccadesTotalAmplitude);
      values.Add(SaccadesMaximalAmplitude);
      values.Add(SaccadesMinimalAmplitude);
      values.Add(SaccadesAveragedAmplitude);

      values.Add(SaccadesTotalSpeed);
      values.Add(SaccadesMaximalSpeed);
      values.Add(SaccadesMinimalSpeed);
      values.Add(SaccadesAveragedSpeed);

      // blinks
      values.Add(BlinkCount);
      values.Add(BlinkFrequencyHz);

      values.Add(BlinksTotalDurationMiliseconds);
      values.Add(BlinksMaximalDurationMiliseconds);
      values.Add(BlinksMinimalDurationMiliseconds);
      values.Add(BlinksAveragedDurationMiliseconds);

      return values.ToArray();
    }

    /// <summary>
    /// Returns a <see cref="System.String"/> that represents this instance.
    /// </summary>
    /// <returns>
    /// A <see cref="System.String"/> that represents this instance.
    /// </returns>
    public override string ToString()
    {
      // The newline start value means no blank line goes before the first entry; after that, a
      // blank line separates entries whose name starts with a different first letter, grouping
      // fixation, saccade and blink lines.
      char currentFirstChar = '\n';
      string s = "";
      string[] columnNames = GetColumnNames();
      StringDouble[] values = GetValues();
      for (int i = 0; i < values.Length; i++)
      {
        // Loops over the value count and indexes the names by it, so it assumes both arrays have
        // the same length.
        string text = columnNames[i] + ": " + values[i].ToString() + "\n";
        if (text[0] != currentFirstChar)
        {
          if (currentFirstChar != '\n') s += "\n";
          currentFirstChar = text[0];
        }
        s += text;
      }
      return s;
    }

    #endregion


    #region ICsvRecord Members

    /// <summary>
    /// Constructs empty <see cref="RegionStatistics"/> (used in statistics parsing).
    /// </summary>
    public RegionStatistics() : this(-1, null)
    {
    }

    #region RegionStatistics

    /// <summary>
    /// Constructs statistics when none value was yet determined.
    /// </summary>
    public RegionStatistics(int index, Region region)
      : base()
    {
      // An index of -1 with a null region marks a record made only for parsing.
      Index = index;
      Region = region;

      FixationCount = 0;
      FixationsTotalDurationMiliseconds = 0;
      // Minimum and maximum start as NaN meaning no sample yet; the update code tests for NaN to
      // take the first sample directly.
      FixationsMaximalDurationMiliseconds = Double.NaN;
      FixationsMinimalDurationMiliseconds = Double.NaN;
      FixationsTotalDispersion = 0;
      FixationsMaximalDispersion = Double.NaN;
      FixationsMinimalDispersion = Double.NaN;

      Gazes = 0;

      SaccadeCount = 0;
      SaccadesTotalDurationMiliseconds = 0;
      SaccadesMaximalDurationMiliseconds = Double.NaN;
      SaccadesMinimalDurationMiliseconds = Double.NaN;
      SaccadesTotalAmplitude = 0;
      SaccadesMaximalAmplitude = Double.NaN;
      SaccadesMinimalAmplitude = Double.NaN;
      SaccadesTotalSpeed = 0;
      SaccadesMaximalSpeed = Double.NaN;
      SaccadesMinimalSpeed = Double.NaN;

      BlinkCount = 0;
      BlinksTotalDurationMiliseconds = 0;
      BlinksMaximalDurationMiliseconds = Double.NaN;
      BlinksMinimalDurationMiliseconds = Double.NaN;
    }
    #endregion

    #region ICsvRecord Members


    /// <summary>
    /// Parsing of region statistics is not supported.
    /// </summary>
    /// <param name="values">String array of values from CSV file.</param>
    public void ParseValues(string[] values, CsvRecordParam param, IFormatProvider formatProvider)
    {
      // Statistics are write-only in CSV; reading them back always throws.
      throw new NotSupportedException("Parsing of region statistics is not supported");
    }

    /// <summary>
    /// Returns an array of <see cref="System.String"/> values suitable for
    /// writing to file as CSV.
    /// </summary>
    /// <returns>Array of strings.</returns>
    public string[] ToValues(CsvRecordParam param, IFormatProvider formatProvider)
    {
      StringDouble[] allValues = GetValues();
      string[] values = new string[allValues.Length];
      for (int i = 0; i < allValues.Length;i++ )
      {
        // Each value is formatted with the caller's format provider so the decimal separator
        // matches the CSV writer.
        values[i] = allValues[i].ToString(formatProvider);
      }
      return values;
    }
    #endregion
    #endregion
  }

  /// <summary>
  /// Represents statistics of the gaze in given regions.
  /// </summary>
  public class GazeRegionsAnalysis
  {
    #region Fields

    Region[] regions;
    int regionsCount;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the left eye regions statistics.
    /// </summary>
    /// <value>The left eye regions statistics.</value>
    public RegionStatistics[] LeftEyeRegionsStatistics{get;private set;}

    /// <summary>
    /// Gets the right eye regions statistics.
    /// </summary>
    /// <value>The right eye regions statistics.</value>
    public RegionStatistics[] RightEyeRegionsStatistics { get; private set; }

    /// <summary>
    /// Gets the left eye transition matrix.
    /// </summary>
    /// <value>The left eye transition matrix.</value>
    public int[,] LeftEyeTransitionMatrix { get; private set; }

    /// <summary>
    /// Gets the right eye transition matrix.
    /// </summary>
    /// <value>The right eye transition matrix.</value>
    public int[,] RightEyeTransitionMatrix { get; private set; }

    #endregion


    #region Methods

    /// <summary>
    /// Calculates the regions statistics.
    /// </summary>
    /// <param name="eyeEvents">The eye events.</param>
    /// <param name="regions">The regions.</param>
    /// <param name="regionsStatistics">The regions statistics.</param>
    /// <param name="transitionMatrix">The transition matrix.</param>
    private static void calculateRegionsStatistics(ICollection<GazeEvent> eyeEvents, Region[] regions, out RegionStatistics[] regionsStatistics, out int[,] transitionMatrix)
    {
      // Regions are used as dictionary keys, so one region instance listed twice makes Add throw.
      int regionsCount = regions.Count();
      Dictionary<Region, int> regionToIndexDictionary = new Dictionary<Region, int>(regionsCount);
      // Holds the region of each fixation in time order; it feeds the transition matrix below.
      List<Region> gazesRegions = new List<Region>(eyeEvents.Count);
      regionsStatistics = new RegionStatistics[regionsCount];
      
      // explode regions
      for (int i = 0; i < regionsCount; i++)
      {
        Region region = regions[i];
        regionToIndexDictionary.Add(region, i);
        regionsStatistics[i] = new RegionStatistics(i, region);
      }

      // calculate fixations, saccades and blinks count and durations

      foreach (GazeEvent eyeEvent in eyeEvents)
      {
        // Every region is tested for every event, so overlapping regions each count the same
        // event.
        for (int i = 0; i < regionsCount; i++)
        {
          RegionStatistics regionStatistic = regionsStatistics[i];
          Region region = regionStatistic.Region;
          // Only the averaged event position is tested, so a saccade is credited to the region
          // holding its averaged point.
          if (region.IsPointInsideRegion(eyeEvent.PositionAveraged.ToPoint()))
          {
            switch(eyeEvent.GazeState)
            {
              case GazeState.Fixation:
                // Only fixations enter the transition sequence; saccades and blinks never create
                // or break a transition.
                gazesRegions.Add(region);

                regionStatistic.FixationCount++;
                regionStatistic.FixationsTotalDurationMiliseconds += eyeEvent.DurationMiliseconds;
                // Equals is used here because NaN equals itself under Equals; the == operator
                // would always be false for NaN.
                if (regionStatistic.FixationsMinimalDurationMiliseconds.Equals(Double.NaN) || eyeEvent.DurationMiliseconds < regionStatistic.FixationsMinimalDurationMiliseconds)
                  regionStatistic.FixationsMinimalDurationMiliseconds = eyeEvent.DurationMiliseconds;
                if (regionStatistic.FixationsMaximalDurationMiliseconds.Equals(Double.NaN) || eyeEvent.DurationMiliseconds > regionStatistic.FixationsMaximalDurationMiliseconds)
                  regionStatistic.FixationsMaximalDurationMiliseconds = eyeEvent.DurationMiliseconds;
                regionStatistic.FixationsTotalDispersion += eyeEvent.PositionVariance;
                if (regionStatistic.FixationsMinimalDispersion.Equals(Double.NaN) || eyeEvent.PositionVariance < regionStatistic.FixationsMinimalDispersion)
                  regionStatistic.FixationsMinimalDispersion = eyeEvent.PositionVariance;
                if (regionStatistic.FixationsMaximalDispersion.Equals(Double.NaN) || eyeEvent.PositionVariance > regionStatistic.FixationsMaximalDispersion)
                  regionStatistic.FixationsMaximalDispersion = eyeEvent.PositionVariance;

                break;
              case GazeState.Saccade:
                regionStatistic.SaccadeCount++;
                regionStatistic.SaccadesTotalDurationMiliseconds += eyeEvent.DurationMiliseconds;
                if (regionStatistic.SaccadesMinimalDurationMiliseconds.Equals(Double.NaN) || eyeEvent.DurationMiliseconds < regionStatistic.SaccadesMinimalDurationMiliseconds)
                  regionStatistic.SaccadesMinimalDurationMiliseconds = eyeEvent.DurationMiliseconds;
                if (regionStatistic.SaccadesMaximalDurationMiliseconds.Equals(Double.NaN) || eyeEvent.DurationMiliseconds > regionStatistic.SaccadesMaximalDurationMiliseconds)
                  regionStatistic.SaccadesMaximalDurationMiliseconds = eyeEvent.DurationMiliseconds;
                regionStatistic.SaccadesTotalAmplitude += eyeEvent.PositionDisplacement;
                if (regionStatistic.SaccadesMinimalAmplitude.Equals(Double.NaN) || eyeEvent.PositionDisplacement < regionStatistic.SaccadesMinimalAmplitude)
                  regionStatistic.SaccadesMinimalAmplitude = eyeEvent.PositionDisplacement;
                if (regionStatistic.SaccadesMaximalAmplitude.Equals(Double.NaN) || eyeEvent.PositionDisplacement > regionStatistic.SaccadesMaximalAmplitude)
                  regionStatistic.SaccadesMaximalAmplitude = eyeEvent.PositionDisplacement;
                // Speed is in pixels per millisecond; a zero-length saccade gives infinity or NaN,
                // which then enters the total and the extremes.
                double speed = eyeEvent.PositionDisplacement / eyeEvent.DurationMiliseconds;
                regionStatistic.SaccadesTotalSpeed += speed;
                if (regionStatistic.SaccadesMinimalSpeed.Equals(Double.NaN) || speed < regionStatistic.SaccadesMinimalSpeed)
                  regionStatistic.SaccadesMinimalSpeed = speed;
                if (regionStatistic.SaccadesMaximalSpeed.Equals(Double.NaN) || speed > regionStatistic.SaccadesMaximalSpeed)
                  regionStatistic.SaccadesMaximalSpeed = speed;

                break;
              case GazeState.Blink:
                regionStatistic.BlinkCount++;
                regionStatistic.BlinksTotalDurationMiliseconds += eyeEvent.DurationMiliseconds;
                if (regionStatistic.BlinksMinimalDurationMiliseconds.Equals(Double.NaN) || eyeEvent.DurationMiliseconds < regionStatistic.BlinksMinimalDurationMiliseconds)
                  regionStatistic.BlinksMinimalDurationMiliseconds = eyeEvent.DurationMiliseconds;
                if (regionStatistic.BlinksMaximalDurationMiliseconds.Equals(Double.NaN) || eyeEvent.DurationMiliseconds > regionStatistic.BlinksMaximalDurationMiliseconds)
                  regionStatistic.BlinksMaximalDurationMiliseconds = eyeEvent.DurationMiliseconds;
                break;
              // An undetermined event inside any region aborts the whole analysis; outside every
              // region it passes without effect.
              case GazeState.Undetermined:
                throw new Exception("Undetermined gaze state in calculation of region statistics");

            }
          }
        }
      }

      // calculate transition matrix

      int[] regionsGazesCount = new int[regionsCount];
      transitionMatrix = new int[regionsCount, regionsCount];

      // Consecutive fixation regions are compared pairwise, so 3 fixations in A, A, B make one A
      // to B transition.
      for (int i = 0; i < gazesRegions.Count - 1; i++)
      {
        Region r1 = gazesRegions[i];
        int r1Index = regionToIndexDictionary[r1];
        Region r2 = gazesRegions[i + 1];
        int r2Index = regionToIndexDictionary[r2];

        // Staying in the same region is not counted, so the matrix diagonal always stays zero.
        if (r1Index != r2Index)
        {
          // Counts entries into a region, which is later stored as that region's gaze count.
          regionsGazesCount[r2Index]++;
          transitionMatrix[r1Index, r2Index]++;
        }
      }
      // The first fixation enters its region too.
      if (gazesRegions.Count > 0)
        regionsGazesCount[regionToIndexDictionary[gazesRegions[0]]]++;

      // calculate gazes count
      for (int i = 0; i < regionsCount; i++)
      {
        // Gazes hold the number of visits to the region, each begun by a fixation in it after
        // one elsewhere or at the start.
        regionsStatistics[i].Gazes = regionsGazesCount[i];
      }

    }


    /// <summary>
    /// Builds per-region statistics and transition matrices separately for each eye from one mixed
    /// event list.
    /// </summary>
    public GazeRegionsAnalysis(ICollection<GazeEvent> gazeEvents, IEnumerable<Region> regions)
    {
      this.regions = regions.ToArray();
      regionsCount = this.regions.Count();

      // filter out left and right eye events
      List<GazeEvent> leftEyeEvents = new List<GazeEvent>();
      List<GazeEvent> rightEyeEvents = new List<GazeEvent>();
      foreach (GazeEvent ev in gazeEvents)
      {
        // Events of any other laterality are dropped and count toward neither eye.
        switch (ev.EyeLaterality)
        {
          case EyeLaterality.Left: leftEyeEvents.Add(ev); break;
          case EyeLaterality.Right: rightEyeEvents.Add(ev); break;
        }
      }

      RegionStatistics[] lrs;
      int[,] ltm;
      RegionStatistics[] rrs;
      int[,] rtm;

      // Both eyes use the same region array, so index i means the same region in both statistics
      // arrays and both matrices.
      calculateRegionsStatistics(leftEyeEvents, this.regions, out lrs, out ltm);
      calculateRegionsStatistics(rightEyeEvents, this.regions, out rrs, out rtm);

      LeftEyeRegionsStatistics = lrs;
      RightEyeRegionsStatistics = rrs;
      LeftEyeTransitionMatrix = ltm;
      RightEyeTransitionMatrix = rtm;
    }

    #endregion
  }
}
