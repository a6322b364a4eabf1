/*
 * The main window, which holds at most one loaded gaze data sheet and works with the shared
 * Project instance for files and regions. Loading a file, from the dialog or from a project file
 * entry, stores the sheet and records it in the project. It then rebuilds the picture box with the
 * regions, resets the plot range to the whole recording, enables the data commands, redraws and
 * reloads the extensions. UpdatePlot builds a plot from the plot settings, picks a clip mode and a
 * stimulus, and swaps the new bitmap into the picture box. Results and errors go to the status
 * strip through SetStatus, which the file helpers also receive as a callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Data.Transformations;
using QuariLix.Gaze.Extensions;
using QuariLix.Gaze.Plots;
using QuariLix.Gaze.Regions;
using QuariLix.StudentsControls;
using Region = QuariLix.Gaze.Regions.Region;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// The main window: opens a gaze data file, shows it as the plot the plot settings ask for,
    /// and transforms, saves and exports it. The files opened belong to the project, and the
    /// project's regions are drawn and edited on the plot. Extensions found in the folder
    /// Extensions beside the program work on the loaded data from the Extensions menu.
    /// </summary>
    public class MainForm : Form
    {
        private const string dialogBoxTitle = "Gaze Data Explorer";
        /// <summary>
        /// The margin passed to AdjustPlotRange when the plot settings ask for margins.
        /// </summary>
        private const int plotMargin = 20;
        private const string projectFilter = "Gaze Data Explorer projects (*.gdeproj)|*.gdeproj|All files (*.*)|*.*";
        private const string regionsFilter = "Regions files (*.csv;*.xml)|*.csv;*.xml";

        private readonly string settingsFilePath;
        private IGazeDataSheet gazeData;
        private MenuStrip menuStrip;
        private Panel plotPanel;
        private PictureBox pbPlot;
        private ToolStripMenuItem projectFilesMenu;
        private ToolStripMenuItem extensionsMenu;
        private ToolStripStatusLabel statusLabel;
        /// <summary>
        /// Holds every item created by dataCommand; enableDataCommands switches them all together.
        /// </summary>
        private readonly List<ToolStripItem> dataCommands = new List<ToolStripItem>();

        public ApplicationSettings ApplicationSettings { get; private set; }
        public IGazeDataSheet GazeData { get { return gazeData; } }

        /// <param name="settingsFilePath">The file the settings are loaded from and saved to.</param>
        public MainForm(string settingsFilePath)
        {
            this.settingsFilePath = settingsFilePath;
            ApplicationSettings = ApplicationSettings.Load(settingsFilePath);
            InitializeComponent();
            // gazeData is still null here, so every data command starts disabled.
            enableDataCommands();
        }

        /// <summary>
        /// The Transform menu is itself a data command, so its whole submenu stays disabled until
        /// data are loaded. The final attachRegions call creates the first picture box.
        /// </summary>
        private void InitializeComponent()
        {
            Text = dialogBoxTitle;
            ClientSize = new Size(1000, 700);

            menuStrip = new MenuStrip();
            ToolStripMenuItem fileMenu = new ToolStripMenuItem("&File");
            fileMenu.DropDownItems.Add("&Open gaze data file...", null, (s, e) => openGazeDataFile());
            fileMenu.DropDownItems.Add(dataCommand("Save as &IDF text...", saveIdfTxtFile));
            fileMenu.DropDownItems.Add(dataCommand("&Export to CSV...", exportCsvFile));
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("Open &project...", null, (s, e) => openProject());
            fileMenu.DropDownItems.Add("Sa&ve project...", null, (s, e) => saveProject());
            projectFilesMenu = new ToolStripMenuItem("Project &files") { Enabled = false };
            fileMenu.DropDownItems.Add(projectFilesMenu);
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("Se&ttings...", null, (s, e) => showSettings());
            fileMenu.DropDownItems.Add(new ToolStripSeparator());
            fileMenu.DropDownItems.Add("E&xit", null, (s, e) => Close());
            ToolStripMenuItem viewMenu = new ToolStripMenuItem("&View");
            viewMenu.DropDownItems.Add(dataCommand("&Plot settings...", showPlotSettings));
            viewMenu.DropDownItems.Add(dataCommand("&Time plot...", () => new TimePlotForm(gazeData, ApplicationSettings.GazeEventsAnalysisSettings).Show(this)));
            ToolStripMenuItem transformMenu = dataCommand("&Transform", null);
            foreach (string transformName in new[] { "Translate", "Scale", "Skew", "Rotate", "Matrix" })
            {
                string name = transformName.ToLowerInvariant();
                transformMenu.DropDownItems.Add(transformName + "...", null, (s, e) => new TransformForm(this).ShowDialog(name));
            }
            ToolStripMenuItem regionsMenu = new ToolStripMenuItem("&Regions");
            regionsMenu.DropDownItems.Add("&Open regions file...", null, (s, e) => openRegionsFile());
            regionsMenu.DropDownItems.Add("&Save regions file...", null, (s, e) => saveRegionsFile());
            extensionsMenu = new ToolStripMenuItem("E&xtensions") { Enabled = false };
            menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, viewMenu, transformMenu, regionsMenu, extensionsMenu });

            plotPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            StatusStrip statusStrip = new StatusStrip { Name = "statusStrip" };
            statusLabel = new ToolStripStatusLabel { Name = "statusLabel", Text = "Open a gaze data file" };
            statusStrip.Items.Add(statusLabel);

            Controls.Add(plotPanel);
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
            attachRegions();
        }

        private ToolStripMenuItem dataCommand(string text, Action action)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
            // A null action gives an item with no click handler; the Transform parent menu is
            // built this way.
            if (action != null)
                item.Click += (s, e) => action();
            dataCommands.Add(item);
            return item;
        }

        /// <summary>
        /// Commands that work on gaze data stay disabled until a file is loaded.
        /// </summary>
        private void enableDataCommands()
        {
            foreach (ToolStripItem item in dataCommands)
                item.Enabled = gazeData != null;
        }

        public void SetStatus(string message, Status status, bool refresh = false)
        {
            statusLabel.Text = message;
            // Only Failure shows in red; every other status uses the normal text colour.
            statusLabel.ForeColor = status == Status.Failure ? Color.Red : SystemColors.ControlText;
            // Refresh repaints the strip immediately, so the message appears before the caller
            // goes on working.
            if (refresh)
                statusLabel.GetCurrentParent().Refresh();
        }

        private void openGazeDataFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "IDF text files (*.txt)|*.txt|IDF files (*.idf)|*.idf|CSV files (*.csv)|*.csv";
                if (dialog.ShowDialog(this) != DialogResult.OK)
                    return;
                // Kept in the same order as the filter entries. FilterIndex counts from 1, so the
                // third filter maps to fileTypes[2].
                GazeDataFileType[] fileTypes = { GazeDataFileType.IdfConvertedToTextFile, GazeDataFileType.IdfFiles, GazeDataFileType.CsvFiles };
                OpenGazeDataFile(dialog.FileName, fileTypes[dialog.FilterIndex - 1]);
            }
        }

        /// <summary>
        /// Loads the file as the given type; once loaded, the plot shows the whole recording.
        /// </summary>
        public void OpenGazeDataFile(string path, GazeDataFileType fileType)
        {
            // The helper reports progress and errors through SetStatus. A null result leaves the
            // current data and plot unchanged.
            IGazeDataSheet loaded = GazeDataFilesHelper.LoadGazeDataFile(path, fileType, SetStatus, ApplicationSettings);
            if (loaded == null)
                return;
            gazeData = loaded;
            Text = dialogBoxTitle + " - " + System.IO.Path.GetFileName(path);
            // The project stores and compares full paths.
            path = System.IO.Path.GetFullPath(path);
            if (!Project.Instance.Settings.ContainsFile(path))
                Project.Instance.Settings.AddGazeDataFile(path, fileType);
            listProjectFiles();
            // Rebuilt so that the region editor receives the new data's calibration area.
            attachRegions();
            // The plot range is reset to the new recording; it is saved only when a later settings
            // change calls saveSettings.
            ApplicationSettings.GazePlotSettings.PlotStartTimeMicroseconds = gazeData.StartTimeMicroseconds;
            ApplicationSettings.GazePlotSettings.PlotEndTimeMicroseconds = gazeData.EndTimeMicroseconds;
            enableDataCommands();
            UpdatePlot();
            // Extensions are constructed with the data just loaded, so they are rebuilt on every
            // load.
            loadExtensions();
        }

        /// <summary>
        /// Starts the extensions of the folder Extensions beside the program with the loaded data
        /// and lists their menu entries; a missing folder means no extensions.
        /// </summary>
        private void loadExtensions()
        {
            // Entries from the previous data's extensions are removed first.
            extensionsMenu.DropDownItems.Clear();
            string folder = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Extensions");
            if (System.IO.Directory.Exists(folder))
            {
                try
                {
                    // An exception from any extension ends the listing, but entries added before
                    // it stay in the menu.
                    foreach (IGDEExtension extension in new GDEExtensionsManager(folder, gazeData).Extensions)
                    {
                        // A null entry dictionary counts as no entries.
                        foreach (KeyValuePair<string, Action> entry in extension.EntryMenuItems ?? new Dictionary<string, Action>())
                        {
                            // Copied into locals that each lambda captures; the name reads
                            // "Extension: Entry" in error messages.
                            Action action = entry.Value;
                            string name = extension.Name + ": " + entry.Key;
                            extensionsMenu.DropDownItems.Add(entry.Key, null, (s, e) => runExtensionAction(name, action));
                        }
                    }
                }
                catch (Exception ex)
                {
                    SetStatus("Error while loading extensions: " + ex.Message, Status.Failure);
                }
            }
            extensionsMenu.Enabled = extensionsMenu.DropDownItems.Count > 0;
        }

        private void runExtensionAction(string name, Action action)
        {
            try
            {
                // An exception thrown by an extension is reported in the status strip and does not
                // propagate.
                action();
            }
            catch (Exception ex)
            {
                SetStatus("Error in extension " + name + ": " + ex.Message, Status.Failure);
            }
        }

        private void openProject()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = projectFilter })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenProject(dialog.FileName);
        }

        /// <summary>
        /// Loads the project with its regions and lists its gaze data files in File > Project
        /// files.
        /// </summary>
        public void OpenProject(string path)
        {
            string message = null;
            // LoadFromFile fills the message, which is shown at the end whether or not loading
            // succeeded.
            bool loaded = Project.Instance.LoadFromFile(path, ref message);
            // A regions file that can't be read leaves no region list.
            if (Project.Instance.Regions == null)
                Project.Instance.Regions = new List<Region>();
            // The menu, regions and plot are refreshed even after a failed load.
            listProjectFiles();
            attachRegions();
            UpdatePlot();
            SetStatus(message, loaded ? Status.Success : Status.Failure);
        }

        private void saveProject()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = projectFilter })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveProject(dialog.FileName);
        }

        public void SaveProject(string path)
        {
            string message = null;
            bool saved = Project.Instance.SaveToFile(path, ref message);
            SetStatus(message, saved ? Status.Success : Status.Failure);
        }

        private void listProjectFiles()
        {
            projectFilesMenu.DropDownItems.Clear();
            // A null file list gives an empty, disabled menu.
            foreach (GazeDataFile file in Project.Instance.Settings.GazeDataFiles ?? new List<GazeDataFile>())
            {
                GazeDataFile gazeDataFile = file;
                // Clicking an entry reloads the file with the type recorded in the project.
                projectFilesMenu.DropDownItems.Add(gazeDataFile.FilePath, null, (s, e) => OpenGazeDataFile(gazeDataFile.FilePath, gazeDataFile.FileType));
            }
            projectFilesMenu.Enabled = projectFilesMenu.DropDownItems.Count > 0;
        }

        private void openRegionsFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = regionsFilter })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    OpenRegionsFile(dialog.FileName);
        }

        public void OpenRegionsFile(string path)
        {
            string message = null;
            // A null result signals failure; the message then holds the reason.
            List<Region> regions = GazeRegionsHelper.LoadRegionsFromFile(path, Project.Separator, ref message);
            if (regions == null)
            {
                SetStatus("Loading regions file " + path + " failed: " + message, Status.Failure);
                return;
            }
            // The project's regions and their file path change only after a successful load.
            Project.Instance.Regions = regions;
            Project.Instance.RegionsFilePath = path;
            attachRegions();
            SetStatus("Regions file " + path + " loaded succesfully (" + regions.Count + " regions)", Status.Success);
        }

        private void saveRegionsFile()
        {
            // The dialog offers the current regions file name, or an empty name when there is
            // none.
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "Regions files (*.csv)|*.csv", FileName = Project.Instance.RegionsFilePath ?? "" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    SaveRegionsFile(dialog.FileName);
        }

        /// <summary>
        /// Writes the project's regions, as edited on the plot, to a CSV file that becomes the
        /// project's regions file.
        /// </summary>
        public void SaveRegionsFile(string path)
        {
            try
            {
                GazeRegionsHelper.SaveRegionsToFile(path, Project.Separator, Project.Instance.Regions);
                // The project's regions file path changes only after the write succeeds.
                Project.Instance.RegionsFilePath = path;
                SetStatus("Regions saved to " + path, Status.Success);
            }
            catch (Exception ex)
            {
                SetStatus("Saving regions file " + path + " failed: " + ex.Message, Status.Failure);
            }
        }

        /// <summary>
        /// Shows the project's regions on the plot, where they are drawn, moved and resized. The
        /// picture box is made anew, because a region extension stays hooked to the box it was
        /// given.
        /// </summary>
        private void attachRegions()
        {
            PictureBox old = pbPlot;
            pbPlot = new PictureBox { Name = "pbPlot", SizeMode = PictureBoxSizeMode.AutoSize };
            if (old != null)
            {
                // The image moves to the new box, so the plot stays visible until the next redraw.
                pbPlot.Image = old.Image;
                old.Image = null;
                plotPanel.Controls.Remove(old);
                old.Dispose();
            }
            plotPanel.Controls.Add(pbPlot);
            // The extension is not kept in a field; it works through the picture box it is hooked
            // to. Without data, it receives no calibration area.
            new PictureBoxRegionExtension(pbPlot, Project.Instance.Regions,
                gazeData == null ? null : gazeData.CalibrationAreaX, gazeData == null ? null : gazeData.CalibrationAreaY);
        }

        private void saveIdfTxtFile()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "IDF text files (*.txt)|*.txt" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    GazeDataFilesHelper.SaveIdfTxtFile(dialog.FileName, (IdfTxtDocument)gazeData, ApplicationSettings, SetStatus);
        }

        private void exportCsvFile()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "CSV files (*.csv)|*.csv" })
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    GazeDataFilesHelper.SaveCsvFile(dialog.FileName, gazeData, ApplicationSettings, SetStatus);
        }

        private void showPlotSettings()
        {
            // The dialog receives the recording's time range. Each SettingsChanged stores the
            // form's settings, saves them and redraws.
            PlotSettingsForm form = new PlotSettingsForm(ApplicationSettings.GazePlotSettings, gazeData.StartTimeMicroseconds, gazeData.EndTimeMicroseconds);
            form.SettingsChanged += (s, e) =>
            {
                ApplicationSettings.GazePlotSettings = form.PlotSettings;
                saveSettings();
                UpdatePlot();
            };
            form.ShowDialog(this);
        }

        private void showSettings()
        {
            using (SettingsForm form = new SettingsForm(ApplicationSettings))
            {
                if (form.ShowDialog(this) != DialogResult.OK)
                    return;
                // Only the converter path is taken from the dialog.
                ApplicationSettings.IdfConverterExePath = form.IdfConverterExePath;
                saveSettings();
            }
        }

        private void saveSettings()
        {
            try
            {
                // A failed write is reported in the status strip and does not throw.
                ApplicationSettings.Save(settingsFilePath);
            }
            catch (Exception ex)
            {
                SetStatus("Error while saving settings: " + ex.Message, Status.Failure);
            }
        }

        /// <summary>
        /// Transforms the positions of every sample with the matrix and redraws the plot.
        /// </summary>
        public void TransformData(GazeTransformMatrix matrix)
        {
            // The sheet changes its own positions, and the plot is then redrawn from it.
            gazeData.TransformGazePositions(matrix);
            SetStatus("Gaze positions transformed", Status.Success);
            UpdatePlot();
        }

        /// <summary>
        /// Draws the plot that the plot settings ask for; a plot that can't be drawn is reported
        /// in the status strip.
        /// </summary>
        public void UpdatePlot()
        {
            // Before any file is loaded there is nothing to draw.
            if (gazeData == null)
                return;
            try
            {
                GazePlotSettings plotSettings = ApplicationSettings.GazePlotSettings;
                IGazePlot plot = createPlot(plotSettings);
                ClipMode clipMode;
                switch (plotSettings.ClippingType)
                {
                    case PlotClippingType.ClipToCalibrationArea: clipMode = ClipMode.ClipToCalibrationArea; break;
                    case PlotClippingType.ClipToCalibrationAreaAndClipPoints: clipMode = ClipMode.ClipToCalibrationAreaAndPoints; break;
                    // Any other clipping type clips to the points.
                    default: clipMode = ClipMode.ClipToPoints; break;
                }
                // Velocities are not screen positions, so the stimulus lies only under the other plots.
                if (plotSettings.DrawStimulus && plotSettings.PlotType != PlotType.VelocitiesPlot)
                {
                    // The plot's range is kept in whole seconds, so it may start before the
                    // recording.
                    Image stimulus = stimulusImage(Math.Max(plotSettings.PlotStartTimeMicroseconds, gazeData.StartTimeMicroseconds));
                    // Without a stimulus image, the plot is drawn without one.
                    if (stimulus != null)
                        plot.StimulusImage = stimulus;
                }
                int nx, ny;
                // Fits the plot range and returns the bitmap size through nx and ny.
                plot.AdjustPlotRange(clipMode, plotSettings.AddMargins ? plotMargin : 0, plotSettings.OmitPointsOutsideCalibrationArea, out nx, out ny);
                Image oldImage = pbPlot.Image;
                pbPlot.Image = plot.CreateBitmapWithPlot(nx, ny, plotSettings);
                // The old image is disposed only after the box holds the new one, so the box never
                // shows a disposed image.
                if (oldImage != null)
                    oldImage.Dispose();
                SetStatus("Plot range " + plot.RangeDescription, Status.Success);
            }
            catch (Exception ex)
            {
                SetStatus("Error while drawing the plot: " + ex.Message, Status.Failure);
            }
        }

        /// <summary>
        /// The image of the stimulus shown at the time: the project's overriding stimulus first,
        /// else the data's own; null when there is none.
        /// </summary>
        private Image stimulusImage(long timeMicroseconds)
        {
            GazeStimulus stimulus = null;
            if (Project.Instance.Settings.OverridingStimulus != null)
                stimulus = Project.Instance.Settings.OverridingStimulus.FirstOrDefault(s => s.IsTimeInRange(timeMicroseconds));
            if (stimulus == null)
                stimulus = gazeData.GetStimulus(timeMicroseconds);
            // Image.FromFile throws when the file is missing, and UpdatePlot reports that error.
            return stimulus == null ? null : Image.FromFile(stimulus.AbsoluteFilePath);
        }

        private IGazePlot createPlot(GazePlotSettings plotSettings)
        {
            List<GazeTimeAndPosition> leftEyeData, rightEyeData;
            // For the velocities plot, velocities replace the positions in the same lists.
            if (plotSettings.PlotType == PlotType.VelocitiesPlot)
                new GazePositionChangesAnalysis(gazeData).ExtractEyeVelocitiesFromGazeData(out leftEyeData, out rightEyeData);
            else
                GazeDataHelper.ExtractTimeAndEyePositionFromGazeData(gazeData, out leftEyeData, out rightEyeData);

            List<GazeFixation> leftEyeFixations = null, rightEyeFixations = null;
            // Events are analysed only for plot types that draw fixations; otherwise both fixation
            // lists stay null.
            if (plotSettings.PlotType == PlotType.EventsPlot || plotSettings.PlotType == PlotType.PositionsAndEventsPlot)
            {
                GazeAnalysis gazeAnalysis = new GazeAnalysis(gazeData, ApplicationSettings.GazeEventsAnalysisSettings);
                GazeFixationHelper.ExtractEyeFixationsFromEvents(gazeAnalysis.Events, out leftEyeFixations, out rightEyeFixations);
            }

            int? calibrationAreaX = gazeData.CalibrationAreaX, calibrationAreaY = gazeData.CalibrationAreaY;
            switch (plotSettings.PlotType)
            {
                case PlotType.HeatMapHistogramPlot:
                    return new GazeArrayPlot(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY);
                case PlotType.FocusMapHistogramPlot:
                    // The same histogram plot, built as an attention map.
                    return new GazeArrayPlot(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY, attentionMap: true);
                case PlotType.EventsPlot:
                    return new GazeEventsPlot(leftEyeFixations, rightEyeFixations, calibrationAreaX, calibrationAreaY);
                case PlotType.PositionsAndEventsPlot:
                    return new GazePositionsAndEventsPlot(leftEyeData, rightEyeData, leftEyeFixations, rightEyeFixations, calibrationAreaX, calibrationAreaY);
                case PlotType.VelocitiesPlot:
                    // Velocities are not screen positions, so no calibration area applies to them.
                    return new GazePointsPlot(leftEyeData, rightEyeData, null, null);
                default:
                    return new GazePointsPlot(leftEyeData, rightEyeData, calibrationAreaX, calibrationAreaY);
            }
        }
    }
}
