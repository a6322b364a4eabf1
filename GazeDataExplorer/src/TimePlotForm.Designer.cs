namespace QuariLix.Gaze.GazeDataExplorer
{
    partial class TimePlotForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TimePlotForm));
            this.axisXComboBox = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.axisYComboBox = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel3 = new System.Windows.Forms.ToolStripStatusLabel();
            this.lbPointedValue = new System.Windows.Forms.ToolStripStatusLabel();
            this.lineGraph1 = new QuariLix.Graphs.LineGraph();
            this.panel1 = new System.Windows.Forms.Panel();
            this.button1 = new System.Windows.Forms.Button();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // axisXComboBox
            // 
            this.axisXComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.axisXComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.axisXComboBox.FormattingEnabled = true;
            this.axisXComboBox.Location = new System.Drawing.Point(113, 12);
            this.axisXComboBox.Name = "axisXComboBox";
            this.axisXComboBox.Size = new System.Drawing.Size(776, 24);
            this.axisXComboBox.TabIndex = 0;
            this.axisXComboBox.SelectedIndexChanged += new System.EventHandler(this.axesComboBox_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(95, 17);
            this.label1.TabIndex = 1;
            this.label1.Text = "X-axis values:";
            // 
            // axisYComboBox
            // 
            this.axisYComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.axisYComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.axisYComboBox.FormattingEnabled = true;
            this.axisYComboBox.Location = new System.Drawing.Point(113, 42);
            this.axisYComboBox.Name = "axisYComboBox";
            this.axisYComboBox.Size = new System.Drawing.Size(776, 24);
            this.axisYComboBox.TabIndex = 2;
            this.axisYComboBox.SelectedIndexChanged += new System.EventHandler(this.axesComboBox_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(95, 17);
            this.label2.TabIndex = 3;
            this.label2.Text = "Y-axis values:";
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1,
            this.toolStripStatusLabel2,
            this.toolStripStatusLabel3,
            this.lbPointedValue});
            this.statusStrip1.Location = new System.Drawing.Point(0, 453);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1064, 29);
            this.statusStrip1.TabIndex = 5;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(54, 24);
            this.toolStripStatusLabel1.Text = "Range:";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Margin = new System.Windows.Forms.Padding(0, 3, 20, 2);
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(151, 24);
            this.toolStripStatusLabel2.Text = "toolStripStatusLabel2";
            // 
            // toolStripStatusLabel3
            // 
            this.toolStripStatusLabel3.BorderSides = System.Windows.Forms.ToolStripStatusLabelBorderSides.Left;
            this.toolStripStatusLabel3.Name = "toolStripStatusLabel3";
            this.toolStripStatusLabel3.Size = new System.Drawing.Size(106, 24);
            this.toolStripStatusLabel3.Text = "Pointed value:";
            // 
            // lbPointedValue
            // 
            this.lbPointedValue.BackColor = System.Drawing.SystemColors.Control;
            this.lbPointedValue.Name = "lbPointedValue";
            this.lbPointedValue.Size = new System.Drawing.Size(27, 24);
            this.lbPointedValue.Text = "---";
            // 
            // lineGraph1
            // 
            this.lineGraph1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lineGraph1.AutoDetectYRange = true;
            this.lineGraph1.BackColor = System.Drawing.Color.White;
            this.lineGraph1.BorderColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lineGraph1.GraphMargin = 0;
            this.lineGraph1.GridColor = System.Drawing.SystemColors.Control;
            this.lineGraph1.GridVisible = true;
            this.lineGraph1.HorizontalLinesColor = System.Drawing.SystemColors.ActiveCaption;
            this.lineGraph1.Location = new System.Drawing.Point(12, 83);
            this.lineGraph1.MaximumX = 100D;
            this.lineGraph1.MaximumY = double.MinValue;
            this.lineGraph1.MinimumX = 0D;
            this.lineGraph1.MinimumY = double.MaxValue;
            this.lineGraph1.Name = "lineGraph1";
            this.lineGraph1.PlotColor = System.Drawing.SystemColors.ControlText;
            this.lineGraph1.PlotColor1 = System.Drawing.Color.Empty;
            this.lineGraph1.PlotColor2 = System.Drawing.Color.Empty;
            this.lineGraph1.PlotColor3 = System.Drawing.Color.Empty;
            this.lineGraph1.Size = new System.Drawing.Size(1040, 336);
            this.lineGraph1.Step = 1D;
            this.lineGraph1.TabIndex = 4;
            this.lineGraph1.TicksXEnd = 100D;
            this.lineGraph1.TicksXStart = 0D;
            this.lineGraph1.TicksXStep = 1D;
            this.lineGraph1.TicksXVisible = false;
            this.lineGraph1.TicksYEnd = 100D;
            this.lineGraph1.TicksYStart = 0D;
            this.lineGraph1.TicksYStep = 1D;
            this.lineGraph1.TicksYVisible = false;
            this.lineGraph1.VerticalLinesColor = System.Drawing.SystemColors.Control;
            this.lineGraph1.GetYValue += new QuariLix.Graphs.LineGraph.GetYValueHandler(this.lineGraph1_GetYValue);
            this.lineGraph1.PointUnderCursor += new QuariLix.Graphs.LineGraph.PointUnderCursorHandler(this.lineGraph1_PointUnderCursor);
            this.lineGraph1.MouseLeave += new System.EventHandler(this.lineGraph1_MouseLeave);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(12, 425);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1040, 20);
            this.panel1.TabIndex = 6;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
            this.panel1.MouseMove += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseMove);
            // 
            // button1
            // 
            this.button1.BackColor = System.Drawing.Color.Yellow;
            this.button1.Location = new System.Drawing.Point(907, 39);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(145, 28);
            this.button1.TabIndex = 7;
            this.button1.Text = "Event settings";
            this.button1.UseVisualStyleBackColor = false;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.BackColor = System.Drawing.Color.Yellow;
            this.checkBox1.Location = new System.Drawing.Point(907, 15);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(105, 21);
            this.checkBox1.TabIndex = 8;
            this.checkBox1.Text = "Log-scale Y";
            this.checkBox1.UseVisualStyleBackColor = false;
            // 
            // TimePlotForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1064, 482);
            this.Controls.Add(this.checkBox1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.lineGraph1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.axisYComboBox);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.axisXComboBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "TimePlotForm";
            this.Text = "Gaze Time Plot";
            this.Resize += new System.EventHandler(this.GazeLineGraphForm_Resize);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ComboBox axisXComboBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox axisYComboBox;
        private System.Windows.Forms.Label label2;
        private QuariLix.Graphs.LineGraph lineGraph1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel3;
        private System.Windows.Forms.ToolStripStatusLabel lbPointedValue;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox checkBox1;
    }
}
