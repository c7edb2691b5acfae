using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    /// <summary>
    /// Puts a parts list of the illustration's model at the top left of the view, as one undo
    /// step, and selects it. The list shows the table view given as the execute context, or else
    /// the document's first one, made from a new table of the model when the document has none.
    /// </summary>
    internal abstract class CommandCreateTableAnnotation : CommandForModel
    {
        /// <summary>Where the list goes, in pixels from the top left of the view.</summary>
        internal static readonly Point2d DefaultPosition = new Point2d(10, 10);

        protected CommandCreateTableAnnotation(Application application)
            : base(application)
        {
            UserName = Resources.CommandCreateTableAnnotationText;
        }

        public override bool Enabled
        {
            get { return base.Enabled && ModelDocument is IllustrationDocument; }
        }

        protected override void OnExecute()
        {
            IllustrationDocument document = ModelDocument as IllustrationDocument;
            TableView view = ExecuteContext as TableView ?? document.TableViews.FirstOrDefault();
            if (view == null)
            {
                TableMaster master = document.AddNewTable();
                if (master == null)
                {
                    return;
                }
                view = new TableView(document, document.GenerateTableViewID(), master);
                document.TableViews.Add(view);
            }

            ComponentDefinition definition = ((ModelSheet3D)document.ActiveModelSheet).Model.ComponentDefinition;
            TableAnnotation table = new TableAnnotation(definition, view, DefaultPosition);
            definition.Annotations.Add(table);
            document.SelectionSet.Clear();
            document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(table));
            TransactionManager manager = Application.TransactionManager;
            TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(manager, definition.Annotations, table);
            transaction.UserName = UserName;
            manager.StartTransaction(document, transaction);
            transaction.Commit();
            document.Draw();
        }

        /// <summary>
        /// Takes again the pictures of the parts in the thumbnail column of the rows shown: of
        /// the parts themselves when their pictures or the kind of view changed, fitted again to
        /// their cells when only the cells' size changed.
        /// </summary>
        internal static void BuildPreviewImages(TableAnnotation tableAnnotation, List<int> visibleRows, bool needRegenBodyImage, bool needRegenPreviewImage, bool viewTypeChanged)
        {
            ViewColumn thumbnailColumn = tableAnnotation.TableView.ThumbnailColumn;
            if (thumbnailColumn == null || !(needRegenBodyImage || needRegenPreviewImage || viewTypeChanged))
            {
                return;
            }
            foreach (CanvasRow row in tableAnnotation.CanvasRows.Children)
            {
                if (visibleRows != null && !visibleRows.Contains(row.ViewRow.RowID))
                {
                    continue;
                }
                CanvasCell cell = row.GetCell(thumbnailColumn.ColumnID);
                CanvasCellPreviewDetailViewRepresentor representor = cell == null ? null : cell.Representor as CanvasCellPreviewDetailViewRepresentor;
                if (representor != null)
                {
                    representor.UpdatePreviewImage(needRegenBodyImage || viewTypeChanged, true, true);
                }
            }
        }
    }

    internal class CommandCreatePartsListForRibbon : CommandCreateTableAnnotation
    {
        public CommandCreatePartsListForRibbon(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreatePartsListForRibbon; }
        }
    }

    internal class CommandCreatePartsListForContextMenu : CommandCreateTableAnnotation
    {
        public CommandCreatePartsListForContextMenu(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreatePartsListForContextMenu; }
        }
    }
}
