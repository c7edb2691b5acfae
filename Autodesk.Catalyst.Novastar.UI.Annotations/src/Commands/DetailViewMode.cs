/*
 * Runs a focused editing mode for one detail view and undoes it again. On entry it publishes
 * itself through DetailViewModeBroker.Instance, hides some HUDs, suspends a fixed list of
 * commands, and clears the selection. It then switches the sheet to the detail view's snapshot,
 * holds back updates of the other detail views, pushes a selection filter, shows the return HUD
 * and ribbon page, and subscribes to document, context-menu and message-queue events.
 * ExitDetailViewMode reverses these steps in roughly mirrored order, guarded by bEntered. The
 * WithTransaction wrappers add a background-changed event and a committed transaction around each
 * switch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Messages;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Selections;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Novastar.Components.Dimensions.Selections;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Adorners;
using Autodesk.Catalyst.Novastar.UI.Annotations.HUDs;
using Autodesk.Catalyst.Novastar.UI.Annotations.Manipulators;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Annotations.Transactions;
using EventContextTiming = Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming;
using Message = Autodesk.Catalyst.Components.Framework.Messages.Message;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
   /// <summary>
   /// Holds the state captured on entry (shown HUDs, active snapshot entry, selection filter) so
   /// that exit can restore it. One instance serves one detail view.
   /// </summary>
   internal class DetailViewMode
   {
      public DetailViewMode(DetailView detailView)
      {
         mDetailView = detailView;
         // The HUD is built once per instance and reused across every enter and exit. It is bound
         // to the document that is active at construction time.
         mDetailViewHUD = new DetailViewHUD(Application, Document);
      }

      /// <summary>
      /// wrapper for entering with transaction logging
      /// </summary>
      public void EnterWithTransaction()
      {
         // The background is read before and after the switch because activating the detail view
         // can change the active sheet's background. FireBackgroundChanged raises an event only
         // when the two references differ.
         IBackground bk1 = GetCurrentBackground();
         EnterDetailViewMode();
         IBackground bk2 = GetCurrentBackground();

         FireBackgroundChanged(bk1, bk2);

         // Document is read fresh from Application.ActiveDocument. With no active document, the
         // mode still switches, but no transaction is recorded.
         if (Document != null)
         {
            // The transaction is started and committed only after the mode change has been
            // applied, so it records a change that has already happened rather than wrapping it.
            TransactionForActivateDetailView trans = new TransactionForActivateDetailView(Application.TransactionManager, mDetailView, this);
            Application.TransactionManager.StartTransaction(Document, trans);
            trans.Commit();
         }
      }


      /// <summary>
      /// wrapper for exiting with transaction logging
      /// </summary>
      public void ExitWithTransaction(bool isDeactivatingDocument)
      {
         // isDeactivatingDocument is passed straight through. It decides whether the HUDs hidden
         // on entry are shown again or just forgotten.
         IBackground bk1 = GetCurrentBackground();
         ExitDetailViewMode(isDeactivatingDocument);
         IBackground bk2 = GetCurrentBackground();
         FireBackgroundChanged(bk1, bk2);

         if (Document != null)
         {
            TransactionForExitDetailView trans = new TransactionForExitDetailView(Application.TransactionManager, mDetailView, this);
            Application.TransactionManager.StartTransaction(Document, trans);
            trans.Commit();
         }
      }

      /// <summary>
      /// The order matters here. Pending camera messages are flushed first, then the mode is
      /// registered and the events are hooked. Only after that are the snapshot and the selection
      /// filter switched.
      /// </summary>
      public void EnterDetailViewMode()
      {
         // Lets a queued TerminateCommand be processed before the mode starts, so it does not run
         // against the detail view state.
         WaitingToEndCameraChange();

         // Registration with the broker and the bEntered flag are undone together at the start of
         // ExitDetailViewMode.
         DetailViewModeBroker.Instance.DetailViewMode = this;
         bEntered = true;

         // HideHUDs records which HUDs were showing. Exit can therefore restore exactly those and
         // not every HUD in the list.
         HideHUDs();
         Advise();

         // disabled commands.
         foreach (string sCommand in msCommandsNeedDisable)
         {
            Command command = null;

            // Names that are not in the command table are skipped. The list can therefore name
            // commands that are not currently registered.
            bool succeeded = Application.CommandManager.Commands.TryGetValue(sCommand, out command);
            if (succeeded && command != null)
            {
               command.Suspended = true;
            }
         }
         // Refreshes the UI after the Suspended flags change so the controls reflect the new
         // state.
         Application.CommandManager.UpdateUI();

         // Nothing from the main view stays highlighted or selected once the detail view takes
         // over.
         Document.HighlightSet.Clear();
         Document.SelectionSet.Clear();

         // If the active sheet is not an IllustrationSheet, no snapshot entry is remembered here
         // and none is activated below.
         IllustrationSheet sheet = Application.ActiveDocument.ActiveSheet as IllustrationSheet;

         SnapshotSequenceEntry activeSnapshotEntryTmp = null;

         if (sheet != null)
         {
            // Remembered so that ExitDetailViewMode can reactivate the entry the user was on.
            mActiveSnapshotEntry = sheet.ActiveSnapshotSequenceEntry;

            // Linear scan for the first snapshot entry whose Snapshot is the detail view's own
            // snapshot. The loop stops at the first match.
            foreach (SequenceEntry entry in sheet.DetailViewStoryboardSequenceEntry.Storyboard.Sequence)
            {
               if (entry is SnapshotSequenceEntry && (entry as SnapshotSequenceEntry).Snapshot == mDetailView.DetailViewSnapshot)
               {
                  activeSnapshotEntryTmp = entry as SnapshotSequenceEntry;
                  break;
               }
            }
         }

         // The detail view is activated before its storyboard entry is made active.
         mDetailView.ActivateDetailView();

         if (activeSnapshotEntryTmp != null)
         {
            sheet.ActivateSnapshotSequenceEntry(activeSnapshotEntryTmp, false);
         }

         // Every other detail view on the model gets DelayUpdate set, and exit clears it again.
         // The active detail view is left as it is.
         foreach (Annotation annotation in (sheet as ModelSheet3D).Model.ComponentDefinition.Annotations)
         {
            if (annotation is DetailView && annotation != mDetailView)
            {
               (annotation as DetailView).DelayUpdate = true;
            }
         }

         // Pushes the selection filter, shows the HUD and hooks the return button's click.
         ShowReturnButton();

         ShowReturnPage = true;

         Document.Draw(true);

         // The exit command is bound to this key combination. ExitDetailViewMode removes the same
         // combination, so the two must be changed together.
         Application.HotKeyManager.Add(Globals.CommandExitDetailView, Keys.LButton | Keys.MButton | Keys.Back | Keys.Control, HotKeyMode.AnywhereExceptTextBox);

         // add tooltip information
         RibbonControl button = Application.ControlManager.ControlContexts[Globals.UniqueIdentifier].ControlDefinitions.RibbonControls[Globals.CommandExitDetailView];
         button.UpdateTooTip();
         if (mDetailViewHUD != null && mDetailViewHUD.ReturnButton != null) 
         {
            // Only a FullToolTip gets the shortcut text appended to its title. Any other tooltip
            // type is left unchanged.
            if (mDetailViewHUD.ReturnButton.ToolTips.ActiveToolTip() is FullToolTip toolTip) 
            {
               toolTip.Title = $"{toolTip.Title} (Ctrl+Enter)";
            }
         }
      }

      /// <summary>
      /// Mirrors EnterDetailViewMode. The flag check means a call made when the mode was never
      /// entered, or a second call, does nothing.
      /// </summary>
      public void ExitDetailViewMode(bool isDeactivatingDocument)
      {
         if (!bEntered)
         {
            return;
         }

         // The broker entry and the flag are cleared before any teardown. A nested call to exit,
         // made while the steps below run, returns at the guard.
         DetailViewModeBroker.Instance.DetailViewMode = null;
         bEntered = false;

         WaitingToEndCameraChange();

         if (Document != null)
         {
            // Suspends drawing for the whole teardown. The matching DrawResume is at the end of
            // this block.
            Document.DrawSuspend();

            // Ends whatever interactor is active so that no interaction keeps working on the
            // detail view after the mode ends.
            Document.Interactors.ActiveInteractor.End();

            // Mask adorners are first collected into a separate list and removed afterward. This
            // way Document.Adorners is not changed while it is being enumerated.
            List<Adorner> adorners = new List<Adorner>();

            foreach (Adorner adorner in Document.Adorners)
            {
               if (adorner is DetailViewMaskAdorner)
               {
                  adorners.Add(adorner);
               }
            }

            foreach (Adorner adorner in adorners)
            {
               Document.Adorners.Remove(adorner);
            }

            // If several selected paths hold a DetailViewVisibleWindow, the last one found is the
            // one removed.
            PathedObject dummy = null;

            foreach (PathedObject path in Document.SelectionSet)
            {
               if (path.Object is DetailViewVisibleWindow)
               {
                  dummy = path;
               }
            }

            Document.SelectionSet.Remove(dummy);

            // Removes every ManipulatorForDetailViewMask from the active document.
            HideMaskModifier();

            // The detail view goes back to its main snapshot before the sheet's remembered
            // storyboard entry is reactivated.
            mDetailView.ReturnToMainSnapshot();

            IllustrationSheet sheet = Application.ActiveDocument.ActiveSheet as IllustrationSheet;
            // This entry is reactivated only if it was captured on entry, which happens when the
            // sheet was an IllustrationSheet.
            if (sheet != null && mActiveSnapshotEntry != null)
            {
               sheet.ActivateSnapshotSequenceEntry(mActiveSnapshotEntry, false);
            }

            // Reverses the DelayUpdate set on entry for every other detail view.
            foreach (Annotation annotation in (sheet as ModelSheet3D).Model.ComponentDefinition.Annotations)
            {
               if (annotation is DetailView && annotation != mDetailView)
               {
                  (annotation as DetailView).DelayUpdate = false;
               }
            }

            // When the document is being deactivated, the hidden HUDs are dropped without being
            // shown. Otherwise they are shown again. Both branches leave mDisabledHUDs empty,
            // which HideHUDs relies on, because it only adds to the list.
            if (isDeactivatingDocument)
            {
               mDisabledHUDs.Clear();
            }
            else
            {
               ShowHUDs();
            }

            Document.DrawResume();
         }

         // enabled commands
         foreach (string sCommand in msCommandsNeedDisable)
         {
            Command command = null;

            // Mirrors the suspension done on entry, using the same list.
            bool succeeded = Application.CommandManager.Commands.TryGetValue(sCommand, out command);
            if (succeeded && command != null)
            {
               command.Suspended = false;
            }
         }
         Application.CommandManager.UpdateUI();

         // Event handlers are removed only after the document teardown above, so they stay active
         // while that teardown runs.
         UnAdvise();

         HideReturnButton();

         ShowReturnPage = false;

         // Must be the same key combination that was added in EnterDetailViewMode.
         Application.HotKeyManager.Remove(Keys.LButton | Keys.MButton | Keys.Back | Keys.Control);
      }

      /// <summary>
      /// Returns null when the active document is not an IllustrationDocument or its active model
      /// sheet is not a ModelSheet3D. Otherwise it returns that sheet's active background value.
      /// </summary>
      public IBackground GetCurrentBackground()
      {
         IBackground bgCurrent = null;

         IllustrationDocument idoc = Document as IllustrationDocument;
         if (idoc != null)
         {
            ModelSheet3D sheet = idoc.ActiveModelSheet as ModelSheet3D;
            if (sheet != null)
            {
               bgCurrent = sheet.Background.ActiveValue;
            }
         }

         return bgCurrent;
      }

      /// <summary>
      /// The != on interface types compares references. For example, null before and a background
      /// after fires the event, while the same object before and after does not. Both null does not
      /// fire either.
      /// </summary>
      public void FireBackgroundChanged(IBackground srcBackground, IBackground targetBackground)
      {
         if (srcBackground != targetBackground)
         {
            // The event is raised with After timing and a null sender for the active document.
            EventContext context = new EventContext(Application, null, EventContextTiming.After, Document);

            Application.EventManager.BackgroundEvents.FireBackgroundChanged(context);
         }
      }

      // When another document is activated, the current document will be deactivated
      // if living within a Detail View Mode, it has to exit this mode.
      private void documentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
      {
         // true, so the hidden HUDs are discarded instead of being shown on a window that is going
         // away.
         ExitWithTransaction(true);
      }

      /// <summary>
      /// Exits the mode before a save or export through one specific translator writes the file,
      /// then reconciles any pending detail view update message.
      /// </summary>
      private void documentEvents_OnDocumentEventFileTranslation(DocumentTranslationContext context)
      {
         // If the sender is neither a Translator nor an ITranslator, translatorId stays empty.
         string translatorId = string.Empty;

         if (context.Sender is Translator)
         {
            translatorId = (context.Sender as Translator).UniqueIdentifier;

         }
         else if (context.Sender is Autodesk.Catalyst.Components.Interfaces.Framework.ITranslator)
         {
            translatorId = (context.Sender as Autodesk.Catalyst.Components.Interfaces.Framework.ITranslator).UniqueIdentifier;
         }

         if (translatorId == Autodesk.Catalyst.Components.Interfaces.Names.Translators.C4X.UniqueIdentifier)
         {
            if (context.Options is TranslatorSaveOptions || context.Options is TranslatorExportOptions)
            {
               // Reacts only in the Before phase and only for a visible document. The After phase
               // and hidden documents pass through unchanged.
               if (context.Timing == EventContextTiming.Before && context.Document.Visible)
               {
                  // false, because the document stays active, so the hidden HUDs are shown again.
                  ExitWithTransaction(false);

                  if (Document != null && Document.DefaultWindow != null && Document.DefaultWindow.MessageQueue != null)
                  {
                     LinkedList<Message> lstMessgaes = Document.DefaultWindow.MessageQueue.QueueSeries;

                     // Takes the first pending UpdateDetailViewMessage in the queue, if there is
                     // one.
                     Message msg = lstMessgaes.FirstOrDefault((Message msg2) => msg2 is UpdateDetailViewMessage);

                     if (msg != null && mDetailView != null)
                     {
                        // A message for this detail view and its MainSnapshot is built only to ask
                        // CanCoexist. If the queued message cannot coexist with it, the queued one
                        // is removed.
                        UpdateDetailViewMessage message = new UpdateDetailViewMessage(mDetailView, mDetailView.MainSnapshot);
                        if (!message.CanCoexist(msg))
                        {
                           Document.DefaultWindow.MessageQueue.QueueSeries.Remove(msg);

                           // dirty = true, to make the DV can only be updated after exitting the detail view mode.
                           mDetailView.Dirty = true;
                           mDetailView.DelayUpdate = false;
                        }
                     }
                  }
               }
            }
         }
      }

      private void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
      {
      }

      /// <summary>
      /// Rebuilds the context menu without the suspended commands and collapses separators that end
      /// up next to each other. For example, [A, sep, X, sep, B], with X suspended, becomes [A,
      /// sep, B]. The second separator is skipped because the last kept item is already a
      /// separator.
      /// </summary>
      private void contextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
      {
         List<RibbonControl> tmpRibbonControls = new List<RibbonControl>();
         foreach (RibbonControl rc in context.RibbonControls)
         {
            if (!msCommandsNeedDisable.Contains(rc.UniqueIdentifier))
            {
               if (!(rc is RibbonControlSeperator) || tmpRibbonControls.Count == 0 || !(tmpRibbonControls[tmpRibbonControls.Count - 1] is RibbonControlSeperator))
               {
                  tmpRibbonControls.Add(rc);
               }
            }
         }

         // The list is cleared and refilled rather than edited in place while it is being
         // enumerated.
         context.RibbonControls.Clear();

         foreach (RibbonControl rc in tmpRibbonControls)
         {
            context.RibbonControls.Add(rc);
         }

         // The exit button is appended after the filtered items, and only when the exit command is
         // enabled.
         Command command = Application.CommandManager.Commands[Globals.CommandExitDetailView];
         RibbonControlButton rcb = Application.ControlManager.LookUpRibbonControlByCommand(command) as RibbonControlButton;
         if (command != null && command.Enabled)
         {
            context.RibbonControls.Add(rcb);
         }
      }

      /// <summary>
      /// Ends the mode through the broker rather than by calling ExitDetailViewMode directly.
      /// </summary>
      private void ReturnButton_OnButtonClick(object sender, EventArgs e)
      {
         DetailViewModeBroker.Instance.EndDetailViewMode();
      }

      /// <summary>
      /// While the mode is active, any ActivateTraitLayer message is removed from the active
      /// document's queue as soon as it has been added.
      /// </summary>
      private void MessageQueueEvents_OnMessageAdded(MessageQueueEventContext context)
      {
         if (context.Message is ActivateTraitLayer)
         {
            if (context.Timing == EventContextTiming.After)
            {
               if (Document != null)
               {
                  Document.DefaultWindow.MessageQueue.Remove(context.Message);
               }
            }
         }
      }

      /// <summary>
      /// Write-only. It toggles the return ribbon page, and does nothing if the ribbon has no such
      /// page.
      /// </summary>
      private bool ShowReturnPage
      {
         set
         {
            RibbonPage pageReturn = Application.ControlManager.Ribbon.Pages[Globals.RibbonPageReturn];
            if (pageReturn != null)
            {
               pageReturn.Visible = value;
            }
         }
      }

      /// <summary>
      /// Shows only the HUDs recorded by HideHUDs, then empties the record.
      /// </summary>
      private void ShowHUDs()
      {
         foreach (HeadsUpDisplay hud in mDisabledHUDs)
         {
            hud.Show();
         }

         mDisabledHUDs.Clear();
      }

      /// <summary>
      /// For each listed id, only the first HUD with that id that is currently showing is recorded.
      /// Hiding happens after the scan, so the enumeration of HeadsUpDisplays is not disturbed.
      /// </summary>
      private void HideHUDs()
      {
         foreach (string sHUD in msHUDsNeedDisable)
         {
            foreach (HeadsUpDisplay hud in Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
            {
               if (hud.UniqueIdentifier == sHUD && hud.IsShowing())
               {
                  mDisabledHUDs.Add(hud);

                  break;
               }
            }
         }

         foreach (HeadsUpDisplay hud in mDisabledHUDs)
         {
            hud.Hide();
         }
      }

      /// <summary>
      /// Resolved through the detail view on every access.
      /// </summary>
      private Autodesk.Catalyst.Components.Framework.Objects.Application Application
      {
         get { return mDetailView.Application; }
      }

      /// <summary>
      /// This is the document active at the time of the call, not necessarily the one that was
      /// active on entry.
      /// </summary>
      private Autodesk.Catalyst.Components.Framework.Objects.Document Document
      {
         get { return Application.ActiveDocument; }
      }

      private void HideMaskModifier()
      {
         // Collected first and removed afterward, so the manipulator collection is not changed
         // during its own enumeration.
         List<Manipulator> manipulators = new List<Manipulator>();

         foreach (Manipulator manipulator in Application.ActiveDocument.Manipulators)
         {
            if (manipulator is ManipulatorForDetailViewMask)
            {
               manipulators.Add(manipulator);
            }
         }

         foreach (Manipulator manipulator in manipulators)
         {
            Application.ActiveDocument.Manipulators.RemoveManipulator(manipulator);
         }
      }

      /// <summary>
      /// A new filter instance is built on every entry. HideReturnButton removes it by the
      /// reference stored in mFilterMode, so that field must not be replaced while the mode is
      /// active.
      /// </summary>
      private void ShowReturnButton()
      {
         mFilterMode = new SiblingFilterSelectionMode(DetailViewMaskSelectionMode.Instance, AnnotationSelectionMode.Instance);
         mFilterMode.Add(ModifierSelectionMode.Instance);
         mFilterMode.Add(LeafComponentSelectionMode.Instance);
         mFilterMode.Add(DimensionSelectionMode.Instance);

         Application.EventManager.SelectionEvents.PushSelectionMode(mFilterMode);

         mDetailViewHUD.Show();

         // Attached on every show and detached in HideReturnButton. Keeping the two balanced
         // prevents one click from running the handler more than once.
         mDetailViewHUD.ReturnButton.OnButtonClick += ReturnButton_OnButtonClick;
      }

      private void HideReturnButton()
      {
         Application.EventManager.SelectionEvents.RemoveSelectionMode(mFilterMode);

         mDetailViewHUD.Hide();

         mDetailViewHUD.ReturnButton.OnButtonClick -= ReturnButton_OnButtonClick;
      }

      /// <summary>
      /// Every += here has a matching -= in UnAdvise. If one is missing, that handler keeps running
      /// after the mode ends.
      /// </summary>
      private void Advise()
      {
         DocumentEvents documentEvents = Application.EventManager.DocumentEvents;
         documentEvents.OnDocumentEventDeactivated += documentEvents_OnDocumentEventDeactivated;
         documentEvents.OnDocumentEventFileTranslation += documentEvents_OnDocumentEventFileTranslation;

         ContextMenuEvents contextMenuEvents = Application.EventManager.ContextMenuEvents;
         contextMenuEvents.OnContextMenuEventQuerySource += contextMenuEvents_OnContextMenuEventQuerySource;
         contextMenuEvents.OnContextMenuEventQueryContents += contextMenuEvents_OnContextMenuEventQueryContents;

         Application.EventManager.MessageQueueEvents.OnMessageAdded += MessageQueueEvents_OnMessageAdded;
      }

      private void UnAdvise()
      {
         DocumentEvents documentEvents = Application.EventManager.DocumentEvents;
         documentEvents.OnDocumentEventDeactivated -= documentEvents_OnDocumentEventDeactivated;
         documentEvents.OnDocumentEventFileTranslation -= documentEvents_OnDocumentEventFileTranslation;

         ContextMenuEvents contextMenuEvents = Application.EventManager.ContextMenuEvents;
         contextMenuEvents.OnContextMenuEventQuerySource -= contextMenuEvents_OnContextMenuEventQuerySource;
         contextMenuEvents.OnContextMenuEventQueryContents -= contextMenuEvents_OnContextMenuEventQueryContents;

         Application.EventManager.MessageQueueEvents.OnMessageAdded -= MessageQueueEvents_OnMessageAdded;
      }

      /// <summary>
      /// Returns at once if there is no active document or window. It waits only once: if any
      /// TerminateCommand is queued, it sleeps 500 ms on the calling thread and then pumps the
      /// queue a single time.
      /// </summary>
      private void WaitingToEndCameraChange()
      {
         if ((Application.ActiveDocument == null) || (Application.ActiveDocument.DefaultWindow == null))
         {
            return;
         }

         MessageQueue messageQueue = Application.ActiveDocument.DefaultWindow.MessageQueue;

         if (messageQueue.Any((Message msg) => msg is TerminateCommand))
         {
            System.Threading.Thread.Sleep(500);

            Application.ActiveDocument.DefaultWindow.MessageQueue.Pump();
         }
      }

      private Dictionary<RibbonControlButton, Command> mButtonsNeedRestore = new Dictionary<RibbonControlButton, Command>();
      private Dictionary<ApplicationMenuItem, Command> mMenuItemsNeedRestore = new Dictionary<ApplicationMenuItem, Command>();
      /// <summary>
      /// The HUDs hidden on entry. Exit empties this list on both of its paths.
      /// </summary>
      private IList<HeadsUpDisplay> mDisabledHUDs = new List<HeadsUpDisplay>();

      /// <summary>
      /// Matched against HeadsUpDisplay.UniqueIdentifier in HideHUDs.
      /// </summary>
      private static readonly IList<string> msHUDsNeedDisable = new List<string>
                                                                   {
                                                                      "Novastar-HUD-StoryboardEditor",
                                                                      "Novastar-UI-PublishAreaOptions",
                                                                      "Novastar-UI-PublishArea",
                                                                   };

      /// <summary>
      /// Commands suspended on entry, resumed on exit, and removed from context menus while the
      /// mode is active. String entries must exactly match the registered ids, because entries that
      /// do not match are skipped silently.
      /// </summary>
      private static readonly IList<string> msCommandsNeedDisable = new List<string>
                                                                   {
                                                                      Globals.CommandCreateDetailView,
                                                                      Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandFileNew,
                                                                      Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileInsert,
                                                                      Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileOpen,
                                                                      Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileOpenFromMRU,
                                                                      Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandPaste,
                                                                      "Autodesk.Catalyst.Novastar.UI.Update.CommandAssetsUpdateAll",
                                                                      "Autodesk.Catalyst.Novastar.UI.Update.CommandSetUpdatePaths",
                                                                      "Autodesk.Catalyst.Novastar.UI.Update.CommandReplaceFromLocal",
                                                                      "Autodesk.Catalyst.Novastar.UI.Update.CommandReplaceFromVault",
                                                                      "Autodesk.Catalyst.Novastar.UI.Update.CommandCheckFileStatus",
                                                                      Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandEditTable,
                                                                      Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandExportTable,
                                                                      PlugIn.Globals.CommandCreatePartsListForContextMenu,
                                                                      PlugIn.Globals.CommandCreatePartsListForRibbon,
                                                                      PlugIn.Globals.CommandEditTableAnnotation,
                                                                      PlugIn.Globals.CommandAutoBalloon,
                                                                      PlugIn.Globals.CommandPublishOffCanvas,
                                                                      PlugIn.Globals.CommandExportTableAnnotation,
                                                                      PlugIn.Globals.CommandAcivatePreviewDetailView,
                                                                      PlugIn.Globals.CommandExitPreviewDetailView,
                                                                      //Commands
                                                                      "Autodesk.Catalyst.Novastar.Components.Application.CommandWelcomeScreen",
                                                                      // Publish Document
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishAVI.CommandPublishAVI",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.CommandPublishDWF",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishFlash.CommandPublishFlash",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishImage.CommandPublishImage",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishPDF.CommandPublishPDF",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishPowerPoint.CommandPublishPowerPoint",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishVector.CommandPublishVector",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile.CommandPublishMobile",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.PublishWord.CommandPublishWord",
                                                                      // Explode
                                                                      "Autodesk.Catalyst.Novastar.UI.Explode.CommandAutoExplode",
                                                                      "Autodesk.Catalyst.Novastar.UI.Explode.CommandExplodeAllParts",
                                                                      "Autodesk.Catalyst.Novastar.UI.Explode.CommandExplodeDirectChildren",
                                                                      "Autodesk.Catalyst.Novastar.UI.Explode.CommandPull",
                                                                      // storyboard & snapshot, & thumbnail view
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.CreateSnapshotCommand",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.CreateStoryboardCommand",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ThumbnailViewCommand",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlayCommand",
                                                                      // Vault
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandCheckIn",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandCheckOut",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandUndoCheckOut",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandLogIn",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandLogInVDF",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandLogOut",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandOpen",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandGoToWorkspace",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandInsert",
                                                                      "Autodesk.Catalyst.Novastar.PlugIns.VaultAddin.CommandRefresh",
                                                                      // Cloud Support
                                                                      "Autodesk.Catalyst.PlugIns.CloudSupport.Commands.CloudFileOpenCommand",
                                                                      "Autodesk.Catalyst.PlugIns.CloudSupport.Commands.SaveAsCloudFileCommand",
                                                                      "Autodesk.Catalyst.PlugIns.CloudSupport.Commands.RecoverCloudFileCommand",
                                                                   };

      /// <summary>
      /// True only between a completed EnterDetailViewMode and the start of ExitDetailViewMode.
      /// </summary>
      private bool bEntered;
      private DetailView mDetailView;
      /// <summary>
      /// The selection mode pushed in ShowReturnButton, kept so that the same instance can be
      /// removed again.
      /// </summary>
      private SiblingFilterSelectionMode mFilterMode;
      private DetailViewHUD mDetailViewHUD;
      /// <summary>
      /// The storyboard entry that was active on the sheet before entry, reactivated on exit.
      /// </summary>
      private SnapshotSequenceEntry mActiveSnapshotEntry;
   }
}
