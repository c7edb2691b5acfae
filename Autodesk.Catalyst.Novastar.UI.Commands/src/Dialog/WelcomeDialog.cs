/*
 * Shows a borderless welcome form over the application's splash image and runs application
 * commands from its buttons. Every button handler follows one pattern: hide the form, look up a
 * command by identifier in the application's command manager, execute it, then close the form, or
 * show it again if a file-open command reports Cancelled. The form also closes itself when a
 * visible document finishes opening; it subscribes to that event in the constructor and
 * unsubscribes in OnClosed. The buttons and panel start hidden and are revealed on the first
 * paint, when the check box is also loaded from the view settings it writes back to.
 */
namespace Autodesk.Catalyst.Novastar.UI.Commands.Dialog
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
    using Autodesk.Catalyst.Novastar.Components.Application.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
    using CommonDialog = Autodesk.Catalyst.UI.Controls.Dialog.CommonDialog;
    using PlugIn = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

    /// <summary>
    /// Dialog used when showing the welcome panel.
    /// </summary>
    public class WelcomeDialog : CommonDialog
    {
        /// <summary>
        /// Set once in the constructor; every handler reaches the command manager, view settings
        /// and document events through it.
        /// </summary>
        private Components.Application.Objects.Application mApplication;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.CheckBox cbxShowAtStartup;
        private System.Windows.Forms.Button btnNewDocument;
        private System.Windows.Forms.Button btnOpen;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.Button btnOpenExistingFile;
        /// <summary>
        /// Starts hidden, and its Visible flag doubles as the marker that the one-time reveal in
        /// On_Paint has already run.
        /// </summary>
        private System.Windows.Forms.Panel panelAsBackground;

        /// <summary>
        /// Initializes a new instance of the WelcomeDialog class.
        /// </summary>
        /// <param name="application">Application object.</param>
        public WelcomeDialog(Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            // Creates the control fields, so it has to run before anything else in the constructor
            // touches the form.
            InitializeComponent();

            this.mApplication = application as Components.Application.Objects.Application;
            this.BackgroundImage = mApplication.ApplicationInformation.SplashScreen;
            // The event manager keeps this handler, and so the dialog, referenced until OnClosed
            // removes it.
            this.mApplication.EventManager.DocumentEvents.OnDocumentEventOpened += this.DocumentEvents_OnDocumentEventOpened;
        }

        /// <summary>
        /// Close the dialog when a document is opened.
        /// </summary>
        /// <param name="context">Event context.</param>
        private void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            // Only the After notification for a visible document closes the dialog; Before
            // notifications and documents opened without being shown leave it on screen.
            if (context.Timing == EventContextTiming.After && context.Visible)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Remove OnDocumentOpened event handler when closing the dialog.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected override void OnClosed(EventArgs e)
        {
            // Undoes the constructor's subscription; without it later document opens would keep
            // calling Close on this already closed dialog.
            this.mApplication.EventManager.DocumentEvents.OnDocumentEventOpened -= this.DocumentEvents_OnDocumentEventOpened;
            base.OnClosed(e);
        }

        /// <summary>
        /// Close the dialog when clicking close.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Fills out texts, icons and other viusal effects.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void On_Load(object sender, System.EventArgs e)
        {
            // The two leading spaces keep the text from touching the image, which ImageBeforeText
            // places to its left.
            this.btnNewDocument.Text = "  " + Resources.CmdWelcomeButtonNewDocument;
            this.btnOpen.Text = "  " + Resources.CmdWelcomeButtonOpen;
            this.btnHelp.Text = "  " + Resources.CmdWelcomeButtonHelp;
            this.btnOpenExistingFile.Text = "  " + Resources.CmdWelcomeOpenExistingFile;
            this.cbxShowAtStartup.Text = Resources.CmdWelcomeCheckBox;

            this.btnNewDocument.Image = Resources.WelcomeNewDocument;
            this.btnOpen.Image = Resources.WelcomeOpen;
            this.btnHelp.Image = Resources.WelcomeHelp;
            this.btnClose.Image = Resources.WelcomeSimpleMeasureClose;
            this.btnOpenExistingFile.Image = Resources.WelcomeOpen;

            // Set 'GotFocus' event handler to all buttons to disable button highlighting on dialog load
            this.btnNewDocument.GotFocus += this.dialogButton_GotFocus;
            this.btnOpen.GotFocus += this.dialogButton_GotFocus;
            this.btnHelp.GotFocus += this.dialogButton_GotFocus;
            this.btnClose.GotFocus += this.dialogButton_GotFocus;
            this.btnOpenExistingFile.GotFocus += this.dialogButton_GotFocus;
        }

        /// <summary>
        /// Show controls when we are drawing everything.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void On_Paint(object sender, PaintEventArgs e)
        {
            // Paint can fire many times, but this block runs only once, because the panel stays
            // visible after the first pass.
            if (!this.panelAsBackground.Visible)
            {
                this.panelAsBackground.Visible = true;
                this.btnClose.Visible = true;
                this.btnOpen.Visible = true;
                this.btnHelp.Visible = true;
                this.btnNewDocument.Visible = true;
                this.btnOpenExistingFile.Visible = true;
                this.cbxShowAtStartup.Visible = true;

                Novastar.Components.Application.Settings.ViewSettings vSettings = this.mApplication.ViewSettings;
                if (vSettings != null)
                {
                    // Assigning Checked raises CheckedChanged only when the value differs from the
                    // designer default of true; the handler then writes back the value it just
                    // read, so the setting is unchanged.
                    this.cbxShowAtStartup.Checked = vSettings.ShowWelcomeScreen;
                }

                // Raises the dialog above other windows once its controls are visible.
                this.BringToFront();
            }
        }

        /// <summary>
        /// Disables the highlighting of buttons on dialog load.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argumnets.</param>
        private void dialogButton_GotFocus(object sender, System.EventArgs e)
        {
            // Shared by all five buttons, so the sender decides which button is affected.
            Button dialogButton = sender as Button;
            if (dialogButton != null)
            {
                // Tells the button it is not the default button, so it does not draw the
                // default-button highlight when it gains focus.
                dialogButton.NotifyDefault(false);
            }
        }

        /// <summary>
        /// Opens new document.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnNewDocument_Click(object sender, System.EventArgs e)
        {
            // Hides the dialog first so it does not cover whatever the command opens.
            this.Visible = false;
            Autodesk.Catalyst.Components.Framework.Objects.Command commandNewDocument = null;
            // The command is looked up by its identifier in the manager's dictionary of registered
            // commands.
            if (!this.mApplication.CommandManager.Commands.TryGetValue(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileNew, out commandNewDocument))
            {
                return;
            }

            commandNewDocument.Execute();
            this.Close();
        }

        /// <summary>
        /// Opens a document.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnOpen_Click(object sender, System.EventArgs e)
        {
            this.Visible = false;

            Autodesk.Catalyst.Components.Framework.Objects.Command command = null;
            if (!this.mApplication.CommandManager.Commands.TryGetValue(PlugIn.Globals.CommandFileOpen, out command))
            {
                return;
            }

            // The sample folder can only be passed through the CommandFileOpen type, so a command
            // of any other type just closes the dialog.
            CommandFileOpen openFileCommand = command as CommandFileOpen;
            if (openFileCommand == null)
            {
                this.Close();
                return;
            }

            // Send the location of where to look for the file
            string startupFiles = Path.Combine(Configuration.GlobalSettingsLocation.FullName, "Samples");
            openFileCommand.ExecuteContext = startupFiles;

            openFileCommand.Execute();
            // ExecuteContext lives on the shared command instance; clearing it keeps later runs,
            // such as btnOpenExistingFile_Click, from starting in the Samples folder.
            openFileCommand.ExecuteContext = null;

            // If the user cancelled, the dialog comes back and Update repaints it immediately; if
            // a file was opened, it closes.
            if (openFileCommand.Cancelled)
            {
                this.Visible = true;
                this.Update();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Opens the help.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // The dialog closes whether or not a help command is registered.
            this.Visible = false;
            Autodesk.Catalyst.Components.Framework.Objects.Command commandHelp = null;
            if (this.mApplication.CommandManager.Commands.TryGetValue(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandHelp, out commandHelp))
            {
                commandHelp.Execute();
            }

            this.Close();
        }

        /// <summary>
        /// Sets if the dialog should show at startup or not.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event argumets.</param>
        private void cbxShowAtNewDocument_CheckedChanged(object sender, System.EventArgs e)
        {
            // The check box state is written straight into the view settings each time it changes;
            // when no settings object exists the change is not stored.
            Components.Application.Objects.Application application = mApplication;
            Components.Application.Settings.ViewSettings settings = application.ViewSettings;
            if (settings != null)
            {
                settings.ShowWelcomeScreen = cbxShowAtStartup.Checked;
            }
        }

        /// <summary>
        /// Highlights the close button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnClose_MouseHover(object sender, System.EventArgs e)
        {
            // Swaps in the highlighted close image while the pointer rests on the button;
            // btnClose_MouseLeave restores it.
            this.btnClose.Image = Resources.WelcomeSimpleMeasureCloseHL;
        }

        /// <summary>
        /// Removes the highlightning close button.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnClose_MouseLeave(object sender, System.EventArgs e)
        {
            this.btnClose.Image = Resources.WelcomeSimpleMeasureClose;
        }

        /// <summary>
        /// Closes the dialog when pressing esc.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void welcomeDialog_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview lets the form see Escape even when a button has focus; the Visible check
            // ignores Escape while the dialog is hidden during a command.
            if (e.KeyCode == Keys.Escape && this.Visible)
            {
                this.Close();
            }
        }

        /// <summary>
        /// Opens an existing file.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event data.</param>
        private void btnOpenExistingFile_Click(object sender, System.EventArgs e)
        {
            // Same flow as btnOpen_Click but without setting ExecuteContext, so the command uses
            // its own starting location.
            this.Visible = false;

            Autodesk.Catalyst.Components.Framework.Objects.Command command = null;
            if (!this.mApplication.CommandManager.Commands.TryGetValue(PlugIn.Globals.CommandFileOpen, out command))
            {
                return;
            }

            CommandFileOpen openFileCommand = command as CommandFileOpen;
            if (openFileCommand == null)
            {
                this.Close();
                return;
            }

            // Cancelled is read right after Execute to decide whether the dialog reappears or
            // closes.
            openFileCommand.Execute();

            if (openFileCommand.Cancelled)
            {
                this.Visible = true;
                this.Update();
            }
            else
            {
                this.Close();
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only when called from Dispose rather than the
            // finalizer and the container exists, then lets the base form release its own
            // resources.
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.btnClose = new System.Windows.Forms.Button();
            this.cbxShowAtStartup = new System.Windows.Forms.CheckBox();
            this.btnNewDocument = new System.Windows.Forms.Button();
            this.btnOpen = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.btnOpenExistingFile = new System.Windows.Forms.Button();
            this.panelAsBackground = new System.Windows.Forms.Panel();
            this.panelAsBackground.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.ForeColor = System.Drawing.Color.White;
            this.btnClose.Location = new System.Drawing.Point(835, 0);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(25, 25);
            this.btnClose.TabIndex = 0;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            this.btnClose.MouseLeave += new System.EventHandler(this.btnClose_MouseLeave);
            this.btnClose.MouseHover += new System.EventHandler(this.btnClose_MouseHover);
            // 
            // cbxShowAtStartup
            // 
            this.cbxShowAtStartup.AutoSize = true;
            this.cbxShowAtStartup.BackColor = System.Drawing.Color.Transparent;
            this.cbxShowAtStartup.Checked = true;
            this.cbxShowAtStartup.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxShowAtStartup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cbxShowAtStartup.ForeColor = System.Drawing.Color.White;
            this.cbxShowAtStartup.Location = new System.Drawing.Point(12, 449);
            this.cbxShowAtStartup.Name = "cbxShowAtStartup";
            this.cbxShowAtStartup.Size = new System.Drawing.Size(110, 19);
            this.cbxShowAtStartup.TabIndex = 3;
            this.cbxShowAtStartup.Text = "Show at startup";
            this.cbxShowAtStartup.UseVisualStyleBackColor = false;
            this.cbxShowAtStartup.Visible = false;
            this.cbxShowAtStartup.CheckedChanged += new System.EventHandler(this.cbxShowAtNewDocument_CheckedChanged);
            // 
            // btnNewDocument
            // 
            this.btnNewDocument.BackColor = System.Drawing.Color.Transparent;
            this.btnNewDocument.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnNewDocument.FlatAppearance.BorderSize = 0;
            this.btnNewDocument.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnNewDocument.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnNewDocument.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNewDocument.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNewDocument.ForeColor = System.Drawing.Color.White;
            this.btnNewDocument.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNewDocument.Location = new System.Drawing.Point(10, 0);
            this.btnNewDocument.Name = "btnNewDocument";
            this.btnNewDocument.Size = new System.Drawing.Size(578, 40);
            this.btnNewDocument.TabIndex = 0;
            this.btnNewDocument.Text = "Start using Autodesk Inventor Publisher";
            this.btnNewDocument.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnNewDocument.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnNewDocument.UseVisualStyleBackColor = false;
            this.btnNewDocument.Visible = false;
            this.btnNewDocument.Click += new System.EventHandler(this.btnNewDocument_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.BackColor = System.Drawing.Color.Transparent;
            this.btnOpen.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpen.FlatAppearance.BorderSize = 0;
            this.btnOpen.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnOpen.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnOpen.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpen.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpen.ForeColor = System.Drawing.Color.White;
            this.btnOpen.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpen.Location = new System.Drawing.Point(10, 80);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new System.Drawing.Size(578, 40);
            this.btnOpen.TabIndex = 1;
            this.btnOpen.Text = "Open a sample file...";
            this.btnOpen.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpen.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOpen.UseVisualStyleBackColor = false;
            this.btnOpen.Visible = false;
            this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
            // 
            // btnHelp
            // 
            this.btnHelp.BackColor = System.Drawing.Color.Transparent;
            this.btnHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnHelp.FlatAppearance.BorderSize = 0;
            this.btnHelp.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnHelp.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnHelp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHelp.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnHelp.ForeColor = System.Drawing.Color.White;
            this.btnHelp.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHelp.Location = new System.Drawing.Point(10, 120);
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Size = new System.Drawing.Size(578, 40);
            this.btnHelp.TabIndex = 2;
            this.btnHelp.Text = "Get help learning Autodesk Inventor Publisher";
            this.btnHelp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnHelp.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnHelp.UseVisualStyleBackColor = false;
            this.btnHelp.Visible = false;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // btnOpenExistingFile
            // 
            this.btnOpenExistingFile.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenExistingFile.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnOpenExistingFile.FlatAppearance.BorderSize = 0;
            this.btnOpenExistingFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnOpenExistingFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(192)))));
            this.btnOpenExistingFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenExistingFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOpenExistingFile.ForeColor = System.Drawing.Color.White;
            this.btnOpenExistingFile.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenExistingFile.Location = new System.Drawing.Point(10, 40);
            this.btnOpenExistingFile.Name = "btnOpenExistingFile";
            this.btnOpenExistingFile.Size = new System.Drawing.Size(578, 40);
            this.btnOpenExistingFile.TabIndex = 4;
            this.btnOpenExistingFile.Text = "Open an existing file...";
            this.btnOpenExistingFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOpenExistingFile.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOpenExistingFile.UseVisualStyleBackColor = false;
            this.btnOpenExistingFile.Visible = false;
            this.btnOpenExistingFile.Click += new System.EventHandler(this.btnOpenExistingFile_Click);
            // 
            // panelAsBackground
            // 
            this.panelAsBackground.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(128)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.panelAsBackground.Controls.Add(this.btnOpen);
            this.panelAsBackground.Controls.Add(this.btnOpenExistingFile);
            this.panelAsBackground.Controls.Add(this.btnHelp);
            this.panelAsBackground.Controls.Add(this.btnNewDocument);
            this.panelAsBackground.Location = new System.Drawing.Point(0, 115);
            this.panelAsBackground.Name = "panelAsBackground";
            this.panelAsBackground.Size = new System.Drawing.Size(860, 160);
            this.panelAsBackground.TabIndex = 1;
            this.panelAsBackground.Visible = false;
            // 
            // WelcomeDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(860, 500);
            this.ControlBox = false;
            this.Controls.Add(this.panelAsBackground);
            this.Controls.Add(this.cbxShowAtStartup);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WelcomeDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "WelcomeDialog";
            this.Load += new System.EventHandler(this.On_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.On_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.welcomeDialog_KeyDown);
            this.panelAsBackground.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
