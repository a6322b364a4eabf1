/*
 * Exports a TestData document to semicolon-separated files and checks their first lines. One
 * export writes chosen data columns plus index, relative time and trial fields; the other writes
 * both eyes' coordinates. Each file must hold one comment line, one header and one row per sample.
 */
using System.Globalization;
using System.IO;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Export;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class ExportTests
    {
        [Fact]
        public void CsvExportWritesTheChosenColumns()
        {
            string folder = TestData.NewFolder();
            IdfTxtDocument document = TestData.LoadIdfTxt(folder);
            string path = Path.Combine(folder, "export.csv");
            // Data column indexes 0 and 3 pick left X and right Y.
            document.ExportToCsvFile(path, ';', new GazeDataExportSettings
            {
                ExportRecordIndex = true,
                ExportRelativeSeconds = true,
                ExportTrial = true,
                ExportedDataColumnIndicies = new[] { 0, 3 },
                FormatProvider = CultureInfo.InvariantCulture,
            });

            string[] lines = File.ReadAllLines(path);
            Assert.StartsWith("# Original file name", lines[0]);
            Assert.Equal("Record Index;Relative Seconds;Trial;L POR X [px];R POR Y [px]", lines[1]);
            // The row for sample 1 lies 4 ms after the start, which gives 0.004 relative seconds,
            // and InvariantCulture keeps the decimal dot.
            Assert.Equal("1;0.004;1;400.5;300", lines[3]);
            Assert.Equal(2 + document.SampleCount, lines.Length);
        }

        [Fact]
        public void GazeCoordinatesExportWritesBothEyesOfEachSample()
        {
            string folder = TestData.NewFolder();
            IdfTxtDocument document = TestData.LoadIdfTxt(folder);
            string path = Path.Combine(folder, "coordinates.csv");
            document.ExportGazeCoordinatesToCsvFile(path, ';');

            string[] lines = File.ReadAllLines(path);
            Assert.Equal("Ticks;LeftEyeX;LeftEyeY;RightEyeX;RightEyeY", lines[1]);
            // Sample 1's time of 2504000 appears in the Ticks column.
            Assert.Equal("2504000;400.5;300;410.5;300", lines[3]);
            Assert.Equal(2 + document.SampleCount, lines.Length);
        }
    }
}
