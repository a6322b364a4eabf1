/*
 * Plots one gaze-derived quantity against time or record index, and paints a strip of coloured
 * gaze events under the plot. The constructor runs the position-change and event analyses once and
 * fills both axis lists. Each change to a combo box maps the chosen Y text to axisYValue, then
 * sets the graph's X range, threshold lines, step and Y range. The graph pulls every point through
 * lineGraph1_GetYValue, which reads axisYValue and the X combo index to choose between raw sheet
 * positions and per-eye speed or acceleration. The event strip scales event times by the same X
 * range the last selection set.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data;
using QuariLix.Gaze.Data.Analysis;
using QuariLix.Graphs;

namespace QuariLix.Gaze.GazeDataExplorer
{
    public partial class TimePlotForm : Form
    {
        #region constants

        /// <summary>
        /// None is the value before any selection and for combo text that matches no description
        /// below.
        /// </summary>
        private enum AxisYValue { None, XValue, LeftPositionX, LeftPositionY, RightPositionX, RightPositionY, LeftSpeed, LeftAcceleration, RightSpeed, RightAcceleration};

        /// <summary>
        /// These strings serve both as combo items and as switch labels in
        /// axesComboBox_SelectedIndexChanged, so an item's text must equal its constant exactly or
        /// the selection maps to None.
        /// </summary>
        private const string axisY_xValueDescription = "X-axis value";
        private const string axisY_leftPositionXDescription = "Left eye, position x-coordinate";
        private const string axisY_leftPositionYDescription = "Left eye, position y-coordinate";
        private const string axisY_rightPositionXDescription = "Right eye, position x-coordinate";
        private const string axisY_rightPositionYDescription = "Right eye, position y-coordinate";
        private const string axisY_leftSpeedDescription = "Left eye, speed";
        private const string axisY_leftAccelerationDescription = "Left eye, acceleration";
        private const string axisY_rightSpeedDescription = "Right eye, speed";
        private const string axisY_rightAccelerationDescription = "Right eye, acceleration";

        #endregion

        #region data

        IGazeDataSheet gazeData;
        GazeEventsAnalysisSettings eventsAnalysisSettings;
        /// <summary>
        /// Per-eye speed and acceleration, built once from gazeData in the constructor and read by
        /// getYValue and the X-range setup.
        /// </summary>
        GazePositionChangesAnalysis gazePositionChangesAnalysis;
        /// <summary>
        /// Assigned only in the constructor; panel1_Paint draws one band per element.
        /// </summary>
        GazeEvent[] gazeEvents;
        /// <summary>
        /// Written by the selection handler and read by the graph callback, so it must be set
        /// before the graph samples values.
        /// </summary>
        private AxisYValue axisYValue = AxisYValue.None;

        #endregion

        #region constructors

        public TimePlotForm(IGazeDataSheet gazeData, GazeEventsAnalysisSettings eventsAnalysisSettings)
        {
            // Controls must exist before items are added below. Setting SelectedIndex later raises
            // the designer-wired SelectedIndexChanged, so the handler already runs during
            // construction.
            InitializeComponent();

            // The wait cursor covers the analysis work below; the previous cursor is restored at
            // the end.
            Cursor oldC = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;

            this.gazeData = gazeData;
            this.eventsAnalysisSettings = eventsAnalysisSettings;
            gazePositionChangesAnalysis = new GazePositionChangesAnalysis(gazeData);

            GazeAnalysis gazeAnalysis = new GazeAnalysis(gazeData, eventsAnalysisSettings);
            gazeEvents = gazeAnalysis.Events;

            axisXComboBox.Items.Add("Seconds from beginning");
            axisXComboBox.Items.Add("Record index");
            // This fires the handler while the Y list has no selection yet, so the handler returns
            // at its -1 check; the full setup happens when Y is selected.
            axisXComboBox.SelectedIndex = 0;

            // Y choices appear only for eyes with position data, left eye first. With both eyes,
            // index 2 is left speed; with only the right eye, it is right speed.
            if (gazeData.IsLeftEyeGazePositionPresent)
            {
                axisYComboBox.Items.Add(axisY_leftPositionXDescription);
                axisYComboBox.Items.Add(axisY_leftPositionYDescription);
                axisYComboBox.Items.Add(axisY_leftSpeedDescription);
                axisYComboBox.Items.Add(axisY_leftAccelerationDescription);
            }

            if (gazeData.IsRightEyeGazePositionPresent)
            {
                axisYComboBox.Items.Add(axisY_rightPositionXDescription);
                axisYComboBox.Items.Add(axisY_rightPositionYDescription);
                axisYComboBox.Items.Add(axisY_rightSpeedDescription);
                axisYComboBox.Items.Add(axisY_rightAccelerationDescription);
            }

            // Setting this fires the handler with both lists selected, which performs the first
            // full graph setup.
            axisYComboBox.SelectedIndex = 2;

            Cursor.Current = oldC;
        }

        /// <summary>
        /// Returns the plotted value for one X. Position choices read the sheet directly; all other
        /// choices read the change analysis for one eye.
        /// </summary>
        void getYValue(ComboBox axisXComboBox, ComboBox axisYComboBox, double x, out double y)
        {
            // While either list has no selection, such as during construction, every point is 0.
            if (axisXComboBox.SelectedIndex == -1 || axisYComboBox.SelectedIndex == -1)
                y = 0;
            else
            {
                if (axisYContainsPosition())
                {
                    GazePositionCoordinates lp, rp;
                    int index;
                    switch (axisXComboBox.SelectedIndex)
                    {
                        // Seconds from the start go straight to the sheet lookup; the returned
                        // index is not used. Any other X index is treated as seconds.
                        case 0: default: gazeData.GetGazePosition(x, out index, out lp, out rp); break;
                        case 1:
                            DateTime time;
                            // x is truncated to an int, so for non-negative x a fractional step
                            // between records reads the earlier record, e.g. 41.7 reads record 41.
                            gazeData.GetGazePosition((int)x, out time, out lp, out rp);
                            break;
                    }
                    // Only the four position values reach this point, because
                    // axisYContainsPosition gated the branch.
                    switch (axisYValue)
                    {
                        case AxisYValue.LeftPositionX: y = lp.X; break;
                        case AxisYValue.LeftPositionY: y = lp.Y; break;
                        case AxisYValue.RightPositionX: y = rp.X; break;
                        case AxisYValue.RightPositionY: y = rp.Y; break;
                        default: y = 0; break;
                    }
                }
                else
                {
                    EyeLaterality eyeLaterality;
                    switch (axisYValue)
                    {
                        case AxisYValue.LeftSpeed:
                        case AxisYValue.LeftAcceleration:
                            eyeLaterality = EyeLaterality.Left;
                            break;
                        case AxisYValue.RightSpeed:
                        case AxisYValue.RightAcceleration:
                            eyeLaterality = EyeLaterality.Right;
                            break;
                        // None and XValue fall back to the left eye here, and to speed below.
                        default: eyeLaterality = EyeLaterality.Left; break;
                    }

                    GazePositionChange positionChange;
                    switch (axisXComboBox.SelectedIndex)
                    {
                        case 0: 
                        default:
                            // The change analysis is keyed by absolute milliseconds. For example,
                            // x = 2.5 s with a start of 1000 ms looks up 3500 ms.
                            double miliseconds = GazeDataHelper.SecondsToMiliseconds(x) + gazePositionChangesAnalysis.StartTimeMiliseconds;
                            positionChange = gazePositionChangesAnalysis.GetGazePositionChange(eyeLaterality, miliseconds); 
                            break;
                        case 1: 
                            // In index mode the index counts that eye's position changes, which is
                            // why the X range uses the per-eye change count.
                            int index = (int)x;
                            positionChange = gazePositionChangesAnalysis.GetGazePositionChange(eyeLaterality, index);
                            break;
                    }
                    switch (axisYValue)
                    {
                        case AxisYValue.LeftSpeed:
                        case AxisYValue.RightSpeed:
                        default:
                            y = positionChange.Speed;
                            break;
                        case AxisYValue.LeftAcceleration:
                        case AxisYValue.RightAcceleration:
                            y = positionChange.AccelerationValue;
                            break;
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// The graph calls this for each X it samples; it passes the form's own combos to
        /// getYValue.
        /// </summary>
        private void lineGraph1_GetYValue(double x, out double y)
        {
            getYValue(axisXComboBox, axisYComboBox, x, out y);
        }

        private void axesComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (axisXComboBox.SelectedIndex == -1 || axisYComboBox.SelectedIndex == -1)
                return;

            // Old threshold lines are cleared first, so a position plot shows none.
            lineGraph1.setHorizontalLinesAt(null);

            // Resetting to None first keeps an unmatched text from leaving the previous choice in
            // place.
            axisYValue = AxisYValue.None;
            switch (axisYComboBox.SelectedItem.ToString())
            { 
                case axisY_xValueDescription: axisYValue = AxisYValue.XValue; break;
                case axisY_leftPositionXDescription: axisYValue = AxisYValue.LeftPositionX; break;
                case axisY_leftPositionYDescription: axisYValue = AxisYValue.LeftPositionY; break;
                case axisY_rightPositionXDescription: axisYValue = AxisYValue.RightPositionX; break;
                case axisY_rightPositionYDescription: axisYValue = AxisYValue.RightPositionY; break;
                case axisY_leftSpeedDescription: axisYValue = AxisYValue.LeftSpeed; break;
                case axisY_leftAccelerationDescription: axisYValue = AxisYValue.LeftAcceleration; break;
                case axisY_rightSpeedDescription: axisYValue = AxisYValue.RightSpeed; break;
                case axisY_rightAccelerationDescription: axisYValue = AxisYValue.RightAcceleration; break;
            }

            lineGraph1.MinimumX = 0;
            switch (axisXComboBox.SelectedIndex)
            {
                case 0/*seconds*/:
                    if (axisYContainsPosition())
                    {
                        // This needs at least one sample. The range is the last timestamp minus
                        // the first, e.g. samples 12.5 s apart give MaximumX 12.5.
                        DateTime start = gazeData.Samples[0].Time;
                        DateTime end = gazeData.Samples.Last().Time;
                        double duration = (end - start).TotalSeconds;
                        lineGraph1.MaximumX = duration;
                    }
                    else
                    {
                        // Speed and acceleration use the analysis's own duration, converted to
                        // seconds, instead of the sample timestamps.
                        lineGraph1.MaximumX = GazeDataHelper.MilisecondsToSeconds(gazePositionChangesAnalysis.DurationMiliseconds);
                    }
                    break;
                case 1/*index*/:
                    if (axisYContainsPosition())
                    {
                        // X runs from 0 to the last record index, so every integer x that
                        // getYValue casts is a record of the sheet.
                        lineGraph1.MaximumX = gazeData.SampleCount - 1;
                    }
                    else
                    {
                        // For None and XValue, MaximumX keeps the value from the previous
                        // selection.
                        switch (axisYValue)
                        {
                            case AxisYValue.LeftSpeed:
                            case AxisYValue.LeftAcceleration:
                                lineGraph1.MaximumX = gazePositionChangesAnalysis.LeftEyePositionChangesCount - 1;
                                break;
                            case AxisYValue.RightSpeed:
                            case AxisYValue.RightAcceleration:
                                lineGraph1.MaximumX = gazePositionChangesAnalysis.RightEyePositionChangesCount - 1;
                                break;
                        }
                    }
                    break;
            }
            
            switch (axisYValue)
            {
                case AxisYValue.LeftSpeed:
                case AxisYValue.RightSpeed:
                    // Both lines come from the same settings object that was passed to
                    // GazeAnalysis, so the speed curve can be compared with those velocities.
                    lineGraph1.setHorizontalLinesAt(new double[] { eventsAnalysisSettings.VM_SaccadeThresholdVelocity, eventsAnalysisSettings.VM_MinimalSaccadePeakVelocity });

                    break;
                case AxisYValue.LeftAcceleration:
                case AxisYValue.RightAcceleration:
                    lineGraph1.setHorizontalLinesAt(new double[] {eventsAnalysisSettings.VM_SaccadeThresholdAcceleration});
                    break;
            }

            // Step is X units per pixel of graph width. For example, 60 s on a 1040-px graph gives
            // a step of about 0.0577 s.
            lineGraph1.Step = lineGraph1.MaximumX / lineGraph1.Width;

            // This runs after the X range, step and axisYValue are all in place. The status label
            // then shows the resulting ranges.
            lineGraph1.DetectYRange();
            toolStripStatusLabel2.Text = "X: " + lineGraph1.MinimumX + " - " + lineGraph1.MaximumX
                + ", Y: " + lineGraph1.MinimumY + " - " + lineGraph1.MaximumY;

            lineGraph1.AutoAdjustTicks(10);

            // Refresh repaints the whole form, including the event strip, which depends on the new
            // X range.
            Refresh();
        }

        /// <summary>
        /// Besides choosing the lookup in getYValue, this decides whether the X range comes from
        /// the sheet or from the change analysis.
        /// </summary>
        bool axisYContainsPosition()
        {
            return
                axisYValue == AxisYValue.LeftPositionX ||
                axisYValue == AxisYValue.LeftPositionY ||
                axisYValue == AxisYValue.RightPositionX ||
                axisYValue == AxisYValue.RightPositionY;
        }

        /// <summary>
        /// The step is kept at one per pixel for the new width. The strip is invalidated because
        /// its band positions scale with its width.
        /// </summary>
        private void GazeLineGraphForm_Resize(object sender, EventArgs e)
        {
            lineGraph1.Step = lineGraph1.MaximumX / lineGraph1.Width;
            panel1.Invalidate();
        }

        private void lineGraph1_MouseLeave(object sender, EventArgs e)
        {
            lbPointedValue.Text = "---";
        }

        private void lineGraph1_PointUnderCursor(object sender, QuariLix.Graphs.LineGraph.PointUnderCursorEventArgs e)
        {
            toolStripStatusLabel3.Text = "Pointed value:";

            double x = e.PlotValueX;
            double y = e.PlotValueY;

            // NaN means there is no point under the cursor, so the placeholder is shown, as on
            // mouse leave.
            if (double.IsNaN(x) || double.IsNaN(y))
                lbPointedValue.Text = "---";
            else
            {
                // Values are rounded to three decimals with Math.Round's default to-even rule,
                // e.g. 1.23456 becomes 1.235.
                x = System.Math.Round(x * 1000) / 1000;
                y = System.Math.Round(y * 1000) / 1000;
                lbPointedValue.Text = "(" + x + "; " + y + ")";
            }
        }

        private void panel1_Paint(object sender, PaintEventArgs e)
        {
            // Each setting is an RGB triple. Indices 0 to 2 must exist, and each component must be
            // 0..255, or FromArgb throws.
            Color fixationColor = Color.FromArgb(
                eventsAnalysisSettings.FixationColorRGB[0],
                eventsAnalysisSettings.FixationColorRGB[1],
                eventsAnalysisSettings.FixationColorRGB[2]);

            Color saccadeColor = Color.FromArgb(
                eventsAnalysisSettings.SaccadeColorRGB[0],
                eventsAnalysisSettings.SaccadeColorRGB[1],
                eventsAnalysisSettings.SaccadeColorRGB[2]);

            Color blinkColor = Color.FromArgb(
                eventsAnalysisSettings.BlinkColorRGB[0],
                eventsAnalysisSettings.BlinkColorRGB[1],
                eventsAnalysisSettings.BlinkColorRGB[2]);

            Graphics g = e.Graphics;

            foreach (GazeEvent gevent in gazeEvents)
            {
                // The X span of the graph, the same for every event; the positions below are
                // fractions of it.
                double s = lineGraph1.MaximumX - lineGraph1.MinimumX;
                double startX = 0, endX = 0;
                switch (axisXComboBox.SelectedIndex)
                {
                    case 0: 
                        // Event times are absolute milliseconds, while the sheet start is in
                        // microseconds. The start is turned into milliseconds, with its fraction
                        // of a second kept, and subtracted, so the result is seconds from the
                        // beginning. It is then divided by the X range to get a 0..1 fraction.
                        // For example, an event 3 s after the start with a 60 s range gives 0.05,
                        // which is 52 px on a 1040-px strip.
                        startX = GazeDataHelper.MilisecondsToSeconds(gevent.StartTimeMiliseconds - GazeDataHelper.MicrosecondsToMiliseconds(gazeData.StartTimeMicroseconds));
                        endX = GazeDataHelper.MilisecondsToSeconds(gevent.EndTimeMiliseconds - GazeDataHelper.MicrosecondsToMiliseconds(gazeData.StartTimeMicroseconds));
                        startX /= s;
                        endX /= s;
                        break;
                    case 1: 
                        // Record indices become fractions of the range. For example, records
                        // 100..150 on range 0..999 give about 0.100..0.150, or roughly 104..156 px
                        // on a 1040-px strip.
                        startX = (gevent.StartRecordIndex - lineGraph1.MinimumX) / s;
                        endX = (gevent.EndRecordIndex - lineGraph1.MinimumX) / s;
                        break;
            }

                // Only the start is clamped at 0 and only the end at 1, so an event partly outside
                // the range is cut at the strip edge.
                if (startX < 0) startX = 0;
                if (endX > 1) endX = 1;

                // The cast truncates toward zero, so band edges snap to whole pixels.
                int si = (int)(startX * panel1.Width);
                int ei = (int)(endX * panel1.Width);



                // States other than the three listed keep a transparent brush. A new brush is made
                // for each event and disposed after its fill.
                SolidBrush brush = new SolidBrush(Color.Transparent);

                switch (gevent.GazeState)
                {
                    case GazeState.Fixation: brush.Color = fixationColor;
                        break;
                    case GazeState.Saccade: brush.Color = saccadeColor;
                        break;
                    case GazeState.Blink: brush.Color = blinkColor;
                        break;
                }

                // Each band spans the full strip height; equal edges give a zero-width band.
                g.FillRectangle(brush, si, 0, ei - si, panel1.Height);
                brush.Dispose();

            }
        }

        private void panel1_MouseMove(object sender, MouseEventArgs e)
        {
            // This caption stays until the graph's PointUnderCursor handler sets it back to
            // "Pointed value:".
            toolStripStatusLabel3.Text = "Pointed event:";
            lbPointedValue.Text = "Not implemented!!!";
        }
    }
}
