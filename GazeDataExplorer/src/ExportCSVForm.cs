/*
 * A modal dialog that collects the options for writing gaze data. The caller builds it with column
 * names and a purpose, shows it, and reads its properties after OK. For ExportCSV only the column
 * list and the two extra-column boxes are visible; for SaveIDFAs only the time boxes are; the
 * decimal buttons appear in both. The OK handler checks the two time boxes and stores their values
 * before it closes the dialog. Cancel closes it without touching them.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Asks how gaze data is written: for a CSV export, which columns and extra columns go out;
    /// for saving as IDF text, which time window is kept; for both, the decimal separator.
    /// </summary>
    public class ExportCSVForm : Form
    {
        public enum DialogPurpose { ExportCSV, SaveIDFAs }

        private CheckedListBox clbColumns;
        private CheckBox cbRecordIndex, cbRelativeSeconds;
        private RadioButton rbDecimalPoint, rbDecimalComma;
        private TextBox tbStartMiliseconds, tbEndMiliseconds;

        /// <summary>
        /// Indices into the column names given to the constructor, in their order.
        /// </summary>
        public int[] ExportedColumnIndicies { get { return clbColumns.CheckedIndices.Cast<int>().ToArray(); } }
        public bool ExportRecordIndexColumn { get { return cbRecordIndex.Checked; } }
        public bool ExportRelativeSecondsColumn { get { return cbRelativeSeconds.Checked; } }

        /// <summary>
        /// Numbers with a decimal point, or with a decimal comma.
        /// </summary>
        public IFormatProvider ExportFormatProvider
        {
            get
            {
                // Clone gives a writable copy, so the separator can be changed without altering
                // the default culture itself.
                CultureInfo culture = (CultureInfo)GazeDataSettings.DefaultCultureInfo.Clone();
                if (rbDecimalComma.Checked)
                    culture.NumberFormat.NumberDecimalSeparator = ",";
                return culture;
            }
        }

        /// <summary>
        /// The time stamps, in milliseconds, of the first and last sample kept; -1 when none was
        /// typed, which keeps the whole recording.
        /// </summary>
        public long ExportTimeIntervalMilisecondsStart { get; private set; }
        public long ExportTimeIntervalMilisecondsEnd { get; private set; }

        public ExportCSVForm(string[] columnNames, ApplicationSettings applicationSettings, DialogPurpose purpose)
        {
            InitializeComponent(purpose);
            // Every column starts checked, so OK with no changes exports all of them.
            for (int i = 0; i < columnNames.Length; i++)
                clbColumns.Items.Add(columnNames[i], true);
            // Both at -1 means the whole recording, and they keep this value when the dialog is
            // cancelled.
            ExportTimeIntervalMilisecondsStart = -1;
            ExportTimeIntervalMilisecondsEnd = -1;
        }

        private void InitializeComponent(DialogPurpose purpose)
        {
            bool export = purpose == DialogPurpose.ExportCSV;
            Text = export ? "Export to CSV file" : "Save as IDF text file";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoSize = true, Padding = new Padding(8) };
            clbColumns = new CheckedListBox { Name = "clbColumns", Width = 300, Height = 200, CheckOnClick = true, Visible = export };
            cbRecordIndex = new CheckBox { Name = "cbRecordIndex", Text = "Record index column", AutoSize = true, Visible = export };
            cbRelativeSeconds = new CheckBox { Name = "cbRelativeSeconds", Text = "Relative seconds column", AutoSize = true, Visible = export };
            rbDecimalPoint = new RadioButton { Name = "rbDecimalPoint", Text = "Decimal point (1.5)", AutoSize = true, Checked = true };
            rbDecimalComma = new RadioButton { Name = "rbDecimalComma", Text = "Decimal comma (1,5)", AutoSize = true };
            Label timesLabel = new Label { Text = "Time stamps kept [ms] (empty: whole recording):", AutoSize = true, Visible = !export };
            tbStartMiliseconds = new TextBox { Name = "tbStartMiliseconds", Width = 140, Visible = !export };
            tbEndMiliseconds = new TextBox { Name = "tbEndMiliseconds", Width = 140, Visible = !export };
            Button btnOK = new Button { Name = "btnOK", Text = "OK" };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            panel.Controls.AddRange(new Control[] { clbColumns, cbRecordIndex, cbRelativeSeconds, rbDecimalPoint, rbDecimalComma,
                timesLabel, tbStartMiliseconds, tbEndMiliseconds, btnOK, btnCancel });
            Controls.Add(panel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        /// <summary>
        /// Both times or neither must be typed; a time that is not a number keeps the dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            long start, end;
            // If the start fails to parse, the end is not parsed at all. The last test rejects
            // exactly one typed time: start "1000" with an empty end gives 1000 and -1.
            if (!tryParseMiliseconds(tbStartMiliseconds.Text, out start) || !tryParseMiliseconds(tbEndMiliseconds.Text, out end) || (start < 0) != (end < 0))
            {
                MessageBox.Show("Type both times in milliseconds, or neither", Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            ExportTimeIntervalMilisecondsStart = start;
            ExportTimeIntervalMilisecondsEnd = end;
            // btnOK has no DialogResult of its own, so only this line closes the dialog; the early
            // return above leaves it open.
            DialogResult = DialogResult.OK;
        }

        private static bool tryParseMiliseconds(string text, out long miliseconds)
        {
            miliseconds = -1;
            if (string.IsNullOrWhiteSpace(text))
                return true;
            double value;
            // Commas become points, so "1500,7" and "1500.7" both parse. A negative value is
            // refused.
            if (!double.TryParse(text.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value) || value < 0)
                return false;
            // The cast drops the fraction: 1500.7 becomes 1500.
            miliseconds = (long)value;
            return true;
        }
    }
}
