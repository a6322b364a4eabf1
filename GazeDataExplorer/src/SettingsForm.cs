/*
 * A fixed-size modal dialog with one file picker, prefilled from the given settings. The caller
 * shows it, checks the dialog result, then reads IdfConverterExePath.
 */
using System.Windows.Forms;

namespace QuariLix.Gaze.GazeDataExplorer
{
    /// <summary>
    /// Sets the path of the IDF converter, the program that turns binary .idf files into IDF text.
    /// </summary>
    public class SettingsForm : Form
    {
        private readonly FileTextBox.FileTextBox converterFileTextBox;

        public SettingsForm(ApplicationSettings applicationSettings)
        {
            Text = "Settings";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(520, 110);
            // FileMustExists only makes the Browse dialog reject missing files. A path typed into
            // the box is not checked.
            converterFileTextBox = new FileTextBox.FileTextBox
            {
                Name = "converterFileTextBox",
                Label = "IDF converter executable:",
                Filter = "Executable files (*.exe)|*.exe|All files (*.*)|*.*",
                DialogTitle = "IDF converter executable",
                FileMustExists = true,
                ClearButtonVisible = true,
                FilePath = applicationSettings.IdfConverterExePath,
                Location = new System.Drawing.Point(12, 12),
                Width = 496,
            };
            // Setting DialogResult on a button closes the form with that result when the form is
            // shown with ShowDialog.
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(352, 75) };
            Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(433, 75) };
            Controls.AddRange(new Control[] { converterFileTextBox, btnOK, btnCancel });
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Reads the text box live, so it holds any edit even after Cancel; only the dialog result
        /// tells whether to keep it.
        /// </summary>
        public string IdfConverterExePath { get { return converterFileTextBox.FilePath; } }
    }
}
