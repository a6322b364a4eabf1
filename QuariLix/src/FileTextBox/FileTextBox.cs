using System;
using System.Windows.Forms;

namespace QuariLix.FileTextBox
{
    /// <summary>
    /// How the Browse button picks a file: CustomDialog opens a file dialog set up by the
    /// control's Filter, FilterIndex, DefaultExtension, DialogTitle and FileMustExists.
    /// </summary>
    public enum BrowseMode
    {
        CustomDialog
    }

    /// <summary>
    /// A labelled text box holding a file path, with a Browse button that picks the file in a
    /// dialog and a Clear button that empties the path.
    /// </summary>
    public class FileTextBox : UserControl
    {
        private readonly Label label = new Label();
        private readonly TextBox textBox = new TextBox();
        private readonly Button browseButton = new Button();
        private readonly Button clearButton = new Button();
        private bool clearButtonVisible = true;

        public FileTextBox()
        {
            label.AutoSize = true;
            label.Location = new System.Drawing.Point(0, 0);
            textBox.Location = new System.Drawing.Point(0, 22);
            textBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            browseButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            clearButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            browseButton.Click += (sender, e) => Browse();
            clearButton.Click += (sender, e) => FilePath = "";
            Controls.AddRange(new Control[] { label, textBox, browseButton, clearButton });
            BrowseButtonCaption = "Browse...";
            ClearButtonCaption = "Clear";
            BrowseMode = BrowseMode.CustomDialog;
            Filter = "";
            FilterIndex = 1;
            DefaultExtension = "";
            DialogTitle = "";
            Size = new System.Drawing.Size(332, 51);
        }

        public string Label { get { return label.Text; } set { label.Text = value; } }
        public string FilePath { get { return textBox.Text; } set { textBox.Text = value; } }
        public bool TextBoxIsReadOnly { get { return textBox.ReadOnly; } set { textBox.ReadOnly = value; } }
        public string BrowseButtonCaption { get { return browseButton.Text; } set { browseButton.Text = value; } }
        public string ClearButtonCaption { get { return clearButton.Text; } set { clearButton.Text = value; } }
        public bool ClearButtonVisible
        {
            get { return clearButtonVisible; }
            set { clearButtonVisible = clearButton.Visible = value; OnResize(EventArgs.Empty); }
        }
        public BrowseMode BrowseMode { get; set; }
        public string Filter { get; set; }
        public int FilterIndex { get; set; }
        public string DefaultExtension { get; set; }
        public string DialogTitle { get; set; }
        public bool FileMustExists { get; set; }

        /// <summary>
        /// The buttons keep the right end of the second row; the text box takes the rest.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            int right = ClientSize.Width;
            foreach (Button button in new[] { clearButton, browseButton })
            {
                if (button == clearButton && !clearButtonVisible) continue;
                button.SetBounds(right - 80, 20, 80, textBox.Height + 2);
                right -= 84;
            }
            textBox.Width = Math.Max(0, right);
        }

        /// <summary>
        /// Opens the file dialog at the current path; choosing a file sets FilePath.
        /// </summary>
        public void Browse()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = Filter;
                dialog.FilterIndex = FilterIndex;
                dialog.DefaultExt = DefaultExtension;
                dialog.Title = DialogTitle;
                dialog.CheckFileExists = FileMustExists;
                dialog.FileName = FilePath;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                    FilePath = dialog.FileName;
            }
        }
    }
}
