namespace Autodesk.Catalyst.PlugIns.ACSupport.UI
{
  public class ToolsPropsHeader : System.Windows.Forms.UserControl
  {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    public ToolsPropsHeader()
    {
      InitializeComponent();
    }

    #region Windows Form Designer generated code

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary> 
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblHeading = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // lblHeading
      // 
      this.lblHeading.AutoSize = true;
      this.lblHeading.Font = new System.Drawing.Font("Tahoma", 24F);
      this.lblHeading.Location = new System.Drawing.Point(5, 11);
      this.lblHeading.Name = "lblHeading";
      this.lblHeading.Size = new System.Drawing.Size(91, 39);
      this.lblHeading.TabIndex = 1;
      this.lblHeading.Text = "Tools";
      // 
      // ToolsPropsHeader
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.lblHeading);
      this.Name = "ToolsPropsHeader";
      this.Padding = new System.Windows.Forms.Padding(5);
      this.Size = new System.Drawing.Size(669, 55);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.Label lblHeading;
  }
}
