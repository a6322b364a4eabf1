namespace QuariLix.Gaze.GazeDataExplorer {
    partial class PlotSettingsForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlotSettingsForm));
            this.btnApply = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.gbDrawnElements = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbClippingType = new System.Windows.Forms.ComboBox();
            this.cbAddMargins = new System.Windows.Forms.CheckBox();
            this.cbOmitPointsOutsideCalibrationArea = new System.Windows.Forms.CheckBox();
            this.cbMarkPointsOutsideCalibrationArea = new System.Windows.Forms.CheckBox();
            this.cbShowLinesBetweenEyePoints = new System.Windows.Forms.CheckBox();
            this.cbShowZeroAxes = new System.Windows.Forms.CheckBox();
            this.cbShowStimulus = new System.Windows.Forms.CheckBox();
            this.cbShowLeftEyePoints = new System.Windows.Forms.CheckBox();
            this.cbShowLeftEyePaths = new System.Windows.Forms.CheckBox();
            this.cbShowRightEyePaths = new System.Windows.Forms.CheckBox();
            this.cbShowAveragedPoints = new System.Windows.Forms.CheckBox();
            this.cbShowRightEyePoints = new System.Windows.Forms.CheckBox();
            this.cbShowAveragedPaths = new System.Windows.Forms.CheckBox();
            this.gbColors = new System.Windows.Forms.GroupBox();
            this.label7 = new System.Windows.Forms.Label();
            this.cbFixationsColor = new Kolory.ColorComboBox();
            this.cbBackgroundColor = new Kolory.ColorComboBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lbRightEyePaths = new System.Windows.Forms.Label();
            this.cbRightEyePathsColor = new Kolory.ColorComboBox();
            this.cbLeftEyeColor = new Kolory.ColorComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.lbLeftEyePaths = new System.Windows.Forms.Label();
            this.cbLeftEyePathsColor = new Kolory.ColorComboBox();
            this.cbLeftEyeOutsideColor = new Kolory.ColorComboBox();
            this.cbRightEyeColor = new Kolory.ColorComboBox();
            this.cbRightEyeOutsideColor = new Kolory.ColorComboBox();
            this.lbLeftEyeOutsideColor = new System.Windows.Forms.Label();
            this.lbRightEyeOutsideColor = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.cbPlotType = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gbHistogramColors = new System.Windows.Forms.GroupBox();
            this.btnAdd = new System.Windows.Forms.Button();
            this.btnMoveDown = new System.Windows.Forms.Button();
            this.btnMoveUp = new System.Windows.Forms.Button();
            this.lbHistogramColors = new System.Windows.Forms.ListBox();
            this.label10 = new System.Windows.Forms.Label();
            this.cbColorToInsert = new Kolory.ColorComboBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnRemove = new System.Windows.Forms.Button();
            this.cbShowGrid = new System.Windows.Forms.CheckBox();
            this.nudGridX = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.nudGridY = new System.Windows.Forms.NumericUpDown();
            this.gbHistogramParameters = new System.Windows.Forms.GroupBox();
            this.nudSmearDataRange = new System.Windows.Forms.NumericUpDown();
            this.cbSmearData = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudEndTime = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.nudStartTime = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.sectionTrackBar1 = new QuariLix.StudentsControls.SectionTrackBar();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.StimulusFileTextBox = new QuariLix.FileTextBox.FileTextBox();
            this.gbDrawnElements.SuspendLayout();
            this.gbColors.SuspendLayout();
            this.gbHistogramColors.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridY)).BeginInit();
            this.gbHistogramParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSmearDataRange)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEndTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartTime)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnApply
            // 
            this.btnApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnApply.Location = new System.Drawing.Point(499, 632);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(144, 32);
            this.btnApply.TabIndex = 2;
            this.btnApply.Text = "Apply changes";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnClose
            // 
            this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnClose.Location = new System.Drawing.Point(649, 632);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 32);
            this.btnClose.TabIndex = 3;
            this.btnClose.Text = "OK";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // gbDrawnElements
            // 
            this.gbDrawnElements.Controls.Add(this.label1);
            this.gbDrawnElements.Controls.Add(this.cbClippingType);
            this.gbDrawnElements.Controls.Add(this.cbAddMargins);
            this.gbDrawnElements.Controls.Add(this.cbOmitPointsOutsideCalibrationArea);
            this.gbDrawnElements.Controls.Add(this.cbMarkPointsOutsideCalibrationArea);
            this.gbDrawnElements.Controls.Add(this.cbShowLinesBetweenEyePoints);
            this.gbDrawnElements.Controls.Add(this.cbShowZeroAxes);
            this.gbDrawnElements.Controls.Add(this.cbShowStimulus);
            this.gbDrawnElements.Controls.Add(this.cbShowLeftEyePoints);
            this.gbDrawnElements.Controls.Add(this.cbShowLeftEyePaths);
            this.gbDrawnElements.Controls.Add(this.cbShowRightEyePaths);
            this.gbDrawnElements.Controls.Add(this.cbShowAveragedPoints);
            this.gbDrawnElements.Controls.Add(this.cbShowRightEyePoints);
            this.gbDrawnElements.Controls.Add(this.cbShowAveragedPaths);
            this.gbDrawnElements.Location = new System.Drawing.Point(17, 62);
            this.gbDrawnElements.Margin = new System.Windows.Forms.Padding(4);
            this.gbDrawnElements.Name = "gbDrawnElements";
            this.gbDrawnElements.Padding = new System.Windows.Forms.Padding(4);
            this.gbDrawnElements.Size = new System.Drawing.Size(345, 280);
            this.gbDrawnElements.TabIndex = 29;
            this.gbDrawnElements.TabStop = false;
            this.gbDrawnElements.Text = " Shown elements ";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 241);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(51, 17);
            this.label1.TabIndex = 20;
            this.label1.Text = "Clip to:";
            // 
            // cbClippingType
            // 
            this.cbClippingType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClippingType.FormattingEnabled = true;
            this.cbClippingType.Items.AddRange(new object[] {
            "Calibration area",
            "Gaze points area",
            "Calibration area and gaze points area"});
            this.cbClippingType.Location = new System.Drawing.Point(62, 238);
            this.cbClippingType.Name = "cbClippingType";
            this.cbClippingType.Size = new System.Drawing.Size(271, 24);
            this.cbClippingType.TabIndex = 19;
            // 
            // cbAddMargins
            // 
            this.cbAddMargins.AutoSize = true;
            this.cbAddMargins.Location = new System.Drawing.Point(7, 199);
            this.cbAddMargins.Name = "cbAddMargins";
            this.cbAddMargins.Size = new System.Drawing.Size(109, 21);
            this.cbAddMargins.TabIndex = 18;
            this.cbAddMargins.Text = "Add margins";
            this.cbAddMargins.UseVisualStyleBackColor = true;
            // 
            // cbOmitPointsOutsideCalibrationArea
            // 
            this.cbOmitPointsOutsideCalibrationArea.AutoSize = true;
            this.cbOmitPointsOutsideCalibrationArea.Location = new System.Drawing.Point(119, 52);
            this.cbOmitPointsOutsideCalibrationArea.Name = "cbOmitPointsOutsideCalibrationArea";
            this.cbOmitPointsOutsideCalibrationArea.Size = new System.Drawing.Size(210, 21);
            this.cbOmitPointsOutsideCalibrationArea.TabIndex = 17;
            this.cbOmitPointsOutsideCalibrationArea.Text = "Omit points outside cal. area";
            this.cbOmitPointsOutsideCalibrationArea.UseVisualStyleBackColor = true;
            // 
            // cbMarkPointsOutsideCalibrationArea
            // 
            this.cbMarkPointsOutsideCalibrationArea.AutoSize = true;
            this.cbMarkPointsOutsideCalibrationArea.Location = new System.Drawing.Point(119, 25);
            this.cbMarkPointsOutsideCalibrationArea.Name = "cbMarkPointsOutsideCalibrationArea";
            this.cbMarkPointsOutsideCalibrationArea.Size = new System.Drawing.Size(205, 21);
            this.cbMarkPointsOutsideCalibrationArea.TabIndex = 16;
            this.cbMarkPointsOutsideCalibrationArea.Text = "Mark point outside cal. area";
            this.cbMarkPointsOutsideCalibrationArea.UseVisualStyleBackColor = true;
            // 
            // cbShowLinesBetweenEyePoints
            // 
            this.cbShowLinesBetweenEyePoints.AutoSize = true;
            this.cbShowLinesBetweenEyePoints.Location = new System.Drawing.Point(7, 171);
            this.cbShowLinesBetweenEyePoints.Name = "cbShowLinesBetweenEyePoints";
            this.cbShowLinesBetweenEyePoints.Size = new System.Drawing.Size(289, 21);
            this.cbShowLinesBetweenEyePoints.TabIndex = 15;
            this.cbShowLinesBetweenEyePoints.Text = "Lines connecting left and right eye points";
            this.cbShowLinesBetweenEyePoints.UseVisualStyleBackColor = true;
            // 
            // cbShowZeroAxes
            // 
            this.cbShowZeroAxes.AutoSize = true;
            this.cbShowZeroAxes.Location = new System.Drawing.Point(8, 52);
            this.cbShowZeroAxes.Name = "cbShowZeroAxes";
            this.cbShowZeroAxes.Size = new System.Drawing.Size(93, 21);
            this.cbShowZeroAxes.TabIndex = 9;
            this.cbShowZeroAxes.Text = "Zero axes";
            this.cbShowZeroAxes.UseVisualStyleBackColor = true;
            // 
            // cbShowStimulus
            // 
            this.cbShowStimulus.AutoSize = true;
            this.cbShowStimulus.Location = new System.Drawing.Point(8, 25);
            this.cbShowStimulus.Name = "cbShowStimulus";
            this.cbShowStimulus.Size = new System.Drawing.Size(83, 21);
            this.cbShowStimulus.TabIndex = 8;
            this.cbShowStimulus.Text = "Stimulus";
            this.cbShowStimulus.UseVisualStyleBackColor = true;
            // 
            // cbShowLeftEyePoints
            // 
            this.cbShowLeftEyePoints.AutoSize = true;
            this.cbShowLeftEyePoints.Location = new System.Drawing.Point(8, 86);
            this.cbShowLeftEyePoints.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowLeftEyePoints.Name = "cbShowLeftEyePoints";
            this.cbShowLeftEyePoints.Size = new System.Drawing.Size(125, 21);
            this.cbShowLeftEyePoints.TabIndex = 2;
            this.cbShowLeftEyePoints.Text = "Left Eye Points";
            this.cbShowLeftEyePoints.UseVisualStyleBackColor = true;
            // 
            // cbShowLeftEyePaths
            // 
            this.cbShowLeftEyePaths.AutoSize = true;
            this.cbShowLeftEyePaths.Location = new System.Drawing.Point(8, 115);
            this.cbShowLeftEyePaths.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowLeftEyePaths.Name = "cbShowLeftEyePaths";
            this.cbShowLeftEyePaths.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.cbShowLeftEyePaths.Size = new System.Drawing.Size(122, 21);
            this.cbShowLeftEyePaths.TabIndex = 4;
            this.cbShowLeftEyePaths.Text = "Left Eye Paths";
            this.cbShowLeftEyePaths.UseVisualStyleBackColor = true;
            // 
            // cbShowRightEyePaths
            // 
            this.cbShowRightEyePaths.AutoSize = true;
            this.cbShowRightEyePaths.Location = new System.Drawing.Point(202, 115);
            this.cbShowRightEyePaths.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowRightEyePaths.Name = "cbShowRightEyePaths";
            this.cbShowRightEyePaths.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbShowRightEyePaths.Size = new System.Drawing.Size(131, 21);
            this.cbShowRightEyePaths.TabIndex = 5;
            this.cbShowRightEyePaths.Text = "Right Eye Paths";
            this.cbShowRightEyePaths.UseVisualStyleBackColor = true;
            // 
            // cbShowAveragedPoints
            // 
            this.cbShowAveragedPoints.AutoSize = true;
            this.cbShowAveragedPoints.Location = new System.Drawing.Point(7, 143);
            this.cbShowAveragedPoints.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowAveragedPoints.Name = "cbShowAveragedPoints";
            this.cbShowAveragedPoints.Size = new System.Drawing.Size(162, 21);
            this.cbShowAveragedPoints.TabIndex = 7;
            this.cbShowAveragedPoints.Text = "Averaged Eye Points";
            this.cbShowAveragedPoints.UseVisualStyleBackColor = true;
            // 
            // cbShowRightEyePoints
            // 
            this.cbShowRightEyePoints.AutoSize = true;
            this.cbShowRightEyePoints.Location = new System.Drawing.Point(199, 86);
            this.cbShowRightEyePoints.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowRightEyePoints.Name = "cbShowRightEyePoints";
            this.cbShowRightEyePoints.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbShowRightEyePoints.Size = new System.Drawing.Size(134, 21);
            this.cbShowRightEyePoints.TabIndex = 3;
            this.cbShowRightEyePoints.Text = "Right Eye Points";
            this.cbShowRightEyePoints.UseVisualStyleBackColor = true;
            // 
            // cbShowAveragedPaths
            // 
            this.cbShowAveragedPaths.AutoSize = true;
            this.cbShowAveragedPaths.Location = new System.Drawing.Point(174, 143);
            this.cbShowAveragedPaths.Margin = new System.Windows.Forms.Padding(4);
            this.cbShowAveragedPaths.Name = "cbShowAveragedPaths";
            this.cbShowAveragedPaths.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.cbShowAveragedPaths.Size = new System.Drawing.Size(159, 21);
            this.cbShowAveragedPaths.TabIndex = 6;
            this.cbShowAveragedPaths.Text = "Averaged Eye Paths";
            this.cbShowAveragedPaths.UseVisualStyleBackColor = true;
            // 
            // gbColors
            // 
            this.gbColors.Controls.Add(this.label7);
            this.gbColors.Controls.Add(this.cbFixationsColor);
            this.gbColors.Controls.Add(this.cbBackgroundColor);
            this.gbColors.Controls.Add(this.label5);
            this.gbColors.Controls.Add(this.lbRightEyePaths);
            this.gbColors.Controls.Add(this.cbRightEyePathsColor);
            this.gbColors.Controls.Add(this.cbLeftEyeColor);
            this.gbColors.Controls.Add(this.label4);
            this.gbColors.Controls.Add(this.lbLeftEyePaths);
            this.gbColors.Controls.Add(this.cbLeftEyePathsColor);
            this.gbColors.Controls.Add(this.cbLeftEyeOutsideColor);
            this.gbColors.Controls.Add(this.cbRightEyeColor);
            this.gbColors.Controls.Add(this.cbRightEyeOutsideColor);
            this.gbColors.Controls.Add(this.lbLeftEyeOutsideColor);
            this.gbColors.Controls.Add(this.lbRightEyeOutsideColor);
            this.gbColors.Controls.Add(this.label6);
            this.gbColors.Location = new System.Drawing.Point(379, 13);
            this.gbColors.Margin = new System.Windows.Forms.Padding(4);
            this.gbColors.Name = "gbColors";
            this.gbColors.Padding = new System.Windows.Forms.Padding(4);
            this.gbColors.Size = new System.Drawing.Size(345, 253);
            this.gbColors.TabIndex = 28;
            this.gbColors.TabStop = false;
            this.gbColors.Text = " Color scheme (for gaze, events and velocity plots) ";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 220);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(67, 17);
            this.label7.TabIndex = 29;
            this.label7.Text = "Fixations:";
            // 
            // cbFixationsColor
            // 
            this.cbFixationsColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbFixationsColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbFixationsColor.Location = new System.Drawing.Point(172, 220);
            this.cbFixationsColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbFixationsColor.Name = "cbFixationsColor";
            this.cbFixationsColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbFixationsColor.SelectedColor = System.Drawing.Color.MediumSlateBlue;
            this.cbFixationsColor.SelectedIndex = 88;
            this.cbFixationsColor.Size = new System.Drawing.Size(159, 26);
            this.cbFixationsColor.Sorted = false;
            this.cbFixationsColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbFixationsColor.TabIndex = 28;
            // 
            // cbBackgroundColor
            // 
            this.cbBackgroundColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbBackgroundColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbBackgroundColor.Location = new System.Drawing.Point(172, 23);
            this.cbBackgroundColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbBackgroundColor.Name = "cbBackgroundColor";
            this.cbBackgroundColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbBackgroundColor.SelectedColor = System.Drawing.Color.White;
            this.cbBackgroundColor.SelectedIndex = 138;
            this.cbBackgroundColor.Size = new System.Drawing.Size(159, 26);
            this.cbBackgroundColor.Sorted = false;
            this.cbBackgroundColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbBackgroundColor.TabIndex = 27;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(10, 25);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(123, 17);
            this.label5.TabIndex = 26;
            this.label5.Text = "Background color:";
            // 
            // lbRightEyePaths
            // 
            this.lbRightEyePaths.AutoSize = true;
            this.lbRightEyePaths.Location = new System.Drawing.Point(10, 192);
            this.lbRightEyePaths.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbRightEyePaths.Name = "lbRightEyePaths";
            this.lbRightEyePaths.Size = new System.Drawing.Size(111, 17);
            this.lbRightEyePaths.TabIndex = 24;
            this.lbRightEyePaths.Text = "Right eye paths:";
            this.lbRightEyePaths.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbRightEyePathsColor
            // 
            this.cbRightEyePathsColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbRightEyePathsColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbRightEyePathsColor.Location = new System.Drawing.Point(172, 192);
            this.cbRightEyePathsColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbRightEyePathsColor.Name = "cbRightEyePathsColor";
            this.cbRightEyePathsColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbRightEyePathsColor.SelectedColor = System.Drawing.Color.Black;
            this.cbRightEyePathsColor.SelectedIndex = 0;
            this.cbRightEyePathsColor.Size = new System.Drawing.Size(159, 26);
            this.cbRightEyePathsColor.Sorted = true;
            this.cbRightEyePathsColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbRightEyePathsColor.TabIndex = 25;
            // 
            // cbLeftEyeColor
            // 
            this.cbLeftEyeColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbLeftEyeColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbLeftEyeColor.Location = new System.Drawing.Point(172, 50);
            this.cbLeftEyeColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbLeftEyeColor.Name = "cbLeftEyeColor";
            this.cbLeftEyeColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbLeftEyeColor.SelectedColor = System.Drawing.Color.Black;
            this.cbLeftEyeColor.SelectedIndex = 0;
            this.cbLeftEyeColor.Size = new System.Drawing.Size(159, 26);
            this.cbLeftEyeColor.Sorted = true;
            this.cbLeftEyeColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbLeftEyeColor.TabIndex = 13;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(10, 53);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(63, 17);
            this.label4.TabIndex = 18;
            this.label4.Text = "Left eye:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbLeftEyePaths
            // 
            this.lbLeftEyePaths.AutoSize = true;
            this.lbLeftEyePaths.Location = new System.Drawing.Point(10, 165);
            this.lbLeftEyePaths.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbLeftEyePaths.Name = "lbLeftEyePaths";
            this.lbLeftEyePaths.Size = new System.Drawing.Size(102, 17);
            this.lbLeftEyePaths.TabIndex = 22;
            this.lbLeftEyePaths.Text = "Left eye paths:";
            this.lbLeftEyePaths.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbLeftEyePathsColor
            // 
            this.cbLeftEyePathsColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbLeftEyePathsColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbLeftEyePathsColor.Location = new System.Drawing.Point(172, 165);
            this.cbLeftEyePathsColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbLeftEyePathsColor.Name = "cbLeftEyePathsColor";
            this.cbLeftEyePathsColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbLeftEyePathsColor.SelectedColor = System.Drawing.Color.Black;
            this.cbLeftEyePathsColor.SelectedIndex = 0;
            this.cbLeftEyePathsColor.Size = new System.Drawing.Size(159, 26);
            this.cbLeftEyePathsColor.Sorted = true;
            this.cbLeftEyePathsColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbLeftEyePathsColor.TabIndex = 23;
            // 
            // cbLeftEyeOutsideColor
            // 
            this.cbLeftEyeOutsideColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbLeftEyeOutsideColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbLeftEyeOutsideColor.Location = new System.Drawing.Point(172, 108);
            this.cbLeftEyeOutsideColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbLeftEyeOutsideColor.Name = "cbLeftEyeOutsideColor";
            this.cbLeftEyeOutsideColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbLeftEyeOutsideColor.SelectedColor = System.Drawing.Color.Red;
            this.cbLeftEyeOutsideColor.SelectedIndex = 12;
            this.cbLeftEyeOutsideColor.Size = new System.Drawing.Size(159, 26);
            this.cbLeftEyeOutsideColor.Sorted = true;
            this.cbLeftEyeOutsideColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbLeftEyeOutsideColor.TabIndex = 14;
            // 
            // cbRightEyeColor
            // 
            this.cbRightEyeColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbRightEyeColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbRightEyeColor.Location = new System.Drawing.Point(172, 79);
            this.cbRightEyeColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbRightEyeColor.Name = "cbRightEyeColor";
            this.cbRightEyeColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbRightEyeColor.SelectedColor = System.Drawing.Color.Black;
            this.cbRightEyeColor.SelectedIndex = 0;
            this.cbRightEyeColor.Size = new System.Drawing.Size(159, 26);
            this.cbRightEyeColor.Sorted = true;
            this.cbRightEyeColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbRightEyeColor.TabIndex = 15;
            // 
            // cbRightEyeOutsideColor
            // 
            this.cbRightEyeOutsideColor.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbRightEyeOutsideColor.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbRightEyeOutsideColor.Location = new System.Drawing.Point(172, 137);
            this.cbRightEyeOutsideColor.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbRightEyeOutsideColor.Name = "cbRightEyeOutsideColor";
            this.cbRightEyeOutsideColor.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbRightEyeOutsideColor.SelectedColor = System.Drawing.Color.Red;
            this.cbRightEyeOutsideColor.SelectedIndex = 12;
            this.cbRightEyeOutsideColor.Size = new System.Drawing.Size(159, 26);
            this.cbRightEyeOutsideColor.Sorted = true;
            this.cbRightEyeOutsideColor.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbRightEyeOutsideColor.TabIndex = 16;
            // 
            // lbLeftEyeOutsideColor
            // 
            this.lbLeftEyeOutsideColor.AutoSize = true;
            this.lbLeftEyeOutsideColor.Location = new System.Drawing.Point(10, 108);
            this.lbLeftEyeOutsideColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbLeftEyeOutsideColor.Name = "lbLeftEyeOutsideColor";
            this.lbLeftEyeOutsideColor.Size = new System.Drawing.Size(150, 17);
            this.lbLeftEyeOutsideColor.TabIndex = 19;
            this.lbLeftEyeOutsideColor.Text = "Left eye (outside c.a.):";
            this.lbLeftEyeOutsideColor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // lbRightEyeOutsideColor
            // 
            this.lbRightEyeOutsideColor.AutoSize = true;
            this.lbRightEyeOutsideColor.Location = new System.Drawing.Point(10, 136);
            this.lbRightEyeOutsideColor.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbRightEyeOutsideColor.Name = "lbRightEyeOutsideColor";
            this.lbRightEyeOutsideColor.Size = new System.Drawing.Size(159, 17);
            this.lbRightEyeOutsideColor.TabIndex = 21;
            this.lbRightEyeOutsideColor.Text = "Right eye (outside c.a.):";
            this.lbRightEyeOutsideColor.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 80);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(72, 17);
            this.label6.TabIndex = 20;
            this.label6.Text = "Right eye:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbPlotType
            // 
            this.cbPlotType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPlotType.FormattingEnabled = true;
            this.cbPlotType.Items.AddRange(new object[] {
            "Positions",
            "Velocities",
            "Histogram (heat map)",
            "Histogram (focus map)",
            "Events",
            "Positions and events"});
            this.cbPlotType.Location = new System.Drawing.Point(17, 29);
            this.cbPlotType.Margin = new System.Windows.Forms.Padding(4);
            this.cbPlotType.Name = "cbPlotType";
            this.cbPlotType.Size = new System.Drawing.Size(344, 24);
            this.cbPlotType.TabIndex = 27;
            this.cbPlotType.SelectedIndexChanged += new System.EventHandler(this.cbPlotType_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(13, 9);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(63, 17);
            this.label2.TabIndex = 26;
            this.label2.Text = "Plot type";
            this.label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // gbHistogramColors
            // 
            this.gbHistogramColors.Controls.Add(this.btnAdd);
            this.gbHistogramColors.Controls.Add(this.btnMoveDown);
            this.gbHistogramColors.Controls.Add(this.btnMoveUp);
            this.gbHistogramColors.Controls.Add(this.lbHistogramColors);
            this.gbHistogramColors.Controls.Add(this.label10);
            this.gbHistogramColors.Controls.Add(this.cbColorToInsert);
            this.gbHistogramColors.Controls.Add(this.btnInsert);
            this.gbHistogramColors.Controls.Add(this.btnRemove);
            this.gbHistogramColors.Location = new System.Drawing.Point(381, 274);
            this.gbHistogramColors.Margin = new System.Windows.Forms.Padding(4);
            this.gbHistogramColors.Name = "gbHistogramColors";
            this.gbHistogramColors.Padding = new System.Windows.Forms.Padding(4);
            this.gbHistogramColors.Size = new System.Drawing.Size(343, 201);
            this.gbHistogramColors.TabIndex = 30;
            this.gbHistogramColors.TabStop = false;
            this.gbHistogramColors.Text = "Heat map and attention plot settings";
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new System.Drawing.Point(258, 158);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(68, 28);
            this.btnAdd.TabIndex = 45;
            this.btnAdd.Text = "Add";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // btnMoveDown
            // 
            this.btnMoveDown.Location = new System.Drawing.Point(233, 80);
            this.btnMoveDown.Name = "btnMoveDown";
            this.btnMoveDown.Size = new System.Drawing.Size(93, 28);
            this.btnMoveDown.TabIndex = 44;
            this.btnMoveDown.Text = "Move down";
            this.btnMoveDown.UseVisualStyleBackColor = true;
            this.btnMoveDown.Click += new System.EventHandler(this.btnMoveDown_Click);
            // 
            // btnMoveUp
            // 
            this.btnMoveUp.Location = new System.Drawing.Point(232, 45);
            this.btnMoveUp.Name = "btnMoveUp";
            this.btnMoveUp.Size = new System.Drawing.Size(94, 28);
            this.btnMoveUp.TabIndex = 43;
            this.btnMoveUp.Text = "Move up";
            this.btnMoveUp.UseVisualStyleBackColor = true;
            this.btnMoveUp.Click += new System.EventHandler(this.btnMoveUp_Click);
            // 
            // lbHistogramColors
            // 
            this.lbHistogramColors.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.lbHistogramColors.FormattingEnabled = true;
            this.lbHistogramColors.ItemHeight = 16;
            this.lbHistogramColors.Location = new System.Drawing.Point(11, 45);
            this.lbHistogramColors.Name = "lbHistogramColors";
            this.lbHistogramColors.Size = new System.Drawing.Size(215, 100);
            this.lbHistogramColors.TabIndex = 42;
            this.lbHistogramColors.SelectedIndexChanged += new System.EventHandler(this.lbHistogramColors_SelectedIndexChanged);
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(8, 25);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(132, 17);
            this.label10.TabIndex = 39;
            this.label10.Text = "Histogram color list:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // cbColorToInsert
            // 
            this.cbColorToInsert.ColorsSource = Kolory.ColorsSource.KnownColor;
            this.cbColorToInsert.DisplayMode = Kolory.DisplayMode.OnlyText;
            this.cbColorToInsert.Location = new System.Drawing.Point(11, 159);
            this.cbColorToInsert.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.cbColorToInsert.Name = "cbColorToInsert";
            this.cbColorToInsert.NazwaNieustalonegoKoloru = "Nieustalony";
            this.cbColorToInsert.SelectedColor = System.Drawing.Color.Yellow;
            this.cbColorToInsert.SelectedIndex = 117;
            this.cbColorToInsert.Size = new System.Drawing.Size(159, 24);
            this.cbColorToInsert.Sorted = true;
            this.cbColorToInsert.SortingMethod = Kolory.ColorComboBox.ColorComparingMethod.Alphabetic;
            this.cbColorToInsert.TabIndex = 32;
            // 
            // btnInsert
            // 
            this.btnInsert.Location = new System.Drawing.Point(184, 158);
            this.btnInsert.Margin = new System.Windows.Forms.Padding(4);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(67, 28);
            this.btnInsert.TabIndex = 31;
            this.btnInsert.Text = "Insert";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new System.Drawing.Point(233, 115);
            this.btnRemove.Margin = new System.Windows.Forms.Padding(4);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new System.Drawing.Size(94, 28);
            this.btnRemove.TabIndex = 33;
            this.btnRemove.Text = "Remove";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
            // 
            // cbShowGrid
            // 
            this.cbShowGrid.AutoSize = true;
            this.cbShowGrid.Location = new System.Drawing.Point(14, 58);
            this.cbShowGrid.Name = "cbShowGrid";
            this.cbShowGrid.Size = new System.Drawing.Size(92, 21);
            this.cbShowGrid.TabIndex = 10;
            this.cbShowGrid.Text = "Show grid";
            this.cbShowGrid.UseVisualStyleBackColor = true;
            // 
            // nudGridX
            // 
            this.nudGridX.Location = new System.Drawing.Point(85, 27);
            this.nudGridX.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudGridX.Name = "nudGridX";
            this.nudGridX.Size = new System.Drawing.Size(68, 22);
            this.nudGridX.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(11, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 17);
            this.label3.TabIndex = 12;
            this.label3.Text = "Grid size:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(161, 29);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(14, 17);
            this.label9.TabIndex = 13;
            this.label9.Text = "x";
            // 
            // nudGridY
            // 
            this.nudGridY.Location = new System.Drawing.Point(182, 27);
            this.nudGridY.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.nudGridY.Name = "nudGridY";
            this.nudGridY.Size = new System.Drawing.Size(68, 22);
            this.nudGridY.TabIndex = 14;
            // 
            // gbHistogramParameters
            // 
            this.gbHistogramParameters.Controls.Add(this.nudSmearDataRange);
            this.gbHistogramParameters.Controls.Add(this.cbSmearData);
            this.gbHistogramParameters.Controls.Add(this.cbShowGrid);
            this.gbHistogramParameters.Controls.Add(this.nudGridY);
            this.gbHistogramParameters.Controls.Add(this.label3);
            this.gbHistogramParameters.Controls.Add(this.label9);
            this.gbHistogramParameters.Controls.Add(this.nudGridX);
            this.gbHistogramParameters.Location = new System.Drawing.Point(16, 345);
            this.gbHistogramParameters.Name = "gbHistogramParameters";
            this.gbHistogramParameters.Size = new System.Drawing.Size(345, 123);
            this.gbHistogramParameters.TabIndex = 31;
            this.gbHistogramParameters.TabStop = false;
            this.gbHistogramParameters.Text = "Histogram parameters";
            // 
            // nudSmearDataRange
            // 
            this.nudSmearDataRange.DecimalPlaces = 3;
            this.nudSmearDataRange.Location = new System.Drawing.Point(153, 85);
            this.nudSmearDataRange.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nudSmearDataRange.Name = "nudSmearDataRange";
            this.nudSmearDataRange.Size = new System.Drawing.Size(97, 22);
            this.nudSmearDataRange.TabIndex = 16;
            // 
            // cbSmearData
            // 
            this.cbSmearData.AutoSize = true;
            this.cbSmearData.Location = new System.Drawing.Point(14, 86);
            this.cbSmearData.Name = "cbSmearData";
            this.cbSmearData.Size = new System.Drawing.Size(135, 21);
            this.cbSmearData.TabIndex = 15;
            this.cbSmearData.Text = "Smear data over";
            this.cbSmearData.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(418, 632);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 32);
            this.btnCancel.TabIndex = 32;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox2.Controls.Add(this.nudEndTime);
            this.groupBox2.Controls.Add(this.label12);
            this.groupBox2.Controls.Add(this.nudStartTime);
            this.groupBox2.Controls.Add(this.label11);
            this.groupBox2.Controls.Add(this.sectionTrackBar1);
            this.groupBox2.Location = new System.Drawing.Point(381, 482);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(345, 137);
            this.groupBox2.TabIndex = 33;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Time range";
            // 
            // nudEndTime
            // 
            this.nudEndTime.Location = new System.Drawing.Point(182, 101);
            this.nudEndTime.Name = "nudEndTime";
            this.nudEndTime.Size = new System.Drawing.Size(140, 22);
            this.nudEndTime.TabIndex = 4;
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(179, 81);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(67, 17);
            this.label12.TabIndex = 3;
            this.label12.Text = "End time:";
            // 
            // nudStartTime
            // 
            this.nudStartTime.Location = new System.Drawing.Point(17, 101);
            this.nudStartTime.Name = "nudStartTime";
            this.nudStartTime.Size = new System.Drawing.Size(150, 22);
            this.nudStartTime.TabIndex = 2;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(14, 80);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(72, 17);
            this.label11.TabIndex = 1;
            this.label11.Text = "Start time:";
            // 
            // sectionTrackBar1
            // 
            this.sectionTrackBar1.BackColor = System.Drawing.SystemColors.Control;
            this.sectionTrackBar1.LargeChange = 1;
            this.sectionTrackBar1.Location = new System.Drawing.Point(14, 29);
            this.sectionTrackBar1.Margin = new System.Windows.Forms.Padding(4);
            this.sectionTrackBar1.Maximum = 10;
            this.sectionTrackBar1.Minimum = 0;
            this.sectionTrackBar1.Name = "sectionTrackBar1";
            this.sectionTrackBar1.Size = new System.Drawing.Size(319, 49);
            this.sectionTrackBar1.SmallChange = 1;
            this.sectionTrackBar1.TabIndex = 0;
            this.sectionTrackBar1.TickFrequency = 1;
            this.sectionTrackBar1.Value1 = 0;
            this.sectionTrackBar1.Value2 = 10;
            this.sectionTrackBar1.ValuesMinimumDifference = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.groupBox1.Controls.Add(this.StimulusFileTextBox);
            this.groupBox1.Location = new System.Drawing.Point(17, 475);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(344, 79);
            this.groupBox1.TabIndex = 34;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Stimulus";
            this.groupBox1.Visible = false;
            // 
            // StimulusFileTextBox
            // 
            this.StimulusFileTextBox.BrowseButtonCaption = "Browse...";
            this.StimulusFileTextBox.BrowseMode = QuariLix.FileTextBox.BrowseMode.CustomDialog;
            this.StimulusFileTextBox.ClearButtonCaption = "Clear";
            this.StimulusFileTextBox.ClearButtonVisible = false;
            this.StimulusFileTextBox.DefaultExtension = "";
            this.StimulusFileTextBox.DialogTitle = "";
            this.StimulusFileTextBox.FileMustExists = true;
            this.StimulusFileTextBox.FilePath = "";
            this.StimulusFileTextBox.Filter = "";
            this.StimulusFileTextBox.FilterIndex = 1;
            this.StimulusFileTextBox.Label = "Image file path:";
            this.StimulusFileTextBox.Location = new System.Drawing.Point(6, 21);
            this.StimulusFileTextBox.Name = "StimulusFileTextBox";
            this.StimulusFileTextBox.Size = new System.Drawing.Size(332, 51);
            this.StimulusFileTextBox.TabIndex = 2;
            this.StimulusFileTextBox.TextBoxIsReadOnly = true;
            // 
            // PlotSettingsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(736, 676);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.gbHistogramParameters);
            this.Controls.Add(this.gbHistogramColors);
            this.Controls.Add(this.gbDrawnElements);
            this.Controls.Add(this.gbColors);
            this.Controls.Add(this.cbPlotType);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnApply);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlotSettingsForm";
            this.Text = "Plots Settings";
            this.gbDrawnElements.ResumeLayout(false);
            this.gbDrawnElements.PerformLayout();
            this.gbColors.ResumeLayout(false);
            this.gbColors.PerformLayout();
            this.gbHistogramColors.ResumeLayout(false);
            this.gbHistogramColors.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudGridY)).EndInit();
            this.gbHistogramParameters.ResumeLayout(false);
            this.gbHistogramParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSmearDataRange)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudEndTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudStartTime)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.GroupBox gbDrawnElements;
        private System.Windows.Forms.CheckBox cbShowLeftEyePoints;
        private System.Windows.Forms.CheckBox cbShowLeftEyePaths;
        private System.Windows.Forms.CheckBox cbShowRightEyePaths;
        private System.Windows.Forms.CheckBox cbShowAveragedPoints;
        private System.Windows.Forms.CheckBox cbShowRightEyePoints;
        private System.Windows.Forms.CheckBox cbShowAveragedPaths;
        private System.Windows.Forms.GroupBox gbColors;
        private Kolory.ColorComboBox cbLeftEyeColor;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbLeftEyePaths;
        private Kolory.ColorComboBox cbLeftEyePathsColor;
        private Kolory.ColorComboBox cbLeftEyeOutsideColor;
        private Kolory.ColorComboBox cbRightEyeColor;
        private Kolory.ColorComboBox cbRightEyeOutsideColor;
        private System.Windows.Forms.Label lbLeftEyeOutsideColor;
        private System.Windows.Forms.Label lbRightEyeOutsideColor;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbPlotType;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.GroupBox gbHistogramColors;
        private System.Windows.Forms.Label label10;
        private Kolory.ColorComboBox cbColorToInsert;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnRemove;
        private System.Windows.Forms.Label lbRightEyePaths;
        private Kolory.ColorComboBox cbRightEyePathsColor;
        private System.Windows.Forms.ListBox lbHistogramColors;
        private System.Windows.Forms.CheckBox cbShowStimulus;
        private System.Windows.Forms.CheckBox cbShowZeroAxes;
        private System.Windows.Forms.CheckBox cbShowGrid;
        private System.Windows.Forms.NumericUpDown nudGridY;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown nudGridX;
        private System.Windows.Forms.CheckBox cbShowLinesBetweenEyePoints;
        private System.Windows.Forms.GroupBox gbHistogramParameters;
        private System.Windows.Forms.NumericUpDown nudSmearDataRange;
        private System.Windows.Forms.CheckBox cbSmearData;
        private System.Windows.Forms.Button btnMoveDown;
        private System.Windows.Forms.Button btnMoveUp;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown nudEndTime;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown nudStartTime;
        private System.Windows.Forms.Label label11;
        private QuariLix.StudentsControls.SectionTrackBar sectionTrackBar1;
        private System.Windows.Forms.CheckBox cbOmitPointsOutsideCalibrationArea;
        private System.Windows.Forms.CheckBox cbMarkPointsOutsideCalibrationArea;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbClippingType;
        private System.Windows.Forms.CheckBox cbAddMargins;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.GroupBox groupBox1;
        public QuariLix.FileTextBox.FileTextBox StimulusFileTextBox;
        private Kolory.ColorComboBox cbFixationsColor;
        private Kolory.ColorComboBox cbBackgroundColor;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label7;
    }
}
