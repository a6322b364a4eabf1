using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Gaze.Data.Transformations;
using QuariLix.Gaze.Plots;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// The main window: opens a gaze data file, shows it as the plot the plot settings ask for,
    /// and transforms, saves and exports it.
    /// </summary>
    public class MainForm : Form
    {
        private const string dialogBoxTitle = "Gaze Data Explorer";
        private const int plotMargin = 20;

        private readonly string settingsFilePath;
        private IGazeDataSheet gazeData;
        private MenuStrip menuStrip;
        private Panel plotPanel;
        private PictureBox pbPlot;
        private ToolStripStatusLabel statusLabel;
        private readonly List<ToolStripItem> dataCommands = new List<ToolStripItem>();

        public ApplicationSettings ApplicationSettings { get; private set; }
        public IGazeDataSheet GazeData { get { return gazeData; } }

        /// <param name="settingsFilePath">The file the settings are loaded from and saved to.</param>
        public MainForm(string settingsFilePath)
        {
            this.settingsFilePath = settingsFilePath;
            ApplicationSettings = ApplicationSettings.Load(settingsFilePath);
            InitializeComponent();
            enableDataCommands();
        }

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
            menuStrip.Items.AddRange(new ToolStripItem[] { fileMenu, viewMenu, transformMenu });

            pbPlot = new PictureBox { Name = "pbPlot", SizeMode = PictureBoxSizeMode.AutoSize };
            plotPanel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
            plotPanel.Controls.Add(pbPlot);
            StatusStrip statusStrip = new StatusStrip { Name = "statusStrip" };
            statusLabel = new ToolStripStatusLabel { Name = "statusLabel", Text = "Open a gaze data file" };
            statusStrip.Items.Add(statusLabel);

            Controls.Add(plotPanel);
            Controls.Add(statusStrip);
            Controls.Add(menuStrip);
            MainMenuStrip = menuStrip;
        }

        private ToolStripMenuItem dataCommand(string text, Action action)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(text);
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
            statusLabel.ForeColor = status == Status.Failure ? Color.Red : SystemColors.ControlText;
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
                GazeDataFileType[] fileTypes = { GazeDataFileType.IdfConvertedToTextFile, GazeDataFileType.IdfFiles, GazeDataFileType.CsvFiles };
                OpenGazeDataFile(dialog.FileName, fileTypes[dialog.FilterIndex - 1]);
            }
        }

        /// <summary>
        /// Loads the file as the given type; once loaded, the plot shows the whole recording.
        /// </summary>
        public void OpenGazeDataFile(string path, GazeDataFileType fileType)
        {
            IGazeDataSheet loaded = GazeDataFilesHelper.LoadGazeDataFile(path, fileType, SetStatus, ApplicationSettings);
            if (loaded == null)
                return;
            gazeData = loaded;
            Text = dialogBoxTitle + " - " + System.IO.Path.GetFileName(path);
            ApplicationSettings.GazePlotSettings.PlotStartTimeMicroseconds = gazeData.StartTimeMicroseconds;
            ApplicationSettings.GazePlotSettings.PlotEndTimeMicroseconds = gazeData.EndTimeMicroseconds;
            enableDataCommands();
            UpdatePlot();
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
                ApplicationSettings.IdfConverterExePath = form.IdfConverterExePath;
                saveSettings();
            }
        }

        private void saveSettings()
        {
            try
            {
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
                    default: clipMode = ClipMode.ClipToPoints; break;
                }
                int nx, ny;
                plot.AdjustPlotRange(clipMode, plotSettings.AddMargins ? plotMargin : 0, plotSettings.OmitPointsOutsideCalibrationArea, out nx, out ny);
                Image oldImage = pbPlot.Image;
                pbPlot.Image = plot.CreateBitmapWithPlot(nx, ny, plotSettings);
                if (oldImage != null)
                    oldImage.Dispose();
                SetStatus("Plot range " + plot.RangeDescription, Status.Success);
            }
            catch (Exception ex)
            {
                SetStatus("Error while drawing the plot: " + ex.Message, Status.Failure);
            }
        }

        private IGazePlot createPlot(GazePlotSettings plotSettings)
        {
            List<GazeTimeAndPosition> leftEyeData, rightEyeData;
            if (plotSettings.PlotType == PlotType.VelocitiesPlot)
                new GazePositionChangesAnalysis(gazeData).ExtractEyeVelocitiesFromGazeData(out leftEyeData, out rightEyeData);
            else
                GazeDataHelper.ExtractTimeAndEyePositionFromGazeData(gazeData, out leftEyeData, out rightEyeData);

            List<GazeFixation> leftEyeFixations = null, rightEyeFixations = null;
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
