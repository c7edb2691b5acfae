/*
 * Publishes the active content to a Word .docx file. OnExecute fills a WordPublishOptions through
 * the common publish dialog, which gets the template languages and a Word option panel backed by
 * cached settings. It then loops on a save-file dialog until the chosen name passes the length,
 * read-only and in-use checks. The finished options go to the inherited DoPublish, and the
 * publisher exposed for this command is the WordPublisher built in the constructor. Errors are
 * gathered in the shared OutcomeManager singleton, which is cleared at the start of each publish
 * and reported through one outcome dialog.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Commands
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Core.Localization;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.Components.Documents;
    using Autodesk.Catalyst.Components.Interfaces.Outcomes;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublishWord.UI;
    using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
    using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
    using Autodesk.Catalyst.Novastar.UI.Publish.UI;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    using PlugIn = Autodesk.Catalyst.Novastar.PlugIns.PublishWord.PlugIn;

    public class CommandPublishWord : CommandPublish
    {

        #region Public Methods

        public CommandPublishWord(Autodesk.Catalyst.Components.Framework.Objects.Application application) : base(application)
        {
            // Both objects are created once per command instance, so the same CachedSettings is
            // handed to every publish dialog this command opens.
            mWordPublisher = new WordPublisher(Application);
            mWordSettings  = new CachedSettings();
        }

        #endregion


        #region Public Properties

        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.CommandPublishWord;
            }
        }

        public override Publisher Publisher
        {
            get
            {
                return mWordPublisher;
            }
        }

        public override bool Enabled
        {
            get
            {                
                // Without an active document the command is disabled whatever the base rules say;
                // otherwise the base class decides.
                if (Application.ActiveDocument == null)
                {
                    return false;
                }

                return base.Enabled;
            }
        }
        #endregion


        #region Protected Methods
       
        protected override void OnExecute()
        {
            WordPublishOptions options = new WordPublishOptions();
            CommonPublishDialog dialog = new CommonPublishDialog(options);
            dialog.Text =Properties.Resources.PublishDialogTitle;
            dialog.PublisherImage = Properties.Resources.Publish_Word.ToBitmap();

            // A missing template folder leaves OK disabled, so publishing cannot proceed;
            // languages are offered only when the folder yields at least one.
            DirectoryInfo directory = new DirectoryInfo(PlugIn.Statics.TemplateFolderPath);
            if (directory.Exists)
            {
                CultureInfo[] supportedLanguages = LocalizationUtils.GetSupportedLanguages(directory);
                if (supportedLanguages.Length > 0)
                {
                    dialog.SetSupportLanguage(supportedLanguages);
                }

            }
            else
            {
                dialog.OkButtonEnabled = false;
            }

            WordOptionPanel pageOptions = new WordOptionPanel();
            // The panel gets a reference back to its hosting dialog through Tag.
            pageOptions.Tag = dialog;
            dialog.SetOptionPanel(pageOptions, mWordSettings);

            dialog.OnShowHelp += new EventHandler(mCommonPublishDialog_OnShowHelp);

            // Cancelling here ends the command before outcomes are cleared or any file is asked
            // for.
            if (dialog.ShowDialog(Application.MDIParent.Window) != DialogResult.OK)
            {
                return;
            }

            OutcomeManager outcomes = OutcomeManager.Instance;
            // Clearing first keeps outcomes from earlier runs from triggering the failure dialog
            // at the end of this one.
            outcomes.ClearOutcomes();

            OutcomeDialog outcomeDlg = new OutcomeDialog();
            outcomeDlg.HelpTopic = "LINK_ID_PUBLISHWORD.htm";
            //prompt for the save location
            SaveFileDialog saveFileDlg = new SaveFileDialog();
            saveFileDlg.Title = Properties.Resources.PublishWord;
            saveFileDlg.Filter = PlugIn.Statics.DocxFilterDescription + "|" + PlugIn.Statics.DocxFilterExtension;
            saveFileDlg.FileName = GetDefaultFilename(options);
            saveFileDlg.RestoreDirectory = true;

            // Each pass shows the save dialog again; cancelling returns, and any rejected name
            // sets wrongName so the user is prompted again.
            bool wrongName = false;
            string fileName = string.Empty;
            // We should re-enter the filename, is raises the exception.
            do
            {
                wrongName = false;
                if (saveFileDlg.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                bool conditionError = false; 
                try
                {
                    fileName = saveFileDlg.FileName;
                    // Add the file extension if user not specify it. 
                    if (String.Compare(PlugIn.Statics.DOCX, Path.GetExtension(fileName), true) != 0  )
                    {
                        fileName += PlugIn.Statics.DOCX;
                    }
                    // The directory length is only checked when the full name is short enough; a
                    // PathTooLongException from the path helpers is treated the same as either
                    // limit being exceeded.
                    if (fileName.Length > PlugIn.Statics.FilenameMaxLength)
                    {
                        conditionError = true;
                    }
                    else
                    {
                        string dir = Path.GetDirectoryName(fileName);
                        if (dir.Length > PlugIn.Statics.PathMaxLength)
                        {
                            conditionError = true;
                        }
                    }
                }
                catch (PathTooLongException)
                {
                    conditionError = true;
                }
                if (conditionError)
                {
                    PathTooLongOutcome outcome = new PathTooLongOutcome();
                    outcomeDlg.ShowDialog(outcome);

                    // After a length error the dialog is reset to the default name rather than
                    // keeping the rejected one.
                    saveFileDlg.FileName = GetDefaultFilename(options);
                    wrongName = true;
                }
                else
                {
                    // These checks use the name exactly as the dialog returned it, before any
                    // extension was appended; a file that does not exist passes without further
                    // checks.
                    if (File.Exists(saveFileDlg.FileName))
                    {
                        if (FileReadOnly(saveFileDlg.FileName))
                        {
                            FileReadOnlyOutcome fileReadonlyOutCome = new FileReadOnlyOutcome(saveFileDlg.FileName);
                            outcomeDlg.ShowDialog(fileReadonlyOutCome);
                            wrongName = true;
                        }
                        else if (FileInUse(saveFileDlg.FileName))
                        {
                            FileInUsedOutcome fileUsedOutcome = new FileInUsedOutcome(saveFileDlg.FileName);
                            outcomeDlg.ShowDialog(fileUsedOutcome);
                            wrongName = true;
                        }
                    }
                }
            }
            while (wrongName);
            // fileName is the value from the last accepted pass, with the extension already added
            // when it was missing.
            options.FileName = fileName;

            if (Path.GetExtension(options.FileName).ToLower() != PlugIn.Statics.DOCX)
            {
                options.FileName += PlugIn.Statics.DOCX;
            }

            try
            {    
                // Exceptions from publishing or from launching the viewer are recorded as outcomes
                // instead of propagating out of the command.
                base.DoPublish(options);

                // if the user selected to view the document, we then start the document viewer.
                if (options.DisplayFileInViewer)
                {
                     // Process.Start on a document path opens it with the application associated
                     // with that file type.
                     Process.Start(options.FileName);
                }
            }
            catch (Exception e1)
            {
                outcomes.AddExceptioin(e1);
            }
            // Any error outcome present since the clear triggers the failure report, whether it
            // came from the caught exception or was recorded elsewhere.
            if (outcomes.HasErrorOutcomes())
            { 
                FailedToPublishOutcome failPublisOutcome = new FailedToPublishOutcome(Properties.Resources.PublisherType);
                outcomes.PushOutcome(failPublisOutcome);
                outcomeDlg.ShowDialog(failPublisOutcome);
            }

        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Uses the same help topic as the outcome dialog set up in OnExecute.
        /// </summary>
        void mCommonPublishDialog_OnShowHelp(object sender, EventArgs e)
        {
            Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHWORD.htm");
        }

        /// <summary>
        /// Detects a locked file by moving it onto its own path; any exception from that move,
        /// whatever its cause, is reported as the file being in use.
        /// </summary>
        private bool FileInUse(string filename)
        {
            bool failed = false;
            try
            {
                File.Move(filename, filename);
            }
            catch
            {
                failed = true;
            }
            return failed;
        }
        private bool FileReadOnly(string filename)
        {
            FileInfo fileInfo = new FileInfo(filename);
            // Reflects the file system read-only attribute of the existing file.
            return fileInfo.IsReadOnly;
        }

        /// <summary>
        /// Returns null for null options. The name comes from the active presentation, storyboard
        /// or snapshot, depending on PublishContent. Any other content type leaves the name empty
        /// before the special characters are stripped.
        /// </summary>
        private string GetDefaultFilename(WordPublishOptions options)
        {
            if (options == null)
            {
                return null;
            }

            // Give the default file name as the selected item.
            string fileName = string.Empty;
            switch (options.PublishContent)
            {
                case ContentType.Presentation:
                    fileName = ActiveDocument.DisplayName;
                    break;

                case ContentType.Storyboard:
                    fileName = ActiveStoryboard.Name;    
                    break;

                case ContentType.Snapshot:
                    fileName = ActiveSnapshot.DisplayName;
                    break;
            }

            // Remove special characters from the name.
            fileName = StringUtil.RemoveSpecialCharacters(fileName);
            

            return fileName;
        }

        #endregion

        #region data members

        /// <summary>
        /// The publisher and settings cache shared by every execution of this command instance.
        /// </summary>
        private WordPublisher mWordPublisher;
        private CachedSettings mWordSettings;
        #endregion
    }
}
