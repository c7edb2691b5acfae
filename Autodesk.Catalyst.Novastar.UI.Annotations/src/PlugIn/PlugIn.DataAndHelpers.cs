using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    /// <summary>
    /// The plug-in's data: the application it runs in, its control context, the contextual
    /// pages and selection categories of each kind of annotation, the controls of its menus; and
    /// the helpers its event handlers share.
    /// </summary>
    public partial class PlugIn : IPlugIn
    {
        #region Data members

        /// <summary>
        /// How far, in pixels of the view, each pasted copy is moved from the one before.
        /// </summary>
        private static readonly Point2d OFFSET_FOR_ANNOTION = new Point2d(20, 20);

        private static Application mApplication;
        private ControlContext mControlContext;

        private RibbonPage mPageAnnotations;
        private RibbonPage mPageAnnotationContext;
        private RibbonPage mPageArrowContext;
        private RibbonPage mPageLabelContext;
        private RibbonPage mPageImageLabelContext;
        private RibbonPage mPageImageCalloutContext;
        private RibbonPage mPageDetailViewContext;
        private RibbonPage mPageTableContext;
        private RibbonPage mPageReturn;
        private RibbonPage mPageReturnForPreviewDetailView;

        private RibbonPageCategory mCategoryAnnotationSelection;
        private RibbonPageCategory mCategoryArrowSelection;
        private RibbonPageCategory mCategoryLabelSelection;
        private RibbonPageCategory mCategoryImageLabelSelection;
        private RibbonPageCategory mCategoryImageCalloutSelection;
        private RibbonPageCategory mCategoryDetailViewSelection;
        private RibbonPageCategory mCategoryTableSelection;

        private RibbonControlSeperator mClipboardTitle;
        private RibbonControlSeperator mSeparator;
        private RibbonControlButton mDeleteBtn;
        private RibbonControlSplitButton mPartsListSplitBtn;
        private RibbonControlButton mAddTableAnnotationBtn;
        private RibbonControlButton mEditTableAnnotationBtn;
        private RibbonControlButton mCreateAutoBalloonBtn;
        private RibbonControlCheckBox mPublishOffCanvasChkBox;
        private RibbonControlButton mExportTableAnnotationButton;

        #endregion

        #region Return pages

        /// <summary>
        /// The page shown while a detail view is edited: its button leaves the detail view.
        /// </summary>
        private static RibbonPage CreateReturnPage(ControlDefinitions controlDefinitions, Application application)
        {
            return CreateReturnPage(controlDefinitions, application, Globals.RibbonPageReturn, Globals.RibbonGroupReturn, Globals.CommandExitDetailView);
        }

        /// <summary>
        /// The page shown while the picture of a parts list cell is edited: its button ends it.
        /// </summary>
        private static RibbonPage CreateReturnPageForPreviewDetailView(ControlDefinitions controlDefinitions, Application application)
        {
            return CreateReturnPage(controlDefinitions, application, Globals.RibbonPageReturnForPreviewDetailView, Globals.RibbonGroupReturnForPreviewDetailView, Globals.CommandExitPreviewDetailView);
        }

        private static RibbonPage CreateReturnPage(ControlDefinitions controlDefinitions, Application application, string pageId, string groupId, string commandId)
        {
            RibbonPage page = controlDefinitions.CreateRibbonPage(pageId);
            page.Text = Resources.HUDReturnButton;
            page.KeyTip = "R";
            page.Visible = false;

            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(groupId);
            group.Text = Resources.HUDReturnButton;
            RibbonControlButton button = controlDefinitions.CreateRibbonControlButton(commandId);
            button.Text = Resources.HUDReturnButton;
            button.Icon = Statics.ReturnButton;
            button.KeyTip = "R";
            button.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button.RibbonControlSize = RibbonControlSize.Large;
            button.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            group.Controls.Add(button);
            page.Groups.Add(group);
            return page;
        }

        #endregion

        #region Context menu items

        /// <summary>
        /// A part's menu offers a parts list.
        /// </summary>
        private void AddContentsForPartList(RibbonControls container)
        {
            AddItem(container, Globals.CommandCreatePartsListForContextMenu, mAddTableAnnotationBtn);
        }

        private void AddEditTableAnnotationItem(RibbonControls container, TableAnnotation tableAnnotation)
        {
            // The item edits the table the menu is for.
            mEditTableAnnotationBtn.Tag = tableAnnotation;
            AddItem(container, Globals.CommandEditTableAnnotation, mEditTableAnnotationBtn);
        }

        /// <summary>
        /// The data of the table itself is edited by the model commands' table editor.
        /// </summary>
        private void AddEditTableItem(RibbonControls container, TableAnnotation tableAnnotation)
        {
            Command command = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandEditTable];
            AddItem(container, Novastar.UI.Commands.PlugIn.Globals.CommandEditTable, mApplication.ControlManager.LookUpRibbonControlByCommand(command));
        }

        private void AddAutoBalloonItem(RibbonControls container)
        {
            AddItem(container, Globals.CommandAutoBalloon, mCreateAutoBalloonBtn);
        }

        private void AddExportTableAnnotationItem(RibbonControls container, TableAnnotation tableAnnotation)
        {
            // The item exports the table the menu is for.
            mExportTableAnnotationButton.Tag = tableAnnotation;
            AddItem(container, Globals.CommandExportTableAnnotation, mExportTableAnnotationButton);
        }

        /// <summary>
        /// Adds the control of the command when the command can run now.
        /// </summary>
        private void AddItem(RibbonControls container, string commandId, RibbonControl control)
        {
            Command command = mApplication.CommandManager.Commands[commandId];
            if (command != null && control != null && command.Enabled)
            {
                container.Add(control);
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// The callouts whose leaders all point at the instance, and the other leaders that do:
        /// what goes when the instance is removed from the model.
        /// </summary>
        private void CollectDeletableElements(ComponentInstance instance, out List<Annotation> annotations, out List<Leader> leaders)
        {
            annotations = new List<Annotation>();
            leaders = new List<Leader>();
            ModelSheet3D sheet = mApplication.ActiveDocument == null ? null : mApplication.ActiveDocument.ActiveSheet as ModelSheet3D;
            if (sheet == null)
            {
                return;
            }
            foreach (Annotation annotation in sheet.Model.ComponentDefinition.Annotations)
            {
                Callout callout = annotation as Callout;
                TrailAnnotation trail = annotation as TrailAnnotation;
                if (trail != null && trail.TargetComponentInstance == instance)
                {
                    annotations.Add(trail);
                }
                if (callout == null)
                {
                    continue;
                }
                List<Leader> attached = new List<Leader>();
                int count = 0;
                foreach (Leader leader in callout.Leaders)
                {
                    count++;
                    if (leader.ArrowHead.IsAssociative && leader.ArrowHead.AssociatedComponentInstance == instance)
                    {
                        attached.Add(leader);
                    }
                }
                if (attached.Count > 0 && attached.Count == count)
                {
                    annotations.Add(callout);
                }
                else
                {
                    leaders.AddRange(attached);
                }
            }
        }

        /// <summary>
        /// Takes the object out of every saved selection that holds it, each as an undo step.
        /// </summary>
        private void RemoveFromSavedSelections(ModelDocument document, PathedObject pathedObject)
        {
            PathedStorageObject item = PathedStorageObject.FromPathedObject(document.ActiveSheet as IStorageObjectIdentified, pathedObject);
            if (item == null)
            {
                return;
            }
            List<SavedSelection> savedSelections = document.SavedSelectionSet.Query(new List<PathedObject> { item });
            if (savedSelections == null)
            {
                return;
            }
            TransactionManager manager = mApplication.TransactionManager;
            foreach (SavedSelection savedSelection in savedSelections)
            {
                Transaction transaction = new TransactionForRemoveSavedSelecionItem(manager, savedSelection, item);
                savedSelection.Remove(item);
                manager.StartTransaction(document, transaction);
                transaction.Commit();
            }
        }

        #endregion
    }
}
