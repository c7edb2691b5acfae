namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands
{
    #region Using Directives

    using System;
    using System.Collections.Generic;

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using PlugIn = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;

    #endregion

    /// <summary>
    /// Updates the dirty snapshots in the storyboard.
    /// </summary>
    public class UpdateThumbnailCommand : CommandForStoryboardEditor
    {

        #region Constructor/destructor

        public UpdateThumbnailCommand(Application application)
            : base(application)
        {

        }
        #endregion

        #region Public Methods and Properties
        public override string UniqueIdentifier
        {
            get
            {
                return PlugIn.Globals.UpdateThumbnailCommand;
            }
        }


        /// <summary>
        /// Overridden to determine if this object is currently enabled
        /// for execution.   
        /// </summary>
        /// <value>True if this objet can currently process a command execution.</value>
        public override bool Enabled
        {
            get
            {
                // Beyond the base conditions, the storyboard editor overlay must also be present.
                return base.Enabled && this.StoryboardEditor != null;
            }
        }

        internal Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor StoryboardEditor
        {
            get
            {
                // Returns the first StoryboardEditor among the default window's overlays. Returns
                // null when there is no document, window or overlay list, or when none match.
                Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor storyboardEditor = null;

                if ((this.Application.ActiveDocument == null) ||
                    (this.Application.ActiveDocument.DefaultWindow == null) ||
                    (this.Application.ActiveDocument.DefaultWindow.HeadsUpDisplays == null))
                {
                    return null;
                }

                foreach (HeadsUpDisplay hud in this.Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
                {
                    if (hud is Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor)
                    {
                        storyboardEditor = hud as Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;
                        break;
                    }
                }

                return storyboardEditor;
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute()
        {
            // The execute context must be the storyboard itself.
            Storyboard storyboard = this.ExecuteContext as Storyboard;
            List<SnapshotSequenceEntry> snapshotSequenceEntries = new List<SnapshotSequenceEntry>();

            // Collects only the entries whose snapshot is marked dirty. Clean snapshots are never
            // touched.
            storyboard.Sequence.FilterSnapshot(
                delegate(SnapshotSequenceEntry sne)
                {
                    return sne.Snapshot.Dirty;
                }, ref snapshotSequenceEntries);
            // With no dirty snapshots, nothing changes: no cursor, no progress bar and no layer
            // switch.
            if (snapshotSequenceEntries.Count > 0)
            {
                Autodesk.Catalyst.UI.Common.Utility.AnimatedBusyCursor busyCursor = new Autodesk.Catalyst.UI.Common.Utility.AnimatedBusyCursor(storyboard.Document);
                // The current status text is kept so the finally block can put it back.
                string burntStatusBarText = Application.StatusBarText;
                ProgressBar appProgressBar = Application.ControlManager.ProgressBar;

                Autodesk.Catalyst.Components.Interfaces.Events.TraitSystemEvents traitSystemEvents = Application.ApplicationInstance.EventManager["Catalyst-Events-TraitSystem"] as Autodesk.Catalyst.Components.Interfaces.Events.TraitSystemEvents;

                TraitSystem traitSystem = storyboard.Document.ActiveSheet.TraitSystem;
                // Returns before anything is suspended or shown, so nothing needs undoing. The
                // busy cursor is created but never started.
                if (traitSystem == null)
                    return;

                // Each snapshot is activated in turn, so the layer active at the start is
                // remembered and restored in the finally block.
                TraitLayer traitLayerActive = traitSystem.ActiveTraitLayer;

                // Note:   Turn off event firing during this updating.
                // Repaints are suppressed as well since they cause problems accessing the
                // geometry
                try
                {
                    // DrawSuspend and IncrementPauses pair with DrawResume and DecrementPauses in
                    // the finally block, so both are undone even if the loop throws.
                    storyboard.Document.DrawSuspend();
                    traitSystemEvents.IncrementPauses();

                    busyCursor.Start();
                    Application.StatusBarText = Properties.Resources.StatusBarTextForUpdateThumbnails;
                    appProgressBar.Visible = true;
                    appProgressBar.Current = 0;
                    // Progress runs from 1 to Count. For example, three dirty snapshots show 1, 2
                    // and 3.
                    appProgressBar.Count = snapshotSequenceEntries.Count;

                    int progressIndex = 0;

                    foreach (SnapshotSequenceEntry snapshotSequenceEntry in snapshotSequenceEntries)
                    {
                        //
                        // GC Object table - when users click on the object get the
                        // right snapshot.   If you do not do this object table gets cleared out when storyboard
                        // gets cleared, (PropagationEventsOn).
                        // 
                        storyboard.Document.Storage.StorageProvider.GCObjectTable();


                        Snapshot snapshot = snapshotSequenceEntry.Snapshot;
                        // The bar advances before the work and counts snapshots that fail as well
                        // as those that succeed.
                        appProgressBar.Current = ++progressIndex;
                        try
                        {
                            // need to turn on and off Suppress Clone , to prevent from firing the (clone event so view and sheet
                            // just configures this particular snpshot traitLayer.  In a normal cloning the traitLayer is passed and 
                            // all snapshots are updated, but with configure only this particular traitlayer gets configured.
                            snapshot.SuppressClone = true;
                            traitSystem.ActivateTraitLayer(snapshot);
                            snapshot.PrepareSavedSnapshot();
                            // The dirty flag is cleared only after a successful prepare. A
                            // snapshot that fails stays dirty and is picked up on the next run.
                            snapshot.Dirty = false;
                        }
                        catch (Exception)
                        {
                            // Levels of indirection in tests is too great.
                            // sometimes the test fails due to heap size, so the failure is caught
                            // and the remaining snapshots are still updated.
                        }
                        finally
                        {
                            // need to turn on and off Suppress Clone , to prevent from firing the (clone event so view and sheet
                            // just configures this particular snpshot traitLayer.  In a normal cloning the traitLayer is passed and 
                            // all snapshots are updated, but with configure only this particular traitlayer gets configured.
                            snapshot.SuppressClone = false;
                        }
                    }
                }
                finally
                {
                    // Shows a full bar even if the loop ended early.
                    appProgressBar.Current = snapshotSequenceEntries.Count;
                    Application.StatusBarText = burntStatusBarText;
                    appProgressBar.Visible = false;
                    busyCursor.Stop();
                    // The original layer is restored while events are still paused. Events resume
                    // next, and drawing resumes last.
                    traitSystem.ActivateTraitLayer(traitLayerActive);
                    traitSystemEvents.DecrementPauses();
                    storyboard.Document.DrawResume(true);
                }

            }
        }

        #endregion Protected Methods
    }
}
