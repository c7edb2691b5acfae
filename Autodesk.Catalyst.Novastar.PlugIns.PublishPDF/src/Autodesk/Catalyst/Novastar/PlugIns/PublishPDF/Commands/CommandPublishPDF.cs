/*
 * Runs the publish-to-PDF command: it shows the common publish dialog with a PDF option panel,
 * asks for an output path, checks that path, then hands a PDFPublishOptions object to the
 * PDFPublisher through the base class's DoPublish. The save dialog reopens until the chosen path
 * is short enough and either does not exist yet or exists and is neither read-only nor locked.
 * Cancelling either dialog ends the command without publishing. The shared OutcomeManager
 * singleton is cleared at the start of each run and checked at the end, so only errors from this
 * run lead to the failure outcome.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Autodesk.Catalyst.Novastar.UI.Commands;
using Autodesk.Catalyst.UI.Controls.Dialog;

using Autodesk.Catalyst.Components.Core.Localization;
using Autodesk.Catalyst.Novastar.UI.Publish.Commands;
using Autodesk.Catalyst.Novastar.UI.Publish.UI;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Properties;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Novastar.PlugIns.PDF.Translator;
using Autodesk.Catalyst.Components.Interfaces.Names;
using System.Diagnostics;
using System.Globalization;
using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.Commands
{
    /// <summary>
    /// The command keeps one PDFPublisher, created in the constructor, and reuses it for every
    /// execution; the last filter index and the cached settings also live across runs.
    /// </summary>
    internal class CommandPublishPDF : CommandPublish
    {
        /// <summary>
        /// Settings.
        /// </summary>
        private PDFPublisher mPDFPublisher;
        /// <summary>
        /// The same settings object is passed to a new option panel on every run, so each run's
        /// panel shares it.
        /// </summary>
        private CachedSettings mSettings;
        /// <summary>
        /// Save-dialog filter in "description|pattern" form, built once in the constructor with a
        /// single PDF entry, so filter index 1 is that entry.
        /// </summary>
        private string mPDFFilter = string.Empty;

        /// <summary>
        /// Store the filter index from last save dialog.
        /// </summary>
        private int mFilterIndexLastTime = 1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">Application object.</param>
        public CommandPublishPDF(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
            mPDFPublisher = new PDFPublisher(Application);


            mPDFFilter += Resources.PDFFileFilterDescription + "|*.pdf";
          
            mSettings = new CachedSettings();
        }
        public override string UniqueIdentifier
        {
            get { return Globals.CommandPublishPDF; }
        }
        public override Publisher Publisher
        {
            get { return mPDFPublisher; }
        }
        protected override void OnExecute()
        {
            OutcomeManager outcomeManger = OutcomeManager.Instance;
            // Clearing first matters because HasErrorOutcomes at the end would otherwise also see
            // errors left over from an earlier run.
            outcomeManger.ClearOutcomes();

            OutcomeDialog outcomeDialog = new OutcomeDialog();
            outcomeDialog.HelpTopic = "LINK_ID_PUBLISHPDF.htm";

            PDFPublishOptions options = new PDFPublishOptions();

            CommonPublishDialog commonDialog = new CommonPublishDialog(options);

            //Show publish PDF dialog.
            commonDialog.Text = Resources.PublishDialogTitle;

            commonDialog.PublisherImage = Resources.Publish_PDF.ToBitmap();

            /**********************************************************/
            DirectoryInfo di = new DirectoryInfo(Statics.TemplateFolderPath2D);
            // The languages offered in the publish dialog are the ones found under the 2D template
            // folder.
            CultureInfo[] cis = LocalizationUtils.GetSupportedLanguages(di);
            commonDialog.SetSupportLanguage(cis);
            /************************************************************/

            commonDialog.SetOptionPanel(new Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.UI.PDFOptionPanel(), mSettings);
            // The dialog's help button opens the same help topic that the outcome dialog uses.
            commonDialog.OnShowHelp+=new EventHandler(mCommonPublishDialog_OnShowHelp);
            // Only an OK result continues; any other result leaves the method with nothing
            // published.
            if (commonDialog.ShowDialog(Application.MDIParent.Window) == DialogResult.OK)
            {
                //Show file save dialog.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = mPDFFilter;

                saveFileDialog.Title = Resources.PublishPDF;
                // The proposed name comes from the active document, storyboard or snapshot,
                // depending on the content chosen in the publish dialog.
                saveFileDialog.FileName = GetDefaultFilename(options);
                saveFileDialog.RestoreDirectory = true;
                // Reopens with the filter picked last time; it starts at 1, the PDF entry.
                saveFileDialog.FilterIndex = mFilterIndexLastTime;
                //Lousy but works.
                while (true)
                {
                    // Cancelling the save dialog aborts the whole command, even after earlier
                    // warnings.
                    if (saveFileDialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    bool isPathTooLong = false;
                    try
                    {
                        string filename = saveFileDialog.FileName;
                        // The length checks use the name as it would be with .pdf appended
                        // (case-insensitive comparison), so a name that fits only without the
                        // extension is rejected; for example, a 256-character name with no
                        // extension becomes 260 characters and exceeds the 258 limit.
                        if (0 != String.Compare(Statics.PDF, Path.GetExtension(filename), true))
                        {
                            filename += Statics.PDF;
                        }

                        if (filename.Length > Statics.FilenameMaxLength)
                        {
                            isPathTooLong = true;
                        }
                        else
                        {
                            // The directory part is checked separately against its own
                            // 248-character limit.
                            string directory = Path.GetDirectoryName(filename);
                            if (directory.Length > Statics.PathMaxLength)
                            {
                                isPathTooLong = true;
                            }
                        }
                    }
                    catch (PathTooLongException)
                    {
                        // Path methods can throw on an overlong path before the manual checks
                        // finish; that case is treated the same as a failed length check.
                        isPathTooLong = true;
                    }
   
                    if (isPathTooLong)
                    {
                        PathTooLongOutcome
                            tooLongOutcome = new PathTooLongOutcome();
                        outcomeDialog.ShowDialog(tooLongOutcome);

                        // After the warning, the dialog reopens with the default name instead of
                        // the rejected one.
                        saveFileDialog.FileName = GetDefaultFilename(options);
                    }
                    else
                    {
                        // A path that does not exist yet is accepted at once; an existing file is
                        // accepted only if it is not read-only and not locked.
                        if (!File.Exists(saveFileDialog.FileName))
                        {
                            break;
                        }

                        if (FileReadOnly(saveFileDialog.FileName))
                        {
                            FileReadOnlyOutcome
                                readOnlyOutcome = new FileReadOnlyOutcome(saveFileDialog.FileName);

                            // After each warning, the loop reopens the save dialog so another file
                            // can be picked.
                            outcomeDialog.ShowDialog(readOnlyOutcome);
                        }
                        else if (FileInUse(saveFileDialog.FileName))
                        {
                            FileInUsedOutcome
                                usedOutcome = new FileInUsedOutcome(saveFileDialog.FileName);

                            outcomeDialog.ShowDialog(usedOutcome);
                        }
                        else
                        {
                            break;
                        }
                    }
                }

                options.FileName = saveFileDialog.FileName;
                //Store the current filter index from save dialog.
                mFilterIndexLastTime = saveFileDialog.FilterIndex;

                int filterIndex = saveFileDialog.FilterIndex;
                // With the PDF filter selected, the name's lowercased extension is compared with
                // Resources.PDF, and that extension is appended when they differ.
                if (filterIndex == 1 && Path.GetExtension(options.FileName).ToLower() != Resources.PDF)
                {
                    options.FileName += Resources.PDF;
                }


                try
                {
                    // DoPublish ends up in PDFPublisher.OnPublish, which clears
                    // DisplayFileInViewer when the export fails or a 3D document is empty, so the
                    // viewer is not started in those cases.
                    DoPublish(options);
                    if (options.DisplayFileInViewer)
                    {
                        // Opens the PDF with the application the shell associates with it; an
                        // exception here is caught below like a publish error.
                        Process.Start(options.FileName);
                    }
                }
                catch (Exception ex)
                {
                    outcomeManger.AddExceptioin(ex);
                }

                // Any error outcome, whether from the caught exception or recorded during
                // publishing, adds a generic failure outcome, which is then shown.
                if (outcomeManger.HasErrorOutcomes())
                {
                    FailedToPublishOutcome failedToPublish = new FailedToPublishOutcome(Resources.PublisherType);
                    outcomeManger.PushOutcome(failedToPublish);
                    outcomeDialog.ShowDialog(failedToPublish);
                }
            }
        }

        public override bool Enabled
        {
            get
            {
                // Without an active document the command is disabled, since both the default
                // filename and the publisher read from that document.
                if (Application.ActiveDocument == null)
                {
                    return false;
                }
                return base.Enabled;
            }
        }

        void mCommonPublishDialog_OnShowHelp(object sender, EventArgs e)
        {
            Application.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHPDF.htm");
        }
        private bool FileInUse(string filename)
        {
            bool inUse = false;
            try
            {
                // Moving a file onto its own path needs access to it; any exception from the move
                // is taken to mean the file is in use.
                File.Move(filename, filename);
            }
            catch
            {
                inUse = true;
            }
            return inUse;
        }
        private bool FileReadOnly(string filename)
        {
            FileInfo
                fileInfo = new FileInfo(filename);
            return fileInfo.IsReadOnly;
        }

        /// <summary>
        /// Reads the "Location" value of a product-info key under HKEY_LOCAL_MACHINE, opened
        /// read-only; it returns the empty string when the key is missing and null when the value
        /// is missing or not a string.
        /// </summary>
        private string GetADRLocation()
        {
            Microsoft.Win32.RegistryKey localMachineKey = Microsoft.Win32.Registry.LocalMachine;
            Microsoft.Win32.RegistryKey productKey = localMachineKey.OpenSubKey(@"SOFTWARE\Autodesk\Design Review\ProductInfo", false);

            if (productKey != null)
            {
                string productLocation = productKey.GetValue("Location") as string;

                productKey.Close();
                
                return productLocation;
            }

            return string.Empty;
        }

        /// <summary>
        /// Get a default filename, for user's convenience.
        /// </summary>
        /// <param name="options"></param>
        /// <returns></returns>
        private string GetDefaultFilename(PDFPublishOptions options)
        {
            if (options == null)
            {
                return null;
            }

            string filename = string.Empty;
            // A content type other than the three listed leaves the name empty; the result is then
            // passed through RemoveSpecialCharacters before it goes to the save dialog.
            switch (options.PublishContent)
            {
                case ContentType.CurrentDocument:
                    filename = ActiveDocument.DisplayName;
                    break;
                case ContentType.CurrentStoryboard:
                    filename = ActiveStoryboard.Name;
                    break;
                case ContentType.CurrentSnapshot:
                    filename = ActiveSnapshot.DisplayName;
                    break;
            }
            //Remove the special characters.
            filename = StringUtil.RemoveSpecialCharacters(filename);
            return filename;
        }
    }
}
