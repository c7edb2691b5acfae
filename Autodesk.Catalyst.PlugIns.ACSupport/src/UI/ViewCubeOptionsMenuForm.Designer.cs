using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.PlugIns.ACSupport.Properties;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.UI.Controls.Utility;

namespace Autodesk.Catalyst.PlugIns.ACSupport.UI
{
  public class ViewCubeOptionsMenuForm : Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog
  {
    #region Private Variables
    private Autodesk.Catalyst.PlugIns.ACSupport.Objects.ViewCubeAppSettings mViewCubeAppSettings;
    private Autodesk.Catalyst.PlugIns.ACSupport.Objects.AutoCamDocumentSettings mDocumentSettings;

    private TaskDialog m_taskDialog;

    private System.ComponentModel.IContainer components = null;
    #endregion
    #region Constructors and Methods
    private ViewCubeOptionsMenuForm()
      : base()
    {
      this.InitializeComponent();

      m_taskDialog = new TaskDialog(this.Text);

      // assign the TDialog its general settings
      m_taskDialog.AllowDialogCancellation = true;
      m_taskDialog.PositionRelativeToWindow = true;
      m_taskDialog.MainIcon = Components.Interfaces.Controls.Objects.TaskDialogIcon.Warning;
      m_taskDialog.CommonButtons = Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.OK;
      m_taskDialog.DefaultButton = (int)Components.Interfaces.Controls.Objects.TaskDialogResult.OK;
      m_taskDialog.MainInstruction = Autodesk.Catalyst.PlugIns.ACSupport.Properties.Resources.CompassAngelValueWarning;
      m_taskDialog.WindowTitle = this.Text;

      helpButton.Image = (Image)Resources.Help.ToBitmap();
    }

    internal ViewCubeOptionsMenuForm(Autodesk.Catalyst.PlugIns.ACSupport.Objects.ViewCubeAppSettings appSettings, Autodesk.Catalyst.PlugIns.ACSupport.Objects.AutoCamDocumentSettings autoCamDocSettings)
      :
      this()
    {
      this.mViewCubeAppSettings = appSettings;
      this.mDocumentSettings = autoCamDocSettings;

      if (this.mViewCubeAppSettings != null && this.mDocumentSettings != null)
      {
        this.UpdateControls();
      }
      else
      {
        // disable all the controls and buttons in the form
        this.EnableAllControls(false);

        this.okButton.Enabled = false;
        this.cancelButton.Enabled = false;
        this.restoreDefaultsButton.Enabled = false;
      }

      helpButton.Image = (Image)Resources.Help.ToBitmap();
    }

    private void restoreDefaultsButton_Click(object sender, EventArgs e)
    {
      this.mViewCubeAppSettings.RestoreDefaults();
      this.mDocumentSettings.RestoreDefaults();

      this.UpdateControls();
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      if (string.IsNullOrEmpty(this.angleofNorthNumericUpDown.Text))
      {
        this.DialogResult = DialogResult.None;
        //Show the dialog
        this.m_taskDialog.Show(this);
        this.angleofNorthNumericUpDown.Focus();
        return;
      }

      this.mViewCubeAppSettings.Visible = this.showViewCubeCheckBox.Checked;

      if (this.all3DViewsRadioButton.Checked)
      {
        this.mViewCubeAppSettings.ShowVCType = Objects.ViewCubeAppSettings.ShowVCOnWindowCreated.All3DViews;
      }
      else
      {
        this.mViewCubeAppSettings.ShowVCType = Objects.ViewCubeAppSettings.ShowVCOnWindowCreated.OnlyInCurrentView;
      }
      
      this.mViewCubeAppSettings.Location = (Catalyst.Components.AutoCamLink.ViewCubeParameters.eLocation_t)this.onScreenPositionComboBox.SelectedIndex;
      this.mViewCubeAppSettings.InactiveOpacity = this.inactiveOpacityComboBox.SelectedIndex;
      this.mViewCubeAppSettings.Size = (Catalyst.Components.AutoCamLink.ViewCubeParameters.eSize_t)this.viewCubeSizeComboBox.SelectedIndex;
      this.mViewCubeAppSettings.Snap = this.snaptotheClosestViewCheckBox.Checked;
      this.mViewCubeAppSettings.FitScene = this.fitToViewCheckBox.Checked;
      this.mViewCubeAppSettings.AnimateTransition = this.useAnimatedTransitionsCheckBox.Checked;
      this.mViewCubeAppSettings.KeepSceneUp = this.keepModelUprightCheckBox.Checked;

      this.mDocumentSettings.DrawCompass = this.showCompassCheckBox.Checked;
      this.mDocumentSettings.CompassAngle = (float)this.angleofNorthNumericUpDown.Value;
    }

