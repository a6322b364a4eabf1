/*
 * Drives the main window and its dialogs through xUnit. Each test writes a recording into a new
 * folder with TestData, opens it in a MainForm, then clicks menu items or calls the form's public
 * methods. It checks the loaded sheet, the plot image and the status strip text. A dialog opened
 * by a click is driven by a callback that TestData.WhenShown registers, so the registration has to
 * come before that click. The export test calls the file helper directly with a status callback
 * that does nothing. The last test measures where a time-plot strip paints its first saccade.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Data.Transformations;
using QuariLix.Gaze.GazeDataExplorer;
using QuariLix.Gaze.Plots;
using Xunit;

namespace GazeDataExplorer.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void LoadedIdfTextFileReachesThePlot()
        {
            // The written recording has 310 samples, which later tests rely on both as a count and
            // as the length of the time axis.
            string path = TestData.WriteIdfTxt(TestData.NewFolder());
            using (MainForm mainForm = new MainForm(TestData.SettingsFilePath()))
            {
                mainForm.Show();
                // With no data loaded the export item is disabled, which gives the enable check
                // after loading something to compare against.
                Assert.False(TestData.MenuItem(mainForm, "File", "Export to CSV...").Enabled);
                // Loading has to fill GazeData, enable the data menus and draw the plot before the
                // status text is read, so all the checks below run after this one call.
                mainForm.OpenGazeDataFile(path, GazeDataFileType.IdfConvertedToTextFile);

                Assert.Equal(310, mainForm.GazeData.SampleCount);
                Assert.True(TestData.MenuItem(mainForm, "File", "Export to CSV...").Enabled);
                Assert.True(TestData.MenuItem(mainForm, "Transform").Enabled);
                Image plot = TestData.Find<PictureBox>(mainForm, "pbPlot").Image;
                // The asserted size is the image this window draws for the file under the settings
                // it reads at construction.
                Assert.Equal(new Size(411, 400), plot.Size);
                Assert.StartsWith("Plot range", TestData.StatusText(mainForm));
            }
        }

        [Fact]
        public void MainWindowDrawsEachPlotTypeInTheChosenRange()
        {
            // The returned window already has a recording and a stimulus loaded.
            using (MainForm mainForm = TestData.OpenMainFormWithStimulus(TestData.NewFolder()))
            {
                GazePlotSettings plotSettings = mainForm.ApplicationSettings.GazePlotSettings;
                // Margins, stimulus drawing and calibration-area clipping all stay on while every
                // plot type is drawn in turn.
                plotSettings.ClippingType = PlotClippingType.ClipToCalibrationArea;
                plotSettings.AddMargins = true;
                plotSettings.DrawStimulus = true;
                // Enum.GetValues covers every PlotType value, so a newly added plot type is drawn
                // by this loop too.
                foreach (PlotType plotType in Enum.GetValues(typeof(PlotType)))
                {
                    plotSettings.PlotType = plotType;
                    // The settings object is edited in place, so this call is what makes the new
                    // type reach the picture box.
                    mainForm.UpdatePlot();
                    Assert.StartsWith("Plot range", TestData.StatusText(mainForm));
                    // Velocities have no calibration area, so they are clipped to their points.
                    if (plotType != PlotType.VelocitiesPlot)
                        Assert.Equal(new Size(1320, 1064), TestData.Find<PictureBox>(mainForm, "pbPlot").Image.Size);
                }
            }
        }

        [Fact]
        public void LoadFailuresAreReportedInTheStatusStrip()
        {
            // The path names a file that the test never writes, so loading must fail.
            using (MainForm mainForm = TestData.OpenMainForm(Path.Combine(TestData.NewFolder(), "none.txt"), GazeDataFileType.IdfConvertedToTextFile))
            {
                // A failed load leaves no sheet behind.
                Assert.Null(mainForm.GazeData);
                Assert.StartsWith("Loading file", TestData.StatusText(mainForm));
                // The failure is reported inside the same "Loading file" message rather than as a
                // separate one.
                Assert.Contains("failed", TestData.StatusText(mainForm));
            }
        }

        [Fact]
        public void PlotSettingsApplyReachesTheMainWindow()
        {
            using (MainForm mainForm = TestData.OpenMainForm(TestData.WriteIdfTxt(TestData.NewFolder()), GazeDataFileType.IdfConvertedToTextFile))
            {
                PictureBox pictureBox = TestData.Find<PictureBox>(mainForm, "pbPlot");
                // The old image is kept so the test can show that Apply replaces it instead of
                // redrawing into it.
                Image before = pictureBox.Image;
                TestData.WhenShown<PlotSettingsForm>(form =>
                {
                    // Index 2 of the plot type list is the heat map histogram, as the assertion on
                    // the settings below confirms.
                    TestData.Find<ComboBox>(form, "cbPlotType").SelectedIndex = 2;
                    TestData.Find<ComboBox>(form, "cbClippingType").SelectedIndex = 0;
                    // Apply has to carry the change back to the main window on its own, before the
                    // dialog closes.
                    TestData.Find<Button>(form, "btnApply").PerformClick();
                    form.Close();
                });
                TestData.MenuItem(mainForm, "View", "Plot settings...").PerformClick();

                Assert.Equal(PlotType.HeatMapHistogramPlot, mainForm.ApplicationSettings.GazePlotSettings.PlotType);
                Assert.NotSame(before, pictureBox.Image);
                // With clipping index 0 the image is 1280 by 1024, which matches the calibration
                // area that the short recording below declares.
                Assert.Equal(new Size(1280, 1024), pictureBox.Image.Size);
            }
        }

        [Fact]
        public void PlotSettingsOnARecordingWithinOneSecondKeepItsLastSample()
        {
            string path = Path.Combine(TestData.NewFolder(), "short.txt");
            // The three samples are 334 ms apart, so the whole recording lasts 0.668 s, under one
            // second. The header line gives a 1280 by 1024 calibration area.
            File.WriteAllLines(path, new[]
            {
                "## Calibration Area:\t1280\t1024",
                "Time\tType\tTrial\tL POR X [px]\tL POR Y [px]\tR POR X [px]\tR POR Y [px]",
                "10000000\tSMP\t1\t400\t300\t410\t300",
                "10334000\tSMP\t1\t800\t700\t810\t700",
                "10668000\tSMP\t1\t600\t500\t610\t500",
            });
            // This overload leaves the file type to OpenMainForm.
            using (MainForm mainForm = TestData.OpenMainForm(path))
            {
                // The dialog is closed without any change, so the range check below tests the
                // default range computed for such a short file.
                TestData.WhenShown<PlotSettingsForm>(form => TestData.Find<Button>(form, "btnClose").PerformClick());
                TestData.MenuItem(mainForm, "View", "Plot settings...").PerformClick();

                GazePlotSettings plotSettings = mainForm.ApplicationSettings.GazePlotSettings;
                // Assert.InRange takes the value first and then the bounds, so this requires the
                // last sample's time (10668000 µs) to lie within the plot start and end times.
                Assert.InRange(10668000, plotSettings.PlotStartTimeMicroseconds, plotSettings.PlotEndTimeMicroseconds);
                Assert.StartsWith("Plot range", TestData.StatusText(mainForm));
            }
        }

        [Fact]
        public void TransformFormMovesTheGazePositions()
        {
            using (MainForm mainForm = TestData.OpenMainForm(TestData.WriteIdfTxt(TestData.NewFolder()), GazeDataFileType.IdfConvertedToTextFile))
            {
                TestData.WhenShown<TransformForm>(form =>
                {
                    // The shift is +10 in x and −5 in y. The first left sample becomes (410, 295),
                    // so it was (400, 300) before.
                    TestData.Find<TextBox>(form, "tbTx").Text = "10";
                    TestData.Find<TextBox>(form, "tbTy").Text = "-5";
                    TestData.Find<Button>(form, "btnTransform").PerformClick();
                });
                // The form opens modally, so the callback's click on Transform runs before
                // PerformClick returns.
                TestData.MenuItem(mainForm, "Transform", "Translate...").PerformClick();

                DateTime time;
                GazePositionCoordinates left, right;
                mainForm.GazeData.GetGazePosition(0, out time, out left, out right);
                Assert.Equal(new GazePositionCoordinates(410, 295), left);

                // A matrix cell that is not a number is reported, and the data stays as it was.
                Exception thrown = null;
                TestData.WhenShown<TransformForm>(form =>
                {
                    TestData.Find<TextBox>(form, "tbMxx").Text = "abc";
                    // Record.Exception captures anything the click throws, so the Assert.Null
                    // below shows the form handles the bad cell itself.
                    thrown = Record.Exception(() => TestData.Find<Button>(form, "btnTransform").PerformClick());
                    form.Close();
                });
                TestData.MenuItem(mainForm, "Transform", "Matrix...").PerformClick();
                Assert.Null(thrown);
                // The data check after the error message shows that a rejected matrix leaves the
                // translated positions untouched.
                Assert.StartsWith("Wrong format of matrix elements", TestData.StatusText(mainForm));
                mainForm.GazeData.GetGazePosition(0, out time, out left, out right);
                Assert.Equal(new GazePositionCoordinates(410, 295), left);

                // The row-major elements {2, 0, 0, 1} double x and keep y. Left (410, 295) becomes
                // (820, 295) and right (420, 295) becomes (840, 295), so the right eye was shifted
                // by the same +10/−5.
                mainForm.TransformData(new GazeTransformMatrix(new double[] { 2, 0, 0, 1 }));
                mainForm.GazeData.GetGazePosition(0, out time, out left, out right);
                Assert.Equal(new GazePositionCoordinates(820, 295), left);
                Assert.Equal(new GazePositionCoordinates(840, 295), right);
            }
        }

        [Fact]
        public void ExportChoicesReachTheCsvAndIdfFiles()
        {
            string folder = TestData.NewFolder();
            IdfTxtDocument document = TestData.LoadIdfTxt(folder);
            // The helpers report progress through this callback, and an empty lambda lets them run
            // without a window.
            SetStatusAction setStatus = (message, status, refresh) => { };

            string csv = Path.Combine(folder, "export.csv");
            // SaveCsvFile shows this dialog itself, so its choices must be registered before the
            // call.
            TestData.WhenShown<ExportCSVForm>(form =>
            {
                CheckedListBox columns = TestData.Find<CheckedListBox>(form, "clbColumns");
                for (int i = 0; i < columns.Items.Count; i++)
                    columns.SetItemChecked(i, i == 2 || i == 3);
                TestData.Find<CheckBox>(form, "cbRecordIndex").Checked = true;
                TestData.Find<RadioButton>(form, "rbDecimalComma").Checked = true;
                TestData.Find<Button>(form, "btnOK").PerformClick();
            });
            Assert.True(GazeDataFilesHelper.SaveCsvFile(csv, document, new ApplicationSettings(), setStatus));
            string[] lines = File.ReadAllLines(csv);
            // lines[1] holds the header, and the record index column comes first because its
            // checkbox was set.
            Assert.Equal("Record Index;Trial;L POR X [px]", lines[1]);
            // With a decimal comma, 400.5 is written as "400,5" while ';' still separates the
            // fields.
            Assert.Equal("1;1;400,5", lines[3]);

            string idf = Path.Combine(folder, "window.txt");
            TestData.WhenShown<ExportCSVForm>(form =>
            {
                // The window is given in milliseconds. Its start comes back from the saved file in
                // microseconds, 2540 ms becoming 2540000 µs.
                TestData.Find<TextBox>(form, "tbStartMiliseconds").Text = "2540";
                TestData.Find<TextBox>(form, "tbEndMiliseconds").Text = "2556";
                TestData.Find<Button>(form, "btnOK").PerformClick();
            });
            // The same ExportCSVForm serves the IDF text export, so its time window limits which
            // samples are written.
            Assert.True(GazeDataFilesHelper.SaveIdfTxtFile(idf, document, new ApplicationSettings(), setStatus));
            IdfTxtDocument saved = IdfTxtDocument.Load(idf, GazeDataColumnNames.IdfDefault);
            Assert.Equal(5, saved.SampleCount);
            Assert.Equal(2540000, saved.StartTimeMicroseconds);

            // The dialog is confirmed untouched here. Together with fresh ApplicationSettings this
            // writes all 310 samples, so the earlier window does not carry over.
            TestData.WhenShown<ExportCSVForm>(form => TestData.Find<Button>(form, "btnOK").PerformClick());
            Assert.True(GazeDataFilesHelper.SaveIdfTxtFile(idf, document, new ApplicationSettings(), setStatus));
            Assert.Equal(310, IdfTxtDocument.Load(idf, GazeDataColumnNames.IdfDefault).SampleCount);
        }

        [Fact]
        public void CsvImportBuildsASheetOfTheChosenColumns()
        {
            string csv = Path.Combine(TestData.NewFolder(), "gaze.csv");
            // Four data lines, one of them blank, give three samples, so the importer skips empty
            // lines. The values "400,5" and "299,25" need a decimal comma.
            File.WriteAllLines(csv, new[] { "Note;Timestamp;X;Y", "a;2500000;400,5;300", "b;2504000;401;299,25", "", "c;2508000;402;298" });
            TestData.WhenShown<ImportCSVFile>(form =>
            {
                // Number format index 1 reads the comma as the decimal mark, which is why 299,25
                // is asserted as 299.25 below.
                TestData.Find<ComboBox>(form, "cbNumberFormat").SelectedIndex = 1;
                TestData.Find<ComboBox>(form, "cbTime").SelectedIndex = 1;
                // Time index 1 and left-eye indices 3 and 4 pick the Timestamp, X and Y columns,
                // as the sample asserted below confirms. The position lists are offset by one from
                // the time list for the same file column.
                TestData.Find<ComboBox>(form, "cbLeftX").SelectedIndex = 3;
                TestData.Find<ComboBox>(form, "cbLeftY").SelectedIndex = 4;
                TestData.Find<Button>(form, "btnOK").PerformClick();
            });
            using (MainForm mainForm = TestData.OpenMainForm(csv, GazeDataFileType.CsvFiles))
            {
                IGazeDataSheet sheet = mainForm.GazeData;
                Assert.Equal(3, sheet.SampleCount);
                Assert.True(sheet.IsLeftEyeGazePositionPresent);
                // No right-eye column was mapped, so the sheet reports no right eye and gives
                // GazePositionCoordinates.Empty for it.
                Assert.False(sheet.IsRightEyeGazePositionPresent);
                Assert.Equal(2504000, sheet.Samples[1].Microseconds);
                DateTime time;
                GazePositionCoordinates left, right;
                sheet.GetGazePosition(1, out time, out left, out right);
                Assert.Equal(new GazePositionCoordinates(401, 299.25), left);
                Assert.Equal(GazePositionCoordinates.Empty, right);
                Assert.NotNull(TestData.Find<PictureBox>(mainForm, "pbPlot").Image);
            }
        }

        /// <summary>
        /// The left end, as a fraction of the strip's width, of the first strip part painted in
        /// the saccade colour.
        /// </summary>
        private static double firstSaccadeAt(Control strip, GazeEventsAnalysisSettings settings)
        {
            // Matching is exact on ARGB, so blended edge pixels in any other shade are not
            // counted.
            Color saccade = Color.FromArgb(settings.SaccadeColorRGB[0], settings.SaccadeColorRGB[1], settings.SaccadeColorRGB[2]);
            using (Bitmap bitmap = new Bitmap(strip.Width, strip.Height))
            {
                // DrawToBitmap renders the control off screen, so the strip does not have to be
                // visible on the desktop.
                strip.DrawToBitmap(bitmap, new Rectangle(0, 0, strip.Width, strip.Height));
                // Only the middle row is scanned, from left to right, so the first match is the
                // leftmost saccade pixel on that row.
                for (int x = 0; x < bitmap.Width; x++)
                    if (bitmap.GetPixel(x, strip.Height / 2).ToArgb() == saccade.ToArgb())
                        return (double)x / strip.Width;
            }
            // NaN means no saccade pixel was found, and no expected fraction is equal to NaN.
            return double.NaN;
        }

        [Fact]
        public void TimePlotPlacesEventsAlikeInSecondsAndRecordIndices()
        {
            using (MainForm mainForm = TestData.OpenMainForm(TestData.WriteIdfTxt(TestData.NewFolder())))
            {
                TestData.MenuItem(mainForm, "View", "Time plot...").PerformClick();
                // The time plot opens modelessly, so it is found among the open forms and has to
                // be closed by hand.
                TimePlotForm form = Application.OpenForms.OfType<TimePlotForm>().Single();
                GazeEventsAnalysisSettings settings = mainForm.ApplicationSettings.GazeEventsAnalysisSettings;
                ComboBox axisX = TestData.Find<ComboBox>(form, "axisXComboBox");
                Control strip = TestData.Find<Panel>(form, "panel1");
                // Index 0 places changes by time and index 1 by record index. The same strip is
                // rendered under each and then compared.
                axisX.SelectedIndex = 0;
                double inSeconds = firstSaccadeAt(strip, settings);
                axisX.SelectedIndex = 1;
                double inIndices = firstSaccadeAt(strip, settings);
                form.Close();
                // The recording starts at 2.5 s; its first saccade starts at change 98 of 309.
                Assert.Equal(98.0 / 308, inIndices, 2);
                // Matching positions under both axes means a time axis starting at the recording's
                // first sample puts the saccade at the same fraction as the index axis.
                Assert.Equal(inIndices, inSeconds, 2);
            }
        }
    }
}
