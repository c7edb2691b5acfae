/*
 * Runs the Flash publish command: it confirms the required template files are on disk, then shows
 * the common publish dialog with a Flash option panel. It then asks for an output folder until a
 * pre-check passes or the user cancels, and calls DoPublish. Problems travel through the shared
 * OutcomeManager singleton, which is cleared before each pre-check and before publishing, so a
 * dialog shows only the current attempt's outcomes. The pre-check probes the folder for write
 * access, then tests each expected output file that already exists for being read-only or in use.
 * If error outcomes remain at the end, an outcome dialog is shown and the publisher's status is
 * reset.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.UI;
using Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Utility;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.Commands
{
    /// <summary>
    /// Command that plugs the Flash publisher into the CommandPublish flow; it is enabled only
    /// while a document is active.
    /// </summary>
    public class CommandPublishFlash : CommandPublish
    {
        #region Member Variables
        /// <summary>
        /// Created once in the constructor and returned by Publisher; OnExecute casts Publisher
        /// back to FlashPublisher to reset its status after a failed run.
        /// </summary>
        private FlashPublisher mFlashPublisher;
        /// <summary>
        /// One instance lives as long as the command and is passed, with a new FlashOptionPanel,
        /// each time the publish dialog opens.
        /// </summary>
        private CachedSettings mSettings;
        #endregion

        #region Constructor
        public CommandPublishFlash(Application application)
            : base(application)
        {
            mFlashPublisher = new FlashPublisher(Application);
            mSettings = new CachedSettings();
        }
        #endregion

        #region Override from Command
        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandPublishFlash;
            }
        }

        public override Publisher Publisher
        {
            get
            {
                return mFlashPublisher;
            }
        }

        protected override void OnExecute()
        {
            OutcomeManager outcomeManager = OutcomeManager.Instance;

            // Missing templates stop the command before any options are asked for; this failure is
            // shown directly and is not pushed to the OutcomeManager.
            if (!CheckTemplateFilesExist())
            {
                FailedToPublishOutcome failedToPublish = new FailedToPublishOutcome(Properties.Resources.PublisherType);
                failedToPublish.Description = Properties.Resources.TemplateFileMissingMessage;

                OutcomeDialog outcomeDialog = new OutcomeDialog();
                outcomeDialog.HelpTopic = "LINK_ID_PUBLISHFLASH.htm";
                outcomeDialog.ShowDialog(failedToPublish);

                return;
            }

            //The CommonPublishDialog can handle most of the work
            FlashPublishOptions options = new FlashPublishOptions();
            CommonPublishDialog commonPublishDialog = new CommonPublishDialog(options);
            commonPublishDialog.Text = Properties.Resources.PublishDialogTitle;
            commonPublishDialog.PublisherImage = Properties.Resources.PublishFlash.ToBitmap();

            DirectoryInfo publishTemplateDirInfo = new DirectoryInfo(FlashUtility.TemplateFolderPath);

            // The languages offered in the dialog come from the contents of the template folder.
            var supporedLanguages = LocalizationUtils.GetSupportedLanguages(publishTemplateDirInfo);
            commonPublishDialog.SetSupportLanguage(supporedLanguages);

            commonPublishDialog.SetOptionPanel(new FlashOptionPanel(), mSettings);
            commonPublishDialog.SnapshotOptionEnabled = false;

            commonPublishDialog.OnShowHelp += mCommonPublishDialog_OnShowHelp;

            if (commonPublishDialog.ShowDialog(Application.MDIParent.Window) == DialogResult.OK)
            {
                //Widths must be a multiple of 4; round up to the nearest multiple of 4
                if (options.VideoWidth % 4 != 0) options.VideoWidth += (4 - (options.VideoWidth % 4));

                // By this point VideoWidth is a multiple of 4: for example 641 % 4 = 1, so 3 is
                // added to give 644, while 640 is left as is.
                FlashPublishHelper helper = new FlashPublishHelper(options, Application);

                // The dialog to select the output path
                FolderBrowserDialog folderBrowser = new FolderBrowserDialog();
                folderBrowser.ShowNewFolderButton = true;

                // Repeats until an output folder passes PrecheckSucceed; cancelling the folder
                // dialog leaves OnExecute at once and skips the final error report.
                while (true)
                {
                    if (folderBrowser.ShowDialog(Application.MDIParent.Window) != DialogResult.OK)
                    {
                        return;
                    }

                    //Prevent accumulation of outcomes
                    outcomeManager.ClearOutcomes();

                    //Specify the output folder
                    options.FolderName = folderBrowser.SelectedPath;

                    // On failure PrecheckSucceed has already added the specific problem outcomes;
                    // a generic FailedToPublishOutcome is pushed alongside them and shown, and
                    // then the folder browser opens again.
                    if (PrecheckSucceed(helper))
                    {
                        break;
                    }
                    else
                    {
                        FailedToPublishOutcome failedToPublish =
                            new FailedToPublishOutcome(Properties.Resources.PublisherType);

                        outcomeManager.PushOutcome(failedToPublish);

                        // Show the dialog
                        OutcomeDialog outcomeDialog = new OutcomeDialog();
                        outcomeDialog.HelpTopic = "LINK_ID_PUBLISHFLASH.htm";
                        outcomeDialog.ShowDialog(failedToPublish);
                    }
                }

                // Do the publishing.
                outcomeManager.ClearOutcomes();

                // Exceptions from DoPublish become outcomes, so they reach the error check below
                // instead of escaping the command.
                try
                {
                    DoPublish(options);
                    // index.html is opened only when no error outcome was recorded, the user asked
                    // to view it, and the file exists; Process.Start hands the path to the shell's
                    // default handler.
                    if (!outcomeManager.HasErrorOutcomes())
                    {
                        //Success
                        string mainPagePath = Path.Combine(options.FolderName, Flags.HTML_INDEX_NAME);

                        // Show the website
                        if (options.DisplayFileInViewer && File.Exists(mainPagePath))
                        {
                            Process.Start(mainPagePath);
                        }
                    }
                }
                catch (Exception exception)
                {
                    outcomeManager.AddExceptioin(exception);
                }   
            }

            // Reached after publishing or after the options dialog is cancelled; any error
            // outcome, including a caught exception, leads to the failure dialog and a publisher
            // status reset.
            if (outcomeManager.HasErrorOutcomes())
            {
                FailedToPublishOutcome failedToPublish = new FailedToPublishOutcome(Properties.Resources.PublisherType);
                outcomeManager.PushOutcome(failedToPublish);

                // Show the outcome dialog
                OutcomeDialog outcomeDialog = new OutcomeDialog();
                outcomeDialog.HelpTopic = "LINK_ID_PUBLISHFLASH.htm";
                outcomeDialog.ShowDialog(failedToPublish);

                (Publisher as FlashPublisher).ResetPublisherStatus();
            }
        }

        public override bool Enabled
        {
            get 
            {
                // The command is available only while a document is active.
                return (null != Application.ActiveDocument);
            }
        }
        #endregion

        #region Event Handlers
        private void mCommonPublishDialog_OnShowHelp(object sender, EventArgs e)
        {
            // Both the publish dialog's help request and the outcome dialogs point to the same
            // help topic.
            Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHFLASH.htm");
        }
        #endregion

        #region Methods
        /// <summary>
        /// Check if the publish path has any file in use.
        /// </summary>
        /// <returns>Has file in use return false, otherwise return true.</returns>
        private bool PrecheckSucceed(FlashPublishHelper helper)
        {
            // Every problem is collected instead of stopping at the first, so the user sees all
            // blocked files in one dialog; only the write probe returns early.
            bool succeed = true;
            OutcomeManager outcomeManager = OutcomeManager.Instance;
            string outputFolder = helper.OutputFolderName;
            
            //Quick check to make sure the output folder is writable
            {
                string tempPath = string.Empty;
                FileStream fs = null;

                // Writes a probe file into the output folder, with its name taken from a fresh
                // system temp file and appended to the output folder string; any failure to create
                // it is reported as an access problem on the whole folder.
                try
                {
                    tempPath = Path.GetFileName(Path.GetTempFileName());
                    tempPath = outputFolder + tempPath;
                    fs = new FileStream(tempPath, FileMode.Create);
                }
                catch (Exception)
                {
                    outcomeManager.AddOutcome(new UnauthorizedAccessOutcome(outputFolder + "*.*"));
                    return false;
                }
                finally
                {
                    // The probe is closed and deleted only when it was actually opened.
                    if (File.Exists(tempPath) && fs != null)
                    {
                        fs.Dispose();
                        File.Delete(tempPath);
                    }
                }
            }

            // Expected output files: for each storyboard entry, Number.f4v and Number.png (entry 3
            // gives 3.f4v and 3.png), plus the player, the swfobject script, the storyboard XML,
            // the default theme's file name and index.html.
            List<string> publishFilePath = new List<string>();

            foreach (StoryboardSequenceEntry entry in helper.StoryboardSequenceEntries)
            {
                string f4v = entry.Number + ".f4v";
                string png = entry.Number + ".png";

                publishFilePath.Add(Path.Combine(outputFolder, f4v));
                publishFilePath.Add(Path.Combine(outputFolder, png));
            }

            publishFilePath.Add(Path.Combine(outputFolder, Flags.FLASHPLAYER_NAME));
            publishFilePath.Add(Path.Combine(outputFolder, Flags.SWFOBJECT_NAME));
            publishFilePath.Add(Path.Combine(outputFolder, Flags.XML_STORYBOARDS_NAME));
            publishFilePath.Add(Path.Combine(outputFolder, Path.GetFileName(FlashUtility.DefaultThemePath)));
            publishFilePath.Add(Path.Combine(outputFolder, Flags.HTML_INDEX_NAME));

            foreach (string strPath in publishFilePath)
            {
                bool bExist = File.Exists(strPath);

                // A file that is not yet present cannot block publishing and is skipped; a
                // read-only file is reported as such and is not also tested for use.
                if (bExist)
                {
                    if (FileReadOnly(strPath))
                    {
                        outcomeManager.AddOutcome(new FileReadOnlyOutcome(strPath));
                        succeed = false;
                    }
                    else if (FileInUse(strPath))
                    {
                        outcomeManager.AddOutcome(new FileInUsedOutcome(strPath));
                        succeed = false;
                    }
                }                
            }

            return succeed;
        }

        /// <summary>
        /// Check if template files exist.
        /// </summary>
        /// <returns>Exist return true, otherwise return false.</returns>
        private bool CheckTemplateFilesExist()
        {
            // Returns false at the first missing path; the list holds the default theme, the
            // player and swfobject templates, and the locale file and index page for the current
            // UI culture.
            bool exist = true;

            List<string> templatePath = new List<string>();

            templatePath.Add(FlashUtility.DefaultThemePath);
            templatePath.Add(Path.Combine(FlashUtility.TemplateFolderSwfPath, Flags.FLASHPLAYER_NAME));
            templatePath.Add(Path.Combine(FlashUtility.TemplateFolderSwfPath, Flags.SWFOBJECT_NAME));

            string cultureName = LocalizationUtils.CurrentUICulture.Name;
            // Replaces the LocaleName token with the culture name, so culture fr-FR turns
            // \LocaleName\ into \fr-FR\; a culture without its own template folder therefore fails
            // the check.
            string sDefaultWebTemplatePath = FlashUtility.DefaultWebTemplatePath.Replace("LocaleName", cultureName);
            string localeFolderPath = FlashUtility.LocaleFolderPath.Replace("LocaleName", cultureName);

            templatePath.Add(Path.Combine(localeFolderPath, Flags.LOCALE_FILE_NAME));
            templatePath.Add(Path.Combine(sDefaultWebTemplatePath, Flags.HTML_INDEX_NAME));

            foreach (string path in templatePath)
            {
                exist = File.Exists(path);
                if (!exist)
                {
                    return false;
                }
            }

            return exist;
        }

        /// <summary>
        /// Check whether the file is in use.
        /// </summary>
        /// <param name="filename">The full-path filename.</param>
        /// <returns>(true/false)</returns>
        private bool FileInUse(string filename)
        {
            // The file counts as in use whenever moving it onto its own name throws; any exception
            // counts, not only a sharing violation.
            bool inUse = false;

            try
            {
                File.Move(filename, filename);
            }
            catch
            {
                inUse = true;
            }

            return inUse;
        }

        private bool FileReadOnly (string filename)
        {
            // Reads the file's read-only attribute; it is only called for files already known to
            // exist.
            FileInfo fileInfo = new FileInfo(filename);

            return fileInfo.IsReadOnly;
        }
        #endregion
    }
}
