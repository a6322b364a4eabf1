/*
 * Checks the gaze data model on IdfTxtDocument files written by TestData and on small hand-built
 * files. It covers loading, saving whole or by time window, lookups by index and by seconds with
 * optional smoothing, affine transforms, corrections read from XML, key-based position edits, the
 * StringDouble value type, phrase search and SimpleGazePositionsSheet. Many of the asserted
 * numbers follow from the shape of the TestData file: 310 samples 4 ms apart, the left eye near
 * (400, 300) and the right eye 10 pixels to its right.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using QuariLix;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Transformations;
using QuariLix.Gaze.Evm;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class DataTests
    {
        [Fact]
        public void IdfTxtDocumentLoadsAndSavesBack()
        {
            string folder = TestData.NewFolder();
            IdfTxtDocument document = TestData.LoadIdfTxt(folder);

            Assert.Equal(310, document.SampleCount);
            Assert.Equal(1280, document.CalibrationAreaX);
            Assert.Equal(310, document.Header.NumberOfSamples);
            Assert.Equal(2, document.Messages.Count);
            Assert.Equal("stimulus.bmp", document.Stimuli.Single().Name);
            // The single stimulus is expected to run until the document's last sample time.
            Assert.Equal(document.EndTimeMicroseconds, document.Stimuli.Single().EndTimeMicroseconds);

            string saved = Path.Combine(folder, "saved.txt");
            // Save writes the full document, and reloading must reproduce the header lines,
            // messages and samples as text, so any formatting change in Save or Load breaks this
            // round trip.
            document.Save(saved);
            IdfTxtDocument reloaded = IdfTxtDocument.Load(saved, GazeDataColumnNames.IdfDefault);
            Assert.Equal(document.Header.Lines, reloaded.Header.Lines);
            Assert.Equal(document.Messages.Select(m => m.ToString()), reloaded.Messages.Select(m => m.ToString()));
            Assert.Equal(document.Samples.Select(s => s.ToString()), reloaded.Samples.Select(s => s.ToString()));
        }

        [Fact]
        public void IdfTxtDocumentSavesOnlyTheTimeWindowAndRefusesWrongOnes()
        {
            string folder = TestData.NewFolder();
            IdfTxtDocument document = TestData.LoadIdfTxt(folder);
            string saved = Path.Combine(folder, "window.txt");
            long start = TestData.StartMicroseconds + 10 * TestData.StepMicroseconds;
            // The window starts 10 steps after the first sample and ends 4 steps later; both ends
            // count, giving samples 10 to 14, five in all.
            document.Save(saved, false, null, start, start + 4 * TestData.StepMicroseconds);

            IdfTxtDocument window = IdfTxtDocument.Load(saved, GazeDataColumnNames.IdfDefault);
            Assert.Equal(5, window.SampleCount);
            Assert.Equal(start, window.StartTimeMicroseconds);
            // Neither message falls inside this window, so the saved file has none.
            Assert.Empty(window.Messages);
            // The target file exists now, so a plain Save is expected to throw rather than
            // overwrite it.
            Assert.Throws<Exception>(() => document.Save(saved));
            // Even with the second argument set to true, a window whose start equals its end must
            // be refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => document.Save(saved, true, null, start, start));
        }

        [Fact]
        public void IdfTxtDocumentRefusesMalformedFilesAndMissingEyes()
        {
            string folder = TestData.NewFolder();
            string path = Path.Combine(folder, "bad.txt");
            File.WriteAllLines(path, new[] { "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]", "1000\tXYZ\t1\t1\t2" });
            // An unknown row type such as XYZ is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => IdfTxtDocument.Load(path, GazeDataColumnNames.IdfDefault));

            File.WriteAllLines(path, new[] { "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]", "1000\tSMP\t1\t1" });
            // A sample row with fewer fields than the header names is refused as well.
            Assert.Throws<Exception>(() => IdfTxtDocument.Load(path, GazeDataColumnNames.IdfDefault));

            File.WriteAllLines(path, new[] { "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]", "1000\tSMP\t1\t1\t2" });
            // A file with only left-eye columns still loads, and the right eye is reported absent.
            IdfTxtDocument leftOnly = IdfTxtDocument.Load(path, GazeDataColumnNames.IdfDefault);
            Assert.False(leftOnly.IsRightEyeGazePositionPresent);
            // The missing eye, given as Empty, is left out of an update.
            DateTime time;
            GazePositionCoordinates left, right;
            leftOnly.GetGazePosition(0, out time, out left, out right);
            // Passing back the right value returned by GetGazePosition changes only the left eye.
            leftOnly.UpdateGazePosition(0, new GazePositionCoordinates(5, 6), right);
            leftOnly.GetGazePosition(0, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(5, 6), left);
            // Cloning with the strict absence handling throws, because this document has only one
            // eye.
            Assert.Throws<Exception>(() => leftOnly.Clone(GazePositionAbsenceHandling.RaiseExceptionIfOnlyOneEyeGazePositionIsPresent));
            Assert.Throws<FileNotFoundException>(() => IdfTxtDocument.Load(Path.Combine(folder, "none.txt"), GazeDataColumnNames.IdfDefault));
        }

        [Fact]
        public void SmoothedPositionAveragesTheSamplesBeforeTheTime()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            int index;
            GazePositionCoordinates left, right;

            document.GetGazePosition(0.2, out index, out left, out right);
            // 0.2 s falls exactly on sample 50 when samples are 4 ms apart (50 × 0.004).
            Assert.Equal(50, index);
            Assert.Equal(new GazePositionCoordinates(400, 300), left);

            // Samples 45 to 50; the odd ones lie half a pixel to the right.
            document.GetGazePosition(0.2, out index, out left, out right, SmoothingType.SMA, 0.02);
            // A 0.02 s window reaches back five steps; samples 45, 47 and 49 each add 0.5, so the
            // mean of six is 400 + 1.5 / 6 = 400.25, and the right eye gives 410.25 the same way.
            Assert.Equal(400.25, left.X, 6);
            Assert.Equal(410.25, right.X, 6);

            // The nearest sample weighs 6, the oldest 1.
            document.GetGazePosition(0.2, out index, out left, out right, SmoothingType.WMA, 0.02);
            // The weights 1 to 6 sum to 21, and the odd samples 45, 47 and 49 carry weights 1, 3
            // and 5.
            Assert.Equal(400 + 0.5 * (5 + 3 + 1) / 21.0, left.X, 6);
            // 100 s lies far past the last sample, so the lookup throws ArgumentException.
            Assert.Throws<ArgumentException>(() => document.GetGazePosition(100.0, out index, out left, out right));

            // A time midway between two samples gives the later one.
            string path = Path.Combine(TestData.NewFolder(), "quarters.txt");
            // Samples sit at 0, 0.25, 0.5, 0.75 and 1 s, with a left X equal to their index and no
            // right-eye columns.
            File.WriteAllLines(path, new[] { "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]" }
                .Concat(Enumerable.Range(0, 5).Select(i => (250000 * i) + "\tSMP\t1\t" + i + "\t0")));
            IdfTxtDocument quarters = IdfTxtDocument.Load(path, GazeDataColumnNames.IdfDefault);
            int midway = -1;
            // 0.625 s lies midway between samples 2 and 3. The call runs on a task so that a
            // lookup that never returns fails the test after five seconds instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => quarters.GetGazePosition(0.625, out midway, out left, out right)).Wait(5000));
            Assert.Equal(3, midway);
        }

        [Fact]
        public void PositionsTransformWithOneMatrixAndWithMatricesByIndex()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            // The single matrix moves sample 0 from (400, 300) to (410, 295) on the left and from
            // (410, 300) to (420, 295) on the right.
            document.TransformGazePositions(GazeTransformMatrix.TranslateMatrix(10, -5));
            DateTime time;
            GazePositionCoordinates left, right;
            document.GetGazePosition(0, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(410, 295), left);
            Assert.Equal(new GazePositionCoordinates(420, 295), right);

            // Matrices are keyed by sample index. Index 0 comes before the first key and takes
            // that key's translation, which undoes the earlier one and gives back (400, 300).
            document.TransformGazePositions(new SortedDictionary<int, GazeTransformMatrix>
            {
                { 100, GazeTransformMatrix.TranslateMatrix(-10, 5) },
                { 200, new GazeTransformMatrix(new double[] { 2, 0, 0, 2 }) },
            });
            document.GetGazePosition(0, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(400, 300), left);
            document.GetGazePosition(150, out time, out left, out right);
            // Index 150 lies between the two keys and is expected at (1621, 1390), which is
            // neither key's matrix applied on its own.
            Assert.Equal(new GazePositionCoordinates(1621, 1390), left);
            // Samples after the last key take the last matrix.
            document.GetGazePosition(250, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(1220, 990), left);

            // A one-sample interval takes its key's matrix; keys beyond the data end it.
            document = TestData.LoadIdfTxt(TestData.NewFolder());
            // LinearIndex interpolation with keys at 0, 400 and 500, while the data end at index
            // 309.
            document.TransformGazePositions(new SortedDictionary<int, GazeTransformMatrix>
            {
                { 0, GazeTransformMatrix.TranslateMatrix(10, 0) },
                { 400, GazeTransformMatrix.TranslateMatrix(40, 0) },
                { 500, GazeTransformMatrix.TranslateMatrix(70, 0) },
            }, InterpolationType.LinearIndex);
            document.GetGazePosition(0, out time, out left, out right);
            // Index 0 sits on the first key and gets exactly its translation of 10.
            Assert.Equal(new GazePositionCoordinates(410, 300), left);
            document.GetGazePosition(309, out time, out left, out right);
            // Sample 309 is odd and starts at 400.5, so the expected 640.5 is a shift of 240 in X.
            Assert.Equal(640.5, left.X, 9);
        }

        [Fact]
        public void MatrixInverseUndoesTheTransform()
        {
            GazeTransformMatrix matrix = new GazeTransformMatrix(new double[] { 2, 1, 5, -1, 3, 7 });
            GazePositionCoordinates point = new GazePositionCoordinates(12, -4);
            // Transforming a point and then applying the inverse must return it to nine decimal
            // places.
            GazePositionCoordinates back = matrix.Inverse().Transform(matrix.Transform(point));
            Assert.Equal(12, back.X, 9);
            Assert.Equal(-4, back.Y, 9);
            // A coefficient array of five values is refused; this file builds matrices from four
            // and from six values.
            Assert.Throws<ArgumentException>(() => new GazeTransformMatrix(new double[5]));
        }

        [Fact]
        public void StringDoubleKeepsNumbersAndText()
        {
            // Leading and trailing spaces, a thousands comma and an exponent are all accepted:
            // 1000.5e2 is 100050.
            StringDouble number = new StringDouble(" 1,000.5e2 ");
            StringDouble text = "abc";
            Assert.True(number.HasDoubleValue);
            Assert.Equal(100050, number.ToDouble());
            Assert.False(text.HasDoubleValue);
            Assert.True(double.IsNaN(text.ToDouble()));
            // Adding a number to a text value joins the two as strings.
            Assert.Equal("abc1.5", (text + 1.5).ToString());
            Assert.Equal(3.0, (double)((StringDouble)1.5 * 2));
            // Subtracting from a text value throws OperationProhibitedForNonDoubleValueException.
            Assert.Throws<OperationProhibitedForNonDoubleValueException>(() => text - 1);
            // ToString with a culture formats the number in that culture, so Polish gives a
            // decimal comma.
            Assert.Equal("2,5", ((StringDouble)2.5).ToString(new System.Globalization.CultureInfo("pl-PL")));
        }

        [Fact]
        public void PhraseIsFoundInTimesAndValues()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            // The search matches cell text. It finds 50 hits, all in the left X column (data
            // column index 0), and the first is at row 1, the first odd sample.
            List<GazeDataFoundElementInformation> found = GazeDataSearching.FindPhraseWithinData(document, "400.5");
            Assert.Equal(50, found.Count);
            Assert.All(found, f => Assert.Equal("L POR X [px]", f.ColumnName));
            Assert.Equal(1, found[0].RowIndex);
            Assert.Equal(0, found[0].ColumnIndex);
            Assert.Equal(400.5, found[0].Value.ToDouble());

            GazeDataFoundElementInformation time = GazeDataSearching.FindPhraseWithinData(document, "2504000").Single();
            // A match in the time column is reported with column index -2; 2504000 is the time of
            // sample 1.
            Assert.Equal(-2, time.ColumnIndex);
            Assert.Equal(1, time.RowIndex);
        }

        [Fact]
        public void GazeCorrectionFileCorrectsEachEye()
        {
            string folder = TestData.NewFolder();
            string path = Path.Combine(folder, "correction.xml");
            // Builds one GazeCorrectionData element from an eye, a frame and six parameters named
            // theta.x to phi.z, written with the invariant culture so that decimals use a dot.
            Func<string, double[], string, string> record = (eye, p, frame) =>
                "<GazeCorrectionData ApplyAtFrame=\"" + frame + "\" EyeId=\"" + eye + "\" CalibrationType=\"5\" Type=\"Offset\"><Parameters>" +
                string.Join("", new[] { "theta.x", "theta.y", "theta.z", "phi.x", "phi.y", "phi.z" }.Select((n, i) => "<Parameter Name=\"" + n + "\" Value=\"" + p[i].ToString(System.Globalization.CultureInfo.InvariantCulture) + "\"/>")) +
                "</Parameters></GazeCorrectionData>";
            // The left eye from frame 0 gets X + 5.5 and Y - 3 (theta 1, 0, 5.5 and phi 0, 1, -3).
            // The right eye from frame 0 gets both coordinates doubled. The left eye gets a second
            // record from frame 200.
            File.WriteAllText(path, "<GazeCorrectionChronicle>" + record("EYEID_LEFTEYE", new[] { 1, 0, 5.5, 0, 1, -3 }, "0") +
                record("EYEID_RIGHTEYE", new double[] { 2, 0, 0, 0, 2, 0 }, "0") +
                record("EYEID_LEFTEYE", new double[] { 1, 0, 0, 0, 1, 100 }, "200") + "</GazeCorrectionChronicle>");

            IdfTxtDocument document = TestData.LoadIdfTxt(folder);
            document.ApplyGazeCorrection(SmiGazeCorrectionData.Load(path));
            DateTime time;
            GazePositionCoordinates left, right;
            document.GetGazePosition(0, out time, out left, out right);
            // At sample 0 the left eye (400, 300) becomes (405.5, 297) and the right eye (410,
            // 300) becomes (820, 600).
            Assert.Equal(new GazePositionCoordinates(405.5, 297), left);
            Assert.Equal(new GazePositionCoordinates(820, 600), right);
            // From frame 200 on, the left eye takes its second correction.
            document.GetGazePosition(250, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(600, 600), left);

            File.WriteAllText(path, "<Other/>");
            // A file whose root element is not GazeCorrectionChronicle is refused.
            Assert.Throws<Exception>(() => SmiGazeCorrectionData.Load(path));
        }

        [Fact]
        public void EvmPositionsAreInterpolatedInTimeBetweenTheKeys()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            // Positions are set at keys 2 and 6 and filled in between, and both eyes receive the
            // same values.
            document.UpdateGazePositions(new SortedDictionary<int, GazePositionCoordinates>
            {
                { 2, new GazePositionCoordinates(10, 10) },
                { 6, new GazePositionCoordinates(50, 90) },
            });
            Func<int, GazePositionCoordinates> left = index =>
            {
                DateTime time;
                GazePositionCoordinates l, r;
                document.GetGazePosition(index, out time, out l, out r);
                Assert.Equal(l, r);
                return l;
            };
            Assert.Equal(new GazePositionCoordinates(0, 0), left(0));
            // Before the first key the value rises from (0, 0) at index 0, so index 1, halfway to
            // key 2, is (5, 5).
            Assert.Equal(new GazePositionCoordinates(5, 5), left(1));
            // Index 3 is a quarter of the way from key 2 to key 6, giving (10 + 40 / 4, 10 + 80 /
            // 4) = (20, 30); index 4 is halfway, giving (30, 50).
            Assert.Equal(new GazePositionCoordinates(20, 30), left(3));
            Assert.Equal(new GazePositionCoordinates(30, 50), left(4));
            Assert.Equal(new GazePositionCoordinates(50, 90), left(6));
            // Index 309 lies past the last key and keeps key 6's value.
            Assert.Equal(new GazePositionCoordinates(50, 90), left(309));

            // Keys beyond the data end it; keys out of order are refused.
            document.UpdateGazePositions(new SortedDictionary<int, GazePositionCoordinates> { { 400, new GazePositionCoordinates(7, 7) }, { 500, GazePositionCoordinates.Zero } });
            Assert.Equal(new GazePositionCoordinates(7, 7), left(309));
            // A plain Dictionary holding key 6 before key 2 is out of order and must throw.
            Assert.Throws<Exception>(() => document.UpdateGazePositions(new Dictionary<int, GazePositionCoordinates> { { 6, GazePositionCoordinates.Zero }, { 2, GazePositionCoordinates.Zero } }));
        }

        [Fact]
        public void EvmKeyAtTheFirstSampleGivesItsValue()
        {
            IdfTxtDocument document = TestData.LoadIdfTxt(TestData.NewFolder());
            document.UpdateGazePositions(new SortedDictionary<int, GazePositionCoordinates>
            {
                { 0, new GazePositionCoordinates(100, 40) },
                { 5, new GazePositionCoordinates(300, 240) },
            });
            DateTime time;
            GazePositionCoordinates left, right;
            document.GetGazePosition(0, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(100, 40), left);
            document.GetGazePosition(1, out time, out left, out right);
            // With a key at index 0 there is no ramp from zero. Index 1 is a fifth of the way to
            // key 5: (100 + 200 / 5, 40 + 200 / 5) = (140, 80).
            Assert.Equal(new GazePositionCoordinates(140, 80), left);
        }

        /// <summary>
        /// Builds a five-sample, left-eye sheet with times 0 to 4000 µs, trial 1 and positions
        /// (10i, 0.5i) on a 1280 by 1024 area.
        /// </summary>
        private static SimpleGazePositionsSheet simpleSheet(List<GazeStimulus> stimuli)
        {
            List<SimpleGazePositionSample> samples = Enumerable.Range(0, 5)
                .Select(i => new SimpleGazePositionSample(1000 * i, 1, new GazePositionCoordinates(10 * i, 0.5 * i))).ToList();
            return new SimpleGazePositionsSheet(samples, 1280, 1024, stimuli);
        }

        [Fact]
        public void SimpleSheetSavesItsColumnsWithAndWithoutStimuli()
        {
            string folder = TestData.NewFolder();
            string path = Path.Combine(folder, "simple.txt");
            simpleSheet(null).Save(path);
            string[] lines = File.ReadAllLines(path);
            // Index 3 holds the column names and samples start at index 4. So index 5 is the
            // sample at 1000 µs, and the file has 4 + 5 = 9 lines.
            Assert.Equal("## Number of Samples:\t5", lines[2]);
            Assert.Equal("#Time\tType\tTrial\tL POR X [px]\tL POR Y [px]", lines[3].TrimEnd());
            Assert.Equal("1000\tSMP\t1\t10\t0.5", lines[5].TrimEnd());
            Assert.Equal(9, lines.Length);

            GazeStimulus stimulus = new GazeStimulus { Name = "a.bmp", AbsoluteFilePath = "/s/a.bmp", StartTimeMicroseconds = 1000, EndTimeMicroseconds = 2000 };
            // Saving 1000 to 3000 µs with stimuli adds two columns after the first six fields and
            // keeps the three samples at 1000, 2000 and 3000.
            simpleSheet(new List<GazeStimulus> { stimulus }).Save(path, '\t', true, null, 1000, 3000);
            lines = File.ReadAllLines(path);
            string[] columns = lines[3].Split('\t');
            Assert.Equal(new[] { "Stimuli name", "Stimuli filepath" }, columns.Skip(6).ToArray());
            Assert.Equal(3, lines.Length - 4);
            string[] withStimulus = lines[4].Split('\t');
            // The sample at 1000 µs falls inside the stimulus (1000 to 2000 µs) and carries its
            // name and path. The sample at 3000 µs, on index 6, falls outside it and gets an empty
            // name.
            Assert.Equal("a.bmp", withStimulus[6]);
            Assert.Equal("/s/a.bmp", withStimulus[7]);
            Assert.Equal("", lines[6].Split('\t')[6]);
            // The file exists after the previous save, so saving again is expected to throw.
            Assert.Throws<Exception>(() => simpleSheet(null).Save(path));
        }

        [Fact]
        public void SimpleSheetCloneIsIndependent()
        {
            SimpleGazePositionsSheet sheet = simpleSheet(null);
            IGazeDataSheet clone = sheet.Clone();
            // Only the clone is updated, and passing Empty for the right eye leaves that eye
            // absent.
            clone.UpdateGazePosition(1, new GazePositionCoordinates(99, 99), GazePositionCoordinates.Empty);
            DateTime time;
            GazePositionCoordinates left, right;
            sheet.GetGazePosition(1, out time, out left, out right);
            // The original still has sample 1 at (10, 0.5), so the clone holds its own samples.
            Assert.Equal(new GazePositionCoordinates(10, 0.5), left);
            clone.GetGazePosition(1, out time, out left, out right);
            Assert.Equal(new GazePositionCoordinates(99, 99), left);
            Assert.Equal(GazePositionCoordinates.Empty, right);
            Assert.Equal(1024, clone.CalibrationAreaY);
        }
    }
}
