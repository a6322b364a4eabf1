/*
 * Edits a copy of a gaze plot's settings in a dialog. The constructor loads the given
 * GazePlotSettings into the controls; Apply and OK build a new settings object from the controls
 * and raise SettingsChanged only when it differs from the current one. The histogram color map is
 * kept as Color items in an owner-drawn ListBox, and their order becomes the map's order. The plot
 * time range is edited in whole seconds on a two-handle track bar, bounded by the recording's
 * start and end times passed to the constructor. Choosing a heat or focus map plot enables the
 * histogram groups and disables the point and path color group.
 */
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Plots;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace QuariLix.Gaze.GazeDataExplorer
{
    public partial class PlotSettingsForm : Form
    {
        /// <summary>
        /// State of settings of gaze plot
        /// </summary>
        public GazePlotSettings PlotSettings;

        /// <summary>
        /// Time when plot of gaze data started (measured in microseconds)
        /// </summary>
        private long gazeDataStartTimeMicroseconds;

        /// <summary>
        /// Time when plot of gaze data ended (measured in microseconds)
        /// </summary>
        private long gazeDataEndTimeMicroseconds;

        /// <summary>
        /// Creates new instance of PlotSettingsForm class.
        /// </summary>
        /// <param name="plotSettings">State of settings of gaze plot</param>
        /// <param name="gazeDataStartTimeMicroseconds">Time when plot of gaze data started (measured in microseconds)</param>
        /// <param name="gazeDataEndTimeMicroseconds">Time when plot of gaze data ended (measured in microseconds)</param>
        public PlotSettingsForm(GazePlotSettings plotSettings, long gazeDataStartTimeMicroseconds, long gazeDataEndTimeMicroseconds)
        {
            // The fields must be set before updateControlsFromSettings reads them, and
            // InitializeComponent must run first because it creates the controls being filled.
            // Setting cbPlotType.SelectedIndex during loading fires
            // cbPlotType_SelectedIndexChanged, so the group boxes are enabled or disabled to match
            // the loaded plot type.
            this.PlotSettings = plotSettings;
            this.gazeDataStartTimeMicroseconds = gazeDataStartTimeMicroseconds;
            this.gazeDataEndTimeMicroseconds = gazeDataEndTimeMicroseconds;
            this.InitializeComponent();
            this.updateControlsFromSettings();
            // The list uses OwnerDrawFixed, so its items are painted only through this handler,
            // which draws each Color as a swatch instead of text.
            this.lbHistogramColors.DrawItem += this.lbHistogramColors_DrawItem;
        }

        /// <summary>
        /// Backing delegate for SettingsChanged; it stays null while nobody subscribes, which
        /// OnSettingsChanged checks before invoking.
        /// </summary>
        private EventHandler settingsChanged = null;
        /// <summary>
        /// Occurs when the changes in the plot settings has been applied.
        /// </summary>
        public event EventHandler SettingsChanged { add { settingsChanged += value; } remove { settingsChanged -= value; } }

        /// <summary>
        /// Raises SettingsChanged only when the new settings differ from PlotSettings by
        /// GazePlotSettings.Equals and at least one handler is attached. The wait cursor is shown
        /// while the handlers run and the previous cursor is put back afterwards.
        /// </summary>
        private void OnSettingsChanged(GazePlotSettings newPlotSettings)
        {
            if (!this.PlotSettings.Equals(newPlotSettings) && settingsChanged != null)
            {
                Cursor backupCursor = this.Cursor;
                this.Cursor = Cursors.WaitCursor;
                this.PlotSettings = newPlotSettings;
                this.settingsChanged(this, EventArgs.Empty);
                this.Cursor = backupCursor;
            }
        }

        /// <summary>
        /// Updates values of this form's controls with the plot settings
        /// </summary>
        private void updateControlsFromSettings()
        {
            // The indices must follow the order of cbPlotType's designer items and mirror the
            // reverse switch in updateSettingsFromControls. A PlotType not listed here leaves the
            // selection unchanged.
            switch (this.PlotSettings.PlotType)
            {
                case PlotType.PositionsPlot: this.cbPlotType.SelectedIndex = 0; break;
                case PlotType.VelocitiesPlot: this.cbPlotType.SelectedIndex = 1; break;
                case PlotType.HeatMapHistogramPlot: this.cbPlotType.SelectedIndex = 2; break;
                case PlotType.FocusMapHistogramPlot: this.cbPlotType.SelectedIndex = 3; break;
                case PlotType.EventsPlot: this.cbPlotType.SelectedIndex = 4; break;
                case PlotType.PositionsAndEventsPlot: this.cbPlotType.SelectedIndex = 5; break;
            }

            this.cbShowStimulus.Checked = this.PlotSettings.DrawStimulus;
            this.cbShowZeroAxes.Checked = this.PlotSettings.DrawZeroAxes;
            this.cbShowLeftEyePoints.Checked = this.PlotSettings.DrawLeftEyePoints;
            this.cbShowRightEyePoints.Checked = this.PlotSettings.DrawRightEyePoints;
            this.cbShowAveragedPoints.Checked = this.PlotSettings.DrawAveragedEyePoints;
            this.cbShowLeftEyePaths.Checked = this.PlotSettings.DrawLeftEyePaths;
            this.cbShowRightEyePaths.Checked = this.PlotSettings.DrawRightEyePaths;
            this.cbShowAveragedPaths.Checked = this.PlotSettings.DrawAveragedEyePaths;
            this.cbShowLinesBetweenEyePoints.Checked = this.PlotSettings.DrawLineBetweenEyePoints;
            this.cbOmitPointsOutsideCalibrationArea.Checked = this.PlotSettings.OmitPointsOutsideCalibrationArea;
            this.cbMarkPointsOutsideCalibrationArea.Checked = this.PlotSettings.MarkPointsOutsideCalibrationArea;

            this.cbAddMargins.Checked = this.PlotSettings.AddMargins;
            // The third entry maps to ClipToCalibrationAreaAndClipPoints, whose list text reads as
            // both areas.
            switch (this.PlotSettings.ClippingType)
            {
                // The same order as cbClippingType's designer items, mirrored by the switch in
                // updateSettingsFromControls.
                case PlotClippingType.ClipToCalibrationArea: this.cbClippingType.SelectedIndex = 0; break;
                case PlotClippingType.ClipToGazePoints: this.cbClippingType.SelectedIndex = 1; break;
                case PlotClippingType.ClipToCalibrationAreaAndClipPoints: this.cbClippingType.SelectedIndex = 2; break;
            }

            this.cbBackgroundColor.SelectedColor = this.PlotSettings.BackgroundColor;
            this.cbLeftEyeColor.SelectedColor = this.PlotSettings.LeftEyePointsColor;
            this.cbRightEyeColor.SelectedColor = this.PlotSettings.RightEyePointsColor;
            this.cbLeftEyeOutsideColor.SelectedColor = this.PlotSettings.LeftEyePointsOutsideCalibrationAreaColor;
            this.cbRightEyeOutsideColor.SelectedColor = this.PlotSettings.RightEyePointsOutsideCalibrationAreaColor;
            this.cbLeftEyePathsColor.SelectedColor = this.PlotSettings.LeftEyePathsColor;
            this.cbRightEyePathsColor.SelectedColor = this.PlotSettings.RightEyePathsColor;
            this.cbFixationsColor.SelectedColor = this.PlotSettings.FixationsColor;

            this.cbShowGrid.Checked = this.PlotSettings.DrawHistogramGrid;
            // The NumericUpDown throws if the stored grid size lies outside 0..10000.
            this.nudGridX.Value = this.PlotSettings.HistogramGridX;
            this.nudGridY.Value = this.PlotSettings.HistogramGridY;
            this.cbSmearData.Checked = this.PlotSettings.HistogramSmearData;
            // nudSmearDataRange accepts 0 to 1000 with three decimal places shown; a stored range
            // outside that span makes the assignment throw.
            this.nudSmearDataRange.Value = (decimal)this.PlotSettings.HistogramSmearDataRange;
            // Items are appended without clearing first; this works because the method runs only
            // once, from the constructor, on an empty list.
            foreach (Color color in this.PlotSettings.HistogramColorMap)
                this.lbHistogramColors.Items.Add(color);

            // Maximum is set before Minimum so the range widens upward first; the times are whole
            // seconds, the start truncated and the end rounded up, so the track bar spans the
            // whole recording.
            this.sectionTrackBar1.Maximum = (int)Math.Ceiling(this.gazeDataEndTimeMicroseconds / 1000000.0);
            this.sectionTrackBar1.Minimum = GazeDataHelper.MicrosecondsToSeconds(this.gazeDataStartTimeMicroseconds);
            // Integer division gives one tick per hundredth of the span, so a 250 s span gets
            // ticks every 2 s, while any span under 100 s gives a frequency of 0.
            this.sectionTrackBar1.TickFrequency = (this.sectionTrackBar1.Maximum - this.sectionTrackBar1.Minimum) / 100;
            // The plot end is rounded up to a whole second, e.g. 12,300,000 µs becomes 13.
            this.sectionTrackBar1.Value2 = (int)Math.Ceiling(this.PlotSettings.PlotEndTimeMicroseconds / 1000000.0);
            this.sectionTrackBar1.Value1 = GazeDataHelper.MicrosecondsToSeconds(this.PlotSettings.PlotStartTimeMicroseconds);
        }

        /// <summary>
        /// Updates plot settings with the values of this form's controls
        /// </summary>
        /// <returns>New plot settings</returns>
        private GazePlotSettings updateSettingsFromControls()
        {
            // A new object is filled instead of changing PlotSettings, so OnSettingsChanged can
            // compare the old and new values. Any property not set below keeps the
            // GazePlotSettings default, and a selection index of -1 leaves PlotType at its default
            // too.
            GazePlotSettings plotSettings = new GazePlotSettings();
            switch (this.cbPlotType.SelectedIndex)
            {
                case 0: plotSettings.PlotType = PlotType.PositionsPlot; break;
                case 1: plotSettings.PlotType = PlotType.VelocitiesPlot; break;
                case 2: plotSettings.PlotType = PlotType.HeatMapHistogramPlot; break;
                case 3: plotSettings.PlotType = PlotType.FocusMapHistogramPlot; break;
                case 4: plotSettings.PlotType = PlotType.EventsPlot; break;
                case 5: plotSettings.PlotType = PlotType.PositionsAndEventsPlot; break;
            }

            plotSettings.DrawStimulus = this.cbShowStimulus.Checked;
            plotSettings.DrawZeroAxes = this.cbShowZeroAxes.Checked;
            plotSettings.DrawLeftEyePoints = this.cbShowLeftEyePoints.Checked;
            plotSettings.DrawRightEyePoints = this.cbShowRightEyePoints.Checked;
            plotSettings.DrawAveragedEyePoints = this.cbShowAveragedPoints.Checked;
            plotSettings.DrawLeftEyePaths = this.cbShowLeftEyePaths.Checked;
            plotSettings.DrawRightEyePaths = this.cbShowRightEyePaths.Checked;
            plotSettings.DrawAveragedEyePaths = this.cbShowAveragedPaths.Checked;
            plotSettings.DrawLineBetweenEyePoints = this.cbShowLinesBetweenEyePoints.Checked;
            plotSettings.OmitPointsOutsideCalibrationArea = this.cbOmitPointsOutsideCalibrationArea.Checked;
            plotSettings.MarkPointsOutsideCalibrationArea = this.cbMarkPointsOutsideCalibrationArea.Checked;
            plotSettings.AddMargins = this.cbAddMargins.Checked;
            switch (this.cbClippingType.SelectedIndex)
            {
                case 0: plotSettings.ClippingType = PlotClippingType.ClipToCalibrationArea; break;
                case 1: plotSettings.ClippingType = PlotClippingType.ClipToGazePoints; break;
                case 2: plotSettings.ClippingType = PlotClippingType.ClipToCalibrationAreaAndClipPoints; break;
            }

            plotSettings.BackgroundColor = this.cbBackgroundColor.SelectedColor;
            plotSettings.LeftEyePointsColor = this.cbLeftEyeColor.SelectedColor;
            plotSettings.RightEyePointsColor = this.cbRightEyeColor.SelectedColor;
            plotSettings.LeftEyePointsOutsideCalibrationAreaColor = this.cbLeftEyeOutsideColor.SelectedColor;
            plotSettings.RightEyePointsOutsideCalibrationAreaColor = this.cbRightEyeOutsideColor.SelectedColor;
            plotSettings.LeftEyePathsColor = this.cbLeftEyePathsColor.SelectedColor;
            plotSettings.RightEyePathsColor = this.cbRightEyePathsColor.SelectedColor;
            plotSettings.FixationsColor = this.cbFixationsColor.SelectedColor;

            // The track bar holds whole seconds, so any sub-second part of the original plot start
            // and end times is lost once the settings are applied.
            plotSettings.PlotStartTimeMicroseconds = GazeDataHelper.SecondsToMicroseconds(this.sectionTrackBar1.Value1);
            plotSettings.PlotEndTimeMicroseconds = GazeDataHelper.SecondsToMicroseconds(this.sectionTrackBar1.Value2);

            plotSettings.DrawHistogramGrid = this.cbShowGrid.Checked;
            // The NumericUpDown values are whole numbers because DecimalPlaces is left at 0 for
            // both grid boxes, so the casts drop nothing.
            plotSettings.HistogramGridX = (int)this.nudGridX.Value;
            plotSettings.HistogramGridY = (int)this.nudGridY.Value;
            plotSettings.HistogramSmearData = this.cbSmearData.Checked;
            plotSettings.HistogramSmearDataRange = (double)this.nudSmearDataRange.Value;
            // The array is sized from the current item count; an empty list gives an empty color
            // map.
            plotSettings.HistogramColorMap = new Color[this.lbHistogramColors.Items.Count];
            for (int i = 0; i < this.lbHistogramColors.Items.Count; i++)
                plotSettings.HistogramColorMap[i] = (Color)this.lbHistogramColors.Items[i];

            return plotSettings;
        }

        /// <summary>
        /// Closes without building settings from the controls; anything applied earlier with Apply
        /// stays in effect.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// PlotSettings is assigned again here because OnSettingsChanged assigns it only when it
        /// raises the event, so the form keeps the new values even when no handler is attached or
        /// nothing changed.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            GazePlotSettings newPlotSettings = this.updateSettingsFromControls();
            this.OnSettingsChanged(newPlotSettings);
            this.PlotSettings = newPlotSettings;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // OK applies the current control values and then closes the form.
            this.btnApply_Click(sender, e);
            this.Close();
        }

        private void lbHistogramColors_DrawItem(object sender, DrawItemEventArgs e)
        {
            e.DrawBackground();
            Graphics g = e.Graphics;
            Rectangle rect = e.Bounds;

            // The row is cleared with the form's back color, or with the highlight color when the
            // item is focused, selected or hot.
            SolidBrush backgroundBrush = new SolidBrush(this.BackColor);
            if ((e.State & DrawItemState.Focus) == DrawItemState.Focus || (e.State & DrawItemState.Selected) == DrawItemState.Selected || (e.State & DrawItemState.HotLight) == DrawItemState.HotLight)
                backgroundBrush.Color = SystemColors.Highlight;
            g.FillRectangle(backgroundBrush, rect);
            backgroundBrush.Dispose();

            // Index is -1 when the list has no items but still gets a draw call; then only an
            // empty framed rectangle is drawn.
            if (e.Index >= 0)
            {
                Color color = (Color)this.lbHistogramColors.Items[e.Index];
                // Alpha is forced to 255 so a partly transparent map color still shows as a solid
                // swatch.
                Color opaqueColor = Color.FromArgb(255, color.R, color.G, color.B);
                using (Brush brush = new SolidBrush(opaqueColor))
                    DrawItem(g, rect, brush);
            }
            else
                DrawItem(g, rect, Brushes.Transparent);
        }

        /// <summary>
        /// Insets the swatch 2 px from the top-left corner and shrinks it by 6 px in width and 5 px
        /// in height, so a 16 px high row gives an 11 px high swatch, then outlines it with the
        /// control text pen.
        /// </summary>
        private static void DrawItem(Graphics g, Rectangle rectElementu, Brush brush)
        {
            Rectangle rectW = new Rectangle(rectElementu.X + 2, rectElementu.Y + 2, rectElementu.Width - 6, rectElementu.Height - 5);
            g.FillRectangle(brush, rectW);
            g.DrawRectangle(SystemPens.ControlText, rectW);
        }

        /// <summary>
        /// Swaps by writing through the item indexer, so the item count stays the same.
        /// </summary>
        private void swapElementsInHistogramColors(int i, int j)
        {
            object val = this.lbHistogramColors.Items[i];
            this.lbHistogramColors.Items[i] = this.lbHistogramColors.Items[j];
            this.lbHistogramColors.Items[j] = val;
        }

        private void btnMoveUp_Click(object sender, EventArgs e)
        {
            if (this.lbHistogramColors.SelectedIndex > 0)
            {//jeżeli zaznaczono element w liście i nie jest on pierwszym elementem tej listy...
                this.swapElementsInHistogramColors(this.lbHistogramColors.SelectedIndex, this.lbHistogramColors.SelectedIndex - 1);
                // Moves the selection with the item so repeated clicks keep moving the same color;
                // this also fires SelectedIndexChanged, which refreshes the button states.
                this.lbHistogramColors.SelectedIndex -= 1;
            }
        }

        private void btnMoveDown_Click(object sender, EventArgs e)
        {
            if (this.lbHistogramColors.SelectedIndex >= 0 && this.lbHistogramColors.SelectedIndex < this.lbHistogramColors.Items.Count - 1)
            {//jeżeli zaznaczono element w liście i nie jest on ostatnim elementem tej listy...
                this.swapElementsInHistogramColors(this.lbHistogramColors.SelectedIndex, this.lbHistogramColors.SelectedIndex + 1);
                // Same as in btnMoveUp_Click: the selection follows the moved color.
                this.lbHistogramColors.SelectedIndex += 1;
            }
        }

        private void lbHistogramColors_SelectedIndexChanged(object sender, EventArgs e)
        {
            // With no selection (-1) on a non-empty list, Move down stays enabled, because -1 is
            // less than Count - 1; btnMoveDown_Click checks for a selection itself. Insert needs a
            // selection, while Add does not.
            this.btnMoveUp.Enabled = this.lbHistogramColors.SelectedIndex > 0;
            this.btnMoveDown.Enabled = this.lbHistogramColors.SelectedIndex < this.lbHistogramColors.Items.Count - 1;
            this.btnInsert.Enabled = this.lbHistogramColors.SelectedIndex >= 0;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            // Does nothing when no item is selected.
            if (this.lbHistogramColors.SelectedIndex >= 0)
                this.lbHistogramColors.Items.RemoveAt(this.lbHistogramColors.SelectedIndex);
        }

        /// <summary>
        /// Zmienia sposób wyświetlania elementów formy dostosowując go do wybranego rodzaju rysunku
        /// </summary>
        private void cbPlotType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Indices 2 and 3 are the heat map and focus map entries of cbPlotType. For them the
            // histogram groups are enabled and the point and path color group is disabled; for
            // every other plot type it is the other way round.
            this.gbHistogramParameters.Enabled = (this.cbPlotType.SelectedIndex == 2 || this.cbPlotType.SelectedIndex == 3);
            this.gbHistogramColors.Enabled = this.gbHistogramParameters.Enabled;
            this.gbColors.Enabled = !this.gbHistogramColors.Enabled;
        }

        private void btnInsert_Click(object sender, EventArgs e)
        {
            // Inserts before the selected item, so with [A, B, C] and B selected, inserting X
            // gives [A, X, B, C]. Nothing happens without a selection.
            if (this.lbHistogramColors.SelectedIndex >= 0)
                this.lbHistogramColors.Items.Insert(this.lbHistogramColors.SelectedIndex, this.cbColorToInsert.SelectedColor);
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            // Appends at the end whatever is selected; the same color may appear more than once in
            // the map.
            this.lbHistogramColors.Items.Add(this.cbColorToInsert.SelectedColor);
        }
    }
}
