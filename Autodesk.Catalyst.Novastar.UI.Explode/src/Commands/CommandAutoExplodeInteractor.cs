/*
 * Runs an automatic explode of the given model objects, lets the user tune it through a HUD with
 * step and scale sliders, and then either commits the exploded state or exports it as storyboard
 * snapshots. The constructor does the heavy work before the interactor begins: Initialize captures
 * the trait system state as a baseline, and PreProcess builds the explode layers into a presenter.
 * PreProcessed is true only when that build succeeded, and it gates both OnBegin and OnEnd. HUD
 * events move the presenter and redraw the document. Leaving the interactor either records the
 * change in transactions or returns the sheet to the captured baseline.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode;
using Autodesk.Catalyst.Novastar.UI.Explode.HUDs;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    using Components = Autodesk.Catalyst.Components;
    using Controls = Autodesk.Catalyst.UI.Controls;
    using Documents = Autodesk.Catalyst.Novastar.Components.Documents;

    /// <summary>
    /// Interactor that owns the presenter, the HUD panel and the baseline trait state for one
    /// auto-explode session.
    /// </summary>
    internal class CommandAutoExplodeInteractor : AreaSelectionInteractor
    {
        #region Constructor
        /// <summary>
        /// The whole explode build runs synchronously inside this constructor, through Initialize.
        /// A canceled or failed build leaves PreProcessed false, so the interactor later begins and
        /// ends without doing anything.
        /// </summary>
        public CommandAutoExplodeInteractor(Components.Framework.Objects.Application app, ModelDocument doc, CommandForModel command, IList<PathedObject> pathedObjects)
            : base(app, doc, command)
        {
            AreaSeletion = true;
            mPathedObjects = pathedObjects;
            // The progress wrapper's Canceled flag is what ReportProgress polls while the layers
            // are being built.
            mProgress = new ProgressAndAbort(new Controls.Dialog.CommonProgressDialog(Application));

            Initialize();

            UIInteractButtonState = Components.Framework.Objects.Interactor.UIInteractButtonStates.Pending;
        }

        #endregion

        #region Implemented abstract methods

        public override bool IsTransient()
        {
            return false;
        }

        //override this and return false, when using with a command
        public override bool ClearSelectionOnEnd()
        {
            return false;
        }

        /// <summary>
        /// Ribbon categories may switch only while no interaction is in progress.
        /// </summary>
        public override bool AllowRibbonCategoryExchange
        {
            get
            {
                return !IsInteracting;
            }
        }

        /// <summary>
        /// Does nothing, not even base.OnBegin, when the build did not succeed. The mode object is
        /// created on first use and reused if the interactor begins again.
        /// </summary>
        public override void OnBegin()
        {
            if (PreProcessed)
            {
                base.OnBegin();
                Advise();
                if (mAutoExplodeMode == null)
                {
                    mAutoExplodeMode = new AutoExplodeMode(this);
                }
                mAutoExplodeMode.EnterAutoExplodeMode();
                ShowExplodePanel();
                UIInteractButtonState = Components.Framework.Objects.Interactor.UIInteractButtonStates.Pressed;
            }
        }

        /// <summary>
        /// Suspending deactivates the panel and resuming reactivates it, so HUD input is ignored
        /// while another interactor is on top.
        /// </summary>
        public override void OnSuspend()
        {
            base.OnSuspend();
            UnAdvise();
        }

        public override void OnResume()
        {
            base.OnResume();
            Advise();
        }

        /// <summary>
        /// Order matters here. The panel is deactivated and hidden first, which also detaches the
        /// HUD handlers. Any ending other than Completed then returns the sheet to the baseline,
        /// and only after that is auto-explode mode left.
        /// </summary>
        public override void OnEnd(Components.Framework.Objects.Interactor.ReasonsForEnding reason)
        {
            if (PreProcessed)
            {
                base.OnEnd(reason);

                if (!IsSuspended)
                {
                    // If we were suspended, it is because we got disconected and are not really in the event chain
                    UnAdvise();
                }

                HideExplodePanel();

                // The Completed paths (OnDone and an Ok exit from the HUD) have already committed
                // before calling End, so only the other reasons need a restore.
                if (reason != Components.Framework.Objects.Interactor.ReasonsForEnding.Completed)
                {
                    CancelAndExit();
                }

                if (mAutoExplodeMode != null)
                {
                    mAutoExplodeMode.ExitAutoExplodeMode();
                }
            }
        }

        public override Components.Framework.Objects.Interactor.SupportUIInteract UIInteract { get { return Components.Framework.Objects.Interactor.SupportUIInteract.None; } }

        /// <summary>
        /// Commits without exporting to a storyboard, then ends as Completed so that OnEnd skips
        /// the restore.
        /// </summary>
        public override void OnDone()
        {
            CommitAndExit(false);
            End(Components.Framework.Objects.Interactor.ReasonsForEnding.Completed);
        }

        public override void OnCancel()
        {
            base.OnCancel();
        }

        #endregion

        /// <summary>
        /// The slider value is truncated to an int and used as the explode step index.
        /// </summary>
        void explosionHUDEvents_OnExplosionStepChanged(object sender, ValueChangedEventsAgrs e)
        {
            if (mPresenter != null)
            {
                mPresenter.Explode((int)e.Value);
                Application.ActiveDocument.Draw();
            }
        }

        void explosionHUDEvents_OnExplosionScaleChanged(object sender, ValueChangedEventsAgrs e)
        {
            if (mPresenter != null)
            {
                // The scale slider works in percent, so a value of 150 sets a distance factor of
                // 1.5. This matches the ×100 range that Initialize gives the slider.
                mPresenter.DistanceFactor = e.Value / 100;
                Application.ActiveDocument.Draw();
            }
        }

        /// <summary>
        /// Ok commits, and IsAddToStoryBoard chooses between a plain apply and a snapshot export.
        /// Any exit state other than Ok or Cancel is ignored.
        /// </summary>
        private void explosionHUDEvents_OnExplosionExit(object sender, ExitEventArgs e)
        {
            if (e.ExitState == ExitState.Ok)
            {
                CommitAndExit(e.IsAddToStoryBoard);
                End(Components.Framework.Objects.Interactor.ReasonsForEnding.Completed);
            }
            else if (e.ExitState == ExitState.Cancel)
            {
                End(Components.Framework.Objects.Interactor.ReasonsForEnding.Canceled);
            }
        }

        /// <summary>
        /// mExplodeResult starts as Failed, so this stays false until PreProcess creates a
        /// presenter.
        /// </summary>
        public bool PreProcessed
        {
            get
            {
                return mExplodeResult == ExplodeResult.Succeeded;
            }
        }

        #region Helper methods

        /// <summary>
        /// Toggles the panel's Actived flag. It is a no-op when the build failed, because no panel
        /// was ever created.
        /// </summary>
        private void Advise()
        {
            if (mExplodePanel != null)
            {
                mExplodePanel.Actived = true;
            }
        }

        private void UnAdvise()
        {
            if (mExplodePanel != null)
            {
                mExplodePanel.Actived = false;
            }
        }

        /// <summary>
        /// Subscribes the three HUD handlers each time the panel is shown. HideExplodePanel removes
        /// them, so showing and hiding must stay paired.
        /// </summary>
        private void ShowExplodePanel()
        {
            if (mExplodePanel != null)
            {
                mExplodePanel.Show();
                ExplosionHUDEvents hudEvents = mExplodePanel.ExplosionEvents;
                hudEvents.OnExplosionExit += new ExplosionExitHandler(explosionHUDEvents_OnExplosionExit);
                hudEvents.OnExplosionScaleChanged += new ExplosionScaleChangedHandler(explosionHUDEvents_OnExplosionScaleChanged);
                hudEvents.OnExplosionStepChanged += new ExplosionStepChangedHandler(explosionHUDEvents_OnExplosionStepChanged);
            }
        }

        private void HideExplodePanel()
        {
            if (mExplodePanel != null)
            {
                mExplodePanel.Hide();
                ExplosionHUDEvents hudEvents = mExplodePanel.ExplosionEvents;
                // Removing a new delegate works because delegates compare equal when they have the
                // same target and method.
                hudEvents.OnExplosionExit -= new ExplosionExitHandler(explosionHUDEvents_OnExplosionExit);
                hudEvents.OnExplosionScaleChanged -= new ExplosionScaleChangedHandler(explosionHUDEvents_OnExplosionScaleChanged);
                hudEvents.OnExplosionStepChanged -= new ExplosionStepChangedHandler(explosionHUDEvents_OnExplosionStepChanged);
            }
        }
        /// <summary>
        /// The baseline is captured before PreProcess runs, because the build and every later
        /// cancel path restore to it. A null or empty object list skips the build, so the result
        /// stays Failed.
        /// </summary>
        private void Initialize()
        {
            mOriginalState = Application.ActiveDocument.ActiveSheet.TraitSystem.GetState();

            IList<PathedObject> pathedObjects = mPathedObjects;
            if (pathedObjects != null && pathedObjects.Count > 0)
            {
                PreProcess(pathedObjects);
            }

            if (PreProcessed)
            {
                if (mExplodePanel == null)
                {
                    mExplodePanel = new ExplosionHUD(Application, ModelDocument);
                }

                // The session starts fully exploded. With 4 layers, the presenter explodes to step
                // 4 and the step bar spans 0..4 with its thumb at 4.
                if (mPresenter != null && mPresenter.TotalLayer != 0)
                {
                    mPresenter.ExplodeToStep(mPresenter.TotalLayer);
                    mExplodePanel.ExplosionStepBar.MinValue = 0;
                    mExplodePanel.ExplosionStepBar.MaxValue = mPresenter.TotalLayer;
                    mExplodePanel.ExplosionStepBar.Step = mPresenter.TotalLayer;
                    mExplodePanel.ExplosionStepBar.GoToStep(mPresenter.TotalLayer);

                    // The scale bar's range is the presenter's factor range in percent. For
                    // example, factors 0.5..2 give a range of 50..200. The bar is then positioned
                    // with the ratio of the maximum factor to the current one.
                    mExplodePanel.ExplosionScaleBar.MinValue = mPresenter.MinDistanceFactor * 100;
                    mExplodePanel.ExplosionScaleBar.MaxValue = mPresenter.MaxDistanceFactor * 100;
                    mExplodePanel.ExplosionScaleBar.Step = 16;
                    mExplodePanel.ExplosionScaleBar.GoToStep(mPresenter.MaxDistanceFactor / mPresenter.DistanceFactor);
                }
            }
        }

        /// <summary>
        /// Builds the explode layers while drawing is suspended and camera events are paused, with
        /// the camera in perspective. The view size is saved so the finally block can put it back.
        /// A null result from Build counts as Canceled, an empty one as AlreadySeparated, and any
        /// other result creates the presenter and counts as Succeeded.
        /// </summary>
        private void PreProcess(IList<PathedObject> pathedObjects)
        {
            string orignalProcessBarText = Application.ControlManager.StatusBar.Text;
            Application.ControlManager.StatusBar.Text = Properties.Resources.ExplodeSliderProcessBarText;
            Application.ControlManager.ProgressBar.Visible = true;
            Application.ControlManager.ProgressBar.Current = 0;

            Document.DrawSuspend();

            CameraEvents cameraEvents = Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            // The matching DecrementPauses is in the finally block, so it runs even if the build
            // throws.
            cameraEvents.IncrementPauses();

            ModelSheet3D modelSheet = Application.ActiveDocument.ActiveSheet as ModelSheet3D;
            Camera camera = modelSheet.ActiveCamera;
            camera.Projection = CameraProjection.Perspective;

            double width = modelSheet.Scene.View.Width;
            double height = modelSheet.Scene.View.Height;
            Size imageSize = modelSheet.Scene.View.Dimensions;

            VisibilityBasedStrategy strategy = null;
            // Several objects use the serial strategy and a single object uses the one-object
            // strategy. A count of zero leaves the strategy null, so the result stays Failed.
            if (pathedObjects.Count > 1)
            {
                strategy = new ExplodeAllSerialBasedStrategy(pathedObjects, Application);
            }
            else if (pathedObjects.Count == 1)
            {
                strategy = new ExplodeOneStrategy(pathedObjects, Application);
            }

            // Clearing outcomes first means the HasErrorOutcomes check in the finally block
            // reflects only this build.
            OutcomeManager.Instance.ClearOutcomes();

            try
            {
                if (strategy != null)
                {
                    // Objects outside the explode are hidden for the build and made visible again
                    // in the finally block.
                    if (strategy is ExplodeAllStrategy)
                    {
                        (strategy as ExplodeAllStrategy).AutoExplodeContext.SetIrrelevantObjectsVisibility(false);
                    }

                    // Build calls ReportProgress with progress values. Once the user cancels,
                    // ReportProgress returns false.
                    IList<KeyValuePair<Components.Core.Math.Vector3d, ICollection<AutoExplodeItem>>> layers = strategy.Build(ReportProgress);

                    if (layers == null)
                    {
                        mExplodeResult = ExplodeResult.Canceled;
                    }
                    else if (layers.Count == 0)
                    {
                        mExplodeResult = ExplodeResult.AlreadySeparated;
                    }
                    else
                    {
                        mPresenter = new AutoExplodePresenter(layers);
                        mExplodeResult = ExplodeResult.Succeeded;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                mExplodeResult = ExplodeResult.Failed;
                OutcomeManager.Instance.AddOutcome(new OutOfMemoryOutcome());
            }
            catch (Exception ex)
            {
                mExplodeResult = ExplodeResult.Failed;
                OutcomeManager.Instance.AddExceptioin(ex);
            }
            finally
            {
                // Whatever trait changes the build left behind are undone here, so the sheet shows
                // the baseline until the presenter applies a step.
                RestoreToOriginalState();

                View view = modelSheet.Scene.View;
                view.BeginChange();
                view.Width = width;
                view.Height = height;
                view.Dimensions = imageSize;
                view.EndChange(true);

                if (strategy is ExplodeAllStrategy)
                {
                    (strategy as ExplodeAllStrategy).AutoExplodeContext.SetIrrelevantObjectsVisibility(true);
                }

                cameraEvents.DecrementPauses();
                Document.DrawResume(false);

                Application.ControlManager.ProgressBar.Visible = false;
                Application.ControlManager.StatusBar.Text = orignalProcessBarText;

                // The error dialog appears only when the build did not succeed and an error
                // outcome exists. A user cancel with no errors closes silently.
                if (!PreProcessed && OutcomeManager.Instance.HasErrorOutcomes())
                {
                    Outcome o = new Outcome(Properties.Resources.AutoExplodeFailText, OutcomeSeverity.Error);
                    OutcomeManager.Instance.PushOutcome(o);
                    Controls.Dialog.OutcomeDialog dialog = new Controls.Dialog.OutcomeDialog();
                    dialog.HelpTopic = "LINK_ID_EXPLODE.htm";
                    dialog.ShowDialog(OutcomeManager.Instance.GetLastOutcome());
                }
                else if (mExplodeResult == ExplodeResult.AlreadySeparated)
                {
                    Components.Controls.Objects.TaskDialog dialog = new Components.Controls.Objects.TaskDialog(Command.UniqueIdentifier);

                    dialog.MainIcon = Components.Interfaces.Controls.Objects.TaskDialogIcon.Information;
                    dialog.MainInstruction = Properties.Resources.ComponentsAlreadySeparated;
                    dialog.ContentText = Properties.Resources.ComponentsAlreadySeparatedToDo;
                    dialog.WindowTitle = Properties.Resources.ETEnterWindowTitle;
                    dialog.AllowDialogCancellation = true;
                    dialog.CommonButtons = Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok;
                    dialog.DefaultButton = (int)Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok;

                    dialog.Show(Application.MDIParent.Window.Handle);
                }
            }
        }

        /// <summary>
        /// Returns false once the user has canceled in the progress dialog; otherwise it updates
        /// the status bar's progress and continues.
        /// </summary>
        bool ReportProgress(int progress)
        {
            if (mProgress.Canceled)
            {
                return false;
            }
            else
            {
                Application.ControlManager.ProgressBar.Current = progress;
                return true;
            }
        }

        /// <summary>
        /// Commits nothing if the build never produced a panel and presenter. Drawing is suspended
        /// for the commit and resumed afterwards.
        /// </summary>
        private void CommitAndExit(bool exportMultipleSteps)
        {
            if (mExplodePanel == null || mPresenter == null)
            {
                return;
            }

            Document.DrawSuspend();

            if (!exportMultipleSteps)
            {
                Apply();
            }
            else
            {
                ApplyAndSave();
            }

            Document.DrawResume(true);
        }

        /// <summary>
        /// Restores the baseline, then marks the active snapshot, if there is one, as dirty.
        /// </summary>
        private void CancelAndExit()
        {
            RestoreToOriginalState();

            var traitSystem = Application.ActiveDocument.ActiveSheet.TraitSystem;

            Snapshot activeSnapshot = traitSystem.ActiveTraitLayer as Snapshot;
            if (activeSnapshot != null)
            {
                activeSnapshot.Dirty = true;
            }
        }

        /// <summary>
        /// Captures the current exploded state and drops back to the baseline. It then reactivates
        /// the exploded state inside the transaction, so the transaction's change runs from the
        /// baseline to the exploded state.
        /// </summary>
        private void Apply()
        {
            var state = Application.ActiveDocument.ActiveSheet.TraitSystem.GetState();

            RestoreToOriginalState();

            Documents.Objects.IllustrationDocument illustrationDocument = Application.ActiveDocument as Documents.Objects.IllustrationDocument;

            illustrationDocument.BeginTransaction(Command, true);

            Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateState(state);

            illustrationDocument.EndTransaction();
        }

        /// <summary>
        /// Exports the explode steps as snapshots into a storyboard within one multi-transaction.
        /// It needs an illustration sheet with an active storyboard and snapshot; without them it
        /// returns silently, leaving the exploded state as it is.
        /// </summary>
        private void ApplyAndSave()
        {
            var illustartionSheet = ModelDocument.ActiveSheet as Documents.Objects.IllustrationSheet;
            if (illustartionSheet == null || illustartionSheet.ActiveStoryboardSequenceEntry == null || illustartionSheet.ActiveStoryboardSequenceEntry.Storyboard == null || illustartionSheet.ActiveSnapshotSequenceEntry == null || illustartionSheet.ActiveSnapshotSequenceEntry.Snapshot == null)
            {
                return;
            }

            // The current exploded state is saved so it can be put onto the existing snapshot
            // after the inserted snapshots.
            TraitSystemState exportTraitSystemState = illustartionSheet.TraitSystem.GetState();

            StoryboardSequenceEntry storyboradToAdd = illustartionSheet.ActiveStoryboardSequenceEntry;
            // When the active storyboard entry is the sheet's root, the code walks up from the
            // active snapshot's parent. It stops at the root or at the entry directly under it,
            // and asks the user to confirm adding there.
            if (storyboradToAdd == illustartionSheet.StoryboardSequenceEntry)
            {
                StoryboardSequenceEntry parentStoryboardSequenceEntry = illustartionSheet.ActiveSnapshotSequenceEntry.Parent;
                while (parentStoryboardSequenceEntry != illustartionSheet.StoryboardSequenceEntry && parentStoryboardSequenceEntry.Parent != illustartionSheet.StoryboardSequenceEntry)
                {
                    parentStoryboardSequenceEntry = parentStoryboardSequenceEntry.Parent;
                }

                storyboradToAdd = parentStoryboardSequenceEntry;
                Components.Controls.Objects.TaskDialog dialog = new Components.Controls.Objects.TaskDialog(Command.UniqueIdentifier);

                dialog.MainIcon = Components.Interfaces.Controls.Objects.TaskDialogIcon.Information;
                dialog.MainInstruction = Properties.Resources.ETExitMainInstruction + storyboradToAdd.Storyboard.Name + "?";
                dialog.CommonButtons = Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok | Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Cancel;
                dialog.DefaultButton = (int)Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok;
                dialog.ContentText = Properties.Resources.ETExitOk + storyboradToAdd.Storyboard.Name + ";\r\n" + Properties.Resources.ETExitCancel;
                dialog.WindowTitle = Properties.Resources.ETExitWindowTitle;

                int showResult = dialog.Show(Application.MDIParent.Window.Handle);

                // Declining the confirmation restores the baseline and exports nothing.
                if (showResult != (int)Components.Interfaces.Controls.Objects.TaskDialogCommonButtons.Ok)
                {
                    RestoreToOriginalState();
                    return;
                }
            }

            // InsertSnapshot always targets the active storyboard entry, so the chosen target must
            // be made active first.
            if (storyboradToAdd != illustartionSheet.ActiveStoryboardSequenceEntry)
            {
                illustartionSheet.ActiveStoryboardSequenceEntry = storyboradToAdd;
            }

            Documents.Objects.IllustrationDocument illustrationDocument = ModelDocument as Documents.Objects.IllustrationDocument;

            illustrationDocument.SelectionSet.Clear();

            // Snapshots are exported relative to the baseline. An empty or null list returns
            // before any transaction is started.
            LinkedList<Snapshot> snapshotList = mPresenter.ExportSnapshots(illustrationDocument, mOriginalState);

            if (snapshotList == null || snapshotList.Count == 0)
            {
                return;
            }

            TransitionDefaultSettings newTransitionSetting = illustrationDocument.Settings["Catalyst-Settings-TransitionDefaultSettings"] as TransitionDefaultSettings;

            // Everything from here to EndMultiTransaction is grouped into one multi-transaction.
            Application.TransactionManager.StartMultiTransaction(Application.ActiveDocument, Command.UserName, null);

            SnapshotSequenceEntry origenalSnapshotSequenceEntry = illustartionSheet.ActiveSnapshotSequenceEntry;
            // The activation of the original snapshot entry is recorded first, so the group
            // includes that entry's activation.
            Documents.Transactions.TransactionForSnapshotActivation originalSnapshotSequenceEntryTransaction = new Documents.Transactions.TransactionForSnapshotActivation(Application.TransactionManager, illustartionSheet.ActiveSnapshotSequenceEntry);
            Application.TransactionManager.AddToMultiTransaction(originalSnapshotSequenceEntryTransaction);
            originalSnapshotSequenceEntryTransaction.Commit();

            // If the target storyboard contains the original snapshot entry, every exported
            // snapshot except the last is inserted before it. The index advances by 2 because each
            // insertion adds a snapshot and a transition. For example, with the original at 3,
            // inserts go to 3, 5, 7 while the original shifts right.
            if (storyboradToAdd.Storyboard.Sequence.Contains(origenalSnapshotSequenceEntry))
            {
                int index = origenalSnapshotSequenceEntry.Parent.Storyboard.Sequence.IndexOf(origenalSnapshotSequenceEntry);

                foreach (Snapshot snapshot in snapshotList)
                {
                    if (snapshot == snapshotList.Last.Value)
                    {
                        break;
                    }

                    InsertSnapshot(snapshot, index, newTransitionSetting);
                    index += 2;
                }

                RestoreToOriginalState();

                // Both transactions are created while the baseline is active, before the exploded
                // state is activated and the snapshot is marked dirty. The final exported step
                // then ends up on the existing snapshot.
                TraitSystem traitSystem = Application.ActiveDocument.ActiveSheet.TraitSystem;
                TransactionForTraitSystemState transactionForExistingSnapshot = new TransactionForTraitSystemState(Application.TransactionManager, Application.ActiveDocument, traitSystem);

                Snapshot existingSnapshot = traitSystem.ActiveTraitLayer as Snapshot;
                TransactionForSnapshot transactionForSnapshot = new TransactionForSnapshot(Application.TransactionManager, existingSnapshot);

                Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateState(exportTraitSystemState);
                existingSnapshot.Dirty = true;

                Application.TransactionManager.AddToMultiTransaction(transactionForSnapshot);
                transactionForSnapshot.Commit();

                Application.TransactionManager.AddToMultiTransaction(transactionForExistingSnapshot);
                transactionForExistingSnapshot.Commit();
            }
            else
            {
                // Otherwise all exported snapshots go at the start of the storyboard, at indices
                // 0, 2, 4 and so on.
                int index = 0;
                SnapshotSequenceEntry lastSnapshotSequenceEntry = null;

                foreach (Snapshot snapshot in snapshotList)
                {
                    lastSnapshotSequenceEntry = InsertSnapshot(snapshot, index, newTransitionSetting);
                    index += 2;
                }

                RestoreToOriginalState();
                if (lastSnapshotSequenceEntry != null)
                {
                    // This transaction is created from the original entry before the last inserted
                    // entry is activated.
                    Documents.Transactions.TransactionForSnapshotActivation transactionForSnapshotActivation = new Documents.Transactions.TransactionForSnapshotActivation(Application.TransactionManager, origenalSnapshotSequenceEntry);
                    illustartionSheet.ActivateSnapshotSequenceEntry(lastSnapshotSequenceEntry, false);
                    Application.TransactionManager.AddToMultiTransaction(transactionForSnapshotActivation);
                    transactionForSnapshotActivation.Commit();
                }
            }


            // Closes the group opened by StartMultiTransaction at root level.
            Application.TransactionManager.EndMultiTransaction(null, TransactionManager.TransactingUnitLevel.RootLevel);
        }

        /// <summary>
        /// Does nothing if Initialize captured no baseline.
        /// </summary>
        private void RestoreToOriginalState()
        {
            if (mOriginalState != null)
            {
                Application.ActiveDocument.ActiveSheet.TraitSystem.ActivateState(mOriginalState);
            }
        }

        /// <summary>
        /// Inserts the snapshot into the active storyboard's sequence at the given index and adds a
        /// transition entry with value 1.0 for it. Transition defaults are applied when the
        /// document has them. The creation is added to the open multi-transaction, so this must be
        /// called between StartMultiTransaction and EndMultiTransaction.
        /// </summary>
        SnapshotSequenceEntry InsertSnapshot(Snapshot snapshot, int index, TransitionDefaultSettings transitionDefaultSettings)
        {
            Documents.Objects.IllustrationSheet illustrationSheet = ModelDocument.ActiveSheet as Documents.Objects.IllustrationSheet;

            Storyboard storyboard = illustrationSheet.ActiveStoryboardSequenceEntry.Storyboard;

            SnapshotSequenceEntry snapshotSequenceEntry = new SnapshotSequenceEntry(snapshot, illustrationSheet.ActiveStoryboardSequenceEntry);
            storyboard.Sequence.Insert(snapshotSequenceEntry, index);
            TransitionSequenceEntry transitionSequenceEntry = storyboard.Sequence.AddTransitionSequenceEntry(1.0, snapshotSequenceEntry, illustrationSheet.ActiveStoryboardSequenceEntry);

            if (transitionDefaultSettings != null)
            {
                transitionDefaultSettings.ApplyDefault(transitionSequenceEntry.Transition);
            }

            TransactionForCreateSequenceEntry transactionAddTo = new TransactionForCreateSequenceEntry(Application.TransactionManager, snapshotSequenceEntry, transitionSequenceEntry);
            Application.TransactionManager.AddToMultiTransaction(transactionAddTo);
            transactionAddTo.Commit();

            return snapshotSequenceEntry;
        }



        #region Fields

        HUDs.ExplosionHUD mExplodePanel = null;
        IList<PathedObject> mPathedObjects = null;

        /// <summary>
        /// Baseline trait state captured in Initialize. Builds, cancels and exports all restore to
        /// it.
        /// </summary>
        Components.Interfaces.Traits.TraitSystemState mOriginalState = null;

        AutoExplodePresenter mPresenter = null;
        AutoExplodeMode mAutoExplodeMode = null;

        /// <summary>
        /// Defaults to Failed, so PreProcessed stays false unless PreProcess sets Succeeded.
        /// </summary>
        ExplodeResult mExplodeResult = ExplodeResult.Failed;

        /// <summary>
        /// Progress dialog wrapper whose Canceled flag stops the layer build through
        /// ReportProgress.
        /// </summary>
        ProgressAndAbort mProgress = null;
        #endregion
    }
        #endregion
}
