using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Interactor to manage LookAt/Fit command.
    /// </summary>
    internal class CommandLookAtInteractor : CommandForViewingInteractor
        {
        /// <summary>
        /// Keep track of whether we set our selection mode.
        /// </summary>
        bool mIsSetSelectionMode;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">the application</param>
        /// <param name="document">the parent document</param>
        /// <param name="command">the command</param>
        public CommandLookAtInteractor(Application application, ModelDocument document, CommandForViewing command)
            : base(application, document, command)
            {
            }

        /// <summary>
        /// Listens for completed selections and restricts picking to entities and workplanes. The
        /// flag ensures this interactor keeps at most one mode on the stack.
        /// </summary>
        private void Advise()
            {
            this.Application.EventManager.SelectionEvents.OnSelectionEventSelect += new SelectionEventContextHandler(this.SelectionEvents_OnSelectionEventSelect);

            SiblingFilterSelectionMode selectionMode = new SiblingFilterSelectionMode();
            selectionMode.Add(EntitySelectionMode.Instance);
            selectionMode.Add(WorkplaneSelectionMode.Instance);
            // Any mode left from an earlier Advise is popped first, so repeated Advise calls never
            // stack two modes.
            if (this.mIsSetSelectionMode)
                {
                // This may happen if ESC key was pressed while this Interactor was waiting for selection
                this.Application.EventManager.SelectionEvents.PopSelectionMode();
                }
            this.Application.EventManager.SelectionEvents.PushSelectionMode(selectionMode);
            this.mIsSetSelectionMode = true;
            }

        /// <summary>
        /// Clear advise logic.
        /// </summary>
        private void UnAdvise()
            {
            this.Application.EventManager.SelectionEvents.OnSelectionEventSelect -= new SelectionEventContextHandler(this.SelectionEvents_OnSelectionEventSelect);
            // Pops only a mode this interactor pushed. Clearing the flag makes a second UnAdvise a
            // no-op instead of popping another interactor's mode.
            if (this.mIsSetSelectionMode)
                {
                this.Application.EventManager.SelectionEvents.PopSelectionMode();
                this.mIsSetSelectionMode = false;
                }
            }

        /// <summary>
        /// Handler for select event.
        /// </summary>
        /// <param name="context">the context</param>
        private void SelectionEvents_OnSelectionEventSelect(SelectionEventContext context)
            {
            // An empty pick is ignored, and the interactor keeps waiting for another.
            if (null == context.Selection || null == context.Selection.PathedObject)
                {
                return;
                }

            // A selection that is not a ModelSelection triggers no look-at, but still ends the
            // interactor below.
            ModelSelection modelSelection = context.Selection as ModelSelection;
            if (null != modelSelection)
                {
                // Select by group picking only applies to structure work plane.
                if (modelSelection.ModelDocument.SelectionSet[0].Object is WorkPlane)
                    {
                    (this.Command as CommandLookAt).LookAtSelectedObject(Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin,
                                                                         Autodesk.Catalyst.Components.Core.Math.Point3d.kOrigin,
                                                                         Autodesk.Catalyst.Components.Core.Math.Vector3d.kZeroVec,
                                                                         modelSelection.ModelDocument.SelectionSet[0]);
                    // A workplane is passed as the selected object with origin points and a zero
                    // normal. Returning here skips the pick-based path.
                    this.End();
                    return;
                    }

                // With no pick item there is nothing to aim at, but the interactor still ends.
                PickItem pick = modelSelection.PickItem;
                if (null != pick)
                    {
                    // The "full pathed object" is used by selection events, and means the authoritative pathed object.  This is typically what you want.
                    var objectfull = pick.PathedObjectFull;

                    // Stays null when the geometry or its bounds are missing, and the look-at then
                    // receives no center.
                    Autodesk.Catalyst.Components.Core.Math.Point3d? center = null;
                    if (null != pick.Geometry && null != pick.Geometry.Bounds)
                        {
                        center = pick.Geometry.Bounds.Center;
                        }

                    (this.Command as CommandLookAt)?.LookAtSelectedObject(pick.Point, center, pick.Normal, objectfull);
                    }
                }

                // Any non-empty selection ends the interactor, whether or not a look-at was
                // issued.
                this.End();
            }

        /// <summary>
        /// Just-in-time configuration.
        /// </summary>
        public override void OnBegin()
            {
            this.SetDefaultCursor(Resources.CursorLookAt);
            // The area handler attached next is the base one, which refuses every area selection.
            // It is attached and detached together with Advise/UnAdvise.
            this.Advise();

            // Always make available
            this.Application.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectAreaPermitted);
            }

        /// <summary>
        /// Just-in-time shutdown.
        /// </summary>
        public override void OnSuspend()
            {
            this.UnAdvise();

            // Always enable
            this.Application.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectAreaPermitted);
            }

        /// <summary>
        /// The interactor now has focus again.
        /// </summary>
        public override void OnResume()
            {
            // The cursor is reset to the default on resume before listening again.
            this.ActiveCursor = this.DefaultCursor;
            this.Advise();

            // Always enable
            this.Application.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectAreaPermitted);
            }

        /// <summary>
        /// Interactor is done.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
            {
            // When suspended, OnSuspend has already unsubscribed, so the area handler is not
            // removed a second time here.
            if (!this.IsSuspended)
                {
                this.UnAdvise();

                // Always enable
                this.Application.EventManager.SelectionEvents.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectAreaPermitted);
                }
            }

        /// <summary>
        /// Is this command transient?
        /// </summary>
        public override bool IsTransient()
            {
            // Reported as transient to the framework.
            return true;
            }
        }
    }
