namespace QuariLix.Graphs
{
    partial class LineGraph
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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "LineGraph";
            this.Size = new System.Drawing.Size(592, 373);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.LineGraph_Paint);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.LineGraph_MouseMove);
            this.Resize += new System.EventHandler(this.LineGraph_Resize);
            this.ResumeLayout(false);
        }
    }
}
