/*
 * Shows a sign-out prompt that names the current user. The log-in button closes the dialog with
 * OK; the close button closes it with Cancel and is also the form's Cancel button, so pressing
 * Escape closes it the same way.
 */
using Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.UI
{
  public class VaultSignOutDialog : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
  {
    #region | Designer support  |

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VaultSignOutDialog));
      this.mButtonLogIn = new System.Windows.Forms.Button();
      this.mButtonClose = new System.Windows.Forms.Button();
      this.mLabelSignOut = new System.Windows.Forms.Label();
      this.mLabelImage = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // mButtonLogIn
      // 
      this.mButtonLogIn.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.mButtonLogIn, "mButtonLogIn");
      this.mButtonLogIn.Name = "mButtonLogIn";
      this.mButtonLogIn.UseVisualStyleBackColor = true;
      // 
      // mButtonClose
      // 
      this.mButtonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.mButtonClose, "mButtonClose");
      this.mButtonClose.Name = "mButtonClose";
      this.mButtonClose.UseVisualStyleBackColor = true;
      // 
      // mLabelSignOut
      // 
      resources.ApplyResources(this.mLabelSignOut, "mLabelSignOut");
      this.mLabelSignOut.Name = "mLabelSignOut";
      // 
      // mLabelImage
      // 
      resources.ApplyResources(this.mLabelImage, "mLabelImage");
      this.mLabelImage.Name = "mLabelImage";
      // 
      // VaultSignOutDialog
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.mButtonClose;
      this.Controls.Add(this.mLabelImage);
      this.Controls.Add(this.mLabelSignOut);
      this.Controls.Add(this.mButtonClose);
      this.Controls.Add(this.mButtonLogIn);
      this.Name = "VaultSignOutDialog";
      this.ShowInTaskbar = false;
      this.ResumeLayout(false);

    }
    #endregion

    #region | Automatic controls |
    private System.Windows.Forms.Button mButtonLogIn;
    private System.Windows.Forms.Button mButtonClose;
    private System.Windows.Forms.Label mLabelSignOut;
    private System.Windows.Forms.Label mLabelImage;
    #endregion
    #region | Constructors       |
    /// <summary>Assign command's text and icon</summary>
    public VaultSignOutDialog(string strUserName)
    {
      // Required designer init
      InitializeComponent();
      this.Icon = Resources.Application32;
      // The label's resource text serves as the format string, so strUserName fills its first
      // placeholder; text without a placeholder is shown unchanged.
      this.mLabelSignOut.Text = string.Format(this.mLabelSignOut.Text, strUserName);
    }
    #endregion

  }
}
