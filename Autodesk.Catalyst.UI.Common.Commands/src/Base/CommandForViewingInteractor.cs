using System;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application; 


namespace Autodesk.Catalyst.UI.Common.Commands.Base
{
    /// <summary>
    /// Base for viewing interactors. It provides paired begin/end brackets for camera work and
    /// handlers that refuse every selection query.
    /// </summary>
    public abstract class CommandForViewingInteractor : Interactor
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">the application</param>
        /// <param name="parent">the parent document</param>
        /// <param name="command">the associated command</param>
        public CommandForViewingInteractor(Application application, ModelDocument parent, CommandForViewing command)
            : base(application, parent, command)
            {
            }

        /// <summary>
        /// Where the mouse was at the last event the interactor tracked, in client coordinates.
        /// </summary>
        protected System.Drawing.Point LastCursorPosition { get; set; }

        /// <summary>
        /// Set to record history? Override in subclass as needed.
        /// </summary>
        /// <returns>whether or not to record history</returns>
        public virtual bool RecordHistory()
            {
            // Defaults to recording history. Subclasses override it to opt out.
            return true;
            }

        /// <summary>
        /// Call when to start camera transition.
        /// </summary>
        protected void BeginCameraTransition()
            {
            // Selection events stay paused while the pause count is raised. Each Begin must be
            // followed by exactly one End, which undoes these steps in reverse order.
            this.BeginOperation();
            (this.Command as CommandForViewing)?.BeginCameraTransition();
            this.Application.EventManager.SelectionEvents.IncrementPauses();
            }

        /// <summary>
        /// Call when to end camera transition.
        /// </summary>
        protected void EndCameraTransition()
            {
            // Reverse of BeginCameraTransition: unpause first, end the operation last.
            this.Application.EventManager.SelectionEvents.DecrementPauses();
            (this.Command as CommandForViewing)?.EndCameraTransition();
            this.EndOperation();
            }

        /// <summary>
        /// Call when camera operation begins.
        /// </summary>
        public void BeginCameraOperation()
            {
            // Begin and End both read the active sheet's camera at call time, so the active sheet
            // must not change between the two calls.
            this.BeginOperation();
            this.ModelDocument.ActiveModelSheet.ActiveCamera.BeginOperation();
            this.ModelDocument.ActiveModelSheet.ActiveCamera.BeginChange(true);
            this.Application.EventManager.SelectionEvents.IncrementPauses();
            }

        /// <summary>
        /// Call when camera operation ends.
        /// </summary>
        public void EndCameraOperation()
            {
            // Exact reverse of BeginCameraOperation, so the nesting of operation, change and pause
            // is unwound correctly.
            this.Application.EventManager.SelectionEvents.DecrementPauses();
            this.ModelDocument.ActiveModelSheet.ActiveCamera.EndChange();
            this.ModelDocument.ActiveModelSheet.ActiveCamera.EndOperation();
            this.EndOperation();
            }

        /// <summary>
        /// Advise for SelectPermitted events.
        /// </summary>
        public void AdviseSelectPermitted()
            {
            // Subscribes five veto handlers. Each call adds another subscription, so every Advise
            // needs its own UnAdviseSelectPermitted.
            SelectionEvents events = this.Application.EventManager.SelectionEvents;
            events.OnSelectionEventPreSelectPermitted += new SelectionEventQueryContextHandler(this.SelectionEvents_OnPreSelectPermitted);
            events.OnSelectionEventSelectPermitted += new SelectionEventQueryContextHandler(this.SelectionEvents_OnSelectPermitted);
            events.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectAreaPermitted);
            events.OnSelectionEventUnSelectPermitted += new UnSelectEventQueryContextHandler(this.selectionEvents_OnSelectionEventUnSelectPermitted);
            events.OnSelectionEventUnPreSelectPermitted += new SelectionEventQueryContextHandler(this.selectionEvents_OnSelectionEventUnPreSelectPermitted);
            }

        /// <summary>
        /// Unadvise for select permitted events.
        /// </summary>
        public void UnAdviseSelectPermitted()
            {
            SelectionEvents events = this.Application.EventManager.SelectionEvents;
            events.OnSelectionEventPreSelectPermitted -= new SelectionEventQueryContextHandler(this.SelectionEvents_OnPreSelectPermitted);
            events.OnSelectionEventSelectPermitted -= new SelectionEventQueryContextHandler(this.SelectionEvents_OnSelectPermitted);
            events.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(this.selectionEvents_OnSelectionEventSelectAreaPermitted);
            events.OnSelectionEventUnSelectPermitted -= new UnSelectEventQueryContextHandler(this.selectionEvents_OnSelectionEventUnSelectPermitted);
            events.OnSelectionEventUnPreSelectPermitted -= new SelectionEventQueryContextHandler(this.selectionEvents_OnSelectionEventUnPreSelectPermitted);
            }

        /// <summary>
        /// Handler for pre-select permitted.
        /// </summary>
        /// <param name="context">the context</param>
        protected void SelectionEvents_OnPreSelectPermitted(SelectionEventQueryContext context)
            {
            // A null context is ignored. Otherwise the query is always refused; the other four
            // handlers follow the same rule.
            if (null != context)
                {
                context.IsPermitted = false;
                }
            }

        /// <summary>
        /// Handler for select permitted.
        /// </summary>
        /// <param name="context">the context</param>
        protected void SelectionEvents_OnSelectPermitted(SelectionEventQueryContext context)
            {
            if (null != context)
                {
                context.IsPermitted = false;
                }
            }

        /// <summary>
        /// Handler for select area permitted.
        /// </summary>
        /// <param name="context">the context</param>
        protected void selectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
            {
            if (null != context)
                {
                context.IsPermitted = false;
                }
            }

        /// <summary>
        /// Handler for unselect permitted.
        /// </summary>
        /// <param name="context">the context</param>
        protected void selectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
            {
            if (null != context)
                {
                context.IsPermitted = false;
                }
            }

        /// <summary>
        /// Handler for pre-unselect permitted.
        /// </summary>
        /// <param name="context">the context</param>
        protected void selectionEvents_OnSelectionEventUnPreSelectPermitted(SelectionEventQueryContext context)
            {
            if (null != context)
                {
                context.IsPermitted = false;
                }
            }

        /// <summary>
        /// To check the hotkey is enabled or not.
        /// </summary>
        /// <returns>whether the hotkey is operating for this command</returns>
        internal bool CheckHotkeyEnabled()
            {
            // True only while the hotkey manager is operating and its active command is this
            // interactor's command.
            return this.Application.HotKeyManager.ActiveCommandId.Equals(this.Command.UniqueIdentifier) && this.Application.HotKeyManager.IsOperating;
            }

        /// <summary>
        /// The model document.
        /// </summary>
        public ModelDocument ModelDocument
            {
            get
                {
                // Null when the document is not a ModelDocument.
                return this.Document as ModelDocument;
                }
            }

        /// <summary>
        /// Model 3D sheet.
        /// </summary>
        public ModelSheet3D ModelSheet3D
            {
            get
                {
                // Null when the active sheet is not a 3D sheet.
                return this.ModelDocument.ActiveModelSheet as ModelSheet3D;
                }
            }
        }
    }
