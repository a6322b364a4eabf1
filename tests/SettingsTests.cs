/*
 * Checks that settings persist and that IDF files open through a converter program. A settings
 * object is saved to a text file, loaded back, compared field by field and then line by line after
 * a second save. A missing or partly unreadable file falls back to the defaults. The modal
 * settings dialog is answered by a timer helper that is registered before the menu click opens it.
 * Opening an IDF file runs a stub converter: a text recording succeeds, and a binary one reports
 * the converter's exit code.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.GazeDataExplorer;
using QuariLix.Gaze.Plots;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void SettingsSavedAndLoadedBackAreEqual()
        {
            // Each call makes a new temporary folder, so the file does not exist yet and no user
            // settings are touched.
            string path = TestData.SettingsFilePath();
            ApplicationSettings settings = new ApplicationSettings { IdfConverterExePath = "/opt/converter/IDF Converter.exe" };
            settings.GazeDataColumnNames.ColumnNameOfTimeTicks = "T";
            settings.GazePlotSettings.PlotType = PlotType.EventsPlot;
            settings.GazePlotSettings.BackgroundColor = Color.FromArgb(10, 20, 30);
            // The second colour has alpha 200, so the round trip must keep transparency as well as
            // RGB.
            settings.GazePlotSettings.HistogramColorMap = new[] { Color.Red, Color.FromArgb(200, Color.Yellow) };
            // This value is beyond the int range, so the file must keep a full long.
            settings.GazePlotSettings.PlotEndTimeMicroseconds = 123456789012;
            settings.GazeEventsAnalysisSettings.EventsAnalysisMethod = GazeEventsAnalysisMethod.PositionDispersion;
            settings.GazeEventsAnalysisSettings.VM_SaccadeThresholdVelocity = 4.1;
            settings.Save(path);

            ApplicationSettings loaded = ApplicationSettings.Load(path);
            Assert.Equal(settings.IdfConverterExePath, loaded.IdfConverterExePath);
            Assert.Equal("T", loaded.GazeDataColumnNames.ColumnNameOfTimeTicks);
            Assert.Equal(PlotType.EventsPlot, loaded.GazePlotSettings.PlotType);
            Assert.Equal(Color.FromArgb(10, 20, 30), loaded.GazePlotSettings.BackgroundColor);
            Assert.Equal(settings.GazePlotSettings.HistogramColorMap, loaded.GazePlotSettings.HistogramColorMap);
            Assert.Equal(123456789012, loaded.GazePlotSettings.PlotEndTimeMicroseconds);
            Assert.Equal(GazeEventsAnalysisMethod.PositionDispersion, loaded.GazeEventsAnalysisSettings.EventsAnalysisMethod);
            Assert.Equal(4.1, loaded.GazeEventsAnalysisSettings.VM_SaccadeThresholdVelocity);

            string resaved = TestData.SettingsFilePath();
            loaded.Save(resaved);
            // Comparing the lines of a second save checks that the written form is stable, not
            // just the values read back.
            Assert.Equal(File.ReadAllLines(path), File.ReadAllLines(resaved));
        }

        [Fact]
        public void MissingOrUnreadableSettingsGiveTheDefaults()
        {
            string path = TestData.SettingsFilePath();
            ApplicationSettings missing = ApplicationSettings.Load(path);
            Assert.Equal("", missing.IdfConverterExePath);
            Assert.Equal(GazePlotSettings.Default.PlotType, missing.GazePlotSettings.PlotType);
            // The loaded settings must be their own instance, so that changes to them leave the
            // defaults unchanged.
            Assert.NotSame(GazePlotSettings.Default, missing.GazePlotSettings);

            // The path line is valid but the plot type is not; the assertions expect the whole
            // file to be ignored, not only the bad line.
            File.WriteAllLines(path, new[] { "IdfConverterExePath=/bin/converter", "GazePlotSettings.PlotType=NoSuchPlot" });
            ApplicationSettings unreadable = ApplicationSettings.Load(path);
            Assert.Equal("", unreadable.IdfConverterExePath);
            Assert.Equal(GazePlotSettings.Default.PlotType, unreadable.GazePlotSettings.PlotType);
        }

        [Fact]
        public void SettingsDialogSetsTheConverterPathAndKeepsIt()
        {
            string path = TestData.SettingsFilePath();
            using (MainForm mainForm = new MainForm(path))
            {
                mainForm.Show();
                // This must be registered before the click, because the modal dialog blocks
                // PerformClick; the timer ticks inside the dialog's message loop.
                TestData.WhenShown<SettingsForm>(form =>
                {
                    TestData.Find<QuariLix.FileTextBox.FileTextBox>(form, "converterFileTextBox").FilePath = "/usr/bin/idf-converter";
                    TestData.Find<Button>(form, "btnOK").PerformClick();
                });
                TestData.MenuItem(mainForm, "File", "Settings...").PerformClick();
                Assert.Equal("/usr/bin/idf-converter", mainForm.ApplicationSettings.IdfConverterExePath);
            }
            // A new window on the same path sees the value only if pressing OK wrote it to the
            // file.
            Assert.Equal("/usr/bin/idf-converter", new MainForm(path).ApplicationSettings.IdfConverterExePath);
        }

        [Fact]
        public void IdfFileOpensThroughTheConverter()
        {
            string folder = TestData.NewFolder();
            string idf = Path.Combine(folder, "recording.idf");
            // The IDF text recording is renamed to .idf, and the converter is expected to write
            // recording.txt beside it.
            File.Move(TestData.WriteIdfTxt(folder), idf);
            using (MainForm mainForm = new MainForm(TestData.SettingsFilePath()))
            {
                mainForm.ApplicationSettings.IdfConverterExePath = TestData.StubPath("idf-converter/idf-converter");
                mainForm.OpenGazeDataFile(idf, GazeDataFileType.IdfFiles);
                // 310 samples = three fixations of 100 samples plus two saccades of 5 steps each.
                Assert.Equal(310, mainForm.GazeData.SampleCount);
                Assert.True(File.Exists(Path.Combine(folder, "recording.txt")));
            }
        }

        [Fact]
        public void FailingConverterIsReported()
        {
            string idf = Path.Combine(TestData.NewFolder(), "binary.idf");
            // These bytes are not an IDF text file, so the stub converter exits with code 1.
            File.WriteAllBytes(idf, new byte[] { 0, 1, 2, 0, 255 });
            using (MainForm mainForm = new MainForm(TestData.SettingsFilePath()))
            {
                mainForm.ApplicationSettings.IdfConverterExePath = TestData.StubPath("idf-converter/idf-converter");
                mainForm.OpenGazeDataFile(idf, GazeDataFileType.IdfFiles);
                // On failure no data is loaded, and the status line names only the file, not its
                // folder.
                Assert.Null(mainForm.GazeData);
                string status = TestData.StatusText(mainForm);
                Assert.Equal("Error while converting file binary.idf: Converter stopped with exit code 1", status);
            }
        }
    }
}
