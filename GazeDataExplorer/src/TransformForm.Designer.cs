namespace QuariLix.Gaze.GazeDataExplorer
{
  partial class TransformForm
  {
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox tbMxx;
    private System.Windows.Forms.TextBox tbMxy;
    private System.Windows.Forms.TextBox tbMyx;
    private System.Windows.Forms.TextBox tbMyy;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbMTy;
    private System.Windows.Forms.TextBox tbMTx;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox tbSx;
    private System.Windows.Forms.TextBox tbSy;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.GroupBox gbScale;
    private System.Windows.Forms.GroupBox gbRotate;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.GroupBox gbMatrix;
    private System.Windows.Forms.GroupBox gbTranslate;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.TextBox tbTy;
    private System.Windows.Forms.TextBox tbTx;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.GroupBox gbSkew;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.TextBox tbPyx;
    private System.Windows.Forms.TextBox tbPxy;
    private System.Windows.Forms.Label label14;
    private System.Windows.Forms.Label lbCosSin;
    private System.Windows.Forms.Button btnTransform;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ComboBox tbAngle;

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;


    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.tbMxx = new System.Windows.Forms.TextBox();
      this.tbMxy = new System.Windows.Forms.TextBox();
      this.tbMyx = new System.Windows.Forms.TextBox();
      this.tbMyy = new System.Windows.Forms.TextBox();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.tbMTy = new System.Windows.Forms.TextBox();
      this.tbMTx = new System.Windows.Forms.TextBox();
      this.label4 = new System.Windows.Forms.Label();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.label9 = new System.Windows.Forms.Label();
      this.tbSx = new System.Windows.Forms.TextBox();
      this.tbSy = new System.Windows.Forms.TextBox();
      this.label10 = new System.Windows.Forms.Label();
      this.gbScale = new System.Windows.Forms.GroupBox();
      this.gbRotate = new System.Windows.Forms.GroupBox();
      this.lbCosSin = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.tbAngle = new System.Windows.Forms.ComboBox();
      this.gbMatrix = new System.Windows.Forms.GroupBox();
      this.gbTranslate = new System.Windows.Forms.GroupBox();
      this.label11 = new System.Windows.Forms.Label();
      this.tbTy = new System.Windows.Forms.TextBox();
      this.tbTx = new System.Windows.Forms.TextBox();
      this.label12 = new System.Windows.Forms.Label();
      this.gbSkew = new System.Windows.Forms.GroupBox();
      this.label13 = new System.Windows.Forms.Label();
      this.tbPyx = new System.Windows.Forms.TextBox();
      this.tbPxy = new System.Windows.Forms.TextBox();
      this.label14 = new System.Windows.Forms.Label();
      this.btnTransform = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.gbScale.SuspendLayout();
      this.gbRotate.SuspendLayout();
      this.gbMatrix.SuspendLayout();
      this.gbTranslate.SuspendLayout();
      this.gbSkew.SuspendLayout();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label1.Location = new System.Drawing.Point(7, 25);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(42, 58);
      this.label1.TabIndex = 0;
      this.label1.Text = "(";
      // 
      // tbMxx
      // 
      this.tbMxx.HideSelection = false;
      this.tbMxx.Location = new System.Drawing.Point(39, 34);
      this.tbMxx.Name = "tbMxx";
      this.tbMxx.Size = new System.Drawing.Size(41, 22);
      this.tbMxx.TabIndex = 1;
      this.tbMxx.Text = "1";
      this.tbMxx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbMxy
      // 
      this.tbMxy.HideSelection = false;
      this.tbMxy.Location = new System.Drawing.Point(39, 61);
      this.tbMxy.Name = "tbMxy";
      this.tbMxy.Size = new System.Drawing.Size(41, 22);
      this.tbMxy.TabIndex = 2;
      this.tbMxy.Text = "0";
      this.tbMxy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbMyx
      // 
      this.tbMyx.HideSelection = false;
      this.tbMyx.Location = new System.Drawing.Point(86, 34);
      this.tbMyx.Name = "tbMyx";
      this.tbMyx.Size = new System.Drawing.Size(41, 22);
      this.tbMyx.TabIndex = 3;
      this.tbMyx.Text = "0";
      this.tbMyx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbMyy
      // 
      this.tbMyy.HideSelection = false;
      this.tbMyy.Location = new System.Drawing.Point(87, 63);
      this.tbMyy.Name = "tbMyy";
      this.tbMyy.Size = new System.Drawing.Size(40, 22);
      this.tbMyy.TabIndex = 4;
      this.tbMyy.Text = "1";
      this.tbMyy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label2.Location = new System.Drawing.Point(186, 27);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(42, 58);
      this.label2.TabIndex = 5;
      this.label2.Text = ")";
      // 
      // label3
      // 
      this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label3.Location = new System.Drawing.Point(121, 25);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(26, 58);
      this.label3.TabIndex = 6;
      this.label3.Text = "|";
      // 
      // tbMTy
      // 
      this.tbMTy.HideSelection = false;
      this.tbMTy.Location = new System.Drawing.Point(152, 63);
      this.tbMTy.Name = "tbMTy";
      this.tbMTy.Size = new System.Drawing.Size(40, 22);
      this.tbMTy.TabIndex = 8;
      this.tbMTy.Text = "0";
      this.tbMTy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbMTx
      // 
      this.tbMTx.HideSelection = false;
      this.tbMTx.Location = new System.Drawing.Point(151, 34);
      this.tbMTx.Name = "tbMTx";
      this.tbMTx.Size = new System.Drawing.Size(41, 22);
      this.tbMTx.TabIndex = 7;
      this.tbMTx.Text = "0";
      this.tbMTx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // label4
      // 
      this.label4.AutoSize = true;
      this.label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label4.Location = new System.Drawing.Point(210, 28);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(42, 58);
      this.label4.TabIndex = 9;
      this.label4.Text = "(";
      // 
      // label5
      // 
      this.label5.AutoSize = true;
      this.label5.Font = new System.Drawing.Font("Times New Roman", 15F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label5.Location = new System.Drawing.Point(234, 34);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(24, 29);
      this.label5.TabIndex = 10;
      this.label5.Text = "x";
      // 
      // label6
      // 
      this.label6.AutoSize = true;
      this.label6.Font = new System.Drawing.Font("Times New Roman", 15F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label6.Location = new System.Drawing.Point(234, 63);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(24, 29);
      this.label6.TabIndex = 11;
      this.label6.Text = "y";
      // 
      // label7
      // 
      this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 30F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.label7.Location = new System.Drawing.Point(246, 28);
      this.label7.Name = "label7";
      this.label7.Size = new System.Drawing.Size(32, 58);
      this.label7.TabIndex = 12;
      this.label7.Text = ")";
      // 
      // label9
      // 
      this.label9.AutoSize = true;
      this.label9.Location = new System.Drawing.Point(16, 30);
      this.label9.Name = "label9";
      this.label9.Size = new System.Drawing.Size(31, 17);
      this.label9.TabIndex = 14;
      this.label9.Text = "Sx=";
      // 
      // tbSx
      // 
      this.tbSx.HideSelection = false;
      this.tbSx.Location = new System.Drawing.Point(53, 27);
      this.tbSx.Name = "tbSx";
      this.tbSx.Size = new System.Drawing.Size(100, 22);
      this.tbSx.TabIndex = 15;
      this.tbSx.Text = "1";
      this.tbSx.TextChanged += new System.EventHandler(this.tbScale_TextChanged);
      this.tbSx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbSy
      // 
      this.tbSy.HideSelection = false;
      this.tbSy.Location = new System.Drawing.Point(52, 57);
      this.tbSy.Name = "tbSy";
      this.tbSy.Size = new System.Drawing.Size(100, 22);
      this.tbSy.TabIndex = 17;
      this.tbSy.Text = "1";
      this.tbSy.TextChanged += new System.EventHandler(this.tbScale_TextChanged);
      this.tbSy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // label10
      // 
      this.label10.AutoSize = true;
      this.label10.Location = new System.Drawing.Point(15, 60);
      this.label10.Name = "label10";
      this.label10.Size = new System.Drawing.Size(32, 17);
      this.label10.TabIndex = 16;
      this.label10.Text = "Sy=";
      // 
      // gbScale
      // 
      this.gbScale.Controls.Add(this.label9);
      this.gbScale.Controls.Add(this.tbSy);
      this.gbScale.Controls.Add(this.tbSx);
      this.gbScale.Controls.Add(this.label10);
      this.gbScale.Location = new System.Drawing.Point(12, 12);
      this.gbScale.Name = "gbScale";
      this.gbScale.Size = new System.Drawing.Size(172, 100);
      this.gbScale.TabIndex = 18;
      this.gbScale.TabStop = false;
      this.gbScale.Text = "Scale";
      // 
      // gbRotate
      // 
      this.gbRotate.Controls.Add(this.lbCosSin);
      this.gbRotate.Controls.Add(this.label8);
      this.gbRotate.Controls.Add(this.tbAngle);
      this.gbRotate.Location = new System.Drawing.Point(12, 117);
      this.gbRotate.Name = "gbRotate";
      this.gbRotate.Size = new System.Drawing.Size(200, 100);
      this.gbRotate.TabIndex = 19;
      this.gbRotate.TabStop = false;
      this.gbRotate.Text = "Rotate";
      // 
      // lbCosSin
      // 
      this.lbCosSin.AutoSize = true;
      this.lbCosSin.Location = new System.Drawing.Point(19, 71);
      this.lbCosSin.Name = "lbCosSin";
      this.lbCosSin.Size = new System.Drawing.Size(128, 17);
      this.lbCosSin.TabIndex = 18;
      this.lbCosSin.Text = "Cos(0)=1, Sin(0)=0";
      // 
      // label8
      // 
      this.label8.AutoSize = true;
      this.label8.Location = new System.Drawing.Point(19, 35);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(48, 17);
      this.label8.TabIndex = 16;
      this.label8.Text = "Angle:";
      // 
      // tbAngle
      // 
      this.tbAngle.FormattingEnabled = true;
      this.tbAngle.Items.AddRange(new object[] {
            "6,28318",
            "3,14159",
            "1,57079",
            "0,78539"});
      this.tbAngle.Location = new System.Drawing.Point(73, 32);
      this.tbAngle.Name = "tbAngle";
      this.tbAngle.Size = new System.Drawing.Size(99, 24);
      this.tbAngle.TabIndex = 19;
      this.tbAngle.TextChanged += new System.EventHandler(this.tbRotate_TextChanged);
      // 
      // gbMatrix
      // 
      this.gbMatrix.Controls.Add(this.tbMyx);
      this.gbMatrix.Controls.Add(this.tbMyy);
      this.gbMatrix.Controls.Add(this.tbMTy);
      this.gbMatrix.Controls.Add(this.tbMTx);
      this.gbMatrix.Controls.Add(this.tbMxy);
      this.gbMatrix.Controls.Add(this.tbMxx);
      this.gbMatrix.Controls.Add(this.label1);
      this.gbMatrix.Controls.Add(this.label3);
      this.gbMatrix.Controls.Add(this.label6);
      this.gbMatrix.Controls.Add(this.label5);
      this.gbMatrix.Controls.Add(this.label4);
      this.gbMatrix.Controls.Add(this.label2);
      this.gbMatrix.Controls.Add(this.label7);
      this.gbMatrix.Location = new System.Drawing.Point(12, 223);
      this.gbMatrix.Name = "gbMatrix";
      this.gbMatrix.Size = new System.Drawing.Size(283, 100);
      this.gbMatrix.TabIndex = 20;
      this.gbMatrix.TabStop = false;
      this.gbMatrix.Text = "Matrix (uniform coordinates)";
      // 
      // gbTranslate
      // 
      this.gbTranslate.Controls.Add(this.label11);
      this.gbTranslate.Controls.Add(this.tbTy);
      this.gbTranslate.Controls.Add(this.tbTx);
      this.gbTranslate.Controls.Add(this.label12);
      this.gbTranslate.Location = new System.Drawing.Point(12, 339);
      this.gbTranslate.Name = "gbTranslate";
      this.gbTranslate.Size = new System.Drawing.Size(172, 100);
      this.gbTranslate.TabIndex = 19;
      this.gbTranslate.TabStop = false;
      this.gbTranslate.Text = "Translate";
      // 
      // label11
      // 
      this.label11.AutoSize = true;
      this.label11.Location = new System.Drawing.Point(16, 30);
      this.label11.Name = "label11";
      this.label11.Size = new System.Drawing.Size(31, 17);
      this.label11.TabIndex = 14;
      this.label11.Text = "Tx=";
      // 
      // tbTy
      // 
      this.tbTy.HideSelection = false;
      this.tbTy.Location = new System.Drawing.Point(52, 57);
      this.tbTy.Name = "tbTy";
      this.tbTy.Size = new System.Drawing.Size(100, 22);
      this.tbTy.TabIndex = 17;
      this.tbTy.Text = "0";
      this.tbTy.TextChanged += new System.EventHandler(this.tbTranslate_TextChanged);
      this.tbTy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbTx
      // 
      this.tbTx.HideSelection = false;
      this.tbTx.Location = new System.Drawing.Point(53, 27);
      this.tbTx.Name = "tbTx";
      this.tbTx.Size = new System.Drawing.Size(100, 22);
      this.tbTx.TabIndex = 15;
      this.tbTx.Text = "0";
      this.tbTx.TextChanged += new System.EventHandler(this.tbTranslate_TextChanged);
      this.tbTx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // label12
      // 
      this.label12.AutoSize = true;
      this.label12.Location = new System.Drawing.Point(15, 60);
      this.label12.Name = "label12";
      this.label12.Size = new System.Drawing.Size(32, 17);
      this.label12.TabIndex = 16;
      this.label12.Text = "Ty=";
      // 
      // gbSkew
      // 
      this.gbSkew.Controls.Add(this.label13);
      this.gbSkew.Controls.Add(this.tbPyx);
      this.gbSkew.Controls.Add(this.tbPxy);
      this.gbSkew.Controls.Add(this.label14);
      this.gbSkew.Location = new System.Drawing.Point(13, 444);
      this.gbSkew.Name = "gbSkew";
      this.gbSkew.Size = new System.Drawing.Size(172, 100);
      this.gbSkew.TabIndex = 21;
      this.gbSkew.TabStop = false;
      this.gbSkew.Text = "Skew";
      // 
      // label13
      // 
      this.label13.AutoSize = true;
      this.label13.Location = new System.Drawing.Point(16, 30);
      this.label13.Name = "label13";
      this.label13.Size = new System.Drawing.Size(38, 17);
      this.label13.TabIndex = 14;
      this.label13.Text = "Pxy=";
      // 
      // tbPyx
      // 
      this.tbPyx.HideSelection = false;
      this.tbPyx.Location = new System.Drawing.Point(60, 57);
      this.tbPyx.Name = "tbPyx";
      this.tbPyx.Size = new System.Drawing.Size(92, 22);
      this.tbPyx.TabIndex = 17;
      this.tbPyx.Text = "0";
      this.tbPyx.TextChanged += new System.EventHandler(this.tbSkew_TextChanged);
      this.tbPyx.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // tbPxy
      // 
      this.tbPxy.HideSelection = false;
      this.tbPxy.Location = new System.Drawing.Point(60, 27);
      this.tbPxy.Name = "tbPxy";
      this.tbPxy.Size = new System.Drawing.Size(93, 22);
      this.tbPxy.TabIndex = 15;
      this.tbPxy.Text = "0";
      this.tbPxy.TextChanged += new System.EventHandler(this.tbSkew_TextChanged);
      this.tbPxy.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.tb_KeyPress);
      // 
      // label14
      // 
      this.label14.AutoSize = true;
      this.label14.Location = new System.Drawing.Point(15, 60);
      this.label14.Name = "label14";
      this.label14.Size = new System.Drawing.Size(38, 17);
      this.label14.TabIndex = 16;
      this.label14.Text = "Pyx=";
      // 
      // btnTransform
      // 
      this.btnTransform.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(238)));
      this.btnTransform.Location = new System.Drawing.Point(190, 12);
      this.btnTransform.Name = "btnTransform";
      this.btnTransform.Size = new System.Drawing.Size(100, 28);
      this.btnTransform.TabIndex = 22;
      this.btnTransform.Text = "Transform";
      this.btnTransform.UseVisualStyleBackColor = true;
      this.btnTransform.Click += new System.EventHandler(this.btnTransform_Click);
      // 
      // btnCancel
      // 
      this.btnCancel.Location = new System.Drawing.Point(190, 46);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(100, 28);
      this.btnCancel.TabIndex = 23;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.button2_Click);
      // 
      // TransformForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(328, 560);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnTransform);
      this.Controls.Add(this.gbSkew);
      this.Controls.Add(this.gbTranslate);
      this.Controls.Add(this.gbMatrix);
      this.Controls.Add(this.gbRotate);
      this.Controls.Add(this.gbScale);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "TransformForm";
      this.ShowIcon = false;
      this.Text = "Transformation of eye coordinates";
      this.gbScale.ResumeLayout(false);
      this.gbScale.PerformLayout();
      this.gbRotate.ResumeLayout(false);
      this.gbRotate.PerformLayout();
      this.gbMatrix.ResumeLayout(false);
      this.gbMatrix.PerformLayout();
      this.gbTranslate.ResumeLayout(false);
      this.gbTranslate.PerformLayout();
      this.gbSkew.ResumeLayout(false);
      this.gbSkew.PerformLayout();
      this.ResumeLayout(false);

    }

    #endregion
  }
}