    private void showViewCubeCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.EnableAllControls(this.showViewCubeCheckBox.Checked);
    }

    private void EnableAllControls(bool IsEnabled)
    {
      this.all3DViewsRadioButton.Enabled = IsEnabled;
      this.onlyInCurrentViewRadioButton.Enabled = IsEnabled;
      this.onScreenPositionComboBox.Enabled = IsEnabled;
      this.positionLabel.Enabled = IsEnabled;
      this.inactiveOpacityComboBox.Enabled = IsEnabled;
      this.interactiveOpacityLabel.Enabled = IsEnabled;
      this.viewCubeSizeComboBox.Enabled = IsEnabled;
      this.sizeLabel.Enabled = IsEnabled;
      this.snaptotheClosestViewCheckBox.Enabled = IsEnabled;
      this.fitToViewCheckBox.Enabled = IsEnabled;
      this.useAnimatedTransitionsCheckBox.Enabled = IsEnabled;
      this.keepModelUprightCheckBox.Enabled = IsEnabled;
      this.showCompassCheckBox.Enabled = IsEnabled;
      this.angleOfNorthLabel.Enabled = IsEnabled && this.showCompassCheckBox.Checked;
      this.angleofNorthNumericUpDown.Enabled = IsEnabled && this.showCompassCheckBox.Checked;
      this.degreeLabel.Enabled = IsEnabled && this.showCompassCheckBox.Checked;
    }

