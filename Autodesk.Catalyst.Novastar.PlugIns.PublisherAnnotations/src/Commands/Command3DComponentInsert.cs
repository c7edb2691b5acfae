/*
 * Inserts the contents of a DWG file into the active illustration document. OnExecute checks
 * memory and takes the active document. It gets a file either from a path passed as ExecuteContext
 * or from the lazily built InsertDialog. For DWG translator options it forces block use and calls
 * CommandFileInsert.InsertFile while subscribed to the document's asset-added event.
 * OnFinalAssetAdded reads _mTopDocument, which OnExecute sets on entry and clears at the end, so
 * the handler adds new assets only during an insert; errors recorded in OutcomeManager during the
 * insert are reported through an OutcomeDialog.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Outcomes;
    using Autodesk.Catalyst.Novastar.Components.Documents.Events;
    using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.DWG;
    using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;
    using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
    using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    using System.Diagnostics.CodeAnalysis;
    using System;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Framework.Utilities;

    class Command3DComponentInsert: CommandForModel
    {
        #region Constructors

        public Command3DComponentInsert (
            Autodesk.Catalyst.Components.Framework.Objects.Application application):
            base (application)
        {
        }
        #endregion Constructors

        #region Fields
        /// <summary>
        /// Built on the first read of InsertDialog and then reused by every later execution of this
        /// command instance.
        /// </summary>
        private InsertDialog _insertDialog;
        /// <summary>
        /// Set by OnExecute: true when the dialog is not confirmed or the options are not DWG
        /// options, false once an insert goes ahead; the early returns leave it unchanged.
        /// </summary>
        private bool _mCmdCancelled;
        /// <summary>
        /// Non-null only while OnExecute runs; OnFinalAssetAdded checks it so asset events outside
        /// an insert are ignored.
        /// </summary>
        private IllustrationDocument _mTopDocument;
        #endregion Fields

        #region Properties
        public bool Cancelled
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return _mCmdCancelled;
            }
        }

        public InsertDialog InsertDialog
        {
            get
            {
                if (_insertDialog == null)
                {
                    _insertDialog = null;
                    // The dialog gets a one-element set holding the DWG translator's identifier
                    // together with the "dwg" extension.
                    Set<String> paths = new Set<string> 
                    {
                        Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier
                    };
                    _insertDialog = new InsertDialog (Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.Dlg_InsertComponentDialogTitle, "", "dwg",paths);
                }
                return _insertDialog;
            }
        }

        public override String UniqueIdentifier
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return Globals.Command3DComponentInsert;
            }
        }

        /// <summary>
        /// Commands are normally non-repeatable, meaning they exit once their execution is complete.
        /// This command stays active, allowing a dialog to be opened and closed while the command remains active.
        /// </summary>
        public override bool Repeatable
        {
            [global::System.Diagnostics.DebuggerNonUserCode]
            get
            {
                return true;
            }
        }

        #endregion Properties

        #region Methods
        public override bool IsExclusive()
        {
            return true;
        }

        /// <summary>
        /// Handles opening the Component Insert Dialog, and then working with the Importer to bring
        /// in the Component.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override void OnExecute()
        {
            // Stops before touching the document when memory pressure is reported, passing the
            // help topic for that warning.
            if (!LowMemoryWarning.CheckMemoryPressure("LINK_ID_CAPACITY.htm"))
            {
                return;
            }

            // The as cast yields null when there is no active document or it is not an
            // IllustrationDocument, and the command then does nothing.
            _mTopDocument = Application.ActiveDocument as IllustrationDocument;
            if (_mTopDocument == null)
            {
                return;
            }

            InsertDialog dialogWithOptions = InsertDialog;
            // A string ExecuteContext naming an existing file bypasses the dialog; a null or
            // non-string context makes File.Exists return false, so the dialog is shown.
            if (System.IO.File.Exists(ExecuteContext as string))
            {
                dialogWithOptions.FileName = ExecuteContext as string;
                _mCmdCancelled = false;
            }
            else
            {
                _mCmdCancelled = dialogWithOptions.ShowDialog() != DialogResult.OK;
            }
            if (!_mCmdCancelled)
            {
                // Any translator options other than CDWGTranslatorOpenOptions end the command as
                // cancelled without inserting.
                if (dialogWithOptions.TranslatorOptions is CDWGTranslatorOpenOptions)
                {
                    _mCmdCancelled = false;
                    OutcomeManager outcomeManager = OutcomeManager.Instance;
                    // Clearing first makes HasErrorOutcomes below reflect only this insert.
                    outcomeManager.ClearOutcomes();
                    // Drawing stays suspended for the whole insert and is resumed after the final
                    // Draw below.
                    _mTopDocument.DrawSuspend();
                    (dialogWithOptions.TranslatorOptions as CDWGTranslatorOpenOptions).UseBlocks = true;
                    // The handler is attached only around InsertFile, so just the assets this
                    // insert adds reach OnFinalAssetAdded.
                    _mTopDocument.AssetEvents.OnAssetAdded += OnFinalAssetAdded;
                    Autodesk.Catalyst.Novastar.UI.Commands.Commands.CommandFileInsert.InsertFile (
                        Application,
                        _mTopDocument, 
                        dialogWithOptions.Translator, 
                        dialogWithOptions.TranslatorOptions, 
                        "", 
                        0L);
                    _mTopDocument.AssetEvents.OnAssetAdded -= OnFinalAssetAdded;

                    // On errors an InsertCommandFailed outcome is pushed before the dialog shows
                    // it; the document is still redrawn afterwards.
                    if (OutcomeManager.Instance.HasErrorOutcomes())
                    {
                        Outcome outcome = new InsertCommandFailed ();
                        outcomeManager.PushOutcome(outcome);
                        OutcomeDialog errorDialog = new OutcomeDialog { HelpTopic = "LINK_ID_CADDATA.htm", ActiveCommandName = UserName };
                        errorDialog.ShowDialog (outcome);
                    }

                    _mTopDocument.Draw ();
                    _mTopDocument.DrawResume(true);
                }
                else
                {
                    _mCmdCancelled = true;
                }
            }
            else
            {
                _mCmdCancelled = true;
            }
            // Cleared so any later asset event finds no document to add to.
            _mTopDocument = null;
        }

        /// <summary>
        /// Acts only in the Post phase and only on DocumentAsset instances, adding each to the
        /// document and then marking the document dirty.
        /// </summary>
        void OnFinalAssetAdded(AssetEventContext context)
        {
            if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.Post)
            {
                DocumentAsset asset = context.Asset as DocumentAsset;
                if (asset != null && _mTopDocument != null)
                {
                    _mTopDocument.AddAssetToDocument(asset);
                    _mTopDocument.Dirty();
                }
            }
        }

        #endregion Methods
   }
}
