/*
 * Covers project files, regions and stimuli through the main window. Project.Instance is shared by
 * every test, so each test resets the parts it reads: regions, the regions file or the overriding
 * stimulus. Project paths are saved relative to the project file, which lets a moved folder still
 * open. Regions are drawn and moved with synthetic mouse events on the plot, saved to a file and
 * read back. The stimulus test shows a project-level overriding stimulus winning over the
 * recording's own.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.GazeDataExplorer;
using QuariLix.Gaze.Regions;
using Xunit;
using Region = QuariLix.Gaze.Regions.Region;

namespace GazeDataExplorer.Tests
{
    public class ProjectTests
    {
        [Fact]
        public void ProjectKeepsItsFilesRelativeToItsOwnFile()
        {
            string folder = TestData.NewFolder();
            Directory.CreateDirectory(Path.Combine(folder, "before", "data"));
            // The recording sits one folder below the project file, so the saved path has to be
            // relative.
            string dataPath = TestData.WriteIdfTxt(Path.Combine(folder, "before", "data"));
            string projectPath = Path.Combine(folder, "before", "study.gdeproj");
            using (MainForm mainForm = TestData.OpenMainForm(dataPath))
            {
                // Opening a file adds it to the shared project's file list, so saving needs no
                // separate "add file" step.
                Assert.True(Project.Instance.Settings.ContainsFile(dataPath));
                mainForm.SaveProject(projectPath);
            }
            XDocument saved = XDocument.Load(projectPath);
            // Paths are written relative to the project file with forward slashes, not as absolute
            // paths.
            Assert.Contains("./data/recording.txt", saved.Descendants("FilePath").Select(e => e.Value));

            // Moving the whole folder makes every absolute path in the project stale. Only a path
            // resolved against the project file's new location can still load.
            Directory.Move(Path.Combine(folder, "before"), Path.Combine(folder, "after"));
            using (MainForm mainForm = new MainForm(TestData.SettingsFilePath()))
            {
                mainForm.Show();
                // A project without a regions file leaves none of the regions loaded before.
                Project.Instance.Regions = new List<Region> { new RectangularRegion("old", new QuariLix.Geometry.Point(10, 10), new QuariLix.Geometry.Size(5, 5)) };
                mainForm.OpenProject(Path.Combine(folder, "after", "study.gdeproj"));
                Assert.EndsWith("study.gdeproj' loaded succesfully", TestData.StatusText(mainForm));
                Assert.Empty(Project.Instance.Regions);
                string moved = Path.Combine(folder, "after", "data", "recording.txt");
                // The project files submenu names each entry by its full resolved path, so the
                // item is looked up by the moved path.
                TestData.MenuItem(mainForm, "File", "Project files", moved).PerformClick();
                Assert.Equal(310, mainForm.GazeData.SampleCount);
                // The file type stored in the project is restored along with the path.
                Assert.Equal(GazeDataFileType.IdfConvertedToTextFile, Project.Instance.Settings.GazeDataFiles.Single(f => f.FilePath == moved).FileType);
            }
        }

        [Fact]
        public void RegionsDrawnOnThePlotAreSavedAndReadBack()
        {
            string folder = TestData.NewFolder();
            // Regions from earlier tests live in the shared project, so they are cleared first for
            // Single() below to hold.
            Project.Instance.Regions = new List<Region>();
            using (MainForm mainForm = TestData.OpenMainForm(TestData.WriteIdfTxt(folder)))
            {
                PictureBox plot = TestData.Find<PictureBox>(mainForm, "pbPlot");
                // A drag over empty space draws a region; a drag from inside it moves it.
                TestData.Mouse(plot, "MouseMove", 100, 100);
                TestData.Mouse(plot, "MouseDown", 100, 100);
                TestData.Mouse(plot, "MouseMove", 200, 180);
                // This first drag draws a region spanning 100 by 80 between (100, 100) and (200,
                // 180).
                TestData.Mouse(plot, "MouseUp", 200, 180);
                TestData.Mouse(plot, "MouseMove", 150, 140);
                TestData.Mouse(plot, "MouseDown", 150, 140);
                TestData.Mouse(plot, "MouseMove", 170, 150);
                // The second drag starts inside that region and moves it by (20, 10), which gives
                // the asserted X=120 and Y=110 with the size unchanged.
                TestData.Mouse(plot, "MouseUp", 170, 150);

                Assert.Equal("{X=120,Y=110,Width=100,Height=80}", Project.Instance.Regions.Single().Border.ToString());
                // A corner dragged past the opposite side would leave too narrow a region.
                TestData.Mouse(plot, "MouseMove", 220, 190);
                // (220, 190) is the region's bottom-right corner after the move.
                TestData.Mouse(plot, "MouseDown", 220, 190);
                TestData.Mouse(plot, "MouseMove", 100, 190);
                TestData.Mouse(plot, "MouseUp", 100, 190);
                // The border is the same as before the corner drag, so that drag was rejected and
                // not clamped.
                Assert.Equal("{X=120,Y=110,Width=100,Height=80}", Project.Instance.Regions.Single().Border.ToString());

                string path = Path.Combine(folder, "regions.csv");
                mainForm.SaveRegionsFile(path);
                // Saving records the path on the shared project.
                Assert.Equal(path, Project.Instance.RegionsFilePath);

                Project.Instance.Regions = new List<Region>();
                mainForm.OpenRegionsFile(path);
                Assert.Equal("{X=120,Y=110,Width=100,Height=80}", Project.Instance.Regions.Single().Border.ToString());
                // Opening a file that does not exist leaves the current regions in place.
                mainForm.OpenRegionsFile(Path.Combine(folder, "none.csv"));
                Assert.Single(Project.Instance.Regions);
            }
        }

        [Fact]
        public void StimulusOfThePlotStartReachesThePlot()
        {
            string folder = TestData.NewFolder();
            // The overriding stimulus is shared project state, so it is cleared before the test
            // and again in finally, whatever fails in between.
            Project.Instance.Settings.OverridingStimulus = null;
            try
            {
                using (MainForm mainForm = TestData.OpenMainFormWithStimulus(folder))
                {
                    TestData.WhenShown<PlotSettingsForm>(form =>
                    {
                        TestData.Find<CheckBox>(form, "cbShowStimulus").Checked = true;
                        // Clipping index 0 makes the point (100, 900) fall inside the drawn
                        // stimulus rather than outside the plot.
                        TestData.Find<ComboBox>(form, "cbClippingType").SelectedIndex = 0;
                        TestData.Find<Button>(form, "btnClose").PerformClick();
                    });
                    TestData.MenuItem(mainForm, "View", "Plot settings...").PerformClick();
                    Assert.True(mainForm.ApplicationSettings.GazePlotSettings.DrawStimulus);
                    // The stimulus that OpenMainFormWithStimulus provides paints that point blue.
                    Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)TestData.Find<PictureBox>(mainForm, "pbPlot").Image).GetPixel(100, 900).ToArgb());

                    // The replacement covers every time from 0 to long.MaxValue, so it applies
                    // wherever the plot starts.
                    Project.Instance.Settings.OverridingStimulus = new List<GazeStimulus>
                    {
                        new GazeStimulus { Name = "red", AbsoluteFilePath = TestData.WriteImage(Path.Combine(folder, "red.png"), Color.Red),
                            StartTimeMicroseconds = 0, EndTimeMicroseconds = long.MaxValue },
                    };
                    mainForm.UpdatePlot();
                    // After UpdatePlot the same pixel is red, so the overriding stimulus takes the
                    // place of the recording's own.
                    Assert.Equal(Color.Red.ToArgb(), ((Bitmap)TestData.Find<PictureBox>(mainForm, "pbPlot").Image).GetPixel(100, 900).ToArgb());
                }
            }
            finally
            {
                Project.Instance.Settings.OverridingStimulus = null;
            }
        }
    }
}
