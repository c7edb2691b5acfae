/*
 * Drives the annotation plug-in's ribbon, double-click, paste and context-menu behaviour from the
 * current selection. GetContextualRibbonPage reads the selection set, refreshes the matching style
 * galleries through UpdateStyleGallery, and picks which contextual ribbon category to show. The
 * double-click helpers make sure the target annotation is in the selection set and then run the
 * matching application command, but only when that command exists and is enabled. The paste
 * helpers either clone annotations or restore cut ones, then move them through the Transfer
 * overloads, which shift points in window space by way of OffsetPoint3d. The context-menu helpers
 * add ribbon controls to a container, and set check-box state from the whole selection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Objects;

using Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Autodesk.Catalyst.Novastar.UI.Commands.Utility;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.Components.Controls;
using GalleryControl = Autodesk.Catalyst.Components.Controls.Objects.RibbonControlGallery;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    /// <summary>
    /// The interface class to the application
    /// </summary>
    public partial class PlugIn : IPlugIn
    {
        
        #region Methods

        #region Style Gallery

        /// <summary>
        /// Rebuilds the gallery's first group from the style handles the document's StyleManager
        /// returns for the given annotation type; the ribbonPage argument chooses which contextual
        /// page's gallery gets refreshed.
        /// </summary>
        private void UpdateStyleGallery(RibbonPage ribbonPage, Type type)
        {
            // Only IllustrationDocument exposes the StyleManager used below, so any other kind of
            // active document, or none, leaves the gallery as it is.
            IllustrationDocument document = mApplication.ActiveDocument as IllustrationDocument;
            if (document == null)
            {
                return;
            }


            //find the gallery
            string groupName = Globals.RibbonGroupAnnotationContext;
            // The group and the gallery are both looked up by name; the gallery is the control
            // tied to the set-style-from-gallery command.
            string galleryName = Novastar.UI.Commands.PlugIn.Globals.CommandSetStyleFromGalleryItem;

            // The "as" cast yields null if a control with that name exists but is not a gallery,
            // and the early return below handles that case.
            GalleryControl styleGallery = ribbonPage.Groups[groupName].Controls[galleryName] as GalleryControl;
            if (styleGallery == null)
            {
                return;
            }

            //clear the gallery style items
            styleGallery.Groups[0].Items.Clear();


            //Insert Styles in gallery
            IStyleHandleCollection styles = document.StyleManager.GetStyleHandleCollection(type);
            if (styles == null)
            {
                return;
            }

            // Each style becomes a gallery item in the order the collection enumerates them.
            foreach (IStyleHandle style in styles)
            {
                RibbonControlGalleryItem item = Novastar.UI.Commands.Ribbons.Utility.CreateControlForStyle(mControlContext.ControlDefinitions, style);

                styleGallery.Groups[0].Items.Add(item);
            }


            //Add an item with visible = false so that the scrolling behavior of the gallery operates in the correct direction
            RibbonControlGalleryItem invisibleItem = mControlContext.ControlDefinitions.CreateRibbonControlGalleryItem(Guid.NewGuid().ToString());
            invisibleItem.Visible = false;
            invisibleItem.Text = "Invisible Item";
            styleGallery.Groups[0].Items.Add(invisibleItem);

        }

        #endregion

        #region Ribbon Methods
   
        /// <summary>
        /// Gets the contextual ribbon page, if any, based on the selectionset passed in
        /// </summary>
        /// <param name="selectionset"></param>
        /// <returns></returns>
        private RibbonPageCategory GetContextualRibbonPage(SelectionSet selectionset)
        {
            bool isCalloutSelected = false;
            bool isLabelSelected = false;
            bool isImageLabelSelected = false;
            bool isImageCalloutSelected = false;
            bool isArrowSelected = false;
            bool isDetailViewSelected = false;
            bool isTableSelected = false;
            RibbonPageCategory category = null;

            // Leaders are kept out of the type set; they only count as their callout when every
            // leader of that callout is selected.
            Set<Type> types = new Set<Type>();
            HashSet<Leader> leaders = new HashSet<Leader>();
            HashSet<Callout> callouts = new HashSet<Callout>();
            // Every non-leader object adds its exact runtime type, and any object that is an
            // IAnnotationInstance overwrites category, so the fallback category comes from the
            // last such object enumerated.
            foreach (TypedPathedObject<object, object> pathedObj in selectionset)
            {
                Type type = pathedObj.Object.GetType();
                if (type == typeof(Leader))
                {
                    //if leads and its parent callout are both selected, replace leader with callout
                    Leader leader = pathedObj.Object as Leader;
                    leaders.Add(leader);
                    // The callout is collected even when only some of its leaders are selected;
                    // the completeness check happens in the next loop.
                    Callout callout = leader.Callout;
                    if (!callouts.Contains(callout))
                    {
                        callouts.Add(callout);
                    }
                    continue;
                }

                types.Add(type);

                if (pathedObj.Object is IAnnotationInstance)
                {
                    category = (pathedObj.Object as IAnnotationInstance).GetAnnoationCategory();
                }
            }

            //if all leaders of a callout are selected replace them withe callout
            foreach (Callout callout in callouts)
            {
                bool tempKeep = true;
                foreach (Leader leader in callout.Leaders)
                {
                    if (!leaders.Contains(leader))
                    {
                        tempKeep = false;
                        break;
                    }
                }
                if (tempKeep)
                {
                    types.Add(callout.GetType());
                }
            }

            //if callout and imageCallout are both selected, only keep the first one.
            foreach (Type type in types)
            {
                if (!isCalloutSelected && type.IsAssignableFrom(typeof(Callout)))
                {
                    isCalloutSelected = true;
                    UpdateStyleGallery(mPageAnnotationContext, typeof(Callout));
                    continue;
                }

                if (!isLabelSelected && type.IsAssignableFrom(typeof(Label)))
                {
                    isLabelSelected = true;
                    UpdateStyleGallery(mPageLabelContext, typeof(Label));

                    continue;
                }

                if (!isImageLabelSelected && type.IsAssignableFrom(typeof(ImageLabel)))
                {
                    isImageLabelSelected = true;
                    UpdateStyleGallery(mPageImageLabelContext, typeof(ImageLabel));
                    continue;
                }

                if (!isDetailViewSelected && type.IsAssignableFrom(typeof(DetailView)))
                {
                    isDetailViewSelected = true;
                    UpdateStyleGallery(mPageDetailViewContext, typeof(DetailView));
                    continue;
                }

                if (!isImageCalloutSelected && type.IsAssignableFrom(typeof(ImageCallout)))
                {
                    isImageCalloutSelected = true;
                    UpdateStyleGallery(mPageImageCalloutContext, typeof(ImageCallout));
                }

                // Both arrow kinds share one flag and refresh one gallery, which is keyed by the
                // Arrow base type.
                if (!isArrowSelected && (type.IsAssignableFrom(typeof(LinearArrow)) || type.IsAssignableFrom(typeof(CircularArrow))))
                {
                    isArrowSelected = true;
                    UpdateStyleGallery(mPageArrowContext, typeof(Arrow));
                    continue;
                }

                if (!isTableSelected && type.IsAssignableFrom(typeof(TableAnnotation)))
                {
                    isTableSelected = true;
                    UpdateStyleGallery(mPageTableContext, typeof(TableAnnotation));
                }                
            }

            Command lineardimensionCommand = mApplication.CommandManager.Commands[Globals.CommandLineBorder];
            bool viableBorder = true;
            if (lineardimensionCommand != null)
            {
                viableBorder = lineardimensionCommand.Enabled;
            }
            

            // The return order sets the priority for mixed selections: label, callout, detail
            // view, image label, image callout, arrow, table. For example, a Label plus a Callout
            // refreshes both galleries but returns the label category.
            if (isLabelSelected )
            {
                return mCategoryLabelSelection;
            }

            if (isCalloutSelected )
            {
                return mCategoryAnnotationSelection;
            }

            if ( isDetailViewSelected)
            {
                return mCategoryDetailViewSelection;
            }

            if (isImageLabelSelected)
            {
                return mCategoryImageLabelSelection;
            }

            if (isImageCalloutSelected)
            {
                return mCategoryImageCalloutSelection;
            }

            if (isArrowSelected)
            {
                return mCategoryArrowSelection;
            }

            if (isTableSelected)
            {
                return mCategoryTableSelection;
            }

            // Reached when no recognised type was found; it returns the category from the last
            // IAnnotationInstance, or null when there was none.
            return category;
        }

        #endregion

        #region Double Click
        /// <summary>
        /// Selects the annotation first so that the edit-text command sees it in the selection,
        /// then passes it to Execute; nothing happens when the command is missing or disabled.
        /// </summary>
        private void EditAnnotationContent(Annotation annotation)
        {
            Command command = mApplication.CommandManager.Commands[Globals.CommandEditText];
            if (command != null && command.Enabled)
            {
                EnsureAnnotationSelected(annotation);
                command.Execute(annotation);
            }
        }
        /// <summary>
        /// Follows the same steps as EditAnnotationContent, but runs the change-image command.
        /// </summary>
        private void EditImageAnnotation(Annotation image)
        {
            Command command = mApplication.CommandManager.Commands[Globals.CommandChangeImage];
            if (command != null && command.Enabled)
            {
                EnsureAnnotationSelected(image);
                command.Execute(image);
            }
        }

        /// <summary>
        /// Follows the same steps as EditAnnotationContent, but runs the activate-detail-view
        /// command.
        /// </summary>
        private void EditDetailView(Annotation detailView)
        {
            Command command = mApplication.CommandManager.Commands[Globals.CommandActivateDetailView];
            if (command != null && command.Enabled)
            {
                EnsureAnnotationSelected(detailView);
                command.Execute(detailView);
            }
        }

        /// <summary>
        /// Unlike the other double-click helpers, this one clears the selection so that only the
        /// table is selected, and it wraps the work in DrawSuspend/DrawResume so the clear and
        /// reselect are redrawn once.
        /// </summary>
        private void EditTableAnnotation(Annotation table)
        {
            Command command = mApplication.CommandManager.Commands[Globals.CommandEditTableAnnotation];
            if (command != null && command.Enabled)
            {
                mApplication.ActiveDocument.DrawSuspend();
                mApplication.ActiveDocument.SelectionSet.Clear();
                EnsureAnnotationSelected(table);
                // ExecuteContext is set only for the duration of this Execute call and reset to
                // null afterwards, so later runs of the same command do not see this table.
                command.ExecuteContext = table;
                command.Execute(table);
                command.ExecuteContext = null;
                mApplication.ActiveDocument.DrawResume(true);
            }
        }

        /// <summary>
        /// Runs the preview-detail-view command directly; it does not change the selection, because
        /// the preview representor is not an Annotation.
        /// </summary>
        private void EditPreviewDetailview(CanvasCellPreviewDetailViewRepresentor previewDetailView)
        {
            Command command = mApplication.CommandManager.Commands[Globals.CommandAcivatePreviewDetailView];
            if (command != null && command.Enabled)
            {
                command.Execute(previewDetailView);
            }
        }

        /// <summary>
        /// Adds the annotation's pathed object only when the selection set does not already contain
        /// it, so a second call does not add a duplicate entry.
        /// </summary>
        private void EnsureAnnotationSelected(Annotation annotation)
        {
            PathedObject pathedObject = AnnotationUtility.BuildPathedObject(annotation);
            if (!mApplication.ActiveDocument.SelectionSet.Contains(pathedObject))
            {
                mApplication.ActiveDocument.SelectionSet.Add(pathedObject);
            }
        }
        #endregion

        #region Commonly Used Method
        /// <summary>
        /// Clones each annotation into its original's parent, records the creation as a
        /// transaction, and shifts the clone by an offset that grows with the copy count. It
        /// returns the clones in input order. An empty list still suspends and resumes drawing, and
        /// still calls the counter.
        /// </summary>
        private List<Annotation> DoPasteForCopy(List<Annotation> annotations)
        {
            List<Annotation> result = new List<Annotation>();

            IDocument document = mApplication.ActiveDocument;
            mApplication.ActiveDocument.DrawSuspend();
            TransactionManager tranManager = mApplication.TransactionManager;

            //the copy instance counter will make sure that multiple 'copy's on the object before the 'paste' command
            //is run will overlay exactly on top of each other, to differentiate where they are placed.  While this will
            //keep them separated, point their offsets over to the next one in line so that the next paste will shift them
            //over one to make sure they don't overlay.
            int instance = CopyInstanceCounter.GetCountIncrement(mApplication.ActiveDocument, annotations);
            // The step is scaled by the instance count: instance 1 gives one OFFSET_FOR_ANNOTION
            // step, and instance 3 gives three times each component, so repeated copies fan out
            // instead of stacking.
            Point2d offset = new Point2d(OFFSET_FOR_ANNOTION.x * instance, OFFSET_FOR_ANNOTION.y * instance);

            foreach (Annotation annotation in annotations)
            {
                // The clone is added to the same parent as its source, so the pasted copy lands in
                // the same container as the original.
                Annotation clone = annotation.CloneForCopy(false);
                TransactionForCreateAnnotation transaction = new TransactionForCreateAnnotation(tranManager, annotation.Parent, clone);
                annotation.Parent.Add(clone);
                result.Add(clone);
                tranManager.StartTransaction(mApplication.ActiveDocument, transaction);
                // The create transaction is committed before Transfer runs, so the offset move
                // takes place after the creation record has been committed.
                transaction.Commit();
                Transfer(clone, offset);
            }

            mApplication.ActiveDocument.DrawResume(true);
            return result;
        }

        /// <summary>
        /// Puts cut annotations back by making them visible again and shifting them by one
        /// OFFSET_FOR_ANNOTION step. Labels and callouts are moved inside a transaction, arrows are
        /// moved without one, and other kinds are not moved here.
        /// </summary>
        private void DoPasteForCut(List<Annotation> annotations)
        {
            mApplication.ActiveDocument.DrawSuspend();
            TransactionManager tranManager = mApplication.TransactionManager;
            foreach (Annotation ann in annotations)
            {
                //make sure the annotation is visible
                ann.Visibility = true;

                //for label, save the new location
                if (ann is Label)
                {
                    Label lab = ann as Label;
                    // The transaction is started before the move and committed after it, so the
                    // label's new position is recorded in that transaction.
                    TransactionForLabel transaction = new TransactionForLabel(tranManager, lab);
                    tranManager.StartTransaction(mApplication.ActiveDocument, transaction);
                    Transfer(lab, OFFSET_FOR_ANNOTION);
                    transaction.Commit();
                    // The annotation's snapshots are refreshed after the commit so that they pick
                    // up the moved label.
                    AnnotationUtility.UpdateSnapshotsForAnnotation(lab);
                }
                //for callout, need to disConnect leader, save leader and callout new location
                else if (ann is Callout)
                {
                    Callout callout = ann as Callout;
                    TransactionForCutCallout transaction = new TransactionForCutCallout(tranManager, callout);
                    tranManager.StartTransaction(mApplication.ActiveDocument, transaction);
                    // Here the callout is statically typed as Callout, so this resolves to the
                    // Callout overload, which moves only the position and leader start points;
                    // this is why the leaders are detached separately below.
                    Transfer(callout, OFFSET_FOR_ANNOTION);
                    foreach (Leader leader in callout.Leaders)
                    {
                        //disconnect leader
                        if (leader.ArrowHead.IsAssociative)
                        {
                            leader.ArrowHead.RemoveAssociatedObject(false);
                        }
                    }
                    transaction.Commit();
                    AnnotationUtility.UpdateSnapshotsForAnnotation(callout);
                }
                //for arrow, save the new location
                if (ann is Arrow)
                {
                    Arrow arrow = ann as Arrow;
                    Transfer(arrow, OFFSET_FOR_ANNOTION);
                }

                //trick to make sure the billboard face the camera 
                TypedPathedObject<IDisplayNode, IDisplayNode> displayNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(ann);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(
                    displayNode,
                    UpdateFlags.Transform);

                displayNode.Object.GraphicsFactory.Update(request);
            }
            // Draw is called before DrawResume(true).
            mApplication.ActiveDocument.Draw();
            mApplication.ActiveDocument.DrawResume(true);

        }

        /// <summary>
        /// Dispatches on runtime type in a fixed order (Label, Callout, Arrow, TableAnnotation,
        /// IBillboardAnnotation); the first match wins, so a type that is also a billboard takes an
        /// earlier branch. Any other type is left where it is.
        /// </summary>
        private void Transfer(Annotation annotation, Point2d offset)
        {
            if (annotation is Label)
            {
                Transfer(annotation as Label, offset);
            }
            else if (annotation is Callout)
            {
                Callout callout = annotation as Callout;
                Transfer(callout, offset);

                // Unlike the Callout overload, the general path also detaches associative leader
                // arrowheads, so pasted callout copies are not anchored to the old target.
                foreach (Leader leader in callout.Leaders)
                {
                    //disconnect leader
                    if (leader.ArrowHead.IsAssociative)
                    {
                        leader.ArrowHead.RemoveAssociatedObject(false);
                    }
                }
            }
            else if (annotation is Arrow)
            {
                Transfer(annotation as Arrow, offset);
            }
            else if (annotation is TableAnnotation)
            {
                TableAnnotation table = annotation as TableAnnotation;
                // The table is placed by a 2D window position and not a world point, so
                // OffsetPoint3d is not used. Each offset component is subtracted, whereas the
                // other kinds add the offset in window space.
                table.WindowPosition = new Point2d(table.WindowPosition.x - offset.x, table.WindowPosition.y - offset.y);
            }
            else if (annotation is IBillboardAnnotation)
            {
                Transfer(annotation as IBillboardAnnotation, offset);
            }
        }

        private void Transfer(Label label, Point2d offset)
        {
            label.Position = OffsetPoint3d(label.Position, offset);
        }

        private void Transfer(IBillboardAnnotation view, Point2d offset)
        {
            view.Position = OffsetPoint3d(view.Position, offset);
        }

        /// <summary>
        /// A DetailView moves only its own position, because of the early return; any other callout
        /// also moves the start point of each leader by the same window offset.
        /// </summary>
        private void Transfer(Callout callout, Point2d offset)
        {
            callout.Position = OffsetPoint3d(callout.Position, offset);
            if (callout is DetailView)
            {
                return;
            }
            foreach (Leader leader in callout.Leaders)
            {
                leader.StartPoint = OffsetPoint3d(leader.StartPoint, offset);
            }
        }

        private void Transfer(Arrow arrow, Point2d offset)
        {
            arrow.Position = OffsetPoint3d(arrow.Position, offset);
        }

        /// <summary>
        /// Converts the world point to window coordinates, adds the offset there, and projects the
        /// result back into the world. This makes the shift a fixed on-screen distance whatever the
        /// zoom, and WindowToWorld decides the depth of the result.
        /// </summary>
        private Point3d OffsetPoint3d(Point3d point3d, Point2d offset)
        {
            //get world position's corresponding window position
            ModelSheet activeSheet = mApplication.ActiveDocument.ActiveSheet as ModelSheet;
            Point2d locationInWindow = activeSheet.Scene.View.WorldToWindow(point3d);

            //offset the window position by passed in offset
            locationInWindow.x += offset.x;
            locationInWindow.y += offset.y;

            //project window position back into world position
            Point3d newLocationInWorld = activeSheet.Scene.View.WindowToWorld(locationInWindow);

            return newLocationInWorld;
        }
       
        #endregion

        #region Context Menu

        /// <summary>
        /// Adds the visibility item
        /// </summary>
        private void AddVisibilityItem(Autodesk.Catalyst.Components.Controls.Objects.RibbonControls container)
        {
            // If any selected object is a DetailView, the whole visibility item is left out of the
            // menu.
            foreach (TypedPathedObject<object, object> pathObj in mApplication.ActiveDocument.SelectionSet)
            {
                if (pathObj.Object is DetailView)
                {
                    return;
                }
            }

            Command command = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandToggleVisibility];
            // The control registered for the toggle command is reused, and its check state is set
            // from the current selection before it is shown.
            RibbonControlCheckBox dataContext = mApplication.ControlManager.LookUpRibbonControlByCommand(command) as RibbonControlCheckBox;

            if (command != null && dataContext != null)
            {
                dataContext.IsChecked = CheckVisibility(mApplication.ActiveDocument.SelectionSet);

                container.Add(dataContext);
            }
        }

        /// <summary>
        /// The restore-home control is added only when it was found and its command is currently
        /// enabled.
        /// </summary>
        private void AddRestoreHomeItem(RibbonControls container)
        {
            Command command = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandRestoreHome];
            RibbonControl dataContext = mApplication.ControlManager.LookUpRibbonControlByCommand(command);

            if (dataContext != null && command.Enabled)
            {
                container.Add(dataContext);
            }
        }

        /// <summary>
        /// Add publish off canvas menu item
        /// </summary>
        /// <param name="container"></param>
        private void AddPublishOffCanvasItem(RibbonControls container)
        {
            // The separator is added before the command is checked, so it appears even when the
            // publish item itself is left out.
            container.Add(mSeparator);
            Command command = mApplication.CommandManager.Commands[Globals.CommandPublishOffCanvas];
            RibbonControlCheckBox dataContext = mApplication.ControlManager.LookUpRibbonControlByCommand(command) as RibbonControlCheckBox;
            if (command != null && command.Enabled && dataContext != null)
            {
                dataContext.IsChecked = CheckPublishOffCanvas(mApplication.ActiveDocument.SelectionSet);

                container.Add(dataContext);
            }
        }

        /// <summary>
        /// Checks for the state of visibility on the selected annotations
        /// </summary>
        /// <param name="selections"></param>
        /// <returns></returns>
        private bool CheckVisibility(SelectionSet selections)
        {
            bool ret = true;
            foreach (TypedPathedObject<object, object> path in selections)
            {
                Annotation annoation = path.Object as Annotation;

                if (annoation != null)
                {
                    if (!annoation.Visibility)
                    {
                        return false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Follows the same all-must-agree rule as CheckVisibility, but only for TableAnnotation
        /// objects; a selection with no tables gives true.
        /// </summary>
        private bool CheckPublishOffCanvas(SelectionSet selections)
        {
            bool ret = true;
            foreach (TypedPathedObject<object, object> path in selections)
            {
                TableAnnotation annoation = path.Object as TableAnnotation;

                if (annoation != null)
                {
                    if (!annoation.PublishOffCanvas)
                    {
                        return false;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Creates the Saved Selection menu item
        /// </summary>
        private void AddCreateSavedSeletionMenuItem(RibbonControls container)
        {
            Command command = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandAddSavedSelection];
            RibbonControl dataContext = mApplication.ControlManager.LookUpRibbonControlByCommand(command);
            
            // The control is added whenever the command exists and is enabled; the looked-up
            // control itself is not checked for null here.
            if (command != null && command.Enabled)
            {
                container.Add(dataContext);
            }
        }

        /// <summary>
        /// Adds the Saved Selection context menu category
        /// </summary>
        /// <param name="container"></param>
        private void AddSavedSelctionsCategory(RibbonControls container)
        {
            // Nothing is added when there is no document, no selection set, or an empty selection,
            // so the saved-selection query never runs on an empty list.
            if (mApplication.ActiveDocument == null || mApplication.ActiveDocument.SelectionSet == null || mApplication.ActiveDocument.SelectionSet.Count == 0)
            {
                return;
            }

            // The selection set's entries are copied into a plain list of PathedObject, because
            // Query takes a list.
            List<PathedObject> selection = new List<PathedObject>();
            foreach (TypedPathedObject<object, object> pathedObject in mApplication.ActiveDocument.SelectionSet)
            {
                selection.Add(pathedObject);
            }

            // Query returns the saved selections that relate to the current selection; a null or
            // empty result adds no controls.
            List<SavedSelection> savedSelections = mApplication.ActiveDocument.SavedSelectionSet.Query(selection);

            if (savedSelections == null || savedSelections.Count == 0)
            {
                return;
            }

            // The shared builder turns those saved selections into ready-made controls, which are
            // appended to the container in the order the builder returns them.
            List<RibbonControl> controls = Novastar.UI.Commands.Utility.SavedSelectionCategoryBuilder.Instance.BuildContextMenu(savedSelections);

            if (controls != null && controls.Count > 0)
            {
                foreach (RibbonControl control in controls)
                {
                    container.Add(control);

                }
            }
        }
        #endregion
        #endregion
    }
}