    private void showCompassCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.angleofNorthNumericUpDown.Enabled = this.showCompassCheckBox.Checked;
      this.angleOfNorthLabel.Enabled = this.showCompassCheckBox.Checked;
      this.degreeLabel.Enabled = this.showCompassCheckBox.Checked;
    }

    private void UpdateControls()
    {
      // Update each checkbox, combo box, and radio button to reflect the current settings
      this.showViewCubeCheckBox.Checked = this.mViewCubeAppSettings.Visible;

      this.all3DViewsRadioButton.Checked = (this.mViewCubeAppSettings.ShowVCType == Objects.ViewCubeAppSettings.ShowVCOnWindowCreated.All3DViews) ? true : false;
      
      this.all3DViewsRadioButton.Enabled = this.showViewCubeCheckBox.Checked;
      this.onlyInCurrentViewRadioButton.Enabled = this.showViewCubeCheckBox.Checked;
      this.onlyInCurrentViewRadioButton.Checked = !this.all3DViewsRadioButton.Checked;

      this.onScreenPositionComboBox.SelectedIndex = (int)this.mViewCubeAppSettings.Location;
      this.inactiveOpacityComboBox.SelectedIndex = this.mViewCubeAppSettings.InactiveOpacity;
      this.viewCubeSizeComboBox.SelectedIndex = (int)this.mViewCubeAppSettings.Size;
      this.snaptotheClosestViewCheckBox.Checked = this.mViewCubeAppSettings.Snap;
      this.fitToViewCheckBox.Checked = this.mViewCubeAppSettings.FitScene;
      this.useAnimatedTransitionsCheckBox.Checked = this.mViewCubeAppSettings.AnimateTransition;
      this.keepModelUprightCheckBox.Checked = this.mViewCubeAppSettings.KeepSceneUp;

      this.showCompassCheckBox.Checked = this.mDocumentSettings.DrawCompass;
      this.angleofNorthNumericUpDown.Enabled = this.showCompassCheckBox.Checked;
      this.angleOfNorthLabel.Enabled = this.showCompassCheckBox.Checked;
      this.angleofNorthNumericUpDown.Value = (decimal)this.mDocumentSettings.CompassAngle;
    }

    private void helpButton_Click(object sender, EventArgs e)
    {
      OnShowHelpContext(sender, e);
    }

    #region interface IPlatformHelpDisplay

    public override string ContextID
    {
      get { return "LINK_ID_VIEWCUBE_PROPERTIES"; }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }
    #endregion

    #endregion
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ViewCubeOptionsMenuForm));
      this.applicationOptionsGroupBox = new System.Windows.Forms.GroupBox();
      this.ClickingViewCubeGroupBox = new System.Windows.Forms.GroupBox();
      this.keepModelUprightCheckBox = new System.Windows.Forms.CheckBox();
      this.useAnimatedTransitionsCheckBox = new System.Windows.Forms.CheckBox();
      this.fitToViewCheckBox = new System.Windows.Forms.CheckBox();
      this.draggingViewCubeGroupBox = new System.Windows.Forms.GroupBox();
      this.snaptotheClosestViewCheckBox = new System.Windows.Forms.CheckBox();
      this.displayGroupBox = new System.Windows.Forms.GroupBox();
      this.interactiveOpacityLabel = new System.Windows.Forms.Label();
      this.inactiveOpacityComboBox = new System.Windows.Forms.ComboBox();
      this.sizeLabel = new System.Windows.Forms.Label();
      this.viewCubeSizeComboBox = new System.Windows.Forms.ComboBox();
      this.positionLabel = new System.Windows.Forms.Label();
      this.onScreenPositionComboBox = new System.Windows.Forms.ComboBox();
      this.onlyInCurrentViewRadioButton = new System.Windows.Forms.RadioButton();
      this.all3DViewsRadioButton = new System.Windows.Forms.RadioButton();
      this.showViewCubeCheckBox = new System.Windows.Forms.CheckBox();
      this.compassGroupBox = new System.Windows.Forms.GroupBox();
      this.degreeLabel = new System.Windows.Forms.Label();
      this.angleofNorthNumericUpDown = new Autodesk.Catalyst.UI.Controls.Utility.GlobNumericUpDown();
      this.angleOfNorthLabel = new System.Windows.Forms.Label();
      this.showCompassCheckBox = new System.Windows.Forms.CheckBox();
      this.restoreDefaultsButton = new System.Windows.Forms.Button();
      this.okButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.documentSettingsGroupBox = new System.Windows.Forms.GroupBox();
      this.helpButton = new System.Windows.Forms.Button();
      this.applicationOptionsGroupBox.SuspendLayout();
      this.ClickingViewCubeGroupBox.SuspendLayout();
      this.draggingViewCubeGroupBox.SuspendLayout();
      this.displayGroupBox.SuspendLayout();
      this.compassGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.angleofNorthNumericUpDown)).BeginInit();
      this.documentSettingsGroupBox.SuspendLayout();
      this.SuspendLayout();
      // 
      // applicationOptionsGroupBox
      // 
      this.applicationOptionsGroupBox.Controls.Add(this.ClickingViewCubeGroupBox);
      this.applicationOptionsGroupBox.Controls.Add(this.draggingViewCubeGroupBox);
      this.applicationOptionsGroupBox.Controls.Add(this.displayGroupBox);
      this.applicationOptionsGroupBox.Controls.Add(this.onlyInCurrentViewRadioButton);
      this.applicationOptionsGroupBox.Controls.Add(this.all3DViewsRadioButton);
      this.applicationOptionsGroupBox.Controls.Add(this.showViewCubeCheckBox);
      resources.ApplyResources(this.applicationOptionsGroupBox, "applicationOptionsGroupBox");
      this.applicationOptionsGroupBox.Name = "applicationOptionsGroupBox";
      this.applicationOptionsGroupBox.TabStop = false;
      // 
      // ClickingViewCubeGroupBox
      // 
      this.ClickingViewCubeGroupBox.Controls.Add(this.keepModelUprightCheckBox);
      this.ClickingViewCubeGroupBox.Controls.Add(this.useAnimatedTransitionsCheckBox);
      this.ClickingViewCubeGroupBox.Controls.Add(this.fitToViewCheckBox);
      resources.ApplyResources(this.ClickingViewCubeGroupBox, "ClickingViewCubeGroupBox");
      this.ClickingViewCubeGroupBox.Name = "ClickingViewCubeGroupBox";
      this.ClickingViewCubeGroupBox.TabStop = false;
      // 
      // keepModelUprightCheckBox
      // 
      resources.ApplyResources(this.keepModelUprightCheckBox, "keepModelUprightCheckBox");
      this.keepModelUprightCheckBox.Name = "keepModelUprightCheckBox";
      this.keepModelUprightCheckBox.UseVisualStyleBackColor = true;
      // 
      // useAnimatedTransitionsCheckBox
      // 
      resources.ApplyResources(this.useAnimatedTransitionsCheckBox, "useAnimatedTransitionsCheckBox");
      this.useAnimatedTransitionsCheckBox.Name = "useAnimatedTransitionsCheckBox";
      this.useAnimatedTransitionsCheckBox.UseVisualStyleBackColor = true;
      // 
      // fitToViewCheckBox
      // 
      resources.ApplyResources(this.fitToViewCheckBox, "fitToViewCheckBox");
      this.fitToViewCheckBox.Name = "fitToViewCheckBox";
      this.fitToViewCheckBox.UseVisualStyleBackColor = true;
      // 
      // draggingViewCubeGroupBox
      // 
      this.draggingViewCubeGroupBox.Controls.Add(this.snaptotheClosestViewCheckBox);
      resources.ApplyResources(this.draggingViewCubeGroupBox, "draggingViewCubeGroupBox");
      this.draggingViewCubeGroupBox.Name = "draggingViewCubeGroupBox";
      this.draggingViewCubeGroupBox.TabStop = false;
      // 
      // snaptotheClosestViewCheckBox
      // 
      resources.ApplyResources(this.snaptotheClosestViewCheckBox, "snaptotheClosestViewCheckBox");
      this.snaptotheClosestViewCheckBox.Name = "snaptotheClosestViewCheckBox";
      this.snaptotheClosestViewCheckBox.UseVisualStyleBackColor = true;
      // 
      // displayGroupBox
      // 
      this.displayGroupBox.Controls.Add(this.interactiveOpacityLabel);
      this.displayGroupBox.Controls.Add(this.inactiveOpacityComboBox);
      this.displayGroupBox.Controls.Add(this.sizeLabel);
      this.displayGroupBox.Controls.Add(this.viewCubeSizeComboBox);
      this.displayGroupBox.Controls.Add(this.positionLabel);
      this.displayGroupBox.Controls.Add(this.onScreenPositionComboBox);
      resources.ApplyResources(this.displayGroupBox, "displayGroupBox");
      this.displayGroupBox.Name = "displayGroupBox";
      this.displayGroupBox.TabStop = false;
      // 
      // interactiveOpacityLabel
      // 
      resources.ApplyResources(this.interactiveOpacityLabel, "interactiveOpacityLabel");
      this.interactiveOpacityLabel.Name = "interactiveOpacityLabel";
      // 
      // inactiveOpacityComboBox
      // 
      this.inactiveOpacityComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.inactiveOpacityComboBox.FormattingEnabled = true;
      this.inactiveOpacityComboBox.Items.AddRange(new object[] {
            resources.GetString("inactiveOpacityComboBox.Items"),
            resources.GetString("inactiveOpacityComboBox.Items1"),
            resources.GetString("inactiveOpacityComboBox.Items2"),
            resources.GetString("inactiveOpacityComboBox.Items3"),
            resources.GetString("inactiveOpacityComboBox.Items4")});
      resources.ApplyResources(this.inactiveOpacityComboBox, "inactiveOpacityComboBox");
      this.inactiveOpacityComboBox.Name = "inactiveOpacityComboBox";
      // 
      // sizeLabel
      // 
      resources.ApplyResources(this.sizeLabel, "sizeLabel");
      this.sizeLabel.Name = "sizeLabel";
      // 
      // viewCubeSizeComboBox
      // 
      this.viewCubeSizeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.viewCubeSizeComboBox.Items.AddRange(new object[] {
            resources.GetString("viewCubeSizeComboBox.Items"),
            resources.GetString("viewCubeSizeComboBox.Items1"),
            resources.GetString("viewCubeSizeComboBox.Items2"),
            resources.GetString("viewCubeSizeComboBox.Items3"),
            resources.GetString("viewCubeSizeComboBox.Items4")});
      resources.ApplyResources(this.viewCubeSizeComboBox, "viewCubeSizeComboBox");
      this.viewCubeSizeComboBox.Name = "viewCubeSizeComboBox";
      // 
      // positionLabel
      // 
      resources.ApplyResources(this.positionLabel, "positionLabel");
      this.positionLabel.Name = "positionLabel";
      // 
      // onScreenPositionComboBox
      // 
      this.onScreenPositionComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.onScreenPositionComboBox.FormattingEnabled = true;
      this.onScreenPositionComboBox.Items.AddRange(new object[] {
            resources.GetString("onScreenPositionComboBox.Items"),
            resources.GetString("onScreenPositionComboBox.Items1"),
            resources.GetString("onScreenPositionComboBox.Items2"),
            resources.GetString("onScreenPositionComboBox.Items3")});
      resources.ApplyResources(this.onScreenPositionComboBox, "onScreenPositionComboBox");
      this.onScreenPositionComboBox.Name = "onScreenPositionComboBox";
      // 
      // onlyInCurrentViewRadioButton
      // 
      resources.ApplyResources(this.onlyInCurrentViewRadioButton, "onlyInCurrentViewRadioButton");
      this.onlyInCurrentViewRadioButton.Name = "onlyInCurrentViewRadioButton";
      this.onlyInCurrentViewRadioButton.TabStop = true;
      this.onlyInCurrentViewRadioButton.UseVisualStyleBackColor = true;
      // 
      // all3DViewsRadioButton
      // 
      resources.ApplyResources(this.all3DViewsRadioButton, "all3DViewsRadioButton");
      this.all3DViewsRadioButton.Name = "all3DViewsRadioButton";
      this.all3DViewsRadioButton.TabStop = true;
      this.all3DViewsRadioButton.UseVisualStyleBackColor = true;
      // 
      // showViewCubeCheckBox
      // 
      resources.ApplyResources(this.showViewCubeCheckBox, "showViewCubeCheckBox");
      this.showViewCubeCheckBox.Name = "showViewCubeCheckBox";
      this.showViewCubeCheckBox.Tag = "When the check box is enabled, the ViewCube displays in the graphics window by d" +
          "efault.";
      this.showViewCubeCheckBox.UseVisualStyleBackColor = true;
      this.showViewCubeCheckBox.CheckedChanged += new System.EventHandler(this.showViewCubeCheckBox_CheckedChanged);
      // 
      // compassGroupBox
      // 
      this.compassGroupBox.Controls.Add(this.degreeLabel);
      this.compassGroupBox.Controls.Add(this.angleofNorthNumericUpDown);
      this.compassGroupBox.Controls.Add(this.angleOfNorthLabel);
      this.compassGroupBox.Controls.Add(this.showCompassCheckBox);
      resources.ApplyResources(this.compassGroupBox, "compassGroupBox");
      this.compassGroupBox.Name = "compassGroupBox";
      this.compassGroupBox.TabStop = false;
      // 
      // degreeLabel
      // 
      resources.ApplyResources(this.degreeLabel, "degreeLabel");
      this.degreeLabel.Name = "degreeLabel";
      // 
      // angleofNorthNumericUpDown
      // 
      resources.ApplyResources(this.angleofNorthNumericUpDown, "angleofNorthNumericUpDown");
      this.angleofNorthNumericUpDown.Maximum = new decimal(new int[] {
            359,
            0,
            0,
            0});
      this.angleofNorthNumericUpDown.Name = "angleofNorthNumericUpDown";
      // 
      // angleOfNorthLabel
      // 
      resources.ApplyResources(this.angleOfNorthLabel, "angleOfNorthLabel");
      this.angleOfNorthLabel.Name = "angleOfNorthLabel";
      // 
      // showCompassCheckBox
      // 
      resources.ApplyResources(this.showCompassCheckBox, "showCompassCheckBox");
      this.showCompassCheckBox.Name = "showCompassCheckBox";
      this.showCompassCheckBox.UseVisualStyleBackColor = true;
      this.showCompassCheckBox.CheckedChanged += new System.EventHandler(this.showCompassCheckBox_CheckedChanged);
      // 
      // restoreDefaultsButton
      // 
      resources.ApplyResources(this.restoreDefaultsButton, "restoreDefaultsButton");
      this.restoreDefaultsButton.Name = "restoreDefaultsButton";
      this.restoreDefaultsButton.UseVisualStyleBackColor = true;
      this.restoreDefaultsButton.Click += new System.EventHandler(this.restoreDefaultsButton_Click);
      // 
      // okButton
      // 
      this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.okButton, "okButton");
      this.okButton.Name = "okButton";
      this.okButton.UseVisualStyleBackColor = true;
      this.okButton.Click += new System.EventHandler(this.okButton_Click);
      // 
      // cancelButton
      // 
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.cancelButton, "cancelButton");
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.UseVisualStyleBackColor = true;
      // 
      // documentSettingsGroupBox
      // 
      this.documentSettingsGroupBox.Controls.Add(this.compassGroupBox);
      resources.ApplyResources(this.documentSettingsGroupBox, "documentSettingsGroupBox");
      this.documentSettingsGroupBox.Name = "documentSettingsGroupBox";
      this.documentSettingsGroupBox.TabStop = false;
      // 
      // helpButton
      // 
      resources.ApplyResources(this.helpButton, "helpButton");
      this.helpButton.Name = "helpButton";
      this.helpButton.UseVisualStyleBackColor = true;
      this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
      // 
      // ViewCubeOptionsMenuForm
      // 
      this.AcceptButton = this.okButton;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.cancelButton;
      this.Controls.Add(this.helpButton);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.okButton);
      this.Controls.Add(this.restoreDefaultsButton);
      this.Controls.Add(this.applicationOptionsGroupBox);
      this.Controls.Add(this.documentSettingsGroupBox);
      this.Name = "ViewCubeOptionsMenuForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
      this.applicationOptionsGroupBox.ResumeLayout(false);
      this.ClickingViewCubeGroupBox.ResumeLayout(false);
      this.draggingViewCubeGroupBox.ResumeLayout(false);
      this.displayGroupBox.ResumeLayout(false);
      this.compassGroupBox.ResumeLayout(false);
      this.compassGroupBox.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.angleofNorthNumericUpDown)).EndInit();
      this.documentSettingsGroupBox.ResumeLayout(false);
      this.ResumeLayout(false);
    }

    private System.Windows.Forms.GroupBox applicationOptionsGroupBox;
    private System.Windows.Forms.CheckBox showViewCubeCheckBox;
    private System.Windows.Forms.GroupBox displayGroupBox;
    private System.Windows.Forms.RadioButton onlyInCurrentViewRadioButton;
    private System.Windows.Forms.RadioButton all3DViewsRadioButton;
    private System.Windows.Forms.Label sizeLabel;
    private System.Windows.Forms.ComboBox viewCubeSizeComboBox;
    private System.Windows.Forms.Label positionLabel;
    private System.Windows.Forms.ComboBox onScreenPositionComboBox;
    private System.Windows.Forms.Label interactiveOpacityLabel;
    private System.Windows.Forms.ComboBox inactiveOpacityComboBox;
    private System.Windows.Forms.GroupBox draggingViewCubeGroupBox;
    private System.Windows.Forms.CheckBox snaptotheClosestViewCheckBox;
    private System.Windows.Forms.GroupBox ClickingViewCubeGroupBox;
    private System.Windows.Forms.CheckBox keepModelUprightCheckBox;
    private System.Windows.Forms.CheckBox useAnimatedTransitionsCheckBox;
    private System.Windows.Forms.CheckBox fitToViewCheckBox;
    private System.Windows.Forms.GroupBox compassGroupBox;
    private System.Windows.Forms.Label angleOfNorthLabel;
    private System.Windows.Forms.CheckBox showCompassCheckBox;
    private System.Windows.Forms.Button restoreDefaultsButton;
    private System.Windows.Forms.Button okButton;
    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.Label degreeLabel;
    private System.Windows.Forms.GroupBox documentSettingsGroupBox;
    private Autodesk.Catalyst.UI.Controls.Utility.GlobNumericUpDown angleofNorthNumericUpDown;
    private System.Windows.Forms.Button helpButton;
  }
}
