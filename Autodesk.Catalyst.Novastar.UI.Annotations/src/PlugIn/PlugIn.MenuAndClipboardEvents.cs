/*
 * Supplies the annotation handlers for selection ribbon queries, context-menu contents and
 * display, clipboard copy and paste, and delete. The menu-query handler picks ribbon controls from
 * the runtime type of the menu source, and the show handler builds a matching annotation menu for
 * the same source kinds. Copy stores clones of the selected annotations on the application
 * clipboard, and paste reads them back inside a document transaction. When the active trait layer
 * is a snapshot, paste also runs a snapshot transaction with scope-edit events. Delete and
 * delete-permission queries both defer to the enabled state of the plug-in's delete command and
 * stand aside while a heads-up display is active.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Menus;
using Autodesk.Catalyst.Novastar.UI.Annotations.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Object = System.Object;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    public partial class PlugIn : IPlugIn
    {
        #region Events

        /// <summary>
        /// Adds at most one contextual ribbon page for the current selection. It adds nothing for a
        /// null or empty selection, or when an active interactor forbids category exchange. A null
        /// interactor does not block. A null result from GetContextualRibbonPage also adds nothing.
        /// </summary>
        private void SelectionEvents_OnSelectionEventQueryRibbonCategories(SelectionEventQueryRibbonCategoriesContext context)
        {
            if (context.SelectionSet == null || context.SelectionSet.Count == 0) return;

            var interactor = mApplication.ActiveDocument.Interactors.ActiveInteractor;
            if (interactor != null && !interactor.AllowRibbonCategoryExchange) return;

            RibbonPageCategory tab = GetContextualRibbonPage(context.SelectionSet);
            if (tab != null)
            {
                context.PageCategories.Add(tab);
            }
        }

        /// <summary>
        /// Fills context.RibbonControls from the runtime type of the menu source. The else-if
        /// branches are tested in order, so a source that matches an earlier test never reaches a
        /// later one. Within each branch, controls are appended in the order written, which sets
        /// their order in the menu.
        /// </summary>
        private void ContextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            // Empty-space, single-instance and multi-instance sources share this branch, and all
            // three need the document to be a ModelDocument. Otherwise nothing at all is added.
            if (context.Source is ContextMenuEmptySource || context.Source is ContextMenuComponentInstanceSource || context.Source is ContextMenuComponentInstancesSource)
            {
                ModelDocument document = context.Document as ModelDocument;
                if (document == null) return;

                // Paste is offered only on empty space and only while CanPaste holds. The button
                // is the ribbon control already bound to the paste command, found by lookup rather
                // than created here.
                if (context.Source is ContextMenuEmptySource && CanPaste)
                {
                    Command command = mApplication.CommandManager.Commands[Names.Commands.CommandPaste];
                    RibbonControlButton ribbonControlButton = mApplication.ControlManager.LookUpRibbonControlByCommand(command) as RibbonControlButton;
                    context.RibbonControls.Add(ribbonControlButton);
                }

                if (context.Source is ContextMenuComponentInstanceSource)
                {
                    // Part-list items apply to a single component instance only, not to a
                    // multi-instance source.
                    AddContentsForPartList(context.RibbonControls);
                }

                // Whether the auto-annotate control appears depends on the horizontal
                // auto-annotate command: that command must exist and be enabled.
                if (context.Source is ContextMenuComponentInstanceSource || context.Source is ContextMenuComponentInstancesSource)
                {
                    RibbonControl control = mControlContext.ControlDefinitions.RibbonControls[Globals.CommandAutoAnnotate];
                    Command commandAutoAnnotateH = mApplication.CommandManager.Commands[Globals.CommandAutoAnnotateHorizontal];

                    if (commandAutoAnnotateH != null && commandAutoAnnotateH.Enabled)
                    {
                        context.RibbonControls.Add(control);
                    }
                }

                // Auto-layout is offered for all three source kinds in this branch, gated by the
                // Enabled state of the horizontal auto-layout command.
                if (mApplication.CommandManager.Commands[Globals.CommandAutoLayoutHorizontal].Enabled)
                {

                    RibbonControl control = mControlContext.ControlDefinitions.RibbonControls[Globals.CommandAutoLayout];
                    context.RibbonControls.Add(control);
                }

                if (context.Source is ContextMenuEmptySource)
                {
                    RibbonControl control = mControlContext.ControlDefinitions.RibbonControls[Globals.CommandCreateLinearArrow];
                    context.RibbonControls.Add(control);
                }
            }
            else if (context.Source is ContextMenuDetailViewOptionSource)
            {
                // The option source wraps a detail view. If the wrapped object is not a
                // DetailView, the cast gives null and that null is passed on.
                AddContentsForDetailViewOptions(context.RibbonControls, ((ContextMenuDetailViewOptionSource)context.Source).DetailView.Object as DetailView);
            }
            else if (context.Source is ContextMenuAnnotationSource)
            {
                var contextMenuSource = context.Source as ContextMenuAnnotationSource;

                // General annotation items come first. Arrow items follow only when the source is
                // also a ContextMenuArrowSource, and type-specific items come after that.
                AddContentsForAnnotationMenu(contextMenuSource, context.RibbonControls);

                if (context.Source is ContextMenuArrowSource)
                {
                    AddContentsForArrowMenu(context.RibbonControls);
                }

                if (contextMenuSource != null && contextMenuSource.Annotation != null && contextMenuSource.Annotation.Object != null)
                {
                    if (contextMenuSource.Annotation.Object is DetailView)
                    {
                        AddContentsForDetailView(context.RibbonControls);
                    }

                    var callout = contextMenuSource.Annotation.Object as Callout;
                    if (callout != null)
                    {
                        // A callout whose IsSick flag is set gets extra items. This
                        // single-annotation path passes true, while the multi-annotation path
                        // below passes false.
                        if (callout.IsSick)
                        {
                            AddContentsForSickCallout(context.RibbonControls, true);
                        }
                    }
                }


                // A raster annotation adds the show-assets button after all other items for this
                // source.
                if (contextMenuSource.Annotation.Object is IRasterAnnotation)
                {
                    context.RibbonControls.Add(Ribbons.Annotations.CreateShowAssetsButton(mControlContext.ControlDefinitions, mApplication));
                }
            }
            else if (context.Source is ContextMenuAnnotationsSource)
            {
                // Handles a source holding several annotations; arrow items are added when it is
                // also a ContextMenuArrowsSource.
                AddContentsForAnnotationsMenu(context.RibbonControls);

                if (context.Source is ContextMenuArrowsSource)
                {
                    AddContentsForArrowMenu(context.RibbonControls);
                }
                var contextMenuAnnotationsSource = context.Source as ContextMenuAnnotationsSource;
                // Show-assets is added only when every annotation is an IRasterAnnotation. One
                // other type clears the flag and ends the scan. An empty Annotations collection
                // leaves the flag true.
                var addShowAssets = true;

                foreach (var annotation in contextMenuAnnotationsSource.Annotations)
                {
                    if (!(annotation.Object is IRasterAnnotation))
                    {
                        addShowAssets = false;
                        break;
                    }
                }

                if (addShowAssets)
                {
                    context.RibbonControls.Add(Ribbons.Annotations.CreateShowAssetsButton(mControlContext.ControlDefinitions, mApplication));
                }

                // Sick-callout items are considered only when the source holds exactly one
                // distinct type, so the first annotation stands for all of them. If it is not an
                // ISickObject, the handler returns; this is the branch's last step, so nothing
                // else is lost.
                if (contextMenuAnnotationsSource.Types.Count == 1)
                {
                    var mySickObject = contextMenuAnnotationsSource.Annotations[0].Object as ISickObject;
                    if (mySickObject == null)
                    {
                        return;
                    }

                    // One sick annotation is enough. Example: three callouts with only the second
                    // sick sets the flag, and the items are added with false.
                    var isOneSick = false;
                    foreach (var annotation in contextMenuAnnotationsSource.Annotations)
                    {
                        var sickObject = annotation.Object as ISickObject;
                        if (sickObject.IsSick)
                        {
                            isOneSick = true;
                            break;
                        }
                    }

                    if (isOneSick)
                    {
                        if (mySickObject as Callout != null)
                        {
                            AddContentsForSickCallout(context.RibbonControls, false);
                        }
                    }
                }
            }
            else if (context.Source is ContextMenuTableAnnotationsSource)
            {
                AddContentsForTableAnnotationsMenu(context.RibbonControls);
            }
            else if (context.Source is ContextMenuLeaderSource)
            {
                // A leader source gets only the delete item.
                AddDeleteContexnt(context.RibbonControls);
            }
            else if (context.Source is ContextMenuTableAnnotationSource)
            {
                var contextMenuSource = context.Source as ContextMenuTableAnnotationSource;
                AddContentsForTableAnnotation(context.RibbonControls, contextMenuSource.TableAnnotation.Object as TableAnnotation);
            }
            else if (context.Source is ContextMenuMultiSelectionSource && context.Trigger is ContextMenuCanvasTrigger)
            {
                Set<Type> uniqueObjectTypes = context.Window.Document.SelectionSet.Types;
                Type annotationType = typeof(Annotation);
                Type annotationsType = typeof(Autodesk.Catalyst.Components.Model.Objects.Annotations);
                Type leaderType = typeof(Leader);

                if (uniqueObjectTypes.All(uniqueType => annotationType.IsAssignableFrom(uniqueType) || leaderType.IsAssignableFrom(uniqueType) || annotationsType.IsAssignableFrom(uniqueType)))
                {
                    AddContentsForClipboard(context.RibbonControls);
                    AddDeleteContexnt(context.RibbonControls);
                }
            }
        }

        /// <summary>
        /// Creates a popup for the annotation-type sources and shows it. A non-empty
        /// ParentRectangle anchors the menu to that rectangle; otherwise it opens at the mouse
        /// location, which needs MouseEventContext to be set. Any other source leaves menu null, so
        /// nothing is shown.
        /// </summary>
        private void ContextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            MenuWindow menu = null;

            if (context.Source is ContextMenuAnnotationSource)
            {
                var source = context.Source as ContextMenuAnnotationSource;

                if (context.ParentRectangle != Rectangle.Empty)
                {
                    menu = new AnnotationMenu(context, source.Annotation, context.ParentRectangle);
                }
                else
                {
                    menu = new AnnotationMenu(context, source.Annotation, context.MouseEventContext.MouseEventArgs.Location);
                }
            }
            else if (context.Source is ContextMenuAnnotationsSource)
            {
                var source = context.Source as ContextMenuAnnotationsSource;

                if (context.ParentRectangle != Rectangle.Empty)
                {
                    menu = new AnnotationsMenu(context, source.Annotations, context.ParentRectangle);
                }
                else
                {
                    menu = new AnnotationsMenu(context, source.Annotations, context.MouseEventContext.MouseEventArgs.Location);
                }
            }
            else if (context.Source is ContextMenuTableAnnotationsSource)
            {
                var source = context.Source as ContextMenuTableAnnotationsSource;

                if (context.ParentRectangle != Rectangle.Empty)
                {
                    menu = new AnnotationsMenu(context, source.Annotations, context.ParentRectangle);
                }
                else
                {
                    menu = new AnnotationsMenu(context, source.Annotations, context.MouseEventContext.MouseEventArgs.Location);
                }
            }
            else if (context.Source is ContextMenuTableAnnotationSource)
            {
                var source = context.Source as ContextMenuTableAnnotationSource;

                if (context.ParentRectangle != Rectangle.Empty)
                {
                    menu = new AnnotationMenu(context, source.TableAnnotation, context.ParentRectangle);
                }
                else
                {
                    menu = new AnnotationMenu(context, source.TableAnnotation, context.MouseEventContext.MouseEventArgs.Location);
                }
            }
            else if (context.Source is ContextMenuDetailViewOptionSource)
            {
                var source = context.Source as ContextMenuDetailViewOptionSource;
                if (context.ParentRectangle != Rectangle.Empty)
                {
                    menu = new AnnotationMenu(context, source.DetailView, context.ParentRectangle);
                }
                else
                {
                    menu = new AnnotationMenu(context, source.DetailView, context.MouseEventContext.MouseEventArgs.Location);
                }
            }

            if (menu != null)
            {
                // When the menu was triggered from a heads-up display, that display is attached to
                // the menu before it is shown.
                if (context.Trigger is ContextMenuHeadsUpDisplayTrigger)
                {
                    var hudTrigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
                    if (hudTrigger != null)
                    {
                        menu.HudTrigger = hudTrigger.HeadsUpDisplay;
                    }
                }

                ShowContextMenu(context, menu);
            }
        }

        /// <summary>
        /// The copy-counter is started before any early return, so it runs on every copy event,
        /// even one that copies nothing. Nothing is copied while a heads-up display is active. Only
        /// Annotation objects in the selection are cloned, so leaders and other selected objects
        /// are skipped.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventClipboardCopy(ApplicationEventClipboardCopyContext context)
        {
            CopyInstanceCounter.StartCounting();
            if (mApplication == null || mApplication.ActiveDocument == null || mApplication.ActiveDocument.DefaultWindow == null)
            {
                return;
            }

            if (mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null)
            {
                return;
            }

            Set<Object> contents = new Set<Object>();

            foreach (var annotationObject in mApplication.ActiveDocument.SelectionSet)
            {
                var annotation = annotationObject.Object as Annotation;
                if (annotation != null)
                {
                    var clonedAnnotation = annotation.CloneForCopy(true);
                    // The original DisplayName is assigned to the clone explicitly after
                    // CloneForCopy returns.
                    clonedAnnotation.DisplayName = annotation.DisplayName;

                    // Each clone is registered with the copy-counter before it goes into the
                    // clipboard set.
                    CopyInstanceCounter.AddAnnotation(clonedAnnotation);

                    contents.Add(clonedAnnotation);
                }
            }

            // Copy runs even when no annotation was selected, handing the clipboard an empty set.
            mApplication.Clipboard.Copy(contents);
        }

        /// <summary>
        /// Pastes only into the document the clipboard came from, and only its Annotation entries.
        /// The steps run in this order: open a document transaction, deselect current annotations
        /// and leaders, start the optional snapshot transaction, paste, select the pasted
        /// annotations, then close everything.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventClipboardPaste(ApplicationEventClipboardPasteContext context)
        {
            if (mApplication.Clipboard.SourceDocument != mApplication.ActiveDocument) return;
            if (mApplication.Clipboard.Contents.Count <= 0) return;

            List<Annotation> contents = new List<Annotation>();

            foreach (Object content in mApplication.Clipboard.Contents)
            {
                Annotation annotation = content as Annotation;

                if (annotation != null)
                {
                    contents.Add(annotation);
                }
            }

            if (contents == null || contents.Count == 0)
                return;

            var source = mApplication.ActiveDocument as IllustrationDocument;
            if (source == null)
                return;

            // This transaction is paired with EndTransaction at the end; no return occurs between
            // the two.
            source.BeginTransaction(Resources.PasteButtonText, true);

            // Annotations and leaders are gathered first and removed with one RemoveSet call after
            // the loop. This keeps the selection unchanged while it is being enumerated, and
            // leaves only the pasted annotations selected among annotation objects.
            PathedObjectSet annotationsToDeselect = new PathedObjectSet();
            foreach (var item in mApplication.ActiveDocument.SelectionSet)
            {
                if (item.Object is Annotation || item.Object is Leader)
                {
                    annotationsToDeselect.Add(item);
                }
            }

            mApplication.ActiveDocument.SelectionSet.RemoveSet(annotationsToDeselect);

            // The active trait layer is a snapshot only in some states; when it is not, the cast
            // gives null and the scope-edit begin/end events, the dirty flag and the snapshot
            // transaction are all skipped.
            Snapshot snapshot = context.Document.ActiveSheet.TraitSystem.ActiveTraitLayer as Snapshot;
            // The transaction object is created even without a snapshot, but it is started and
            // committed only when one exists.
            TransactionForSnapshot transaction = new TransactionForSnapshot(mApplication.TransactionManager, snapshot);

            ScopeEditEventContext scopeEditEventContext = null;
            if (snapshot != null)
            {
                scopeEditEventContext = new ScopeEditEventContext(context.Document, this, snapshot, false, EventContextTiming.Before);
                mApplication.EventManager.ScopeEditEvents.FireScopeEditEventBegin(scopeEditEventContext);
            }

            if (snapshot != null)
                mApplication.TransactionManager.StartTransaction(context.Document, transaction);

            // After a cut, the clipboard annotations themselves are reselected. After a copy, the
            // annotations returned by DoPasteForCopy are reselected instead.
            var annotationsToSelect = contents;

            if (mApplication.Clipboard.IsCut)
            {
                DoPasteForCut(contents);
            }
            else
            {
                annotationsToSelect = DoPasteForCopy(contents);
            }

            foreach (var cAnnotation in annotationsToSelect)
            {
                // Each annotation is turned into a pathed object by AnnotationUtility before it
                // can join the selection set.
                mApplication.ActiveDocument.SelectionSet.Add(Autodesk.Catalyst.Components.Annotations.Utility.AnnotationUtility.BuildPathedObject(cAnnotation));
            }

            // The end event fires before the snapshot is prepared, marked dirty and committed, all
            // still inside the document transaction opened above.
            if (snapshot != null)
            {
                mApplication.EventManager.ScopeEditEvents.FireScopeEditEventEnd(scopeEditEventContext);
                snapshot.PrepareSavedSnapshot();
                snapshot.Dirty = true;
                transaction.Commit();
            }

            source.EndTransaction();
        }

        /// <summary>
        /// Routes the application delete to the plug-in's delete command at
        /// ApplicationHigherThanWindow priority. It does nothing without an active document and
        /// default window, or while a heads-up display is active. The command runs only when it
        /// exists and is enabled.
        /// </summary>
        [EventHandlerPriority(EventHandlerPriority.ApplicationHigherThanWindow)]
        private void ApplicationEvents_OnApplicationEventDelete(ApplicationEventDeleteContext context)
        {
            if (mApplication == null || mApplication.ActiveDocument == null || mApplication.ActiveDocument.DefaultWindow == null)
            {
                return;
            }

            if (mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null)
            {
                return;
            }

            Command command = mApplication.CommandManager.Commands[Globals.CommandDelete];

            if (command != null && command.Enabled)
            {
                command.Execute();
            }
        }

        /// <summary>
        /// Applies the same guards as the delete handler. It only ever sets IsPermitted to true,
        /// and never to false, so when the command is missing or disabled any value set by other
        /// handlers is left as it is.
        /// </summary>
        private void ApplicationEvents_OnApplicationEventDeletePermitted(ApplicationEventDeleteQueryContext context)
        {
            if (mApplication == null || mApplication.ActiveDocument == null || mApplication.ActiveDocument.DefaultWindow == null)
            {
                return;
            }

            if (mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null)
            {
                return;
            }

            Command command = mApplication.CommandManager.Commands[Globals.CommandDelete];

            if (command != null && command.Enabled)
            {
                context.IsPermitted = true;
            }
        }

        #endregion
    }
}
