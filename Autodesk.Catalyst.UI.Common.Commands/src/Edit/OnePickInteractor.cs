using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Framework.Services;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
    {
    /// <summary>
    /// Interactor to allow user to choose a point, then call back a handler.
    /// </summary>
    internal class OnePickInteractor : Interactor
        {
        /// <summary>
        /// A class that determines what type of geometry to allow the user to select.
        /// </summary>
        private TargetType mTarget = TargetType.Point;

        /// <summary>
        /// Code to be called after the point picking action is complete.
        /// </summary>
        private OnePickInteractorSelectionHandler mCallAfterSelection;

        /// <summary>
        /// Code to be called at the end of the interaction.
        /// </summary>
        private OnePickInteractorEndHandler mCallAtEnd;

        /// <summary>
        /// Invoked from OnEnd for every ending reason, after the interactor has unsubscribed and
        /// popped its selection mode. When null, nothing is called.
        /// </summary>
        internal OnePickInteractorEndHandler OnEnded
            {
            get
                {
                return mCallAtEnd;
                }

            set
                {
                mCallAtEnd = value;
                }
            }

        /// <summary>
        /// Gets or sets the type of target to select (Point of geometry vs. Edge direction vs. Face Normal).
        /// </summary>
        public TargetType Target
            {
            get
                {
                return mTarget;
                }

            set
                {
                mTarget = value;
                }
            }

        /// <summary>
        /// Gets or sets the handler after a successful selection is made.
        /// </summary>
        public OnePickInteractorSelectionHandler OnSelection
            {
            get
                {
                return mCallAfterSelection;
                }

            set
                {
                mCallAfterSelection = value;
                }
            }

        /// <summary>
        /// Constructor.
        /// </summary>
        public OnePickInteractor(Application application, Document document, Command command) : base(application, document, command)
            {
            }

        /// <summary>
        /// Called when the interactor is made active (e.g. is on top of the interactor stack).
        /// </summary>
        public override void OnBegin()
            {
            // Every Advise pushes one selection mode, and the matching UnAdvise in OnSuspend or
            // OnEnd pops it, so the mode stack stays balanced.
            this.Advise();
            }
        
        /// <summary>
        /// Called when the interactor is "pushed down" the stack, but not popped off yet (e.g. another one is on top now).
        /// </summary>
        public override void OnSuspend()
            {
            this.UnAdvise();
            }

        /// <summary>
        /// Called when a suspended interactor is made current again.
        /// </summary>
        public override void OnResume()
            {
            this.Advise();
            }

        /// <summary>
        /// Called when the interactor is ending (e.g. user has completed their action).
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
            {
            this.UnAdvise();
            if (this.mCallAtEnd != null)
                {
                this.mCallAtEnd.Invoke();
                }
            }

        #region Event handling
        /// <summary>
        /// Advise the framework that this interactor wants to be called at the proper times.
        /// </summary>
        private void Advise()
            {
            // Point keeps the application's default mode. Target is read only here, so a change
            // while active takes effect on the next Begin or Resume.
            SelectionMode mode = this.Application.ServiceManager.ApplicationService.DefaultSelectionMode;
            if (this.mTarget == TargetType.EdgeDir)
                {
                // Change to wireframe selection mode
                mode = LineSelectionMode.Instance;
                }
            else if (this.mTarget == TargetType.FaceNormal)
                {
                // Change to shaded selection mode
                mode = MeshSelectionMode.Instance;
                }

            SelectionEvents events = this.Application.EventManager.SelectionEvents;
            // This push must be matched by exactly one PopSelectionMode in UnAdvise, or the
            // selection mode stays in force after this interactor.
            events.PushSelectionMode(mode);

            // Make sure we're the only one receiving events.
            events.OnSelectionEventUnSelectPermitted += new UnSelectEventQueryContextHandler(this.selectionEvents_OnSelectionEventUnSelectPermitted);
            events.OnSelectionEventSelectPermitted += new SelectionEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectPermitted);
            }

        /// <summary>
        /// Handle unselect permitted.
        /// </summary>
        /// <param name="context">the context.</param>
        private void selectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
            {
            // Refusing every unselect keeps the existing selection intact while the user picks.
            context.IsPermitted = false;
            }

        /// <summary>
        /// Handle select permitted
        /// </summary>
        /// <param name="context">the context.</param>
        private void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
            {
            // The pick is refused, so the document selection does not change, but its context
            // still reaches the callback. The interactor then ends after the first pick, and
            // OnEnded runs after OnSelection.
            context.IsPermitted = false;
            if (this.mCallAfterSelection != null)
                {
                this.mCallAfterSelection.Invoke(this, context);
                }

            this.End();
            }

        /// <summary>
        /// UnAdvise the framework that this interactor wants to be called at the proper times.
        /// </summary>
        private void UnAdvise()
            {
            // Mirrors Advise. Removing with a newly built delegate works because delegates compare
            // equal by target and method.
            SelectionEvents events = this.Application.EventManager.SelectionEvents;
            events.PopSelectionMode();
            events.OnSelectionEventSelectPermitted -= new SelectionEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectPermitted);
            events.OnSelectionEventUnSelectPermitted -= new UnSelectEventQueryContextHandler(this.selectionEvents_OnSelectionEventUnSelectPermitted);
            }
        #endregion

        /// <summary>
        /// Does the command clears the selection on end.
        /// </summary>
        /// <returns>always false</returns>
        public override bool ClearSelectionOnEnd()
            {
            // Whatever was selected before the pick stays selected when the interactor ends.
            return false;
            }

        /// <summary>
        /// Describes what the user is selecting for.
        /// </summary>
        public enum TargetType
            {
            /// <summary>
            /// Only allow the user to select points.  Will take what is under the cursor.
            /// </summary>
            Point = 1,

            /// <summary>
            /// Only allow the user to select edges.
            /// </summary>
            EdgeDir = 2,

            /// <summary>
            /// Only allow the user to select faces/meshes.
            /// </summary>
            FaceNormal = 3
            }
        }
    }
