using System;
using QuariLix.Csv;
using QuariLix.Geometry;

namespace QuariLix.Gaze.Regions
{
  /// <summary>
  /// Rows that describe rectangular or elliptic regions of interest in CSV file.
  /// </summary>
  internal class CsvRegionRecord : ICsvRecord
  {
    /// <summary>
    /// Gets or sets the region.
    /// </summary>
    /// <value>
    /// The region.
    /// </value>
    public Region Region { get; set; }   

    /// <summary>
    /// Column names line: &quot;name; shape; left; top; width; height; permanence; startTime; endTime&quot;
    /// </summary>
    public static readonly string ColumnNames = "name; shape; left; top; width; height; permanence; startTime; endTime";
   
    /// <summary>
    /// Creates instance of this class.
    /// </summary>
    public CsvRegionRecord()
    {
      Region = null;
    }

    /// <summary>
    /// Creates instance of this class.
    /// </summary>
    public CsvRegionRecord(Region region)
    {
      Region = region;
    }

    /// <summary>
    /// Parses the values and sets appropriate fields.
    /// </summary>
    /// <param name="values">String array of values from CSV file.</param>
    /// <param name="param">Not used.</param>
    /// <param name="formatProvider">Format provider.</param>
    public void ParseValues(string[] values, CsvRecordParam param, IFormatProvider formatProvider)
    {
      string name = values[0];

      // Any shape index other than 1 builds a rectangle, so an unknown index reads back as a
      // rectangle rather than failing.
      int shapeIndex = int.Parse(values[1]);
      int left = int.Parse(values[2]);
      int top = int.Parse(values[3]);
      int width = int.Parse(values[4]);
      int height = int.Parse(values[5]);

      // Stored coordinates are the top-left corner, but regions are built from a center; integer
      // halving drops odd pixels, so left 10, width 5 gives center 12.
      Point center = new Point(left + width / 2, top + height / 2);
      Size size = new Size(width, height);

      switch (shapeIndex)
      {
        case 1: Region = new EllipticRegion(name, center, size); break;
        default: Region = new RectangularRegion(name, center, size); break;
      }

      // Permanence is parsed by enum name, matching the Permanence.ToString() written by ToValues;
      // an unknown name throws.
      RegionPermanence permanence = (RegionPermanence)Enum.Parse(typeof(RegionPermanence), values[6]);
      if (permanence == RegionPermanence.Interval)
      {
        // Start and end columns are read only for interval regions; for other permanences they are
        // ignored even when present.
        long startTime = long.Parse(values[7]);
        long endTime = long.Parse(values[8]);
        // The interval is applied after the region is built, because the region object does not
        // exist until the shape switch has run.
        Region.SetPermanenceInterval(startTime, endTime);
      }
    }

    /// <summary>
    /// Returns an array of string values suitable for writing to file as CSV.
    /// </summary>
    /// <param name="param">Not used.</param>
    /// <param name="formatProvider">Format provider.</param>
    /// <returns>Array of strings.</returns>
    public string[] ToValues(CsvRecordParam param, IFormatProvider formatProvider)
    {
      string[] values = new string[9];

      // Shape index 1 marks an ellipse and 0 marks a rectangle; these must stay in step with the
      // switch in ParseValues.
      int shapeIndex = 0;
      if (Region is RectangularRegion)
        shapeIndex = 0;
      if (Region is EllipticRegion)
        shapeIndex = 1;

      values[0] = Region.Name;
      values[1] = shapeIndex.ToString();
      // Border values are written as left, top, width and height, the same corner form ParseValues
      // turns back into a center.
      values[2] = Region.Border.Left.ToString();
      values[3] = Region.Border.Top.ToString();
      values[4] = Region.Border.Width.ToString();
      values[5] = Region.Border.Height.ToString();
      values[6] = Region.Permanence.ToString();
      values[7] = Region.StartTimeMicroseconds.ToString();
      values[8] = Region.EndTimeMicroseconds.ToString();

      return values;
    }

  }
}
