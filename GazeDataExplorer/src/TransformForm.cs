/*
 * A dialog that builds a 2D affine matrix for eye coordinates and passes it to the main form.
 * ShowDialog(name) lays the dialog out so that only the chosen transform's group and the matrix
 * group are visible, resets the matrix cells to identity, and then shows the dialog modally. Each
 * parameter field's TextChanged handler resets the cells to identity before writing its own
 * values, so the matrix reflects only the most recently edited transform. The Transform button
 * parses the six cells and calls MainForm.TransformData.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using QuariLix.Gaze.Data.Transformations;
using System.Drawing;

namespace QuariLix.Gaze.GazeDataExplorer
{
  public partial class TransformForm : Form
  {
    private MainForm mainForm;

    public delegate void TransformSampleDataDelegate(GazeTransformMatrix m, int[] columnIndicesOfLeftEyeCoordinates, int[] columnIndicesOfRightEyeCoordinates);

    public TransformForm(MainForm mainForm)
    {
      this.mainForm = mainForm;
      InitializeComponent();
    }

    /// <summary>
    /// Maps the name given to ShowDialog to its group box. Any other name returns null, which
    /// AdaptGUIToTransform turns into an exception.
    /// </summary>
    private GroupBox SelectGroupBox(string transformName)
    {
      switch (transformName)
      {
        case "translate":
          return this.gbTranslate;
        case "scale":
          return this.gbScale;
        case "skew":
          return this.gbSkew;
        case "rotate":
          return this.gbRotate;
        case "matrix":
          return this.gbMatrix;
      }
      return null;
    }

    private void EnableMatrixElementsTextBoxes(bool enabled)
    {
      this.tbMxx.Enabled = enabled;
      this.tbMyx.Enabled = enabled;
      this.tbMxy.Enabled = enabled;
      this.tbMyy.Enabled = enabled;
      this.tbMTx.Enabled = enabled;
      this.tbMTy.Enabled = enabled;
    }

    /// <summary>
    /// The matrix cells are disabled unless "matrix" is chosen, so otherwise they are filled only
    /// from the parameter fields. For "scale": the matrix sits at 172+12+12=196, giving width
    /// 196+283+12=491; Cancel is at 379 and Transform at 267, both at top 12+100+12=124; the client
    /// height is 124+28+12=164.
    /// </summary>
    private void AdaptGUIToTransform(string transformName)
    {
      GroupBox gbSelected = SelectGroupBox(transformName);
      if (gbSelected == null)
      {
        throw new Exception("Not recognized transform type");
      }

      // Controls that are not group boxes, which here are the two buttons, stay visible.
      foreach (Control c in Controls)
      {
        if (c is GroupBox && c != this.gbMatrix && c != gbSelected)
          c.Visible = false;
        else
          c.Visible = true;
      }

      gbSelected.Left = 12;
      gbSelected.Top = 12;
      int clientWidth = gbSelected.Left + gbSelected.Width;

      if (gbSelected != this.gbMatrix)
      {
        this.gbMatrix.Left = clientWidth + 12;
        this.gbMatrix.Top = gbSelected.Top;
        EnableMatrixElementsTextBoxes(false);
        clientWidth = this.gbMatrix.Left + this.gbMatrix.Width;
      }
      else
      {
        EnableMatrixElementsTextBoxes(true);
      }

      clientWidth = clientWidth + 12;

      this.btnCancel.Left = clientWidth - this.btnCancel.Width - 12;
      this.btnCancel.Top = this.gbMatrix.Top + this.gbMatrix.Height + 12;
      this.btnTransform.Left = this.btnCancel.Left - this.btnTransform.Width - 12;
      this.btnTransform.Top = this.btnCancel.Top;

      ClientSize = new Size(clientWidth, this.btnCancel.Top + this.btnCancel.Height + 12); 
    }

    public void ShowDialog(string transformName)
    {
      AdaptGUIToTransform(transformName);
      // Clears cells left over from an earlier use of the dialog. The parameter fields keep their
      // previous text.
      resetMatrixElementsTextBoxes();
      base.ShowDialog();
    }

    private void button2_Click(object sender, EventArgs e)
    {
      this.Close();
    }
    
    private void resetMatrixElementsTextBoxes()
    {
      this.tbMxx.Text = "1";
      this.tbMyx.Text = "0";
      this.tbMxy.Text = "0";
      this.tbMyy.Text = "1";
      this.tbMTx.Text = "0";
      this.tbMTy.Text = "0";
    }

    /// <summary>
    /// Copies the text without parsing it, so bad input only shows up when Transform is clicked.
    /// </summary>
    private void tbTranslate_TextChanged(object sender, EventArgs e)
    {
      resetMatrixElementsTextBoxes();
      this.tbMTx.Text = this.tbTx.Text;
      this.tbMTy.Text = this.tbTy.Text;
    }

    /// <summary>
    /// Math.Cos and Math.Sin take radians, and double.Parse uses the current culture. For example,
    /// 1,57079 gives Mxx=Myy≈0, Myx≈1 and Mxy≈-1. On a parse failure the field turns red and the
    /// cells keep their previous values.
    /// </summary>
    private void tbRotate_TextChanged(object sender, EventArgs e)
    {
      try
      {
        double angle = double.Parse(this.tbAngle.Text);
        this.tbAngle.ForeColor = SystemColors.WindowText;
        double cos = Math.Cos(angle);
        double sin = Math.Sin(angle);
        this.lbCosSin.Text = "Cos(" + angle.ToString() + ")=" + Math.Round(cos, 2);
        this.lbCosSin.Text += ", Sin(" + angle.ToString() + ")=" + Math.Round(sin, 2);
        resetMatrixElementsTextBoxes();
        this.tbMxx.Text = cos.ToString();
        this.tbMyx.Text = sin.ToString();
        this.tbMxy.Text = (-sin).ToString();
        this.tbMyy.Text = cos.ToString();
      }
      catch
      {
        this.tbAngle.ForeColor = Color.Red;
      }
    }

    private void tbScale_TextChanged(object sender, EventArgs e)
    {
      resetMatrixElementsTextBoxes();
      this.tbMxx.Text = this.tbSx.Text;
      this.tbMyy.Text = this.tbSy.Text;
    }

    /// <summary>
    /// Close runs only after TransformData returns. An exception from TransformData is reported
    /// through the same status message.
    /// </summary>
    private void btnTransform_Click(object sender, EventArgs e)
    {
      try
      {
        GazeTransformMatrix m = new GazeTransformMatrix();
        m.Mxx = double.Parse(tbMxx.Text);
        m.Myx = double.Parse(tbMyx.Text);
        m.Mxy = double.Parse(tbMxy.Text);
        m.Myy = double.Parse(tbMyy.Text);
        m.MTx = double.Parse(tbMTx.Text);
        m.MTy = double.Parse(tbMTy.Text);
        this.mainForm.TransformData(m);
        Close();
      }
      catch (Exception ex)
      {
        // Bad cell text is reported in the main window's status strip, and the form stays open
        // so that it can be corrected.
        this.mainForm.SetStatus("Wrong format of matrix elements: " + ex.Message, Status.Failure);
      }
    }

    /// <summary>
    /// The diagonal stays 1. Pxy goes to Mxy and Pyx goes to Myx.
    /// </summary>
    private void tbSkew_TextChanged(object sender, EventArgs e)
    {
      resetMatrixElementsTextBoxes();
      this.tbMyx.Text = this.tbPyx.Text;
      this.tbMxy.Text = this.tbPxy.Text;
    }

    /// <summary>
    /// Blocks any typed key other than digits, signs, either decimal separator, E, or Backspace.
    /// </summary>
    private void tb_KeyPress(object sender, KeyPressEventArgs e)
    {
      string textBoxText = (sender as TextBox).Text;
      bool allowChar = (char.IsNumber(e.KeyChar) || e.KeyChar == '-' || e.KeyChar == '+' || e.KeyChar == '.' || e.KeyChar == ',' || e.KeyChar == 'e' || e.KeyChar == 'E') ||
        e.KeyChar == (char)Keys.Back;

      if (e.KeyChar == 'e') e.KeyChar = 'E'; // upper E when keyboard small e is pressed

      // Checks the text from before this key is inserted, without regard to the caret position. An
      // E is refused when the box is empty or already contains one.
      if (e.KeyChar == 'E' && (textBoxText.Length == 0 || textBoxText.Contains('E'))) allowChar = false;

      if (allowChar == false) e.Handled = true;
    }

  }
}
