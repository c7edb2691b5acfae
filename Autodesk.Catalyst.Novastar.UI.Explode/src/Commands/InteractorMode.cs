using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    /// <summary>
    /// Contract each interactor mode fulfils: a life cycle driven by the interactor, plus its
    /// explode type.
    /// </summary>
    abstract class InteractorMode
    {
        /// <summary>
        /// initialize the mode
        /// its called in OnBegin after the backup of the transient transaction
        /// </summary>
        public abstract void Begin();
        
        /// <summary>
        /// suspend the mode, the data remains
        /// </summary>
        public abstract void Suspend();

        /// <summary>
        /// resume the mode from suspended
        /// its called in OnResume after the transient transaction has been reinitialized
        /// </summary>
        public abstract void Resume();

        /// <summary>
        /// end the mode
        /// its called in OnEnd after the restoration of the transient transaction
        /// </summary>
        public abstract void End();

        /// <summary>
        /// tells the mode that its interactor is suspended
        /// </summary>
        public abstract void OnInteractorSuspend();

        /// <summary>
        /// tells the mode that its interactor is resumed
        /// </summary>
        public abstract void OnInteractorResume();

        /// <summary>
        /// Called by the interactor when Escape is pressed.
        /// </summary>
        public abstract void OnEscapePressed();

        /// <summary>
        /// Write-only. The interactor pushes the type in after any mode switch.
        /// </summary>
        public abstract ExplodeType ExplodeType
        {
            set;
        }
    }
}
