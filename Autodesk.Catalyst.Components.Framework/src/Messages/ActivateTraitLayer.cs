using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Framework.Messages
{
    /// <summary>
    /// Activate Trait Layer Object
    /// </summary>
    public class ActivateTraitLayer : AnimationMessage
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="time">Animation Time</param>
        /// <param name="traitSystem">Trait System</param>
        /// <param name="finalTraitLayer">End Trait Layer</param>
        public ActivateTraitLayer(double time, SheetTraitSystem traitSystem, TraitLayer finalTraitLayer)
            : base((int)time)
        {
            this.mTraitSystem = traitSystem;
            this.mFinalTraitLayer = finalTraitLayer;
            this.mDocument = traitSystem.Sheet.Document;
            this.Processing = false;
        }
        
        /// <summary>
        /// Suspend Message
        /// </summary>
        public override void Suspend()
        {
            // While animating, commands are resumed during a suspend so that input isn't left
            // blocked while the message is on hold.
            if (this.Processing)
            {
                this.ResumeCommands();
            }    
    
            base.Suspend();
        }

        /// <summary>
        /// Resume Message
        /// </summary>
        public override void Resume()
        {
            // Blocks commands again when a message that was mid-animation resumes, matching the
            // suspend step.
            if (this.Processing)
            {
                this.SuspendCommands();
            }    
    
            base.Resume();
        }
            
        /// <summary>
        /// Pre process action.  In this case, prepare trait system for interpolative animations.
        /// </summary>
        public override void PreProcessAnimation()
        {
            // Store initial layer and final layer, suspend the command input, interactors and modifiers and animate.
            this.mInitialTraitLayer = this.mTraitSystem.ActiveTraitLayer;
            this.mContext = new TraitInterpolationContext(this.mInitialTraitLayer, this.mFinalTraitLayer);
            this.SuspendCommands();
            this.mDocument.Interactors.SuspendAll();
            // Modifier and adorner suspension is paired with the Resume calls in
            // PostProcessAnimation.
            this.mDocument.Adorners.Suspend(AdornerFlags.IgnoreForThumbnails);
            this.mDocument.Modifiers.Suspend(true);
            this.Processing = true;
        }
        
        /// <summary>
        /// Interpolate a trait layer via a time delta parameter.
        /// </summary>
        /// <param name="parameter">Time delta</param>
        public override void ProcessAnimation(double parameter)
        {
            // Throws if PreProcessAnimation has not run or PostProcessAnimation already cleared
            // the context.
            this.mContext.Parameter = parameter;
            if (this.mTraitSystem != null)
            {
                this.mTraitSystem.GetInterpolatedLayer(this.mContext);
                this.mTraitSystem.ActivateTraitLayer(this.mContext.InterpolatedState);
                if (this.mTraitSystem.Sheet != null && this.mTraitSystem.Sheet.Document != null)
                {
                    this.mTraitSystem.Sheet.Document.Draw();
                }
            }
        }
        
        /// <summary>
        /// Post process action.  In this, reenable commands, interactors and modifiers and activate the final layer.
        /// </summary>
        public override void PostProcessAnimation()
        {
            // Resume command input, interactors and modifiers and activate the final layer
            this.mDocument.Interactors.ResumeAll();
            // Also takes NoSelectionMode off the selection modes, undoing the push in
            // SuspendCommands.
            this.ResumeCommands();
            this.mDocument.Modifiers.Resume();
            this.mDocument.Adorners.Resume();
            this.Processing = false;
            
            // If this is a snapshot, and the derivative has been modified, update the thumbnail.
            Snapshot snapshot = this.mFinalTraitLayer as Snapshot;
            // Snapshot thumbnails are refreshed only when the target snapshot is dirty.
            if (snapshot != null && snapshot.Dirty)
            {
                snapshot.UpdateThumbnail(true);
            }
            
            // References are released once the animation finishes; after this the accessors return
            // null and the message cannot be processed again.
            this.mInitialTraitLayer = null;
            this.mTraitSystem = null;
            this.mFinalTraitLayer = null;
            this.mContext = null;
        }
        
        /// <summary>
        /// Initial Trait Layer Accessor
        /// </summary>
        public TraitLayer InitialTraitLayer
        {
            get { return this.mInitialTraitLayer; }
        }
        
        /// <summary>
        /// Final Trait Layer Accessor
        /// </summary>
        public TraitLayer FinalTraitLayer
        {
            get { return this.mFinalTraitLayer; }
        }
        
        /// <summary>
        /// Trait System Accessor
        /// </summary>
        public TraitSystem TraitSystem
        {
            get { return this.mTraitSystem; }
        }

        /// <summary>
        /// Returns a flag indicating whether we are currently processing the animation or not.
        /// </summary>
        private bool Processing { get; set; }

        private void SuspendCommands()
        {
            this.mDocument.Application.CommandManager.SuspendAll();
            // Pushing NoSelectionMode blocks selection during the animation; it has to be removed
            // in the same number of calls by ResumeCommands.
            this.mDocument.Application.EventManager.SelectionEvents.PushSelectionMode(NoSelectionMode.Instance);
        }

        private void ResumeCommands()
        {
            this.mDocument.Application.EventManager.SelectionEvents.RemoveSelectionMode(NoSelectionMode.Instance);
            this.mDocument.Application.CommandManager.ResumeAll();
        }
        
        /// <summary>
        /// Private member variables for initial and final trait layers and the trait system.
        /// </summary>
        private TraitLayer                  mInitialTraitLayer;
        private TraitLayer                  mFinalTraitLayer;
        private SheetTraitSystem            mTraitSystem;
        private TraitInterpolationContext   mContext;
        private Document                    mDocument;
    }
}
