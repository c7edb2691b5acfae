/*
 * A WinForms panel that plugs into the common publish dialog for mobile publishing. It edits the
 * title and description, shows a 72-pixel preview thumbnail, and offers a choice between saving
 * locally and uploading, plus a share check box that is kept disabled. UpdateTitle runs on the
 * dialog's content-type-changed event and when the command calls it directly; it writes a default
 * title into the dialog's MobilePublishOptions and then copies that title into the text box.
 * ValidateOptions checks the title. UpdateOptions copies the panel state into the options, saves
 * the preview as a PNG and derives temporary file names from the title. SaveSettings and
 * LoadSettings persist the choices under fixed keys.
 */
#region Using directives

using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using static Autodesk.Catalyst.Components.Core.Utility.Configuration;
using Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Control = System.Windows.Forms.Control;

#endregion
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile
{
    /// <summary>
    /// Represents a mobile-specific option panel
    /// </summary>
    public class MobileOptionPanel : UserControl, IOptionPanel
    {
        #region Private member variables

        private System.Windows.Forms.GroupBox groupBox1;
        private TextBox txtTitle;
        private Label lbTitle;
        /// <summary>
        /// The dialog whose PublishOptions UpdateTitle writes the default title into.
        /// </summary>
        private CommonPublishDialog mPublishDialog;
        private Label label1;
        private TextBox txtDescription;
        private PictureBox mPreviewImage;
        private Label label2;
        private RadioButton mSaveLocalRadioButton;
        private RadioButton mStorageRadioButton;
        private CheckBox mShareCheckBox;
        private GroupBox groupBox2;
        /// <summary>
        /// Supplies the active document and window for thumbnails and titles, and the main window
        /// that owns the error dialog.
        /// </summary>
        private Application mApplication;
        private System.ComponentModel.Container components;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructs a MobileOptionPanel object.
        /// </summary>
        /// <param name="dialog">The parent dialog.</param>
        /// <param name="application">The application.</param>
        public MobileOptionPanel(CommonPublishDialog dialog, Application application)
        {
            // Must run first, because the radio buttons and the check box used below are created
            // here.
            InitializeComponent();

            mPublishDialog = dialog;
            mApplication = application;

            // Register the change event of the content type.
            dialog.OnContentTypeChanged += mCommonPublishDialog_ContentTypeChanged;

            //Mobile only support storage type for now
            mStorageRadioButton.Checked = true;
            // Share starts disabled; LoadSettings can still set its Checked state from saved
            // settings.
            mShareCheckBox.Enabled = false;
        }
        #endregion

        #region IOptionPanel Members

        /// <summary>
        /// Gets the visible Web publish option panel control.
        /// </summary>
        public Control Control
        {
            get { return this; }
        }

        /// <summary>
        /// Updates the implementation-specific instance of a PublishOptions-based class.
        /// </summary>
        /// <param name="options">The generic PublishOptions-based class implementation.</param>
        public void UpdateOptions(PublishOptions options)
        {
            MobilePublishOptions lOptions = (MobilePublishOptions)options;
            Debug.Assert(lOptions != null, "Should pass in mobile PublishOptions object!");
            lOptions.Title = txtTitle.Text;
            lOptions.Description = txtDescription.Text;

            // Save out a thumbnail file
            string tempLocation = TemporaryLocation.FullName;
            // Both files are named after the title inside the temporary location, for example the
            // title Pump gives Pump.png and Pump.fysc; the command deletes both paths after
            // publishing.
            lOptions.ThumbnailLocation = System.IO.Path.Combine(tempLocation, lOptions.Title + ".png");
            // Saves whatever image UpdateTitle last placed in the preview box, either a document
            // or window thumbnail or a blank 72x72 bitmap.
            mPreviewImage.Image.Save(lOptions.ThumbnailLocation, ImageFormat.Png);
            lOptions.TemporaryFile = System.IO.Path.Combine(tempLocation, lOptions.Title + ".fysc");
            // Upload is the default: SaveLocal is true only when the storage radio button is not
            // checked.
            lOptions.SaveLocal = !mStorageRadioButton.Checked;
            lOptions.Share = mShareCheckBox.Checked;
        }

        /// <summary>
        /// Validates option settings.
        /// </summary>
        /// <returns>True if settings are valid, otherwise false.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ValidateOptions()
        {
            // The error stays empty only when the title is non-empty and contains none of the nine
            // rejected characters; a title made only of spaces passes.
            string error = string.Empty;
            string file = txtTitle.Text;
            if (file == string.Empty)
                error = PlugIn.Resources.GetString("FileNameEmpty");
            else if (file.Contains("/") || file.Contains("\\")
                    || file.Contains("*") || file.Contains("?")
                    || file.Contains(":") || file.Contains("<")
                    || file.Contains(">") || file.Contains("|")
                    || file.Contains("\""))
                error = PlugIn.Resources.GetString("IllegalCharactersInFileName");

            if(error == string.Empty)
                return true;
            // When a check fails, a modal error dialog with the message is shown and false is
            // returned.
            TaskDialog dialog = new TaskDialog("ErrorSettingOptions");
            dialog.MainIcon = TaskDialogIcon.Error;
            dialog.MainInstruction = PlugIn.Resources.GetString("ErrorSettingOptions");
            dialog.ContentText = error;
            dialog.WindowTitle = PlugIn.Resources.GetString("ErrorSettingOptionsTitle");
            dialog.AllowDialogCancellation = true;
            dialog.CommonButtons = TaskDialogCommonButtons.Ok;
            dialog.DefaultButton = (int)TaskDialogResult.Ok;
            dialog.Show(mApplication.MDIParent.Window);
            return false;
        }

        /// <summary>
        /// Handles invalid settings.
        /// </summary>
        public void RevertInvalidOptions()
        {            
            //No corrective action available
        }

        /// <summary>
        /// Saves user desired settings.
        /// </summary>
        /// <param name="settings">An empty settings object.</param>
        public void SaveSettings(CachedSettings settings)
        {
            // Save the option panel settings.
            settings.SaveString("Description", txtDescription.Text);
            // The keys written here must match the ones LoadSettings reads.
            settings.SaveBoolean("UploadToServer", mStorageRadioButton.Checked);
            settings.SaveBoolean("ShareFile", mShareCheckBox.Checked);
            settings.SaveBoolean("SaveLocal", mSaveLocalRadioButton.Checked);
        }

        /// <summary>
        /// Loads user settings.
        /// </summary>
        /// <param name="settings">A previously populated settings object.</param>
        public void LoadSettings(CachedSettings settings)
        {
            // Without saved settings nothing changes, so the constructor's default of upload
            // selected stays in place.
            if (settings.HasSettings)
            {
                // Load the option panel settings.
                txtDescription.Text = settings.LoadString("Description");
                mStorageRadioButton.Checked = settings.LoadBoolean("UploadToServer");
                mShareCheckBox.Checked = settings.LoadBoolean("ShareFile");
                // Both radio buttons sit in the same group box, so checking one unchecks the
                // other, and the value set last decides when both stored values are true.
                mSaveLocalRadioButton.Checked = settings.LoadBoolean("SaveLocal");
            }
        }

        #endregion
        /// <summary>
        /// Handles content type changed event.
        /// </summary>
        /// <param name="args"></param>
        private void mCommonPublishDialog_ContentTypeChanged(ContentTypeChangedEventArgs args)
        {
            //update title based on the new content type.
            UpdateTitle(args.PublishContent);
        }

        /// <summary>
        /// Updates the title based on the selected publish content type.
        /// </summary>
        /// <param name="contentType">Selected publish content type.</param>
        public void UpdateTitle(ContentType contentType)
        {
            // Stays null when the content type matches no branch, which leads to the fallback
            // below.
            Bitmap thumbNail = null;
            // The Storyboard case reads the sheet without any cast; the Snapshot and Presentation
            // cases cast the document to IllustrationDocument and its active sheet to
            // IllustrationSheet.
            if (ContentType.Storyboard == contentType)
            {
                //Update mPublishDialog PublishOption.Title
                ((MobilePublishOptions)mPublishDialog.PublishOptions).Title = mApplication.ActiveDocument.DisplayName;
                thumbNail = mApplication.ActiveDocument.ActiveSheet.StoryboardSequenceEntry.Storyboard.Thumbnail;
            }
            else if (ContentType.Snapshot == contentType)
            {
                //Update mPublishDialog PublishOption.Title
                ((MobilePublishOptions)mPublishDialog.PublishOptions).Title = mApplication.ActiveDocument.DisplayName + ' ' +
                                ((IllustrationSheet)((IllustrationDocument)mApplication.ActiveDocument)
                                  .ActiveSheet).ActiveSnapshotSequenceEntry.Snapshot.DisplayName;

                // The title is the document name, a space, then the snapshot name, for example
                // Pump plus View1 gives Pump View1.
                thumbNail =
                    ((IllustrationSheet)((IllustrationDocument)mApplication.ActiveDocument)
                      .ActiveSheet).ActiveSnapshotSequenceEntry.Snapshot.Thumbnail;
            }
            else if (ContentType.Presentation == contentType)
            {
                //Update mPublishDialog PublishOption.Title
                ((MobilePublishOptions)mPublishDialog.PublishOptions).Title = mApplication.ActiveDocument.DisplayName + ' ' +
                                ((IllustrationSheet)((IllustrationDocument)mApplication.ActiveDocument)
                                  .ActiveSheet).ActiveStoryboardSequenceEntry.Storyboard.Name;

                // For a presentation, the storyboard name is appended to the document name and the
                // storyboard thumbnail is used.
                thumbNail =
                    ((IllustrationSheet)((IllustrationDocument)mApplication.ActiveDocument)
                      .ActiveSheet).ActiveStoryboardSequenceEntry.Storyboard.Thumbnail;
            }

            // When no thumbnail was found, the document's default window is rendered at 72x72,
            // shaded with edges.
            if (thumbNail == null)
            {
                Window aScene = mApplication.ActiveDocument.DefaultWindow;
                if (aScene != null)
                {
                    thumbNail = aScene.DrawImage(72, 72, DrawImageFlags.Shaded | DrawImageFlags.Edges);
                }

                if (thumbNail == null)
                {
                    // If there is no window, or drawing returned null, a blank 72x72 bitmap is
                    // used, so the preview is never left null for UpdateOptions to save.
                    thumbNail = new Bitmap(72, 72);
                }
            }

            // The title text box is then filled from the options object, so a content type
            // matching no branch keeps the previous title.
            mPreviewImage.Image = thumbNail;

            //Update TitileBox's text to mPublishDialog.PublishOption's Title since we updated the Title above.
            txtTitle.Text = ((MobilePublishOptions)mPublishDialog.PublishOptions).Title;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose; the child controls
            // are disposed by the base class.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MobileOptionPanel));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.mShareCheckBox = new System.Windows.Forms.CheckBox();
            this.mSaveLocalRadioButton = new System.Windows.Forms.RadioButton();
            this.mStorageRadioButton = new System.Windows.Forms.RadioButton();
            this.label2 = new System.Windows.Forms.Label();
            this.mPreviewImage = new System.Windows.Forms.PictureBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtDescription = new System.Windows.Forms.TextBox();
            this.txtTitle = new System.Windows.Forms.TextBox();
            this.lbTitle = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPreviewImage)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.mShareCheckBox);
            this.groupBox1.Controls.Add(this.mSaveLocalRadioButton);
            this.groupBox1.Controls.Add(this.mStorageRadioButton);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.mPreviewImage);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.txtDescription);
            this.groupBox1.Controls.Add(this.txtTitle);
            this.groupBox1.Controls.Add(this.lbTitle);
            this.groupBox1.Controls.Add(this.groupBox2);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // mShareCheckBox
            // 
            resources.ApplyResources(this.mShareCheckBox, "mShareCheckBox");
            this.mShareCheckBox.Name = "mShareCheckBox";
            this.mShareCheckBox.UseVisualStyleBackColor = true;
            // 
            // mSaveLocalRadioButton
            // 
            resources.ApplyResources(this.mSaveLocalRadioButton, "mSaveLocalRadioButton");
            this.mSaveLocalRadioButton.Name = "mSaveLocalRadioButton";
            this.mSaveLocalRadioButton.TabStop = true;
            this.mSaveLocalRadioButton.UseVisualStyleBackColor = true;
            // 
            // mStorageRadioButton
            // 
            resources.ApplyResources(this.mStorageRadioButton, "mStorageRadioButton");
            this.mStorageRadioButton.Name = "mStorageRadioButton";
            this.mStorageRadioButton.TabStop = true;
            this.mStorageRadioButton.UseVisualStyleBackColor = true;
            this.mStorageRadioButton.CheckedChanged += new System.EventHandler(this.mStorageRadioButton_CheckedChanged);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // mPreviewImage
            // 
            this.mPreviewImage.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.mPreviewImage, "mPreviewImage");
            this.mPreviewImage.Name = "mPreviewImage";
            this.mPreviewImage.TabStop = false;
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // txtDescription
            // 
            resources.ApplyResources(this.txtDescription, "txtDescription");
            this.txtDescription.Name = "txtDescription";
            // 
            // txtTitle
            // 
            resources.ApplyResources(this.txtTitle, "txtTitle");
            this.txtTitle.Name = "txtTitle";
            // 
            // lbTitle
            // 
            resources.ApplyResources(this.lbTitle, "lbTitle");
            this.lbTitle.Name = "lbTitle";
            // 
            // groupBox2
            // 
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // MobileOptionPanel
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "MobileOptionPanel";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.mPreviewImage)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// CheckedChanged fires on both check and uncheck, and the share box stays disabled either
        /// way.
        /// </summary>
        private void mStorageRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            //Only support saving to Cloud. So Share option must be disabled.
            mShareCheckBox.Enabled = false;
        }

        #endregion Component Designer generated code
    }
}
