/*
 * Checks region files, region geometry and per-region statistics without a window. Regions are
 * read from an XML area list or a CSV file through GazeRegionsHelper, saved back to CSV and
 * compared. Shapes are asked which points lie inside. Gaze events from a loaded recording are
 * counted per region by GazeRegionsAnalysis. The last test feeds StatystykiObszarów with hand-made
 * states through a helper and reads its CSV, XML and text output.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Regions;
using QuariLix.Geometry;
using PRIRIVIO.Cyvino.Biblioteka;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class RegionsTests
    {
        private static string writeXml(string folder)
        {
            string path = Path.Combine(folder, "regions.xml");
            // The three areas cover a rectangle, an ellipse with a blank name, and a disabled
            // rectangle, which the loader is expected to drop.
            File.WriteAllText(path, @"<?xml version=""1.0""?>
<AOIs>
  <DynamicAOI><Enabled>true</Enabled><Name>first</Name><ID>1</ID><Type>Rectangle</Type>
    <Points><Point><X>350</X><Y>250</Y></Point><Point><X>450</X><Y>351</Y></Point></Points></DynamicAOI>
  <DynamicAOI><Enabled>true</Enabled><Name> </Name><ID>2</ID><Type>Ellipse</Type>
    <Points><Point><X>550</X><Y>450</Y></Point><Point><X>650</X><Y>550</Y></Point></Points></DynamicAOI>
  <DynamicAOI><Enabled>false</Enabled><Name>off</Name><ID>3</ID><Type>Rectangle</Type>
    <Points><Point><X>0</X><Y>0</Y></Point><Point><X>10</X><Y>10</Y></Point></Points></DynamicAOI>
</AOIs>");
            return path;
        }

        [Fact]
        public void RegionsReadFromXmlAndCsvSaveBack()
        {
            string folder = TestData.NewFolder();
            string message = null;
            // The message is passed by reference and stays null when loading succeeds.
            List<Region> regions = GazeRegionsHelper.LoadRegionsFromFile(writeXml(folder), ';', ref message);
            Assert.Null(message);
            // The blank name is replaced by the area's ID "2", and the disabled area is skipped.
            Assert.Equal(new[] { "first", "2" }, regions.Select(r => r.Name).ToArray());
            Assert.IsType<RectangularRegion>(regions[0]);
            Assert.IsType<EllipticRegion>(regions[1]);
            // The width and height are the differences of the two points: 450 − 350 = 100 and 351
            // − 250 = 101.
            Assert.Equal("{X=350,Y=250,Width=100,Height=101}", regions[0].Border.ToString());

            // Only the second region is given an interval, so the two regions check two different
            // permanence values after the round trip.
            regions[1].SetPermanenceInterval(1000, 2000);
            string csv = Path.Combine(folder, "regions.csv");
            GazeRegionsHelper.SaveRegionsToFile(csv, ';', regions);
            List<Region> loaded = GazeRegionsHelper.LoadRegionsFromFile(csv, ';', ref message);
            Assert.Null(message);
            Assert.Equal(regions.Select(r => r.GetType()), loaded.Select(r => r.GetType()));
            // Each name is joined with its border string so that a single comparison covers both.
            Assert.Equal(regions.Select(r => r.Name + r.Border), loaded.Select(r => r.Name + r.Border));
            Assert.Equal(RegionPermanence.Global, loaded[0].Permanence);
            Assert.Equal(RegionPermanence.Interval, loaded[1].Permanence);
            Assert.Equal(1000, loaded[1].DwellTimeMicroseconds);
        }

        [Fact]
        public void RegionFilesOfOtherKindsAreReported()
        {
            string folder = TestData.NewFolder();
            string message = null;
            string path = Path.Combine(folder, "regions.txt");
            File.WriteAllText(path, "");
            // A .txt file is refused by its extension even though it is empty, and the message
            // names that extension.
            Assert.Null(GazeRegionsHelper.LoadRegionsFromFile(path, ';', ref message));
            Assert.Contains(".txt", message);

            path = Path.Combine(folder, "broken.csv");
            // The data row has three fields under a two-column header, so the file is rejected.
            File.WriteAllLines(path, new[] { "name;shape", "a;0;1" });
            Assert.Null(GazeRegionsHelper.LoadRegionsFromFile(path, ';', ref message));
        }

        [Fact]
        public void RegionsTellWhichPointsAreInside()
        {
            RectangularRegion rectangle = new RectangularRegion("r", new Point(100, 100), new Size(20, 10));
            Assert.True(rectangle.IsPointInsideRegion(new Point(110, 105)));
            Assert.False(rectangle.IsPointInsideRegion(new Point(111, 100)));
            EllipticRegion ellipse = new EllipticRegion("e", new Point(100, 100), 10, 5);
            // The ellipse is taken relative to (100, 100) with radii 10 and 5. (109, 100) lies
            // inside, while (110, 100) lies exactly on the edge and counts as outside.
            Assert.True(ellipse.IsPointInsideRegion(new Point(109, 100)));
            Assert.False(ellipse.IsPointInsideRegion(new Point(110, 100)));
            // (108, 104) gives (8/10)² + (4/5)² = 0.64 + 0.64 = 1.28, beyond the edge.
            Assert.False(ellipse.IsPointInsideRegion(new Point(108, 104)));
            // The area is the width times the height, 20 × 10.
            Assert.Equal(200, rectangle.Area);
            // Edges given right before left, as when a region is dragged leftward.
            rectangle.ChangePositionAndSize(120, 95, 100, 105);
            // The swapped edges are put in order, so the border starts at the smaller x with a
            // positive width.
            Assert.Equal("{X=100,Y=95,Width=20,Height=10}", rectangle.Border.ToString());
            Assert.True(rectangle.IsPointInsideRegion(new Point(110, 100)));
        }

        [Fact]
        public void RegionStatisticsCountTheEventsInEachRegion()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            // The default analysis settings split the recording into the events that the counts
            // below refer to.
            GazeEvent[] events = new GazeAnalysis(document, GazeEventsAnalysisSettings.Default).Events;
            Region[] regions =
            {
                new RectangularRegion("A", new Point(400, 300), new Size(100, 100)),
                new RectangularRegion("B", new Point(800, 700), new Size(100, 100)),
                new CircularRegion("C", new Point(600, 500), 50),
            };
            // Index 0 of each statistics array and of the transition matrix is A, 1 is B and 2 is
            // C, following the order of the array passed in.
            GazeRegionsAnalysis analysis = new GazeRegionsAnalysis(events, regions);

            RegionStatistics[] left = analysis.LeftEyeRegionsStatistics;
            Assert.Equal(new[] { 0, 1, 1 }, left.Select(s => s.FixationCount).ToArray());
            // The first saccade's averaged position is the middle of its path, inside C.
            Assert.Equal(new[] { 0, 0, 1 }, left.Select(s => s.SaccadeCount).ToArray());
            // Row 1 and column 2 count one move from B to C.
            Assert.Equal(1, analysis.LeftEyeTransitionMatrix[1, 2]);
            Assert.Equal(1, left[1].Gazes);
            // The last region visited, and never left, has its gaze too.
            Assert.Equal(1, left[2].Gazes);
            // No region is entered again after being left, so C has no regressions.
            Assert.Equal(0, left[2].Regressions);
            Assert.Equal(events.First(e => e.EyeLaterality == EyeLaterality.Left && e.GazeState == GazeState.Fixation).DurationMiliseconds,
                left[1].FixationsTotalDurationMiliseconds);
            Assert.Contains("Fixation count: 1\n", left[1].ToString());
            // ToValues must yield one value per column name, so rows line up with the header even
            // when both arguments are null.
            Assert.Equal(RegionStatistics.GetColumnNames().Length, left[1].ToValues(null, null).Length);
        }

        private static void update(StatystykiObszarów statistics, string area, AnalizaPozycjiOka.TypStanuOka state, double durationMiliseconds,
            float fromStartMiliseconds, PointF velocity, float speed)
        {
            // Each state starts at a fixed base time plus fromStartMiliseconds and lasts
            // durationMiliseconds. The change before it is always 8 ms long.
            DateTime start = new DateTime(2026, 1, 1).AddMilliseconds(fromStartMiliseconds);
            statistics.Aktualizuj("T1", "S1", area,
                new RejestryZdarzeń.ZmianaPozycjiOka { CzasOdRozpoczeciaMilisekundy = fromStartMiliseconds, CzasOdPoprzedniegoMilisekundy = 8, Prędkość = velocity, Szybkość = speed },
                new AnalizaPozycjiOka.StanOka { TypStanu = state, CzasRozpoczęcia = start, CzasZakończenia = start.AddMilliseconds(durationMiliseconds) });
        }

        [Fact]
        public void AreaStatisticsAreWrittenAsCsvXmlAndText()
        {
            // A gets two fixations of 200 and 100 ms, one saccade of speed 5 and one 50 ms blink.
            // B gets a single 40 ms fixation.
            StatystykiObszarów statistics = new StatystykiObszarów();
            update(statistics, "A", AnalizaPozycjiOka.TypStanuOka.Fiksacja, 200, 1000, new PointF(0.5f, -0.25f), 0);
            update(statistics, "A", AnalizaPozycjiOka.TypStanuOka.Fiksacja, 100, 1200, new PointF(0.125f, 0.125f), 0);
            update(statistics, "A", AnalizaPozycjiOka.TypStanuOka.Sakada, 30, 1300, new PointF(1, 1), 5);
            update(statistics, "A", AnalizaPozycjiOka.TypStanuOka.Mrugnięcie, 50, 1330, new PointF(0, 0), 0);
            update(statistics, "B", AnalizaPozycjiOka.TypStanuOka.Fiksacja, 40, 1400, new PointF(0, 0), 0);
            string folder = TestData.NewFolder();

            Assert.True(statistics.ZapisDoCSV(Path.Combine(folder, "areas.csv")));
            string[] csv = File.ReadAllLines(Path.Combine(folder, "areas.csv"));
            // One header line and one line for each of the areas A and B.
            Assert.Equal(3, csv.Length);
            string[] header = csv[0].Split(';'), a = csv[1].Split(';');
            Assert.Equal(header.Length, a.Length);
            // Columns are looked up by header name, so their order does not matter to these
            // checks.
            Func<string, string> value = name => a[Array.IndexOf(header, name)];
            Assert.Equal("S1", value("NazwaSceny"));
            Assert.Equal("T1", value("Test"));
            // 1380 is A's last update, which starts at 1330 ms and lasts 50 ms.
            Assert.Equal("1380", value("Czas końcowy"));
            Assert.Equal("2", value("Liczba fiksacji"));
            // 200 + 100 ms; the minimum below is the shorter of the two.
            Assert.Equal("300", value("Całkowity czas trwania fiksacji"));
            Assert.Equal("100", value("Minimalny czas trwania fiksacji"));
            Assert.Equal("8", value("Całkowite rozproszenie fiksacji"));
            Assert.Equal("2", value("Minimalne rozproszenie fiksacji"));
            Assert.Equal("1", value("Liczba sakkad"));
            Assert.Equal("5", value("Całkowita prędkość sakkad"));
            Assert.Equal("1", value("Liczba mrugnięć"));
            Assert.Equal("50", value("Całkowity czas trwania mrugnięć"));

            Assert.True(statistics.ZapisDoXML(Path.Combine(folder, "areas.xml")));
            var areas = System.Xml.Linq.XDocument.Load(Path.Combine(folder, "areas.xml")).Root.Elements().ToList();
            Assert.Equal(new[] { "A", "B" }, areas.Select(e => e.Element("NazwaObszaru").Value).ToArray());
            // (200 + 100) / 2 = 150 for A's fixations.
            Assert.Equal("150", areas[0].Element("ŚredniCzasTrwaniaFiksacji").Value);

            Assert.True(statistics.ZapisDoTXT(Path.Combine(folder, "areas.txt")));
            string[] text = File.ReadAllLines(Path.Combine(folder, "areas.txt"))[2].Split(new[] { "\t\t" }, StringSplitOptions.None);
            Assert.Equal("B", text[1]);
            // The expected value is formatted with the current culture, so the check holds
            // whatever the decimal mark is.
            Assert.Equal(40.0.ToString("F2"), text[15]);

            // Writing into a folder that does not exist returns false instead of throwing.
            Assert.False(statistics.ZapisDoCSV(Path.Combine(folder, "none", "areas.csv")));

            // Latencies cross a second and start at the area's first state: 0 and 200 ms.
            StatystykiObszarów saccades = new StatystykiObszarów();
            update(saccades, "C", AnalizaPozycjiOka.TypStanuOka.Sakada, 200, 1900, new PointF(1, 1), 5);
            update(saccades, "C", AnalizaPozycjiOka.TypStanuOka.Sakada, 100, 2300, new PointF(1, 1), 5);
            Assert.True(saccades.ZapisDoCSV(Path.Combine(folder, "saccades.csv")));
            // The value lambda captures the variable a, so after this reassignment it reads the
            // new row using the header from areas.csv. Both files must share one column layout.
            a = File.ReadAllLines(Path.Combine(folder, "saccades.csv"))[1].Split(';');
            // The mean of the two latencies is asserted as 100.
            Assert.Equal("100", value("Średnia latenacja sakkad"));
        }
    }
}
