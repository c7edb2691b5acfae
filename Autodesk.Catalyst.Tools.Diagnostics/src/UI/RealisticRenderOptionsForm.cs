/*
 * Edits the realistic rendering options of a model document's active scene and reports progress
 * for the realistic renderer. Setting ActiveDocument copies the scene's RealisticOptions into the
 * controls. Apply and OK run doApply, which writes the controls back, turns the realistic layer on
 * or off with this form as its progress handler, and asks the document to redraw. While rendering
 * runs, the scene calls back through the progress interface: reports update the progress bar and
 * level label, or drive the save dialog during a snapshot pass. The finished snapshot bitmap comes
 * back here to be saved as a PNG. The document reference is shared by all these paths.
 */
using System;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Tools.Diagnostics.UI
{
    public class RealisticRenderOptionsForm : Form, IRealisticProgressAndAbortHandler
    {
        #region Property and data for active document access

        /// <summary>
        /// Get the Model Document the form needs to use
        /// </summary>
        public ModelDocument ActiveDocument
        {
            // Setter only. Assigning null stores null and leaves the controls as they were, and
            // doApply and btnSave_Click then do nothing.
            set
            {
                mDocument = value;
                if (mDocument != null)
                {
                    RealisticOptions options = mDocument.ActiveModelSheet.Scene.RealisticOptions;

                    // initialize the UI from the document
                    chkRealistic.Checked = mDocument.ActiveModelSheet.Scene.IsLayerRealistic(DefaultLayerID);

                    // Since we are using a track bar, the values are described as follow:
                    // 1 Fast <----------------------------------> Highest Quality 50
                    // For the fast render we don't want an actual rate of 50 fps so the min fps here is 1
                    // for highest quality it is 50
                    int actualFrameRate = ((options.DesiredFrameRate > 50.0) ? 50 : (int)options.DesiredFrameRate);
                    // The frame rate is clamped to 1..50 and inverted onto the 0..50 track bar.
                    // For example, 80 fps is clamped to 50 and gives track value 0, while 0.5 fps
                    // truncates to 0, is raised to 1, and gives track value 49.
                    actualFrameRate = (actualFrameRate < 1) ? 1 : actualFrameRate;
                    trackInteractive.Value = 50 - actualFrameRate;
                    rdoAdvanced.Checked = (options.ActiveLightingMode == RealisticOptions.LightingMode.kAdvanced);
                    rdoBasic.Checked = (options.ActiveLightingMode == RealisticOptions.LightingMode.kBasic);
                    boxShadows.Checked = options.ShadowsOn;
                    spinTrace.Value = options.DesiredTraceDepth;
                    // The cast truncates toward zero, and trackPrecision's maximum is 1, so the
                    // bar can only show 0 or 1.
                    trackPrecision.Value = (int)options.Precision; // the track bar in for int now ( 0 - 1) but the UI conrol is a Float ( 0.0 - 1.0 )
                    // This cast and the reverse cast in doApply assume the combo items
                    // BOX..MITCHELL are in the same order as FilterType's integer values.
                    comboFilter.SelectedIndex = (int)options.ActiveFilterType;
                    txtFilterWidth.Text = options.SampleFilterWidth.ToString();
                    txtFilterHeight.Text = options.SampleFilterHeight.ToString();
                    lblLevelDisplay.Text = string.Empty;
                    // The index is the rate plus 2. A rate of -2 selects "Sub 16", 0 selects
                    // "Default", and 3 selects "Super 64".
                    comboSamplingRate.SelectedIndex = GetSamplingRateSelectedIndex(options.SamplingRate);

                    // 1000000 is the value doApply writes for Forever and Minutes, so anything
                    // below it is read as a level count. Loading never selects rdoMinutes: a
                    // stored time limit shows as Forever.
                    if (options.MaxProgressiveIterations < 1000000)
                    {
                        rdoLevel.Checked = true;
                        txtLevels.Text = options.MaxProgressiveIterations.ToString();
                    }
                    else
                    {
                        txtLevels.Text = "5"; // A good default number of passes
                        rdoForever.Checked = true;
                    }
                }
            }
        }

        #endregion

        #region Constructor


        /// <summary>
        /// Default constructor
        /// </summary>
        public RealisticRenderOptionsForm()
        {
            // Required for Windows Form Designer support
            InitializeComponent();
        }

        #endregion

        #region Private helper methods

        /// <summary>
        /// Write the UI to the realistic option object which is then used by the renderer
        /// </summary>
        private void doApply()
        {
            if (mDocument != null)
            {
                // Passing this to EnableRealisticLayer is what routes the renderer's progress and
                // snapshot callbacks to this form.
                RealisticOptions options = mDocument.ActiveModelSheet.Scene.RealisticOptions;

                // apply all the UI to the scene
                mDocument.ActiveModelSheet.Scene.EnableRealisticLayer(DefaultLayerID, chkRealistic.Checked, this);

                // Since we are using a track bar, the values are described as follow:
                // 1 Fast <----------------------------------> Highest Quality 50
                // For the fast render we don't want an actual rate of 50 fps so the min fps here is 1
                // for highest quality it is 50
                int actulaFrameRate = 50 - trackInteractive.Value;
                // This is the inverse of the mapping in the setter. Track value 10 gives 40 fps,
                // and track value 50 gives 0, which is raised to 1.
                options.DesiredFrameRate = (actulaFrameRate < 1) ? 1 : actulaFrameRate;

                options.ActiveLightingMode = rdoAdvanced.Checked ? RealisticOptions.LightingMode.kAdvanced : RealisticOptions.LightingMode.kBasic;
                options.ShadowsOn = boxShadows.Checked;
                options.DesiredTraceDepth = (int)spinTrace.Value;
                // The int track value becomes a float of 0.0 or 1.0 here.
                options.Precision = trackPrecision.Value; // the track bar in for int now ( 0 - 1) but the UI conrol is a Float ( 0.0 - 1.0 )
                options.ActiveFilterType = (RealisticOptions.FilterType)comboFilter.SelectedIndex;
                float textBoxValue;
                // If the text does not parse, the option keeps its previous value. The width and
                // height are checked separately.
                if (float.TryParse(txtFilterWidth.Text, out textBoxValue))
                {
                    options.SampleFilterWidth = textBoxValue;
                }
                if (float.TryParse(txtFilterHeight.Text, out textBoxValue))
                {
                    options.SampleFilterHeight = textBoxValue;
                }

                // There are three refinement modes. Forever sets 1000000 iterations and no time
                // limit (-1), Level sets an explicit iteration count, and Minutes sets 1000000
                // iterations plus a time limit.
                if (rdoForever.Checked)
                {
                    options.MaxProgressiveIterations = 1000000;
                    options.MaxProgressiveTime = -1;
                }
                else if (rdoLevel.Checked)
                {
                    int iterations;
                    // If the level text does not parse, neither the iteration count nor the time
                    // limit changes.
                    if (int.TryParse(txtLevels.Text, out iterations))
                    {
                        options.MaxProgressiveIterations = iterations;
                        options.MaxProgressiveTime = -1;
                    }
                }
                else
                {
                    int minutes;
                    if (int.TryParse(txtMinutes.Text, out minutes))
                    {
                        options.MaxProgressiveIterations = 1000000;
                        // A zero or negative minute count means no limit. For example, 0 or -5
                        // writes -1, and 10 writes 10.
                        if(minutes <= 0)
                        {
                            options.MaxProgressiveTime = -1;
                        }
                        else
                        {
                            options.MaxProgressiveTime = minutes;
                        }
                    }
                }
                // The index is turned back into a rate by subtracting 2, so index 0 writes -2. The
                // redraw below is requested only after every option has been written.
                options.SamplingRate = GetSamplingRate(comboSamplingRate.SelectedIndex);
                mDocument.DrawLater();
            }
        }

        #endregion
        #region Control Event Handlers

        private void btnApply_Click(object sender, EventArgs e)
        {
            doApply();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The form is hidden rather than closed, so the same instance, its state and its
            // handler registration are reused when it is shown again.
            doApply();
            this.Hide();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Nothing is written back, but the edited controls keep their values until
            // ActiveDocument is assigned again.
            this.Hide();
        }
        
        /// <summary>
        /// Only the sampling rate is pushed before the snapshot; other edits still need Apply. A
        /// realistic image is requested at the camera window's current size. Progress then arrives
        /// as kSnapShotPass reports, and the bitmap arrives in OnEndSnapShotProgress.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (mDocument != null)
            {
                RealisticOptions options = mDocument.ActiveModelSheet.Scene.RealisticOptions;
                options.SamplingRate  = GetSamplingRate( comboSamplingRate.SelectedIndex );
                System.Drawing.Size size = mDocument.ActiveModelSheet.ActiveCamera.Window.Size;
                mDocument.ActiveModelSheet.ActiveCamera.Window.DrawImage(size.Width, size.Height, DrawImageFlags.dispRealisticImage);

                // The progress dialog is created once, lazily, and reused for later saves.
                if (mSaveImageProgressDlg == null)
                {
                    mSaveImageProgressDlg = new SaveImage(this);
                }

                mSaveImageProgressDlg.StartProgress();
                mSaveImageProgressDlg.Show(this);
            }
        }
        #endregion


        /// <summary>
        /// Convert the combo box selected Index to the actual sampling Rate
        /// </summary>
        /// <param name="Index"></param>
        /// <returns></returns>
        private int GetSamplingRate(int Index)
        {
            // This is the inverse of GetSamplingRateSelectedIndex. Index 0 gives -2 and index 5
            // gives 3.
            return (Index - 2);
        }
        /// <summary>
        /// Convert the SamplingRateOption into combobox selected index
        /// </summary>
        /// <param name="samplingRate"></param>
        /// <returns></returns>
        private int GetSamplingRateSelectedIndex(int samplingRate)
        {
            return (samplingRate + 2);
        }


        #region IProgressAndAbortHandler Implementation

        void IProgressAndAbortHandler.OnBeginProgressReporting(ProgressAndAbortSettings settings)
        {
            // reset the UI and expect the progress report to update the UI
            progressLevel.Value = 0;
            lblLevelDisplay.Text = string.Empty;
            // LastStep is kept for the "of N" label. A value of 0 or less is treated as unlimited
            // refinement.
            mMaxUIRefinementLevel = settings.LastStep;
        }

        void IProgressAndAbortHandler.OnProgressReport(ProgressReport progressReport)
        {
            // The report is expected to be a RealisiticProgressReport. Snapshot passes go to the
            // save dialog only if one has been created; every other report updates this form.
            RealisiticProgressReport realisticProgress = progressReport as RealisiticProgressReport;
            if (realisticProgress.Type == RealisiticProgressReport.ProgressType.kSnapShotPass && mSaveImageProgressDlg != null)
            {
                // StepProgress in 0..1 is scaled to a percentage, so 0.37 becomes 37. A value of
                // exactly 1 marks the end of the snapshot.
                mSaveImageProgressDlg.CurrentProgress((int)(realisticProgress.StepProgress * 100.0f));
                if (realisticProgress.StepProgress == 1)
                {
                    // done so hide the dialog
                    mSaveImageProgressDlg.Hide();
                }
            }
            else
            {
                // With a maximum of 5 and step 3 the label reads "3 of 5". With a maximum of -1 it
                // reads just "3".
                string fmtString = (mMaxUIRefinementLevel <= 0) ? "{0}" : "{0} of {1}";
                // we expect the step progress to be between 0 and 1
                progressLevel.Value = (int)(realisticProgress.StepProgress * 100.0f);
                lblLevelDisplay.Text = string.Format(fmtString, realisticProgress.CurrentStep, mMaxUIRefinementLevel);
                if (realisticProgress.TimeLimitReached)
                {
                    // The prompt is shown from inside the progress callback. Answering Yes resumes
                    // with true, which differs from the false used by the pause checkbox.
                    DialogResult result = MessageBox.Show(this, "Set timit limit is reached. Do you want to refine the image further", "Realistic Rendering", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                    if( result == DialogResult.Yes )
                    {
                        mDocument.ActiveModelSheet.Scene.ResumeRealisticRendering(DefaultLayerID,true);
                    }
                }
            }
        }


        /// <summary>
        /// Nothing is reset when reporting ends, so the last progress values stay visible.
        /// </summary>
        void IProgressAndAbortHandler.OnEndProgressReport()
        {
        }

        /// <summary>
        /// This form provides no dialog or abort handling, and both callbacks throw if called.
        /// </summary>
        void IProgressAndAbortHandler.OnShowDialog()
        {
            throw new NotSupportedException();
        }

        UserOperationResult IProgressAndAbortHandler.OnAbort(AbortInformation abortInfo)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The user picks a PNG path. If the dialog is cancelled, the bitmap is not saved here.
        /// Save errors are shown in a message box instead of being thrown back to the caller.
        /// </summary>
        void IRealisticProgressAndAbortHandler.OnEndSnapShotProgress(System.Drawing.Bitmap result)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.Filter = "PNG Image (*.png)|*.png";
                dlg.DefaultExt = "png";
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        result.Save(dlg.FileName, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(this, ex.Message, "Realistic Rendering", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }
        /// <summary>
        /// Implementation of UserCancel event handling
        /// </summary>
        event EventHandler IProgressAndAbortHandler.OnUserCancel
        {
            // Subscriptions are kept in mUserCancelEventHandler and raised only through
            // FireUserCancelEvent.
            add
            {
                mUserCancelEventHandler += value;
            }
            remove
            {
                mUserCancelEventHandler -= value;
            }
        }
        #endregion

        /// <summary>
        /// Pausing and resuming take effect as soon as the box changes, without waiting for Apply.
        /// The resume passes false, unlike the time-limit prompt.
        /// </summary>
        private void chkPause_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chkBox = sender as CheckBox;
            if(chkBox != null )
            {
                if( chkBox.CheckState == System.Windows.Forms.CheckState.Checked )
                {
                    mDocument.ActiveModelSheet.Scene.PauseRealisticRendering( DefaultLayerID );
                }
                else
                {
                    mDocument.ActiveModelSheet.Scene.ResumeRealisticRendering( DefaultLayerID, false );
                }
            }
        }

        #region Private Data
        /// <summary>
        /// The model document of the layer
        /// </summary>
        private ModelDocument mDocument;
        /// <summary>
        /// The progress dialog used when saving a realistic render
        /// </summary>
        SaveImage mSaveImageProgressDlg;
        /// <summary>
        /// maximum level of the refinement of realisitic rendering
        /// </summary>
        private int mMaxUIRefinementLevel = -1; // -1 means an unlimited refinement is requested
        /// <summary>
        /// The user cancel event handler.  Set by the user
        /// </summary>
        private EventHandler mUserCancelEventHandler;

        /// <summary>
        /// Every scene layer call in this form uses this ID, so they all act on the same realistic
        /// layer.
        /// </summary>
        private const byte DefaultLayerID = 128;
        #endregion

        /// <summary>
        /// This does nothing when there are no subscribers. Handlers receive this form as sender
        /// and null event args.
        /// </summary>
        public void FireUserCancelEvent()
        {
            if (mUserCancelEventHandler != null)
                mUserCancelEventHandler.Invoke(this, null);
        }

        #region Windows Form Designer generated code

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
            // The components container is released only on an explicit dispose; the base class
            // handles the controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support
        /// </summary>
        private void InitializeComponent()
        {
            this.lblLevelDisplay = new System.Windows.Forms.Label();
            this.progressLevel = new System.Windows.Forms.ProgressBar();
            this.trackInteractive = new System.Windows.Forms.TrackBar();
            this.boxShadows = new System.Windows.Forms.CheckBox();
            this.rdoAdvanced = new System.Windows.Forms.RadioButton();
            this.rdoBasic = new System.Windows.Forms.RadioButton();
            this.txtFilterHeight = new System.Windows.Forms.TextBox();
            this.txtFilterWidth = new System.Windows.Forms.TextBox();
            this.comboFilter = new System.Windows.Forms.ComboBox();
            this.trackPrecision = new System.Windows.Forms.TrackBar();
            this.spinTrace = new System.Windows.Forms.NumericUpDown();
            this.chkRealistic = new System.Windows.Forms.CheckBox();
            this.rdoLevel = new System.Windows.Forms.RadioButton();
            this.rdoMinutes = new System.Windows.Forms.RadioButton();
            this.rdoForever = new System.Windows.Forms.RadioButton();
            this.txtLevels = new System.Windows.Forms.TextBox();
            this.txtMinutes = new System.Windows.Forms.TextBox();
            this.chkPause = new System.Windows.Forms.CheckBox();
            this.btnApply = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.comboSamplingRate = new System.Windows.Forms.ComboBox();
            System.Windows.Forms.GroupBox grpProgress = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label lblLevel = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox grpInteractivity = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label lblHigherQuality = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFaster = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox grpLighting = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.GroupBox grpAdvanced = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label lblHigher = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblPFaster = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFilterHeight = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFilterWidth = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblFilterType = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblPrecision = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblDesiredTrace = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblRefineImage = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblRenderLevels = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblMinutes = new System.Windows.Forms.Label();
            System.Windows.Forms.Label lblSamplingRate = new System.Windows.Forms.Label();
            grpProgress.SuspendLayout();
            grpInteractivity.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackInteractive)).BeginInit();
            grpLighting.SuspendLayout();
            grpAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackPrecision)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTrace)).BeginInit();
            this.SuspendLayout();
            // 
            // grpProgress
            // 
            grpProgress.Controls.Add(this.lblLevelDisplay);
            grpProgress.Controls.Add(lblLevel);
            grpProgress.Controls.Add(this.progressLevel);
            grpProgress.Location = new System.Drawing.Point(12, 36);
            grpProgress.Name = "grpProgress";
            grpProgress.Size = new System.Drawing.Size(436, 85);
            grpProgress.TabIndex = 1;
            grpProgress.TabStop = false;
            grpProgress.Text = "Render Progress";
            // 
            // lblLevelDisplay
            // 
            this.lblLevelDisplay.AutoSize = true;
            this.lblLevelDisplay.Font = new System.Drawing.Font("Microsoft Sans Serif", 21.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLevelDisplay.Location = new System.Drawing.Point(269, 34);
            this.lblLevelDisplay.Name = "lblLevelDisplay";
            this.lblLevelDisplay.Size = new System.Drawing.Size(161, 33);
            this.lblLevelDisplay.TabIndex = 2;
            this.lblLevelDisplay.Text = "999 of 999";
            // 
            // lblLevel
            // 
            lblLevel.AutoSize = true;
            lblLevel.Location = new System.Drawing.Point(272, 16);
            lblLevel.Name = "lblLevel";
            lblLevel.Size = new System.Drawing.Size(36, 13);
            lblLevel.TabIndex = 1;
            lblLevel.Text = "Level:";
            // 
            // progressLevel
            // 
            this.progressLevel.Location = new System.Drawing.Point(7, 44);
            this.progressLevel.Name = "progressLevel";
            this.progressLevel.Size = new System.Drawing.Size(256, 23);
            this.progressLevel.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressLevel.TabIndex = 0;
            // 
            // grpInteractivity
            // 
            grpInteractivity.Controls.Add(lblHigherQuality);
            grpInteractivity.Controls.Add(lblFaster);
            grpInteractivity.Controls.Add(this.trackInteractive);
            grpInteractivity.Location = new System.Drawing.Point(13, 128);
            grpInteractivity.Name = "grpInteractivity";
            grpInteractivity.Size = new System.Drawing.Size(435, 81);
            grpInteractivity.TabIndex = 2;
            grpInteractivity.TabStop = false;
            grpInteractivity.Text = "Interactivity";
            // 
            // lblHigherQuality
            // 
            lblHigherQuality.AutoSize = true;
            lblHigherQuality.Location = new System.Drawing.Point(356, 52);
            lblHigherQuality.Name = "lblHigherQuality";
            lblHigherQuality.Size = new System.Drawing.Size(73, 13);
            lblHigherQuality.TabIndex = 2;
            lblHigherQuality.Text = "Higher Quality";
            // 
            // lblFaster
            // 
            lblFaster.AutoSize = true;
            lblFaster.Location = new System.Drawing.Point(6, 52);
            lblFaster.Name = "lblFaster";
            lblFaster.Size = new System.Drawing.Size(36, 13);
            lblFaster.TabIndex = 1;
            lblFaster.Text = "Faster";
            // 
            // trackInteractive
            // 
            this.trackInteractive.Location = new System.Drawing.Point(7, 20);
            this.trackInteractive.Maximum = 50;
            this.trackInteractive.Name = "trackInteractive";
            this.trackInteractive.Size = new System.Drawing.Size(422, 45);
            this.trackInteractive.TabIndex = 0;
            this.trackInteractive.TickFrequency = 10;
            // 
            // grpLighting
            // 
            grpLighting.Controls.Add(this.boxShadows);
            grpLighting.Controls.Add(this.rdoAdvanced);
            grpLighting.Controls.Add(this.rdoBasic);
            grpLighting.Location = new System.Drawing.Point(13, 216);
            grpLighting.Name = "grpLighting";
            grpLighting.Size = new System.Drawing.Size(435, 81);
            grpLighting.TabIndex = 3;
            grpLighting.TabStop = false;
            grpLighting.Text = "Lighting Mode";
            // 
            // boxShadows
            // 
            this.boxShadows.AutoSize = true;
            this.boxShadows.Location = new System.Drawing.Point(26, 52);
            this.boxShadows.Name = "boxShadows";
            this.boxShadows.Size = new System.Drawing.Size(108, 17);
            this.boxShadows.TabIndex = 2;
            this.boxShadows.Text = "Render Shadows";
            this.boxShadows.UseVisualStyleBackColor = true;
            // 
            // rdoAdvanced
            // 
            this.rdoAdvanced.AutoSize = true;
            this.rdoAdvanced.Location = new System.Drawing.Point(208, 20);
            this.rdoAdvanced.Name = "rdoAdvanced";
            this.rdoAdvanced.Size = new System.Drawing.Size(74, 17);
            this.rdoAdvanced.TabIndex = 1;
            this.rdoAdvanced.TabStop = true;
            this.rdoAdvanced.Text = "Advanced";
            this.rdoAdvanced.UseVisualStyleBackColor = true;
            // 
            // rdoBasic
            // 
            this.rdoBasic.AutoSize = true;
            this.rdoBasic.Location = new System.Drawing.Point(26, 20);
            this.rdoBasic.Name = "rdoBasic";
            this.rdoBasic.Size = new System.Drawing.Size(51, 17);
            this.rdoBasic.TabIndex = 0;
            this.rdoBasic.TabStop = true;
            this.rdoBasic.Text = "Basic";
            this.rdoBasic.UseVisualStyleBackColor = true;
            // 
            // grpAdvanced
            // 
            grpAdvanced.Controls.Add(lblHigher);
            grpAdvanced.Controls.Add(lblPFaster);
            grpAdvanced.Controls.Add(this.txtFilterHeight);
            grpAdvanced.Controls.Add(this.txtFilterWidth);
            grpAdvanced.Controls.Add(this.comboFilter);
            grpAdvanced.Controls.Add(this.trackPrecision);
            grpAdvanced.Controls.Add(this.spinTrace);
            grpAdvanced.Controls.Add(lblFilterHeight);
            grpAdvanced.Controls.Add(lblFilterWidth);
            grpAdvanced.Controls.Add(lblFilterType);
            grpAdvanced.Controls.Add(lblPrecision);
            grpAdvanced.Controls.Add(lblDesiredTrace);
            grpAdvanced.Location = new System.Drawing.Point(12, 304);
            grpAdvanced.Name = "grpAdvanced";
            grpAdvanced.Size = new System.Drawing.Size(436, 201);
            grpAdvanced.TabIndex = 4;
            grpAdvanced.TabStop = false;
            grpAdvanced.Text = "Advanced Settings";
            // 
            // lblHigher
            // 
            lblHigher.AutoSize = true;
            lblHigher.Location = new System.Drawing.Point(330, 93);
            lblHigher.Name = "lblHigher";
            lblHigher.Size = new System.Drawing.Size(38, 13);
            lblHigher.TabIndex = 5;
            lblHigher.Text = "Higher";
            // 
            // lblPFaster
            // 
            lblPFaster.AutoSize = true;
            lblPFaster.Location = new System.Drawing.Point(206, 93);
            lblPFaster.Name = "lblPFaster";
            lblPFaster.Size = new System.Drawing.Size(36, 13);
            lblPFaster.TabIndex = 4;
            lblPFaster.Text = "Faster";
            // 
            // txtFilterHeight
            // 
            this.txtFilterHeight.Location = new System.Drawing.Point(208, 165);
            this.txtFilterHeight.Name = "txtFilterHeight";
            this.txtFilterHeight.Size = new System.Drawing.Size(42, 20);
            this.txtFilterHeight.TabIndex = 11;
            // 
            // txtFilterWidth
            // 
            this.txtFilterWidth.Location = new System.Drawing.Point(209, 139);
            this.txtFilterWidth.Name = "txtFilterWidth";
            this.txtFilterWidth.Size = new System.Drawing.Size(41, 20);
            this.txtFilterWidth.TabIndex = 9;
            // 
            // comboFilter
            // 
            this.comboFilter.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboFilter.FormattingEnabled = true;
            this.comboFilter.Items.AddRange(new object[] {
            "BOX",
            "TRIANGLE",
            "GAUSSIAN",
            "LANCZOS",
            "MITCHELL"});
            this.comboFilter.Location = new System.Drawing.Point(209, 112);
            this.comboFilter.Name = "comboFilter";
            this.comboFilter.Size = new System.Drawing.Size(121, 21);
            this.comboFilter.TabIndex = 7;
            // 
            // trackPrecision
            // 
            this.trackPrecision.Location = new System.Drawing.Point(209, 61);
            this.trackPrecision.Maximum = 1;
            this.trackPrecision.Name = "trackPrecision";
            this.trackPrecision.Size = new System.Drawing.Size(159, 45);
            this.trackPrecision.TabIndex = 3;
            // 
            // spinTrace
            // 
            this.spinTrace.Location = new System.Drawing.Point(209, 35);
            this.spinTrace.Name = "spinTrace";
            this.spinTrace.Size = new System.Drawing.Size(41, 20);
            this.spinTrace.TabIndex = 1;
            // 
            // lblFilterHeight
            // 
            lblFilterHeight.AutoSize = true;
            lblFilterHeight.Location = new System.Drawing.Point(88, 168);
            lblFilterHeight.Name = "lblFilterHeight";
            lblFilterHeight.Size = new System.Drawing.Size(66, 13);
            lblFilterHeight.TabIndex = 10;
            lblFilterHeight.Text = "Filter Height:";
            // 
            // lblFilterWidth
            // 
            lblFilterWidth.AutoSize = true;
            lblFilterWidth.Location = new System.Drawing.Point(91, 142);
            lblFilterWidth.Name = "lblFilterWidth";
            lblFilterWidth.Size = new System.Drawing.Size(63, 13);
            lblFilterWidth.TabIndex = 8;
            lblFilterWidth.Text = "Filter Width:";
            // 
            // lblFilterType
            // 
            lblFilterType.AutoSize = true;
            lblFilterType.Location = new System.Drawing.Point(95, 115);
            lblFilterType.Name = "lblFilterType";
            lblFilterType.Size = new System.Drawing.Size(59, 13);
            lblFilterType.TabIndex = 6;
            lblFilterType.Text = "Filter Type:";
            // 
            // lblPrecision
            // 
            lblPrecision.AutoSize = true;
            lblPrecision.Location = new System.Drawing.Point(51, 81);
            lblPrecision.Name = "lblPrecision";
            lblPrecision.Size = new System.Drawing.Size(103, 13);
            lblPrecision.TabIndex = 2;
            lblPrecision.Text = "Numerical Precision:";
            // 
            // lblDesiredTrace
            // 
            lblDesiredTrace.AutoSize = true;
            lblDesiredTrace.Location = new System.Drawing.Point(45, 35);
            lblDesiredTrace.Name = "lblDesiredTrace";
            lblDesiredTrace.Size = new System.Drawing.Size(109, 13);
            lblDesiredTrace.TabIndex = 0;
            lblDesiredTrace.Text = "Desired Trace Depth:";
            // 
            // lblRefineImage
            // 
            lblRefineImage.AutoSize = true;
            lblRefineImage.Location = new System.Drawing.Point(17, 518);
            lblRefineImage.Name = "lblRefineImage";
            lblRefineImage.Size = new System.Drawing.Size(73, 13);
            lblRefineImage.TabIndex = 5;
            lblRefineImage.Text = "Refine Image:";
            // 
            // lblRenderLevels
            // 
            lblRenderLevels.AutoSize = true;
            lblRenderLevels.Location = new System.Drawing.Point(123, 535);
            lblRenderLevels.Name = "lblRenderLevels";
            lblRenderLevels.Size = new System.Drawing.Size(76, 13);
            lblRenderLevels.TabIndex = 8;
            lblRenderLevels.Text = "Render Levels";
            // 
            // lblMinutes
            // 
            lblMinutes.AutoSize = true;
            lblMinutes.Location = new System.Drawing.Point(123, 559);
            lblMinutes.Name = "lblMinutes";
            lblMinutes.Size = new System.Drawing.Size(44, 13);
            lblMinutes.TabIndex = 11;
            lblMinutes.Text = "Minutes";
            // 
            // lblSamplingRate
            // 
            lblSamplingRate.AutoSize = true;
            lblSamplingRate.Location = new System.Drawing.Point(236, 537);
            lblSamplingRate.Name = "label1";
            lblSamplingRate.Size = new System.Drawing.Size(79, 13);
            lblSamplingRate.TabIndex = 12;
            lblSamplingRate.Text = "Sampling Rate:";
            // 
            // chkRealistic
            // 
            this.chkRealistic.AutoSize = true;
            this.chkRealistic.Location = new System.Drawing.Point(12, 12);
            this.chkRealistic.Name = "chkRealistic";
            this.chkRealistic.Size = new System.Drawing.Size(154, 17);
            this.chkRealistic.TabIndex = 0;
            this.chkRealistic.Text = "Enable Realistic Rendering";
            this.chkRealistic.UseVisualStyleBackColor = true;
            // 
            // rdoLevel
            // 
            this.rdoLevel.AutoSize = true;
            this.rdoLevel.Location = new System.Drawing.Point(39, 535);
            this.rdoLevel.Name = "rdoLevel";
            this.rdoLevel.Size = new System.Drawing.Size(37, 17);
            this.rdoLevel.TabIndex = 6;
            this.rdoLevel.TabStop = true;
            this.rdoLevel.Text = "for";
            this.rdoLevel.UseVisualStyleBackColor = true;
            // 
            // rdoMinutes
            // 
            this.rdoMinutes.AutoSize = true;
            this.rdoMinutes.Location = new System.Drawing.Point(39, 559);
            this.rdoMinutes.Name = "rdoMinutes";
            this.rdoMinutes.Size = new System.Drawing.Size(37, 17);
            this.rdoMinutes.TabIndex = 9;
            this.rdoMinutes.TabStop = true;
            this.rdoMinutes.Text = "for";
            this.rdoMinutes.UseVisualStyleBackColor = true;
            // 
            // rdoForever
            // 
            this.rdoForever.AutoSize = true;
            this.rdoForever.Location = new System.Drawing.Point(39, 588);
            this.rdoForever.Name = "rdoForever";
            this.rdoForever.Size = new System.Drawing.Size(61, 17);
            this.rdoForever.TabIndex = 12;
            this.rdoForever.TabStop = true;
            this.rdoForever.Text = "Forever";
            this.rdoForever.UseVisualStyleBackColor = true;
            // 
            // txtLevels
            // 
            this.txtLevels.Location = new System.Drawing.Point(82, 534);
            this.txtLevels.Name = "txtLevels";
            this.txtLevels.Size = new System.Drawing.Size(34, 20);
            this.txtLevels.TabIndex = 7;
            // 
            // txtMinutes
            // 
            this.txtMinutes.Location = new System.Drawing.Point(82, 558);
            this.txtMinutes.Name = "txtMinutes";
            this.txtMinutes.Size = new System.Drawing.Size(34, 20);
            this.txtMinutes.TabIndex = 10;
            // 
            // chkPause
            // 
            this.chkPause.AutoSize = true;
            this.chkPause.Location = new System.Drawing.Point(13, 618);
            this.chkPause.Name = "chkPause";
            this.chkPause.Size = new System.Drawing.Size(293, 17);
            this.chkPause.TabIndex = 13;
            this.chkPause.Text = "Pause Rendering when Switching to Another Application";
            this.chkPause.UseVisualStyleBackColor = true;
            this.chkPause.CheckedChanged += new System.EventHandler(this.chkPause_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(211, 673);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 23);
            this.btnApply.TabIndex = 14;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(292, 673);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 15;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(373, 673);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(12, 673);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(75, 23);
            this.btnSave.TabIndex = 17;
            this.btnSave.Text = "Save Image";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // comboSamplingRate
            // 
            this.comboSamplingRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSamplingRate.FormattingEnabled = true;
            this.comboSamplingRate.Items.AddRange(new object[] {
            "Sub 16",
            "Sub 4",
            "Default",
            "Super 4",
            "Super 16",
            "Super 64"});
            this.comboSamplingRate.Location = new System.Drawing.Point(327, 534);
            this.comboSamplingRate.Name = "comboSamplingRate";
            this.comboSamplingRate.Size = new System.Drawing.Size(121, 21);
            this.comboSamplingRate.TabIndex = 13;
            // 
            // RealisticRenderOptionsForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(460, 708);
            this.ControlBox = false;
            this.Controls.Add(this.comboSamplingRate);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(lblSamplingRate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.chkPause);
            this.Controls.Add(lblMinutes);
            this.Controls.Add(lblRenderLevels);
            this.Controls.Add(this.txtMinutes);
            this.Controls.Add(this.txtLevels);
            this.Controls.Add(this.rdoForever);
            this.Controls.Add(this.rdoMinutes);
            this.Controls.Add(this.rdoLevel);
            this.Controls.Add(lblRefineImage);
            this.Controls.Add(grpAdvanced);
            this.Controls.Add(grpLighting);
            this.Controls.Add(grpInteractivity);
            this.Controls.Add(grpProgress);
            this.Controls.Add(this.chkRealistic);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "RealisticRenderOptionsForm";
            this.Text = "Realistic Rendering Options";
            grpProgress.ResumeLayout(false);
            grpProgress.PerformLayout();
            grpInteractivity.ResumeLayout(false);
            grpInteractivity.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackInteractive)).EndInit();
            grpLighting.ResumeLayout(false);
            grpLighting.PerformLayout();
            grpAdvanced.ResumeLayout(false);
            grpAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.trackPrecision)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinTrace)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkRealistic;
        private System.Windows.Forms.ProgressBar progressLevel;
        private System.Windows.Forms.Label lblLevelDisplay;
        /// <summary>
        /// The designer gives this bar a range of 0..50, which the frame-rate inversion in the
        /// setter and in doApply depends on.
        /// </summary>
        private System.Windows.Forms.TrackBar trackInteractive;
        private System.Windows.Forms.CheckBox boxShadows;
        private System.Windows.Forms.RadioButton rdoAdvanced;
        private System.Windows.Forms.RadioButton rdoBasic;
        private System.Windows.Forms.TextBox txtFilterHeight;
        private System.Windows.Forms.TextBox txtFilterWidth;
        private System.Windows.Forms.ComboBox comboFilter;
        /// <summary>
        /// The designer sets Maximum to 1, so precision can only be set to 0 or 1.
        /// </summary>
        private System.Windows.Forms.TrackBar trackPrecision;
        private System.Windows.Forms.NumericUpDown spinTrace;
        private System.Windows.Forms.RadioButton rdoLevel;
        private System.Windows.Forms.RadioButton rdoMinutes;
        private System.Windows.Forms.RadioButton rdoForever;
        private System.Windows.Forms.TextBox txtLevels;
        private System.Windows.Forms.TextBox txtMinutes;
        private System.Windows.Forms.CheckBox chkPause;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnSave;
        /// <summary>
        /// The six items run from "Sub 16" to "Super 64", which covers sampling rates -2 through 3
        /// under the offset of 2.
        /// </summary>
        private System.Windows.Forms.ComboBox comboSamplingRate;

        #endregion
    }
}
