/*
 * Migrates annotation data in illustration documents and builds the context menu contents for
 * annotations, tables, arrows, detail views and sick objects. MigrateAnnotations wraps two
 * migration passes in suspended drawing and a busy cursor. Each pass walks every illustration
 * sheet's storyboard sequence, and UpdateSequence recurses into nested storyboards and hands each
 * snapshot's trait layer to UpdateTraitLayer. The menu builders append controls, looked up by
 * command or id, to a shared RibbonControls container, and the append order is the menu order.
 * ShowContextMenu fires a query event to collect those contents and shows the menu only when
 * something was added.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.UI.Common.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn
{
    public partial class PlugIn : IPlugIn
    {
        /// <summary>
        /// Walks a sequence depth-first: snapshot entries have their trait layer migrated,
        /// storyboard entries recurse into their own sequence, and other entry types are ignored.
        /// Because UpdateTraitLayer returns true, the result is true as soon as any snapshot is
        /// reached at any depth. It stays false for a null document or sequence, or for a tree with
        /// no snapshots.
        /// </summary>
        private static bool UpdateSequence(
            IllustrationDocument document,
            Sequence sequence,
            IllustrationSheet sheet)
        {
            var result = false;
            if (document == null || sequence == null)
                return result;
            // The recursive call sits on the left of || so it still runs once result is already
            // true; with the operands swapped, short-circuiting would skip every later entry.
            foreach (var entry in sequence)
                if (entry is SnapshotSequenceEntry)
                    result = UpdateTraitLayer(
                                 document,
                                 (entry as SnapshotSequenceEntry).Snapshot,
                                 sheet)
                             || result;
                else if (entry is StoryboardSequenceEntry)
                    result = UpdateSequence(
                                 document,
                                 (entry as StoryboardSequenceEntry).Storyboard.Sequence,
                                 sheet)
                             || result;
            return result;
        }

        /// <summary>
        /// Migrates one snapshot's trait layer on a sheet, and the two document flags pick the work
        /// independently. The document must be non-null because it is read before any check. The
        /// method returns true whatever the flags hold.
        /// </summary>
        private static bool UpdateTraitLayer(
            IllustrationDocument document,
            TraitLayer layer,
            IllustrationSheet sheet)
        {
            if (document.MigrateAnnotations)
            {
                // Pushing the layer makes it active, so callout visibility and leader geometry are
                // read as they stand in this snapshot; the pop below must pair with it.
                sheet.TraitSystem.PushTraitLayer(layer);

                var visCallouts = sheet.Model.ComponentDefinition.Annotations.OfType<Callout>().ToList();
                var checkedVisCallouts = new List<Callout>();

                // Visibility is read while the snapshot's layer is active, so a callout hidden in
                // this snapshot keeps its leaders untouched for this layer.
                foreach (var visibleCallout in visCallouts)
                {
                    if (visibleCallout.Visibility)
                    {
                        checkedVisCallouts.Add(visibleCallout);
                    }
                }
                if (checkedVisCallouts.Count > 0)
                    foreach (var visibleCallout in checkedVisCallouts)
                    {
                        foreach (var leader in visibleCallout.Leaders)
                        {
                            //force arrowhead position to recalculate so the transforms are corect
                            leader.ArrowHead.UpdatePositionFromAssociate(true);

                            // The middle point is recomputed after the arrowhead has moved,
                            // because it depends on the refreshed arrowhead position.
                            leader.UpdateMiddlePoint();
                        }
                    }

                // The previous layer is restored before the style step, which receives the layer
                // as an argument instead of relying on it being active.
                sheet.TraitSystem.PopTraitLayer();
            }

            // Style trait migration covers every annotation type, visible or not, unlike the
            // callout-only leader pass above.
            if (document.MigrateStyleOwners)
                foreach (
                    var annotation in sheet.Model.ComponentDefinition.Annotations
                    )
                    annotation.MigrateStyleTraitValues(layer);


            return true;
        }

        /// <summary>
        /// Entry point for migration. It does nothing unless at least one migration flag is set and
        /// the document has a default window. Positions are migrated before style owners.
        /// </summary>
        private static void MigrateAnnotations(IllustrationDocument doc)
        {
            if (!doc.MigrateAnnotations && !doc.MigrateStyleOwners)
                return;
            if (doc.DefaultWindow == null)
                return;
            // Drawing is suspended before the try block so that the finally block always resumes
            // it, even when a migration pass throws.
            doc.DrawSuspend();

                var wait = new AnimatedBusyCursor(doc);
                
                // Any exception from either pass is caught here, so the finally block still
                // redraws and stops the cursor. A throw in the position pass also skips the
                // style-owner pass.
                try
                {
                    wait.Start();

                    MigrateAnnotationPosition(doc);

                    MigrateStyleOwners(doc);
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    // The resume call is followed by an explicit Draw so the migrated state is
                    // rendered at once. The cursor is stopped last.
                    doc.DrawResume(true);
                    doc.Draw();

                    wait.Stop();
                }
        }

        /// <summary>
        /// The guards are repeated here so the pass can be called on its own. Sheets that are not
        /// IllustrationSheet instances are skipped.
        /// </summary>
        private static void MigrateAnnotationPosition(IllustrationDocument document)
        {
            if (document.DefaultWindow == null)
                return;

            if (!document.MigrateAnnotations)
                return;

            foreach (
                var sheet2 in
                    document.Sheets.OfType<Sheet>()
                    )
            {
                var sheet = sheet2 as IllustrationSheet;

                if (sheet != null)
                {

                    // The callouts are captured once in a list, so the same set is unadvised
                    // before the walk and re-advised after it.
                    var origAnnos = sheet.Model.ComponentDefinition.Annotations.OfType<Callout>().ToList();

                    // A sheet without callouts skips the whole walk, including the trait layer
                    // restore below.
                    if (origAnnos.Count == 0)
                        continue;

                    foreach (var callout in origAnnos)
                    {
                        foreach (var leader in callout.Leaders)
                        {
                            //remove overlay temporarily from arrow head to avoid callbacks
                            leader.ArrowHead.UnAdvise();
                        }
                    }

                    // The walk pushes and pops layers for each snapshot. The active layer is
                    // captured here and re-activated at the end through the concrete TraitSystem.
                    var activeTraitLayer = sheet.TraitSystem.ActiveTraitLayer;
                    var currentSequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;

                    // The return value is ignored; only the side effects on callouts and styles
                    // matter here.
                    UpdateSequence(document, currentSequence, sheet);


                    foreach (var callout in origAnnos)
                    {
                        foreach (var leader in callout.Leaders)
                        {
                            //add back overlay to arrow head
                            leader.ArrowHead.Advise();
                        }
                    }


                    ((TraitSystem)sheet.TraitSystem).ActivateTraitLayer(activeTraitLayer);

                }

            }

        }

        /// <summary>
        /// Runs three phases on each sheet's annotations: non-trait style values, then trait values
        /// for each snapshot layer through UpdateSequence, then the style handle. UpdateTraitLayer
        /// checks both flags, so when MigrateAnnotations is also set, the callout leader
        /// recalculation runs again here, with arrowhead overlays still advised.
        /// </summary>
        private static void MigrateStyleOwners(IllustrationDocument doc)
        {
            if (doc.DefaultWindow == null)
                return;

            if (!doc.MigrateStyleOwners)
                return;

            foreach (
                var sheet2 in
                    doc.Sheets.OfType<Sheet>()
                    )
            {
                var sheet = sheet2 as IllustrationSheet;

                if (sheet != null)
                {

                    // Unlike the position pass, this takes every annotation type, not just
                    // callouts, and works on the live collection.
                    Autodesk.Catalyst.Components.Model.Objects.Annotations origAnnos = sheet.Model.ComponentDefinition.Annotations;

                    if (origAnnos.Count == 0)
                        continue;

                    foreach (var anno in origAnnos)
                        anno.MigrateStyleNonTraitValues();

                    var currentSequence = sheet.StoryboardSequenceEntry.Storyboard.Sequence;

                    UpdateSequence(doc, currentSequence, sheet);

                    // Handles are migrated only after every snapshot layer has been processed.
                    foreach (var anno in origAnnos)
                        anno.MigrateStyleHandle();

                }

            }

        }

        #region Events

        /// <summary>
        ///   Window was resized.
        /// </summary>
        /// <param name="ctx"> </param>
        private void windowEvents_OnWindowEventSizeChanged(
            WindowEventContext ctx)
        {

            // Recomputes table annotation cell layout after the window is resized.
            // Non-illustration documents and documents without a default window are ignored.
            var document = ctx.Document as IllustrationDocument;

            if (document == null)
                return;

            if (document.DefaultWindow == null)
                return;

            // For a document that is not active, a local trait system mode is pushed so the
            // repositioning targets this document's traits. The pop below tests ctx.Document,
            // which is the same object as document, so the push and pop stay paired.
            if(PlugIn.mApplication.ActiveDocument != document)
                AnnotationUtility.PushLocalTraitSystemMode(document);

            // Only annotations on the top-level component definition are visited, and only
            // TableAnnotation instances are repositioned.
            var sheetDef = document.GetTopLevelComponentDefinition();
            
            foreach (var annotation in sheetDef.Annotations)
            {
                var tableAnnotation = annotation as TableAnnotation;

                if (tableAnnotation != null)
                {
                    tableAnnotation.RepositionCells(true, false);
                }
            }

            if(PlugIn.mApplication.ActiveDocument != ctx.Document)
                AnnotationUtility.PopLocalTraitSystemMode(document);

        }

        #endregion

        #region AnnotationRibbon Tab

        /// <summary>
        ///   Load Ribbon pages.
        /// </summary>
        private void LoadRibbonPages()
        {
            // Adds the annotations ribbon page to the application ribbon.
            mApplication.ControlManager.Ribbon.Pages.Add(mPageAnnotations);
        }
        #endregion

        #region context menus

        /// <summary>
        /// Override contents in context menu.
        /// </summary>
        /// <param name="annotationSource"></param>
        /// <param name="container"></param>
        private void AddContentsForAnnotationMenu(ContextMenuAnnotationSource annotationSource, RibbonControls container)
        {
            // The order of these calls is the menu order. The visibility item always comes first.
            AddVisibilityItem(container);
            

            // The saved-selection item is offered only when the source wraps an Annotation shown
            // in the browser; a null source or a non-annotation object skips it.
            if (annotationSource != null
                && annotationSource.Annotation != null
                && annotationSource.Annotation.Object is Annotation
                && (annotationSource.Annotation.Object as Annotation).ShowInBrowser)
            {
                AddCreateSavedSeletionMenuItem(container);   
            }

            AddContentsForClipboard(container);

            AddDeleteContexnt(container);

            AddSavedSelctionsCategory(container);
            


        }

        /// <summary>
        /// Multi-selection variant. It always adds the saved-selection item because there is no
        /// single source to test.
        /// </summary>
        private void AddContentsForAnnotationsMenu(RibbonControls container)
        {
            AddVisibilityItem(container);
            AddCreateSavedSeletionMenuItem(container);
            AddContentsForClipboard(container);
            AddDeleteContexnt(container);
            AddSavedSelctionsCategory(container);         

        }

        /// <summary>
        /// A separator is always added, but the flip button follows it only when the command exists
        /// and is enabled.
        /// </summary>
        private void AddContentsForArrowMenu(RibbonControls container)
        {
            container.Add(mSeparator);

            var flipDirectionCmd = mApplication.CommandManager.Commands[Globals.CommandFlipDirection];

            var directionButton = mApplication.ControlManager.LookUpRibbonControlByCommand(flipDirectionCmd) as RibbonControlButton;
            
            if (flipDirectionCmd != null && flipDirectionCmd.Enabled)
                container.Add(directionButton);
        }

        private void AddContentsForDetailView(RibbonControls container)
        {
            var activateCmd = mApplication.CommandManager.Commands[Globals.CommandActivateDetailView];

            var activateButton = mApplication.ControlManager.LookUpRibbonControlByCommand(activateCmd) as RibbonControlButton;

            if (activateCmd != null && activateCmd.Enabled)
            {
                container.Add(activateButton);
            }
        
        }

        /// <summary>
        /// Builds the detail view options and syncs their checked state with the given detail view.
        /// The scale button is looked up by id and added without a command check.
        /// </summary>
        private void AddContentsForDetailViewOptions(RibbonControls container, DetailView detailView)
        {
            var cmd = mApplication.CommandManager.Commands[Globals.CommandScaleDetailView];

            if (cmd != null)
            {
                // The scale command's execute context is cleared before the menu is built.
                cmd.ExecuteContext = null;
            }
            
            var scaleButton = mApplication.ControlManager.LookUpRibbonControlById(Globals.CommandScaleDetailView) as RibbonControlButton;
            
            container.Add(scaleButton);

            var dropMenu = scaleButton as RibbonControlSplitButton;

            if (dropMenu != null)
            {
                foreach (var control in dropMenu.Items)
                {
                    if (control is RibbonControlMenuItem)
                    {
                        // A scale item is checked when its Tag lies within 0.01 of the view's
                        // scale. Tag 2.0 with scale 2.005 gives 0.005, so it is checked; with
                        // scale 2.02 it is not. Tag must hold a boxed float for the unboxing cast
                        // to succeed.
                        if(System.Math.Abs((float)control.Tag - detailView.Scale) < 0.01)
                            (control as RibbonControlMenuItem).IsChecked = true;
                        else
                           (control as RibbonControlMenuItem).IsChecked = false;
                    
                  
                    }
                }
                
            }

            cmd = mApplication.CommandManager.Commands[Globals.CommandSyncDetailView];

            RibbonControlButton syncButton;

            if (cmd != null && cmd.Enabled)
            {
                syncButton = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlButton;
                container.Add(syncButton);
            }

            cmd = mApplication.CommandManager.Commands[Globals.CommandLockDetailViewFocalPoint];

            RibbonControlCheckBox lockFocalButton;

            if (cmd != null && cmd.Enabled)
            {
                lockFocalButton = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlCheckBox;
                // The lock and associate checkboxes take the detail view's current flags before
                // they are added, so the menu shows that view's state.
                lockFocalButton.IsChecked = detailView.FocalLocked;
                container.Add(lockFocalButton);
            }

            cmd = mApplication.CommandManager.Commands[Globals.CommandAssociateDetailView];

            RibbonControlCheckBox associateButton;

            if (cmd != null && cmd.Enabled)
            {
                associateButton = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlCheckBox;
                associateButton.IsChecked = detailView.Associated;
                container.Add(associateButton);
            }

        }

        /// <summary>
        /// The ignore button's text switches between singular and plural resource strings. The
        /// delete-sick-objects button is added only for a multiple selection.
        /// </summary>
        private void AddContentsForSickCallout(RibbonControls container, bool bSingleObj)
        {
            var cmd = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandIgnoreSickObjects];

            var ignoreButton = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlButton;

            if (cmd != null)
            {
                ignoreButton.Text = bSingleObj
                                        ? Properties.Resources.IgnoreSingleSickObject
                                        : Properties.Resources.IgnoreMultipleSickObjects;
                container.Add(ignoreButton);
            }

            // A single sick object gets only the ignore item.
            if (bSingleObj)
                return;


            cmd = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandDeleteSickObjects];

            var deleteButton = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlButton;

            if (cmd != null)
            {
                deleteButton.Text=Properties.Resources.DeleteMultpleSickObjects;
                container.Add(deleteButton);
            }
        }

        private void AddContentsForSickDetailView(RibbonControls container)
        {
            var cmd = mApplication.CommandManager.Commands[Novastar.UI.Commands.PlugIn.Globals.CommandIgnoreSickObjects];

            var ignoreButton = mApplication.ControlManager.LookUpRibbonControlByCommand(cmd) as RibbonControlButton;

            if (cmd != null)
            {
                // The shared ignore button is relabeled for detail views, so its text depends on
                // which builder ran last.
                ignoreButton.Text = Properties.Resources.IgnoreDetailViews;
                container.Add(ignoreButton);
            }
        }

        /// <summary>
        /// Adds the clipboard section of a menu and never adds cut; copy is added if its command
        /// exists, paste only when CanPaste allows it.
        /// </summary>
        private void AddContentsForClipboard(RibbonControls container)
        {
            //don't allow cut, copy paste in hud
            if (mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null)
                return;

            // A trailing separator is replaced by the clipboard title so the two do not stack. For
            // example, [Visibility, Separator] becomes [Visibility, ClipboardTitle, Copy]. An
            // empty container gets no title.
            if (container.Count > 0)
            {
                if(container[container.Count-1] is RibbonControlSeperator)
                    container.Remove(container[container.Count - 1]);
                container.Add(mClipboardTitle);
                
            }

            var copyCmd = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandCopy];

            var copyButton = mApplication.ControlManager.LookUpRibbonControlByCommand(copyCmd) as RibbonControlButton;

            if (copyCmd != null)
            {
                container.Add(copyButton);
            }

            if (CanPaste)
            {
                var pasteCmd = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandPaste];

                var pasteButton = mApplication.ControlManager.LookUpRibbonControlByCommand(pasteCmd) as RibbonControlButton;

                    container.Add(pasteButton);
            }

        }

        private void AddDeleteContexnt(RibbonControls container)
        {
        }


        /// <summary>
        /// Override contents in context menu for table annotation
        /// </summary>
        /// <param name="container"></param>
        /// <param name="tableAnnotation"></param>
        private void AddContentsForTableAnnotation(RibbonControls container, TableAnnotation tableAnnotation)
        {

            

            // Table annotations get the fullest menu: common items, a separator, table-specific
            // edit, balloon, publish and export items, then the clipboard section.
            AddVisibilityItem(container);
            AddRestoreHomeItem(container);
            AddCreateSavedSeletionMenuItem(container);
            container.Add(mSeparator);
            AddEditTableAnnotationItem(container, tableAnnotation);
            AddEditTableItem(container, tableAnnotation);
            AddAutoBalloonItem(container);
            AddPublishOffCanvasItem(container);
            AddExportTableAnnotationItem(container, tableAnnotation);
            AddContentsForClipboard(container);
            AddDeleteContexnt(container);
            AddSavedSelctionsCategory(container);   
            

        }

        /// <summary>
        /// Multi-selection table variant, without the home, edit and export items.
        /// </summary>
        private void AddContentsForTableAnnotationsMenu(RibbonControls container)
        {
            AddVisibilityItem(container);
            AddCreateSavedSeletionMenuItem(container);
            container.Add(mSeparator);
            AddPublishOffCanvasItem(container);
            AddContentsForClipboard(container);
            AddDeleteContexnt(container);
            AddSavedSelctionsCategory(container);

        }

        /// <summary>
        /// True only when the clipboard came from the active document, the paste command exists, is
        /// enabled and not suspended, and the clipboard holds at least one Annotation. Empty
        /// clipboard contents give false.
        /// </summary>
        private bool CanPaste
        {
            get
            {
                //if source document is not the active document, don't allow paste
                if (mApplication.Clipboard.SourceDocument != mApplication.ActiveDocument)
                    return false;

                var pasteCmd = mApplication.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandPaste];

                //if paste command exists and is enabled...
                if (pasteCmd != null && pasteCmd.Enabled && !pasteCmd.Suspended)
                {
                    //...and there is something pastable in the clip board
                    if (mApplication.Clipboard.Contents.Any(obj => obj is Annotation))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Each show builds a fresh container and fires the query event so that handlers, such as
        /// the builders above, fill it. If no handler adds a control, no menu is shown.
        /// </summary>
        private void ShowContextMenu(
            ContextMenuEventShowContext
                context, MenuWindow menuWindow)
        {
            var eventMgr = mApplication.EventManager.ContextMenuEvents;
            var rc = new RibbonControls();
            var ctx = new ContextMenuEventQueryContentsContext(
                rc, context.Source, context.Trigger, context.Window);

            eventMgr.FireQueryContents(ctx);

            if (rc.Count > 0)
            {
                menuWindow.SetRibbonControls(rc);
                menuWindow.Show();
            }
        }

        /// <summary>
        /// Returns the text block of a callout's shape, or null for non-callout objects and for
        /// callouts without a shape.
        /// </summary>
        private TextBlock GetTextBlock(
            object selectedObject)
        {
            var callout = selectedObject as Callout;
            if (callout != null && callout.Shape != null)
            {
                return callout.Shape.TextBlock;
            }
            return null;
        }

        #endregion
    }
}
