/*
 * Inserts drawing views as 2D view annotations. OnExecute takes a file name from the execute
 * context or the insert dialog and asks the DWG translator extension for the drawing's view names.
 * It translates each view into an asset, reusing an asset already stored under the same key. It
 * then adds one 2D view instance per view to the top-level component definition. The insert dialog
 * is built once and kept for later runs.
 */
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.DWG;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Transactions;
using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands
{
    /// <summary>
    /// Inserts the views of a drawing, the file given or picked in the insert dialog, as 2D views
    /// of the illustration: each view of the drawing (its model space when it has no layouts)
    /// becomes the asset of its block and a view placed at the model's origin, each insert an
    /// undoable step.
    /// </summary>
    public class Command2DViewInsert : CommandForModel
    {
        private InsertDialog _insertDialog;

        public Command2DViewInsert(Application application)
            : base(application)
        {
        }

        public InsertDialog InsertDialog
        {
            get
            {
                // Built on first use only; the dialog offers the DWG translator's files, with dwg
                // as the default extension.
                if (null == this._insertDialog)
                {
                    var extensions = new Set<string> { Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier };
                    this._insertDialog = new InsertDialog(Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.Dlg_InsertComponentDialogTitle, "", "dwg", extensions);
                }
                return this._insertDialog;
            }
        }

        public override string UniqueIdentifier
        {
            get { return Plugin.Globals.Command2DViewInsert; }
        }

        public override bool Repeatable
        {
            get { return true; }
        }

        public override bool IsExclusive()
        {
            return true;
        }

        protected override void OnExecute()
        {
            IllustrationDocument document = this.Application.ActiveDocument as IllustrationDocument;
            // Nothing happens outside an illustration document, or when the memory check returns
            // false.
            if (null == document || !LowMemoryWarning.CheckMemoryPressure("LINK_ID_CAPACITY.htm"))
            {
                return;
            }

            string fileName = this.ExecuteContext as string;
            // A context that is not an existing file path, including a null context, falls through
            // to the dialog. Cancelling the dialog ends the command with nothing inserted.
            if (!File.Exists(fileName))
            {
                if (DialogResult.OK != this.InsertDialog.ShowDialog())
                {
                    return;
                }
                fileName = this.InsertDialog.FileName;
            }

            Translator translator = this.Application.Translators[Autodesk.Catalyst.Components.Interfaces.Names.Translators.DWG.UniqueIdentifier];
            ITranslatorExtension extension = translator.ITranslator as ITranslatorExtension;
            CDWGTranslatorOpenOptions options = (CDWGTranslatorOpenOptions)translator.CreateOpenOptions();
            options.FileName = fileName;
            options.IsImportViews = true;
            // The result is used as the list of view names; a result that is not a string array
            // counts as none.
            string[] views = extension.CustomProcessingOfOptions(options) as string[];
            // With no view names, the loop still runs once with an empty name, so the drawing is
            // translated once.
            if (views == null || views.Length == 0)
            {
                views = new[] { string.Empty };
            }

            OperationsFor2D operations = new OperationsFor2D(this.Application, document);
            ComponentDefinition definition = document.GetTopLevelComponentDefinition();
            TransactionManager manager = this.Application.TransactionManager;
            foreach (string view in views)
            {
                View2DAsset asset = operations.Translate2DGeometry(extension, fileName, view);
                // A view that yields no asset is skipped without a message, and the other views
                // still go in.
                if (null == asset)
                {
                    continue;
                }
                // A view of a block already inserted shares its asset.
                asset = document.GetKeyedDocumentAsset<AnnotationAsset>(asset.Key) as View2DAsset ?? asset;

                // Every view is placed at the origin with the padding of the current 2D view style
                // settings, so several views start on top of each other.
                TwoDViewInstance instance = new TwoDViewInstance(definition, asset, Point3d.kOrigin, TwoDViewStyleSettings.Instance.Padding);
                definition.Annotations.Add(instance);
                // The selection is replaced for each view, which leaves only the last inserted
                // view selected.
                document.SelectionSet.Clear();
                document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(instance));
                // Each view gets its own transaction, started and committed inside the loop, so
                // each insert is undone separately. The instance is already in the annotations
                // when its transaction starts.
                TransactionForInsertView transaction = new TransactionForInsertView(manager, definition.Annotations, instance, instance);
                transaction.UserName = this.UserName;
                manager.StartTransaction(document, transaction);
                transaction.Commit();
            }
            // The document is redrawn once, after all views.
            document.Draw();
        }
    }
}
