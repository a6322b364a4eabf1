/*
 * A dialog that previews a CSV file and maps its columns onto IDF gaze columns. The constructor
 * reads up to 20 leading lines once; they supply both the preview and the header. When it sets the
 * separator index, SelectedIndexChanged runs fillColumnComboBoxes, which splits the header and
 * refills the time and eye boxes. Each eye box has "(none)" at index 0, so its index minus one is
 * a column of a split line. After OK, the caller reads GazeData, which rereads the whole file with
 * the chosen separator and number format.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Shows the first lines of a CSV file and asks how to read it: the separator, the decimal
    /// separator, the column of time stamps in microseconds and the columns of each eye's X and Y
    /// (either eye may be absent). The first line holds the column names.
    /// </summary>
    public class ImportCSVFile : Form
    {
        /// <summary>
        /// Only these lines are read for the preview; the first of them is the header.
        /// </summary>
        private const int previewLineCount = 20;
        private const string noColumn = "(none)";
        /// <summary>
        /// Kept in the same order as the items of cbSeparator, so the selected index picks the
        /// character directly.
        /// </summary>
        private static readonly char[] separators = { ';', ',', '\t', ' ' };

        private readonly string filename;
        private readonly string[] firstLines;
        private TextBox tbPreview;
        private ComboBox cbSeparator, cbNumberFormat, cbTime, cbLeftX, cbLeftY, cbRightX, cbRightY;

        public ImportCSVFile(string filename)
        {
            this.filename = filename;
            // ReadLines streams the file and Take stops early, so a large file is not read whole
            // here. An empty file gives an empty array.
            firstLines = File.ReadLines(filename).Take(previewLineCount).ToArray();
            InitializeComponent();
            tbPreview.Lines = firstLines;
            // With no lines the header is empty and every separator gives one piece.
            // OrderByDescending keeps ties in order, so the semicolon wins. For "t;lx;ly" the
            // semicolon gives 3 pieces and the others 1.
            string header = firstLines.Length > 0 ? firstLines[0] : "";
            // The separator that splits the column names into most pieces is offered first.
            cbSeparator.SelectedIndex = Array.IndexOf(separators, separators.OrderByDescending(c => header.Split(c).Length).First());
            cbNumberFormat.SelectedIndex = 0;
        }

        private void InitializeComponent()
        {
            Text = "Import CSV file " + Path.GetFileName(filename);
            StartPosition = FormStartPosition.CenterParent;
            tbPreview = new TextBox { Multiline = true, ReadOnly = true, WordWrap = false, ScrollBars = ScrollBars.Both, Width = 600, Height = 200 };
            cbSeparator = newComboBox("cbSeparator", "Semicolon (;)", "Comma (,)", "Tab", "Space");
            cbNumberFormat = newComboBox("cbNumberFormat", "Decimal point (1.5)", "Decimal comma (1,5)");
            cbTime = newComboBox("cbTime");
            cbLeftX = newComboBox("cbLeftX");
            cbLeftY = newComboBox("cbLeftY");
            cbRightX = newComboBox("cbRightX");
            cbRightY = newComboBox("cbRightY");
            cbSeparator.SelectedIndexChanged += (sender, e) => fillColumnComboBoxes();

            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            table.Controls.Add(tbPreview);
            table.SetColumnSpan(tbPreview, 2);
            string[] labels = { "Separator:", "Numbers:", "Time [µs]:", "Left eye X:", "Left eye Y:", "Right eye X:", "Right eye Y:" };
            ComboBox[] boxes = { cbSeparator, cbNumberFormat, cbTime, cbLeftX, cbLeftY, cbRightX, cbRightY };
            for (int i = 0; i < labels.Length; i++)
            {
                table.Controls.Add(new Label { Text = labels[i], AutoSize = true, Anchor = AnchorStyles.Left });
                table.Controls.Add(boxes[i]);
            }
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            table.Controls.Add(btnOK);
            table.Controls.Add(btnCancel);
            Controls.Add(table);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
        }

        private static ComboBox newComboBox(string name, params string[] items)
        {
            ComboBox comboBox = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
            comboBox.Items.AddRange(items);
            return comboBox;
        }

        /// <summary>
        /// Reading this before a separator is selected uses index -1 and throws.
        /// </summary>
        private char separator { get { return separators[cbSeparator.SelectedIndex]; } }

        /// <summary>
        /// Lists the column names for the time and eye boxes; an eye column whose name is the IDF
        /// name of that column is chosen, the others start at none.
        /// </summary>
        private void fillColumnComboBoxes()
        {
            // The names are compared as split, without trimming.
            string[] columnNames = firstLines.Length > 0 ? firstLines[0].Split(separator) : new string[0];
            GazeDataColumnNames idfNames = GazeDataColumnNames.IdfDefault;
            cbTime.Items.Clear();
            cbTime.Items.AddRange(columnNames);
            // The time box defaults to the first column, or to nothing when the header is empty.
            cbTime.SelectedIndex = columnNames.Length > 0 ? 0 : -1;
            fillEyeComboBox(cbLeftX, columnNames, idfNames.ColumnNameOfLeftEyeGazePositionXCoordinate);
            fillEyeComboBox(cbLeftY, columnNames, idfNames.ColumnNameOfLeftEyeGazePositionYCoordinate);
            fillEyeComboBox(cbRightX, columnNames, idfNames.ColumnNameOfRightEyeGazePositionXCoordinate);
            fillEyeComboBox(cbRightY, columnNames, idfNames.ColumnNameOfRightEyeGazePositionYCoordinate);
        }

        private static void fillEyeComboBox(ComboBox comboBox, string[] columnNames, string idfName)
        {
            comboBox.Items.Clear();
            comboBox.Items.Add(noColumn);
            comboBox.Items.AddRange(columnNames);
            // IndexOf gives -1 when the IDF name is absent, so adding one selects "(none)". A
            // match at column 2 selects item 3.
            comboBox.SelectedIndex = Array.IndexOf(columnNames, idfName) + 1;
        }

        /// <summary>
        /// Reads the whole file as chosen, into an IDF text document whose columns carry the IDF
        /// names, so that it is saved, exported and analysed like loaded IDF data. An eye counts as
        /// present only when both its columns are chosen.
        /// </summary>
        public IGazeDataSheet GazeData
        {
            get
            {
                // The group separator is cleared so that, when the decimal separator becomes a
                // comma, a comma does not also stand as the group separator.
                CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
                culture.NumberFormat.NumberGroupSeparator = "";
                if (cbNumberFormat.SelectedIndex == 1)
                    culture.NumberFormat.NumberDecimalSeparator = ",";

                GazeDataColumnNames names = GazeDataColumnNames.IdfDefault;
                // The time, record type and trial number columns always come first; eye columns
                // follow only for the eyes present.
                List<string> columnNames = new List<string> { names.ColumnNameOfTimeTicks, names.ColumnNameOfRecordType, names.ColumnNameOfTrialNumber };
                List<int> dataColumns = new List<int>();
                // Index 0 is "(none)". If only one coordinate of an eye is chosen, that eye is
                // dropped entirely.
                if (cbLeftX.SelectedIndex > 0 && cbLeftY.SelectedIndex > 0)
                {
                    columnNames.AddRange(new[] { names.ColumnNameOfLeftEyeGazePositionXCoordinate, names.ColumnNameOfLeftEyeGazePositionYCoordinate });
                    // Minus one turns a box index into the index of a value in a split line.
                    dataColumns.AddRange(new[] { cbLeftX.SelectedIndex - 1, cbLeftY.SelectedIndex - 1 });
                }
                if (cbRightX.SelectedIndex > 0 && cbRightY.SelectedIndex > 0)
                {
                    columnNames.AddRange(new[] { names.ColumnNameOfRightEyeGazePositionXCoordinate, names.ColumnNameOfRightEyeGazePositionYCoordinate });
                    dataColumns.AddRange(new[] { cbRightX.SelectedIndex - 1, cbRightY.SelectedIndex - 1 });
                }

                List<IGazeDataSample> samples = new List<IGazeDataSample>();
                // Skip(1) passes over the header line. Blank lines are ignored below.
                foreach (string line in File.ReadLines(filename).Skip(1))
                {
                    if (line.Trim().Length == 0)
                        continue;
                    string[] values = line.Split(separator);
                    // The time is parsed as a double and truncated, so "1234.9" gives 1234. A line
                    // too short for the chosen column, or a time that is not a number, throws out
                    // of the getter.
                    long microseconds = (long)double.Parse(values[cbTime.SelectedIndex], NumberStyles.Float, culture);
                    // Values follow the order of the eye names added above: left X, left Y, then
                    // right X, right Y.
                    StringDouble[] data = dataColumns.Select(column => new StringDouble(values[column], culture)).ToArray();
                    samples.Add(new IdfDataSample(microseconds, 1, data));
                }
                // A file with only a header, or only blank lines, throws here rather than giving
                // an empty document.
                if (samples.Count == 0)
                    throw new Exception("No samples in file");

                return new IdfTxtDocument(new IdfHeader(), columnNames.ToArray(), samples, new List<IdfMessage>(), names);
            }
        }
    }
}
