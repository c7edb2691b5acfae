/*
 * Publishes the active document, storyboard or snapshot to a PowerPoint file through a
 * PowerPointPublisher. OnExecute first shows an options dialog, whose languages come from the
 * template folder, then repeats a save-file dialog until the chosen path passes the length,
 * read-only and in-use checks. It then stores that path in the options and passes them to the
 * inherited DoPublish, and it can open the result. Errors are gathered in the OutcomeManager
 * instance and reported through one OutcomeDialog. The command is disabled whenever there is no
 * active document.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Commands
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Core.Localization;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Outcomes;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;
    using PlugIn = Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.PlugIn;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.Properties;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.UI;
    using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
    using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
    using Autodesk.Catalyst.Novastar.UI.Publish.UI;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    /// <summary>
    /// The publisher and the CachedSettings are created once per command, so every options dialog
    /// this command opens gets the same settings instance.
    /// </summary>
    public class CommandPublishPowerPoint : CommandPublish
    {
        #region Constructor
        /// <summary>
        /// Initializes a new instance of the CommandPublishPowerPoint class.
        /// </summary>
        /// <param name="application">The Application</param>
        public CommandPublishPowerPoint(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            mPowerPointPublisher = new PowerPointPublisher(application);
            mSettings = new CachedSettings();
        }
        #endregion
        #region CommandBase Members
        /// <summary>
        /// Gets the unique identifier
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return Globals.CommandPublishPowerPoint; }
        }
        /// <summary>
        /// Gets a value indicating whether the command is enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // GetDefaultFileName reads the active document, storyboard or snapshot, so without
                // an active document the command stays off and the base rule is never consulted.
                if (Application.ActiveDocument == null)
                {
                    return false;
                }

                return base.Enabled;
            }
        }
        #endregion
        #region Properties
        /// <summary>
        /// Gets the Publisher.
        /// </summary>
        public override Publisher Publisher
        {
            get { return mPowerPointPublisher; }
        }
        #endregion
        #region Attributes
        private PowerPointPublisher mPowerPointPublisher;
        private CachedSettings mSettings;
        #endregion
        #region CommandPublish Methods
        /// <summary>
        /// On execution to show PowerPoint publish dialog
        /// </summary>
        protected override void OnExecute()
        {
            // One options object goes through the whole flow: the dialog fills it,
            // GetDefaultFileName reads its content type, and it receives Filename before going to
            // DoPublish.
            PowerPointPublishOptions pptPublishOption = new PowerPointPublishOptions();
            CommonPublishDialog dlg = new CommonPublishDialog(pptPublishOption);
            dlg.Text = PlugIn.Statics.PublishDialogTitle;
            dlg.PublisherImage = Properties.Resources.PublishPowerPoint.ToBitmap();
            DirectoryInfo diPPT = new DirectoryInfo(PlugIn.Statics.PowerPointTemplateFolderPath);

            // if template folder exist, get languages from the folder
            // if not, disable OK button.
            if (diPPT.Exists)
            {
                // Languages are set only when at least one is found; if the folder exists but
                // yields none, the dialog keeps its own defaults and OK stays enabled.
                CultureInfo[] languages = LocalizationUtils.GetSupportedLanguages(diPPT);
                if (languages.Length > 0)
                {
                    dlg.SetSupportLanguage(languages);
                }
            }
            else
            {
                // With no template folder the user can only cancel, which returns at the
                // ShowDialog check below.
                dlg.OkButtonEnabled = false;
            }

            // init option panel in dialog
            PowerPointOptionPanel panel = new PowerPointOptionPanel();
            // The panel's Tag carries a reference to its owning dialog.
            panel.Tag = dlg;
            dlg.SetOptionPanel(panel, mSettings);

            // Hook the OnShowHelp function
            dlg.OnShowHelp += new EventHandler(mPublishDialog_OnShowHelp);

            // Show the Dialog
            if (dlg.ShowDialog(Application.MDIParent.Window) != DialogResult.OK)
            {
                // Cancelling here returns before any earlier outcomes are cleared.
                return;
            }

            // Get an instance of the outcome manager
            OutcomeManager outcomeManager = OutcomeManager.Instance;

            // Clear any errors from a previous session.
            outcomeManager.ClearOutcomes();

            // A single outcome dialog is reused for the path, read-only, in-use and final failure
            // reports.
            OutcomeDialog outcomeDlg = new OutcomeDialog();

            // Setting the help topic for all outcomes
            outcomeDlg.HelpTopic = "LINK_ID_PUBLISHPOWERPOINT.htm";

            #region Acquiring the filename
            // Get the filename
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Title = PlugIn.Statics.PublishDialogTitle;
            saveFileDialog.Filter = PlugIn.Statics.PptxFileFilter;
            // The suggested name follows the content type chosen in the options dialog.
            saveFileDialog.FileName = GetDefaultFileName(pptPublishOption);
            saveFileDialog.RestoreDirectory = true;

            bool changeFilename = false;
            string filename = null;
            do
            {
                // The flag is reset on each pass, so the loop ends unless a check below sets it
                // again.
                changeFilename = false;

                if (saveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    // Cancelling the save dialog on any pass aborts the command without
                    // publishing.
                    return;
                }

                bool pathTooLong = false;
                try
                {
                    filename = saveFileDialog.FileName;
                    // The comparison ignores case, so a name already ending in the extension in
                    // any case is kept; "deck" or "deck.ppt" gets PptxExtension appended to the
                    // whole name.
                    if (String.Compare(PlugIn.Statics.PptxExtension, Path.GetExtension(filename), true) != 0)
                    {
                        filename += PlugIn.Statics.PptxExtension;
                    }
                    // The full path is checked first, and the directory part is tested against its
                    // own limit only when the full path fits.
                    if (filename.Length > PlugIn.Statics.FilenameMaxLength)
                    {
                        pathTooLong = true;
                    }
                    else
                    {
                        string pathNoFilename = System.IO.Path.GetDirectoryName(filename);
                        if (pathNoFilename.Length > PlugIn.Statics.PathMaxLength)
                        {
                            pathTooLong = true;
                        }
                    }
                }
                catch (PathTooLongException)
                {
                    // Path too long -- user has to specify another name
                    pathTooLong = true;
                }
                // A PathTooLongException raised by the path calls counts the same as exceeding
                // either limit.
                if (pathTooLong)
                {
                    // The File Path is too long.
                    PathTooLongOutcome pathTooLongOutcome = new PathTooLongOutcome();
                    outcomeDlg.ShowDialog(pathTooLongOutcome);
                    // The dialog goes back to the default name, so the user has to choose a
                    // location again.
                    saveFileDialog.FileName = GetDefaultFileName(pptPublishOption);
                    changeFilename = true;
                }
                else if (File.Exists(filename))
                {
                    #region Check file in use
                    // Before publishing, see if the file is readonly
                    if (FileReadOnly(filename))
                    {
                        changeFilename = true;
                        FileReadOnlyOutcome fileReadOnlyOutcome = new FileReadOnlyOutcome(filename);
                        outcomeDlg.ShowDialog(fileReadOnlyOutcome);
                    }
                    else
                    {
                        if (FileInUse(filename))
                        {
                            changeFilename = true;
                            FileInUsedOutcome fileInUsedOutcome = new FileInUsedOutcome(filename);
                            outcomeDlg.ShowDialog(fileInUsedOutcome);
                        }
                    }
                    #endregion
                }
            } while (changeFilename);
            #endregion

            // This line is reached only once a pass ends with changeFilename false, so filename
            // holds the accepted path.
            pptPublishOption.Filename = filename;

            // Publish the document
            try
            {
                // An exception from publishing or from opening the file is recorded as an outcome
                // rather than thrown. Opening goes through Process.Start, which hands the path to
                // the shell's default handler.
                DoPublish(pptPublishOption);
                if (pptPublishOption.DisplayFileInViewer == true)
                {
                    Process.Start(pptPublishOption.Filename);
                }
            }
            catch (System.Exception exception)
            {
                outcomeManager.AddExceptioin(exception);
            }

            // This checks for error outcomes recorded by the catch above and any others present; a
            // successful publish shows nothing.
            if (outcomeManager.HasErrorOutcomes())
            {
                FailedToPublishOutcome failedOutcome = new FailedToPublishOutcome(Resources.PublisherType);
                outcomeManager.PushOutcome(failedOutcome);
                outcomeDlg.ShowDialog(failedOutcome);
            }
        }
        #endregion
        /// <summary>
        /// Gets the default file name.
        /// </summary>
        /// <param name="options">The current options.</param>
        /// <returns>The default filename.</returns>
        private string GetDefaultFileName(PowerPointPublishOptions options)
        {
            // A null options object gives a null default name, which the save dialog receives as
            // its FileName.
            if (options == null)
            {
                return null;
            }

            String name = String.Empty;

            // A content type outside these three cases leaves the name empty before special
            // characters are removed.
            switch (options.PublishContent)
            {
                case ContentType.Document:
                    name = ActiveDocument.DisplayName;
                    break;
                case ContentType.Storyboard:
                    name = ActiveStoryboard.Name;
                    break;
                case ContentType.Snapshot:
                    name = ActiveSnapshot.DisplayName;
                    break;
            }

            name = StringUtil.RemoveSpecialCharacters(name);
            return name;
        }
        #region FileUtils
        /// <summary>
        /// See if a file is in use
        /// </summary>
        private bool FileInUse(string filename)
        {
            bool inUse = false;
            try
            {
                // Moving a file onto its own path fails when the file cannot be accessed; any
                // exception at all is treated as "in use".
                File.Move(filename, filename);
            }
            catch
            {
                inUse = true;
            }
            return inUse;
        }
        /// <summary>
        /// Determine if a file is readonly
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        private bool FileReadOnly(string filename)
        {
            System.IO.FileInfo fileInfo = new FileInfo(filename);
            // Reports only the read-only attribute; other access restrictions are left to
            // FileInUse.
            return fileInfo.IsReadOnly;
        }
        #endregion

        /// <summary>
        /// Show help handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mPublishDialog_OnShowHelp(object sender, EventArgs e)
        {
            // Opens the same help topic that the outcome dialog uses.
            Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHPOWERPOINT.htm");
        }
    }
}
