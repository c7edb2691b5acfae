/*
 * Opens a modal editor for an existing table annotation and writes the user's choices back to it.
 * OnExecute finds the annotation in the execution context and maps every table-view column to its
 * current visibility index. It passes that map to TableViewEditDialog together with the row
 * visibility, thumbnail settings and row count. On OK it suspends drawing and opens a document
 * transaction. It then refreshes thumbnail images through
 * CommandCreateTableAnnotation.BuildPreviewImages when the visual parts list is on, applies the
 * column, row and row-count settings, ends the transaction and resumes drawing.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandEditTableAnnotation : Command
    {
        private bool mCmdCancelled = false;
        public CommandEditTableAnnotation(Application application)
            :
        base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandEditTableAnnotation;
            }
        }

        public override bool IsExclusive()
        {
            return true;
        }

        public bool Cancelled
        {
            get { return mCmdCancelled; }
        }

        /// <summary>
        /// Expects ExecuteContext to be a TableAnnotation, or the table's context menu item that
        /// carries it; any other context throws before a dialog is shown.
        /// </summary>
        protected override void OnExecute()
        {
            // When the command comes from a ribbon button, the annotation travels in the button's
            // Tag; otherwise the context itself is taken as the annotation.
            Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton button = ExecuteContext as Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton;
            TableAnnotation tableAnnotation = (button != null ? button.Tag : ExecuteContext) as TableAnnotation;

            // A null context or any object that is not a TableAnnotation ends up here.
            if (tableAnnotation == null)
            {
                throw new ArgumentNullException("tableAnnotation");
            }

            TableView tableView = tableAnnotation.TableView;
            Dictionary<int, int> columnsVisibilityIndex = tableAnnotation.ColumnsVisibilityIndex;
            Dictionary<ViewColumn, int> visibleColumnsDict = new Dictionary<ViewColumn, int>();
            int visibleIndex;

            foreach (ViewColumn col in tableView.Columns)
            {
                // Columns with no entry in the annotation's index get -1. For example, if the
                // index holds {3: 0, 5: 1}, a column with ID 7 maps to -1.
                visibleIndex = columnsVisibilityIndex.ContainsKey(col.ColumnID) ? columnsVisibilityIndex[col.ColumnID] : -1;
                visibleColumnsDict.Add(col, visibleIndex);
            }
            TableViewEditDialog dialog = new TableViewEditDialog(tableView, tableAnnotation.RowsVisibilityIndex,
                                                                visibleColumnsDict, tableAnnotation.ThumbnailProperties, tableAnnotation.DisplayRowCount,tableAnnotation) ;

            dialog.Text = Properties.Resources.EditTableAnnotationDialogTitle;
            IClientMDIParent mdiParent = Application.ApplicationInstance.MDIParent;
            DialogResult dr = DialogResult.OK;
            // Without an MDI parent window the dialog is centered on screen; otherwise that window
            // owns it.
            var window = mdiParent == null ? null : mdiParent.Window;

            if (window == null)
            {
                dialog.StartPosition = FormStartPosition.CenterScreen;
                dr = dialog.ShowDialog();
            }
            else
            {
                dr = dialog.ShowDialog(window);
            }
            // Any result other than OK leaves the annotation unchanged and only disposes the
            // dialog.
            if (dr == DialogResult.OK)
            {
                List<int> visibleRows = dialog.GetVisibleRowIDs();
                Dictionary<ViewColumn, int> visibleCols = dialog.GetVisibleColumns();
                // If the dialog reports no visible rows and no visible columns, nothing is
                // applied.
                if ((visibleRows.Count == 0) && (visibleCols.Count==0))
                {
                    return;
                }
                bool visualPartsList = dialog.VisualPartsList;
                var busyCursor = new AnimatedBusyCursor(tableView.Document);
                busyCursor.Start();
                var doc = base.Application.ActiveDocument as IllustrationDocument;
                // Redraw stays suspended and all the edits up to EndTransaction are grouped in one
                // document transaction, so the view is redrawn once at DrawResume.
                doc.DrawSuspend();
                doc.BeginTransaction(this, true);
                if (visualPartsList)
                {

                    // These three flags must be computed before the next assignment replaces the
                    // annotation's thumbnail properties, because each compares the old values with
                    // the dialog's.
                    bool needRegenBodyImage = !tableAnnotation.ThumbnailProperties.Equals(dialog.ThumbnailProperties);
                    // The preview image depends only on thumbnail width and height, so other
                    // property changes do not set this flag.
                    bool needRegenPreviewImage = !tableAnnotation.ThumbnailProperties.Width.Equals(dialog.ThumbnailProperties.Width) ||
                                                 !tableAnnotation.ThumbnailProperties.Height.Equals(dialog.ThumbnailProperties.Height);
                    bool viewTypeChanged = !tableAnnotation.ThumbnailProperties.ViewType.Equals(dialog.ThumbnailProperties.ViewType);
                    tableAnnotation.ThumbnailProperties = (TableAnnotationThumbnailProperties)dialog.ThumbnailProperties;
                    if (!needRegenBodyImage)
                    {
                        tableAnnotation.UpdateLayoutWithThumbnailProperty();
                        needRegenBodyImage = needRegenPreviewImage = true;
                    }
                    // The new visible row IDs are passed straight in, because row visibility on
                    // the annotation is only updated further down.
                    CommandCreateTableAnnotation.BuildPreviewImages(tableAnnotation, visibleRows, needRegenBodyImage, needRegenPreviewImage, viewTypeChanged);
                }

                tableAnnotation.VisualPartsList = visualPartsList;
                tableAnnotation.SetColumnsVisibility(visibleCols);
                tableAnnotation.SetRowsVisibility(visibleRows);
                tableAnnotation.DisplayRowCount = dialog.DisplayRowCount;
                doc.EndTransaction();
                doc.DrawResume(true);

                busyCursor.Stop();
            }
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            dialog.Dispose();
            
        }

        private List<ViewColumn> GetVisibleColumns(TableView tv)
        {
            List<ViewColumn> columns = new List<ViewColumn>();
            foreach (ViewColumn col in tv.Columns)
            {
                if (col.Visible)
                {
                    columns.Add(col);
                }
            }
            return columns;
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="CommandEditTableAnnotation"/> is enabled.
        /// </summary>
        /// <value><see langword="true" /> if enabled; otherwise, <see langword="false" />.</value>
        public override bool Enabled { get { return (null != Application); } }
    }
}
