/*
 * Loads areas of interest from a CSV or XML file into Region objects, writes them back as CSV, and
 * defines the region shapes. Each Region keeps a center point and a size; rectangles and ellipses
 * use them to decide whether a point lies inside, and Border gives the bounding rectangle. Regions
 * start as Global and become Interval once a time window is set.
 */
using QuariLix.Csv;
using QuariLix.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace QuariLix.Gaze.Regions
{
  public class GazeRegionsHelper
  {
    public static List<Region> LoadRegionsFromFile(string regionsFilePath, char separator, ref string message)
    {
      var regions = new List<Region>();

      // Any failure, from an unknown extension to a missing XML element or a bad number, is caught
      // below; the caller then gets null and the exception text in message.
      try
      {
        string extension = System.IO.Path.GetExtension(regionsFilePath);

        // The match is case-sensitive, so ".CSV" goes to default and throws.
        switch (extension)
        {
          case ".csv":
            {
              var csv = CsvDocument<CsvRegionRecord>.Load(regionsFilePath, separator);
              var records = csv.ToList();
              regions.Clear();
              foreach (CsvRegionRecord record in records)
              {
                regions.Add(record.Region);
              }
            }
            break;

          case ".xml":
            {
              XDocument xmlDoc = XDocument.Load(regionsFilePath);
 
              regions.Clear();
              foreach (XElement element in xmlDoc.Root.Descendants("DynamicAOI"))
              {
                //skip disabled AOIs
                if (element.Element("Enabled").Value == "false") continue;

                string name = element.Element("Name").Value;
                if (string.IsNullOrWhiteSpace(name)) name = element.Element("ID").Value;
                string type = element.Element("Type").Value;

                // Any type other than Ellipse, including an unknown one, ends up as a rectangle.
                int aoitype = 0;
                if (type == "Rectangle") aoitype = 0;
                if (type == "Ellipse") aoitype = 1;

                // The first two Point children give the left-top and right-bottom corners; fewer
                // than two makes ElementAt throw, which the catch turns into null.
                var points = element.Element("Points").Descendants("Point");
                string leftString = points.ElementAt(0).Element("X").Value;
                string topString = points.ElementAt(0).Element("Y").Value;
                string rightString = points.ElementAt(1).Element("X").Value;
                string bottomString = points.ElementAt(1).Element("Y").Value;

                int left = int.Parse(leftString);
                int top = int.Parse(topString);
                int right = int.Parse(rightString);
                int bottom = int.Parse(bottomString);

                // Unlike ChangePositionAndSize, width and height are not made positive here, and
                // the center uses integer division: left 10 and right 31 give width 21 and center
                // X 20.
                int width = right - left;
                int height = bottom - top;
                Point centerPosition = new Point(left + width / 2, top + height / 2);
                Size size = new Size(width, height);

                Region r;
                switch (aoitype)
                {
                  default:
                  case 0:
                    r = new RectangularRegion(name, centerPosition, size);
                    break;

                  case 1:
                    r = new EllipticRegion(name, centerPosition, size);
                    break;
                }

                regions.Add(r);
              }
            }
            break;

          default:
            throw new ArgumentException("Unrecognized file type (extension: " + extension + ")");
        }

        return regions;
      }
      catch (Exception exc)
      {
        message = exc.Message;
        return null;
      }
    }

    /// <summary>
    /// Always writes CSV whatever the extension, with a title line holding the current local time;
    /// unlike loading, exceptions are not caught here.
    /// </summary>
    public static void SaveRegionsToFile(string regionsFilePath, char separator, List<Region> regions)
    {
      List<CsvRegionRecord> records = new List<CsvRegionRecord>();
      foreach (var r in regions)
      {
        records.Add(new CsvRegionRecord(r));
      }

      CsvDocument<CsvRegionRecord> csv = new CsvDocument<CsvRegionRecord>(records);
      csv.SaveAs(regionsFilePath, separator, "Regions (AOIs) from Gaze Data Explorer, exported " + DateTime.Now.ToString(), CsvRegionRecord.ColumnNames);
    }
  }

  public abstract class Region
  {
    protected Point centerPosition;
    protected Size size;

    public string Name { get; protected set; }
    /// <summary>
    /// Global until SetPermanenceInterval switches it to Interval.
    /// </summary>
    public RegionPermanence Permanence { get; protected set; }

    public long StartTimeMicroseconds { get; protected set; }
    public long EndTimeMicroseconds { get; protected set; }
    /// <summary>
    /// For a Global region both times stay 0, so this is 0.
    /// </summary>
    public long DwellTimeMicroseconds { get { return EndTimeMicroseconds - StartTimeMicroseconds; } }

    public abstract bool IsPointInsideRegion(Point point);

    public void ChangePositionAndSize(Point centerPosition, Size size)
    {
      this.centerPosition = centerPosition;
      this.size = size;
    }

    /// <summary>
    /// Width and height use Math.Abs, so the edges may be given in either order.
    /// </summary>
    public void ChangePositionAndSize(int left, int top, int right, int bottom)
    {
      int centerPositionX = (left + right) / 2;
      int centerPositionY = (top + bottom) / 2;
      int sizeWidth = Math.Abs(right - left);
      int sizeHeight = Math.Abs(bottom - top);
      ChangePositionAndSize(new Point(centerPositionX, centerPositionY), new Size(sizeWidth, sizeHeight));
    }

    public Region(string name, Point centerPosition, Size size)
    {
      this.Name = name;
      ChangePositionAndSize(centerPosition, size);
      this.Permanence = RegionPermanence.Global;
    }

    public void SetPermanenceInterval(long startTimeMicroseconds, long endTimeMicroseconds)
    {
      this.Permanence = RegionPermanence.Interval;
      this.StartTimeMicroseconds = startTimeMicroseconds;
      this.EndTimeMicroseconds = endTimeMicroseconds;
    }

    public Rectangle Border
    {
      get
      {
        // Half sizes are truncated, so for width 21 the left edge is center X minus 10 while the
        // rectangle keeps the full width 21.
        Size radiuses = new Size((int)(size.Width / 2.0), (int)(size.Height / 2.0));
        Point leftTop = new Point(centerPosition.X - radiuses.Width, centerPosition.Y - radiuses.Height);

        return new Rectangle(leftTop, this.size);
      }
    }

    public abstract double Area { get; }
  }

  public class RectangularRegion : Region
  {
    public override double Area
    {
      get { return size.Width * size.Height; }
    }

    public RectangularRegion(string name, Point centerPosition, Size size)
      : base(name, centerPosition, size)
    { }

    public override bool IsPointInsideRegion(Point point)
    {
      // Edges are inclusive and half sizes use integer division: with center X 20 and width 21, X
      // from 10 to 30 counts as inside.
      Size radiuses = new Size(size.Width / 2, size.Height / 2);
      return
        point.X >= centerPosition.X - radiuses.Width &&
        point.X <= centerPosition.X + radiuses.Width &&
        point.Y >= centerPosition.Y - radiuses.Height &&
        point.Y <= centerPosition.Y + radiuses.Height;
    }
  }

  public class EllipticRegion : Region
  {
    public override double Area
    {
      get { return Math.PI * size.Width / 2.0 * size.Height / 2.0; }
    }

    public EllipticRegion(string name, Point centerPosition, Size size)
      : base(name, centerPosition, size)
    { }

    /// <summary>
    /// The radii are doubled into a full width and height for the base constructor.
    /// </summary>
    public EllipticRegion(string name, Point centerPosition, int radiusX, int radiusY)
      : this(name, centerPosition, new Size(2 * radiusX, 2 * radiusY))
    { }

    public override bool IsPointInsideRegion(Point point)
    {
      double rx = size.Width / 2f;
      double ry = size.Height / 2f;

      double dx = centerPosition.X - point.X;
      double dy = centerPosition.Y - point.Y;

      // Standard ellipse test with strict less-than, so points on the outline are outside; a zero
      // width or height yields infinite or NaN terms, so such an ellipse contains no point.
      return ((dx * dx) / (rx * rx)) + ((dy * dy) / (ry * ry)) < 1.0;
    }
  }

  /// <summary>
  /// A circle is an ellipse whose one radius is used on both axes, so its size is a square of side
  /// 2 * radius.
  /// </summary>
  public class CircularRegion : EllipticRegion
  {
    //radius of the circle with the center
    public CircularRegion(string name, Point centerPosition, int radius)
      : base(name, centerPosition, radius, radius)
    { }
  }
}
