/*
 * Opens a file through the C4X translator, either directly from a path passed as the execute
 * context or through an open dialog limited to that translator. A path to an existing file skips
 * the dialog, and an existing directory only sets the dialog's start folder. After a file is
 * chosen, OpenFile runs the translator and activates the first returned document if it is not
 * already active. Error outcomes gathered during the open are shown in an outcome dialog, while a
 * successful open adds the file to the most-recently-used list.
 */
using System;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Core.Utility;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandFileOpen: Command
    {
        #region Constructors
        public CommandFileOpen(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }
        #endregion

	    #region Properties
        public override string UniqueIdentifier //EXCLUDE
        {
            get
            {
                return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileOpen;
            }
        }

        /// <summary>
        /// Set only when the dialog is shown; when an existing file path is passed in, it keeps its
        /// earlier value, which starts as false.
        /// </summary>
        public bool Cancelled
        {
            get
            {
                return mCmdCancelled;
            }
        }
	    #endregion
      #region Methods
        public override bool IsExclusive()
        {
            return false;
        }

        public override bool Repeatable
        {
            get
            {
                //Always run the command, i.e. under command scripting we can't assume there was any MRU involved
                return true;
            }
        }

        protected override void OnExecute()
        {
            // Outcomes are cleared so that only this run's outcomes decide whether an error is
            // reported.
            OutcomeManager.Instance.ClearOutcomes();

            //Create the dialog
            Autodesk.Catalyst.Novastar.UI.Commands.Dialog.OpenDialog openDialog = new Dialog.OpenDialog(Application);

            //With these only available filters
            openDialog.DefaultTranslator = Names.Translators.C4X.UniqueIdentifier;

            Set<string> filter = new Set<string>();

            //C4X is all we support, value added
            filter.Add(Names.Translators.C4X.UniqueIdentifier);
            openDialog.TranslatorIdentifierFilter = filter;

            bool fileChosen = false;
            // A context that is not a string gives null; File.Exists and Directory.Exists both
            // return false for null, so the dialog is shown.
            string fileOrDir = ExecuteContext as string;

            if (System.IO.File.Exists(fileOrDir))
            {
                openDialog.Dialog.FileName = fileOrDir;
                openDialog.InitializeAllTheTranslators();
                fileChosen = true;  // Don't have to run the dialog
            }
            else if (System.IO.Directory.Exists(fileOrDir))
            {
                openDialog.Dialog.InitialDirectory = fileOrDir;
            }

            if (!fileChosen)
            {
                if (DialogResult.OK == openDialog.ShowDialog())
                {
                    fileChosen = true;
                    mCmdCancelled = false;
                }
                else
                {
                    mCmdCancelled = true;
                }
            }

            if (fileChosen)
            {
                // Cleared again so that anything recorded before the translator runs is not taken
                // as an open error.
                OutcomeManager.Instance.ClearOutcomes();
                TranslatorOpenResults results = null;
                // With no translator or options there is nothing to open: results stays null and a
                // not-recognized outcome is added instead.
                if (null != openDialog.Translator && null != openDialog.TranslatorOptions)
                {
                    openDialog.TranslatorOptions.OpenVisibly = true;

                    AnimatedBusyCursor busyCursor = new AnimatedBusyCursor();
                    busyCursor.Start();
                    results = OpenFile(openDialog.Translator, openDialog.TranslatorOptions);
                    busyCursor.Stop();
                }
                else
                {
                    OutcomeManager.Instance.AddOutcome(new FileNotRecongnizedOutcome());
                }

                // Falls back to the dialog's file name when no translator options exist.
                string fileName = (openDialog.TranslatorOptions == null) ?
                            openDialog.Dialog.FileName : openDialog.TranslatorOptions.FileName;
                // The error branch wins even if the translator reported success. The MRU list is
                // updated only when there are no error outcomes and results is non-null and
                // succeeded.
                if( OutcomeManager.Instance.HasErrorOutcomes())
                {
                    FailedToLoadFileOutcome error = new FailedToLoadFileOutcome(fileName);
                    OutcomeManager.Instance.PushOutcome(error);
                    Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog dlg = new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog();
                    dlg.HelpTopic = "LINK_ID_CADDATA";
                    dlg.ShowDialog(error);
                }
                else if (results != null && results.Succeeded)
                {
                    Application.ApplicationMenu.MostRecentlyUsed.AddMRUEntry(fileName);
                    Application.ApplicationMenu.FreshMRUListRequired = true;
                }
            }
        }
        public override bool Enabled
        {
            get
            {
                return (null != Application);
            }
        }
        /// <summary>
        /// Shows the file name in the status bar while the translator opens it, then resets the
        /// text to Ready. The first returned document is activated only when it differs from the
        /// active one. results is dereferenced directly, so a translator returning null throws
        /// here.
        /// </summary>
        protected TranslatorOpenResults OpenFile(Autodesk.Catalyst.Components.Framework.Objects.Translator xlator,
                                                               TranslatorOpenOptions opts)
        {
            TranslatorOpenResults results = null;
            Application.StatusBarText = String.Format(Properties.Resources.OpenFile, opts.FileName);
            results = xlator.Open(opts);
            if (results.Succeeded)
            {
                if ((results.Documents.Count > 0) &&
                    (Application.ActiveDocument != results.Documents[0]))
                {
                    Autodesk.Catalyst.Components.Framework.Objects.Document d = results.Documents[0] as Autodesk.Catalyst.Components.Framework.Objects.Document;
                    if (d != null)
                    {
                        d.Activate();
                    }
                }
            }
            Application.StatusBarText = Properties.Resources.Ready;
            return results;
        }
	    #endregion

        #region Data Members
        private bool mCmdCancelled = false;
        #endregion
    }
}
