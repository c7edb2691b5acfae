/*
 * Reopens a file picked from the application menu's recent-documents list. The execute context
 * must be a menu document item. If the item's file no longer exists, a not-found outcome dialog is
 * shown and the command stops. Otherwise the open dialog is set up as in CommandFileOpen but never
 * shown: its translators are initialized for the item's path, and the open goes through OpenFile.
 * Error outcomes are reported as a failed load, and a successful open re-adds the file to the MRU
 * list.
 */
using System;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Utility;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    public class CommandFileOpenFromMRU: Command
    {
        #region Constructors
        public CommandFileOpenFromMRU(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }
        #endregion

        #region Properties
        public override string UniqueIdentifier //EXCLUDE
        {
            get
            {
                return Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileOpenFromMRU;
            }
        }
        #endregion

        #region Methods
        public override bool IsExclusive()
        {
            return false;
        }

        protected override void OnExecute()
        {
            OutcomeManager.Instance.ClearOutcomes();

            Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuDocuemntItem item = this.ExecuteContext as Autodesk.Catalyst.Components.Controls.Objects.ApplicationMenuDocuemntItem;
            // Any other kind of context ends the command with no message.
            if(null == item)
                return;

            if (false == System.IO.File.Exists(item.FullName))
            {
                FileNotFoundOutcome outcome = new FileNotFoundOutcome(item.FullName);
                OutcomeManager.Instance.AddOutcome(outcome);
                Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog dlg = new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog();
                dlg.ShowDialog(outcome);
                return;
            }

            //Create the dialog
            Autodesk.Catalyst.Novastar.UI.Commands.Dialog.OpenDialog openDialog = new Dialog.OpenDialog(Application);

            //With these only available filters
            openDialog.DefaultTranslator = Names.Translators.C4X.UniqueIdentifier;

            Set<string> filter = new Set<string>();

            //C4X is all we support, value added
            filter.Add(Names.Translators.C4X.UniqueIdentifier);
            openDialog.TranslatorIdentifierFilter = filter;

            // The dialog object is used only to pick the translator and options for this path;
            // ShowDialog is never called.
            openDialog.Dialog.FileName = item.FullName;
            openDialog.InitializeAllTheTranslators();

            TranslatorOpenOptions options = openDialog.TranslatorOptions;

            // Missing options or a missing translator also end the command silently, with no
            // outcome recorded.
            if (null == options)
                return;

            if (null == openDialog.Translator)
                return;


            options.OpenVisibly = true;
            // Options come from the dialog's initialization, and the item's full path is set
            // explicitly so that exactly this path is opened.
            options.FileName = item.FullName;
            TranslatorOpenResults results = OpenFile(openDialog.Translator, options);

            // Error outcomes take precedence over a reported success, as in CommandFileOpen.
            if (OutcomeManager.Instance.HasErrorOutcomes())
            {
                FailedToLoadFileOutcome error = new FailedToLoadFileOutcome(options.FileName);
                OutcomeManager.Instance.PushOutcome(error);
                Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog dlg = new Autodesk.Catalyst.UI.Controls.Dialog.OutcomeDialog();
                dlg.ShowDialog(error);
            }
            else if (results.Succeeded)
            {
                Application.ApplicationMenu.MostRecentlyUsed.AddMRUEntry(openDialog.TranslatorOptions.FileName);
                Application.ApplicationMenu.FreshMRUListRequired = true;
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
        /// Same logic as CommandFileOpen.OpenFile: status bar text around the open, then activation
        /// of the first returned document when it is not already active.
        /// </summary>
        protected TranslatorOpenResults OpenFile(Autodesk.Catalyst.Components.Framework.Objects.Translator xlator, TranslatorOpenOptions opts)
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
    }
}
