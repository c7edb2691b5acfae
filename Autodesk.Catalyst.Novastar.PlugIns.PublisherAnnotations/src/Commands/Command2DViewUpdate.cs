/*
 * Replaces the geometry of a 2D view asset in the active illustration document with a newly
 * translated DWG layout, then refreshes every 2D view that shows that asset. OnExecute reads the
 * asset key and a candidate file path from the execute context and collects the matching views. It
 * takes a file from that path, from the asset's stored path, or from the insert dialog, and
 * translates the file under a busy cursor. The replacement runs inside an undoable document
 * transaction while drawing is suspended. A CheckException thrown by any validation step ends the
 * command quietly without changes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.DWG;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Transactions;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Utility;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Resources = Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties.Resources;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    /// <summary>
    /// Command that is repeatable and exclusive, and is driven entirely by a CDwgUpdateData execute
    /// context rather than by the selection.
    /// </summary>
    public class Command2DViewUpdate : CommandForModel
    {
        /// <summary>
        /// Identifier taken from the plugin globals and returned by UniqueIdentifier.
        /// </summary>
        public static readonly string Id = Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin.Globals.Command2DViewUpdate;

        /// <summary>
        /// Built on first access to InsertDialog and then reused by later executions of this
        /// command instance.
        /// </summary>
        private InsertDialog _insertDialog;

        public Command2DViewUpdate(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// EINSERT dialog
        /// </summary>
        public InsertDialog InsertDialog
        {
            get
            {
                if (null == this._insertDialog)
                {
                    this._insertDialog = null;
                    // The set holds only the DWG translator's unique identifier, and the dialog
                    // also gets the "dwg" extension.
                    var extensions = new Set<string> {Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier};
                    this._insertDialog = new InsertDialog(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.Dlg_InsertComponentDialogTitle, "", "dwg", extensions);
                }

                return this._insertDialog;
            }
        }

        /// <summary>
        /// Yields null when the model document is not an IllustrationDocument; OnExecute works from
        /// Application.ActiveDocument instead.
        /// </summary>
        protected IllustrationDocument IllustrationDocument
        { get { return this.ModelDocument as IllustrationDocument; } }

        protected IllustrationSheet IllustrationSheet
        { get { return this.ModelDocument.ActiveSheet as IllustrationSheet; } }

        public override string UniqueIdentifier
        { get { return Id; } }

        public override bool Repeatable
        { get { return true; } }

        public override bool IsExclusive()
        {
            return true;
        } // IsExclusive

        protected override void OnExecute()
        {
            IllustrationDocument document = this.Application.ActiveDocument as IllustrationDocument;

            try
            {
                // A context of any other type, or none, makes the command return before any
                // document checks, so no error is raised.
                CDwgUpdateData executeArgs = this.ExecuteContext as CDwgUpdateData;

                if (null == executeArgs)
                {
                    return;
                }

                if (null == document)
                {
                    throw ErrorCheckOutcome.Fail(MethodBase.GetCurrentMethod(), CheckType.PARAM_CHECK);
                }

                IllustrationSheet document_sheet = document.ActiveSheet as IllustrationSheet;

                if (null == document_sheet)
                {
                    throw ErrorCheckOutcome.Fail(MethodBase.GetCurrentMethod(), CheckType.PARAM_CHECK);
                }

                // When the memory check fails, the command stops before touching the document.
                if (!LowMemoryWarning.CheckMemoryPressure("LINK_ID_CAPACITY.htm"))
                    return;

                AnnotationAsset currentAsset_generic = document.GetKeyedDocumentAsset<AnnotationAsset>(executeArgs.Key);
                View2DAsset currentAsset = currentAsset_generic as View2DAsset;

                // Fails with an RDI reference check unless the keyed asset exists and is a
                // View2DAsset, which covers both a missing asset and an annotation of another
                // type.
                if ((null != currentAsset_generic) && (null == currentAsset) || (null == currentAsset))
                {
                    throw ErrorCheckOutcome.Fail(MethodBase.GetCurrentMethod(), CheckType.RDI_REFERENCE_CHECK);
                }

                // checks whether or not the update must be carried out in this plugin; if not, exit.
                List<TwoDViewInstance> views = new List<TwoDViewInstance>();
                // Only annotations of the top-level component definition are scanned, and a view
                // matches only if its Asset is the very same object as the keyed asset.
                foreach (var annotation in document.GetTopLevelComponentDefinition().Annotations)
                {
                    var view = annotation as TwoDViewInstance;
                    if ((null != view) && (view.Asset == currentAsset_generic))
                    {
                        views.Add(view);
                    }
                }

                // When no view uses this asset, nothing needs updating, so the command exits
                // without prompting the user.
                if (0 == views.Count) return;

                // gets default path.
                string defaultPath = File.Exists(executeArgs.FilePath) ? executeArgs.FilePath : currentAsset.Model.FilePath;
                // The current block name is passed to the translator as the layout to read, so the
                // same layout is taken from the new file.
                string defaultLayout = currentAsset.Model.Block.Name;

                View2DAsset newAsset = null;

                // prompts the user to select a 2D view and retrieves its geometry.
                var insertDialog = this.InsertDialog;
                {
                    // prepares dialog.
                    if (!File.Exists(defaultPath))
                    {
                        string caption = Resources.UpdateFileNotFoundTitle;
                        string message = string.Format(Resources.UpdateFileNotFound, defaultPath, Path.GetFileName(defaultPath));

                        // Shown only when neither the context path nor the stored model path
                        // exists; answering No cancels the update.
                        if( MessageBox.Show(message, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No)
                        {  
                            return;
                        }

                        // The user picks a replacement file, and cancelling the dialog ends the
                        // command with no changes.
                        if (DialogResult.OK != insertDialog.ShowDialog())
                        {
                            return;
                        }
                    }
                    else
                    {
                        // When the path exists, the dialog is never shown, so the translator used
                        // below is whichever one the dialog currently holds.
                        insertDialog.FileName = defaultPath;
                    }

                    // parses and validates dialog's response.
                    // sets up 2D document for reading.
                    FileInfo fileInfo = new FileInfo(insertDialog.FileName);
                    // Translate2DGeometry needs the extension interface, so a translator without
                    // it fails the parameter check.
                    ITranslatorExtension translator_ext = insertDialog.Translator.ITranslator as ITranslatorExtension;

                    if (null == translator_ext)
                    {
                        throw ErrorCheckOutcome.Fail(MethodBase.GetCurrentMethod(), CheckType.PARAM_CHECK);
                    }

                    using (AnimatedBusyCursor busyCursor = new AnimatedBusyCursor(this.ModelDocument))
                    {
                        try
                        {
                            // Stop runs in the finally block, so the cursor is restored even if
                            // translation throws.
                            busyCursor.Start();

                            // The translator options are given the application before the geometry
                            // is read.
                            insertDialog.TranslatorOptions.Application = this.Application;

                            OperationsFor2D operations = new OperationsFor2D(this.Application, document);

                            // reads component from file.
                            newAsset = operations.Translate2DGeometry(translator_ext, insertDialog.FileName, defaultLayout);
                        }
                        finally
                        {
                            busyCursor.Stop();
                        }

                        if (null == newAsset)
                        {
                            // A null translation result fails with a NON_IMPLEMENTED check, which
                            // ends the command before any transaction starts.
                            throw ErrorCheckOutcome.Fail(MethodBase.GetCurrentMethod(), CheckType.NON_IMPLEMENTED);
                        }
                    }
                    // Begun before the try block with undo enabled; later it is either ended or
                    // aborted, never left open.
                    document.BeginTransaction(this, /*canUndo*/true);

                    // creates a transaction for replacing the 2D view.
                    try
                    {
                        // Drawing stays suspended while the block and views change, and it resumes
                        // in the finally block.
                        document.DrawSuspend();

                        // The transaction gets both the current and the new model, and it is
                        // started before UpdateBlock so the change happens inside it.
                        var transaction = new TransactionForUpdateView(
                            this.Application.TransactionManager, document, currentAsset, currentAsset.Model, newAsset.Model);

                        this.Application.TransactionManager.StartTransaction(document, transaction);

                        // The stored file time is the file's last write time in UTC, or
                        // DateTime.MinValue when the chosen file no longer exists.
                        currentAsset.Model.UpdateBlock(newAsset.Model.Block, newAsset.Model.GetCopyOfLayers(), fileInfo.FullName,
                            fileInfo.Exists ? fileInfo.LastWriteTimeUtc : DateTime.MinValue);

                        // Each matched view is reset to the updated block and layers so it picks
                        // up the new definition defaults.
                        foreach (var view in views)
                        {
                            // Refresh the definition defaults
                            view.ResetInstance(currentAsset.Model.Block, currentAsset.Model.Layers);
                        }

                        // commits changes and updates transaction buffer.
                        transaction.Commit();

                        // The document transaction is ended only after the update transaction has
                        // committed.
                        document.EndTransaction();
                    }
                    catch // The transaction failed, so we have to abort changes
                    {
                        // Any exception during the update aborts the document transaction and is
                        // swallowed, so the command ends without rethrowing.
                        document.AbortTransaction();
                    }
                    finally
                    {
                        // The document is redrawn before drawing resumes, whether the update
                        // committed or was aborted.
                        document.Draw();
                        document.DrawResume(true);
                    }
                }
            }
            catch (CheckException)
            {
                // no supplementary actions are required.
                // we simply exit the operation.
            }
        } // OnExecute


    } // Command2DViewUpdate

}
