/*
 * Edits steering wheel and application settings in a modal dialog. The constructor copies the
 * caller's parameters into two private settings objects and loads them into the controls. OK
 * copies every control back into those objects, and the caller reads them afterwards through
 * SWSetting and AppSettings. Restore Defaults swaps in freshly constructed objects and reloads the
 * controls. The speed factor is held as a double but shown on an integer track bar scaled by ten,
 * with a label kept in step as the bar moves.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.PlugIns.ACSupport.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.UI.Controls.Dialog;
using ApplicationSettings = Autodesk.Catalyst.PlugIns.ACSupport.Objects.ApplicationSettings;
using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;

namespace Autodesk.Catalyst.PlugIns.ACSupport.UI
{
   public partial class SteeringWheelsOptionsMenuForm : CommonDialog
   {
      /// <summary>
      /// Both objects are private copies, so the parameters passed to the constructor are not
      /// changed by this dialog.
      /// </summary>
      private Autodesk.Catalyst.PlugIns.ACSupport.Objects.SteeringWheelAppSettings mSWSetting = new SteeringWheelAppSettings();
      private Autodesk.Catalyst.PlugIns.ACSupport.Objects.ApplicationSettings mAppSettings = new ApplicationSettings();

      #region Constructor
      public SteeringWheelsOptionsMenuForm(SteeringWheelParameters param, ApplicationParameters appParam)
      {
         // The controls must exist before UpdateControls writes to them, so InitializeComponent
         // runs first.
         InitializeComponent();

         this.helpButton.Image = Autodesk.Catalyst.PlugIns.ACSupport.Properties.Resources.Help.ToBitmap();

         // CopyFrom fills the local settings from the caller's parameters before the controls are
         // populated.
         mSWSetting.CopyFrom(param);
         mAppSettings.CopyFrom( appParam );

         this.UpdateControls();
      }
      #endregion Constructor

      #region Private Methods
      /// <summary>
      /// The wheel size and opacity values must lie within their track bar ranges (0 to 3, or 0 to
      /// 2 for the large size), since assigning TrackBar.Value outside its range throws.
      /// </summary>
      private void UpdateControls()
      {
         this.showToolMessagesCheckBox.Checked = mSWSetting.ShowHUDMessages;

         this.showToolTipsCheckBox.Checked = mSWSetting.ShowToolTips;

         this.showToolCursorTextCheckBox.Checked = mSWSetting.ShowToolCursorText;

         this.miniSizeTrackBar.Value = mSWSetting.MiniWheelSize;
         this.miniOpacityTrackBar.Value = mSWSetting.MiniWheelOpacityFactor;
         this.sizeTrackBar.Value = mSWSetting.LargeWheelSize;
         this.opacityTrackBar.Value = mSWSetting.LargeWheelOpacityFactor;

         this.lookToolInvertVerticalAxisCheckBox.Checked = mSWSetting.InvertVerticalAxis;

         this.zoomToolEnableIncrementalZoomInCheckBox.Checked = mSWSetting.IncrementalZoom;

         this.walkToolCheckBox.Checked = mAppSettings.FlyPlanarMotion;
         this.speedFactorLabel.Text = string.Format("{0:F1}", mSWSetting.SpeedFactor);
         // speed factor track bar is integer range [Minimum..Maximum]
         int speedValue = (int)(mSWSetting.SpeedFactor * 10.0);    // .1 to 10.0 => 1 to 100
         // Clamps to the bar's 1 to 100 range: a factor of 0.05 gives 0 and becomes 1, while 12.0
         // gives 120 and becomes 100.
         this.speedFactortrackBar.Value = Math.Max(Math.Min(speedValue, this.speedFactortrackBar.Maximum), this.speedFactortrackBar.Minimum);

         this.orbitToolSelectionSensitivityCheckBox.Checked = mAppSettings.ToolSelectionSensitivity;

         this.keepSceneUprightCheckBox.Checked = mSWSetting.PreserveSceneUp;
      }
      #endregion Private Methods

      #region Events

      private void restoreDefaultsButton_Click(object sender, EventArgs e)
      {
         // Replaces both objects, so SWSetting and AppSettings return these new defaults from now
         // on, even if the dialog is then cancelled.
         mSWSetting = new SteeringWheelAppSettings();
         mAppSettings = new ApplicationSettings();

         UpdateControls();
      }

      /// <summary>
      /// The button's DialogResult is OK, so this handler runs and the form then closes. Only this
      /// handler writes the controls back into the settings.
      /// </summary>
      private void okButton_Click(object sender, EventArgs e)
      {
         mSWSetting.ShowHUDMessages = this.showToolMessagesCheckBox.Checked;
         mSWSetting.ShowToolTips = this.showToolTipsCheckBox.Checked;
         mSWSetting.ShowToolCursorText = this.showToolCursorTextCheckBox.Checked;

         mSWSetting.MiniWheelSize = this.miniSizeTrackBar.Value;
         mSWSetting.LargeWheelSize = this.sizeTrackBar.Value;
         mSWSetting.LargeWheelOpacityFactor = this.opacityTrackBar.Value;
         mSWSetting.MiniWheelOpacityFactor = this.miniOpacityTrackBar.Value;

         mSWSetting.InvertVerticalAxis = this.lookToolInvertVerticalAxisCheckBox.Checked;

         mSWSetting.IncrementalZoom = this.zoomToolEnableIncrementalZoomInCheckBox.Checked;

         mAppSettings.FlyPlanarMotion = this.walkToolCheckBox.Checked;

         // Reverses the scaling in UpdateControls, so a bar value of 25 stores 2.5.
         mSWSetting.SpeedFactor = this.speedFactortrackBar.Value / 10.0;

         mAppSettings.ToolSelectionSensitivity = this.orbitToolSelectionSensitivityCheckBox.Checked;

         mSWSetting.PreserveSceneUp = keepSceneUprightCheckBox.Checked;
      }

      private void speedFactortrackBar_ValueChanged(object sender, EventArgs e)
      {
         // Uses the same division by ten and one-decimal format as UpdateControls, so the label
         // matches the value that OK will store.
         this.speedFactorLabel.Text = string.Format("{0:F1}", this.speedFactortrackBar.Value / 10.0);
      }


      #endregion Events

      #region Properties

      public Autodesk.Catalyst.PlugIns.ACSupport.Objects.SteeringWheelAppSettings SWSetting
      {
         get { return mSWSetting; }
         // The setter replaces the object but does not call UpdateControls, so the controls keep
         // showing the earlier values.
         set { mSWSetting = value; }
      }

      public Autodesk.Catalyst.PlugIns.ACSupport.Objects.ApplicationSettings AppSettings
      {
         get { return mAppSettings; }
         set { mAppSettings = value; }
      }

      private void helpButton_Click(object sender, EventArgs e)
      {
         // Help is routed through the base dialog, which uses ContextID to find the topic.
         this.OnShowHelpContext(sender, e);
      }

      #endregion Properties

      #region CommonDialog Implementation

      public override String ContextID
      {
         get
         {
            return "LINK_ID_STEERINGWHEEL_PROPERTIES";
         }
      }

      #endregion CommonDialog Implementation
   }
}
