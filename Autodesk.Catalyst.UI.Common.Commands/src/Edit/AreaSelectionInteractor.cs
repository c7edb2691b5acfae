/*
 * A base class for model-command interactors that draw a rubber-band marker while the user drags
 * out a selection area. OnBegin and OnResume subscribe to the area-selection and key-up events,
 * while OnSuspend and OnEnd unsubscribe and hide the marker. OnEnd skips this step when the
 * interactor is suspended, because OnSuspend already detached. On begin, the marker is shown and
 * anchored at the mouse location; on move, the document is redrawn; on end, the marker is hidden
 * and the context is handed to the overridable OnSelectionEventSelectAreaEnd. Area selection is
 * requested only while the interactor is interacting and a caller has switched it on through
 * AreaSeletion.
 */
using System.Drawing.Drawing2D;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Properties;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Dimensions.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    public abstract class AreaSelectionInteractor : CommandForModelInteractor
    {
        /// <summary>
        /// Created once in the constructor and reused for every area drag.
        /// </summary>
        MarkerForSelectArea mMarkerForSelectArea;
        /// <summary>
        /// True from an area-begin event until the matching area-end event; exposed to subclasses
        /// as IsAreaSelectionActive.
        /// </summary>
        bool              mbDrawing;
        /// <summary>
        /// Set only through AreaSeletion. It starts false, so this class requests area selection
        /// only after a caller enables it.
        /// </summary>
        bool              mbAreaSelection;

        protected bool IsAreaSelectionActive
        {
            get
            {
                return mbDrawing; 
            }      
        }

        /// <summary>
        /// Write-only switch that the permission handler reads on every query.
        /// </summary>
        public bool AreaSeletion
        {
            set
            {
                mbAreaSelection = value;
            }
        }

        public AreaSelectionInteractor( Application application, ModelDocument document, CommandForModel command ) : base( application, document, command )
        {
            mMarkerForSelectArea = new MarkerForSelectArea( application );
        }

        private void Advise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectAreaBegin += new SelectAreaEventContextHandler( selectionEvents_OnSelectionEventSelectAreaBegin );
            selectionEvents.OnSelectionEventSelectAreaEnd += new SelectAreaEventContextHandler( selectionEvents_OnSelectionEventSelectAreaEnd );
            selectionEvents.OnSelectionEventSelectAreaMove += new SelectAreaEventContextHandler( selectionEvents_OnSelectionEventSelectAreaMove );
            selectionEvents.OnSelectionEventSelectAreaPermitted += new SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp += KeyboardEvents_OnKeyboardEventKeyUp;

        }
        /// <summary>
        /// Also hides the marker, so a drag that is interrupted by a suspend or end does not leave
        /// the rectangle on screen.
        /// </summary>
        private void UnAdvise()
        {
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectAreaBegin -= new SelectAreaEventContextHandler( selectionEvents_OnSelectionEventSelectAreaBegin );
            selectionEvents.OnSelectionEventSelectAreaEnd -= new SelectAreaEventContextHandler( selectionEvents_OnSelectionEventSelectAreaEnd );
            selectionEvents.OnSelectionEventSelectAreaMove -= new SelectAreaEventContextHandler( selectionEvents_OnSelectionEventSelectAreaMove );
            selectionEvents.OnSelectionEventSelectAreaPermitted -= new SelectAreaEventQueryContextHandler(selectionEvents_OnSelectionEventSelectAreaPermitted);
            Application.EventManager.KeyboardEvents.OnKeyboardEventKeyUp -= KeyboardEvents_OnKeyboardEventKeyUp;
            mMarkerForSelectArea.Hide();
        }

        /// <summary>
        /// Redraws on every move, even when no drag is in progress; the marker's IsDrawing flag is
        /// set only while mbDrawing is true.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectAreaMove( SelectAreaEventContext context )
        {
            if ( mbDrawing )
            {
                mMarkerForSelectArea.IsDrawing = mbDrawing;
            }
            

            Application.ActiveDocument.Draw();

        }
        /// <summary>
        /// The flag is cleared and the marker hidden before the subclass hook runs, so inside the
        /// hook IsAreaSelectionActive already reads false.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectAreaEnd( SelectAreaEventContext context )
        {
            mbDrawing = false;
            mMarkerForSelectArea.Hide();

            Application.ActiveDocument.Draw(); 
            OnSelectionEventSelectAreaEnd( context );
        }
        private void selectionEvents_OnSelectionEventSelectAreaBegin( SelectAreaEventContext context )
        {
            mbDrawing = true;
            mMarkerForSelectArea.Show();
            // Anchors the rectangle at the screen point where the drag started.
            mMarkerForSelectArea.InitialCursorPos = context.MouseEventContext.MouseEventArgs.Location;
            Application.ActiveDocument.Draw(); 
        }

        /// <summary>
        /// This handler never refuses. If either check fails, IsPermitted keeps whatever value the
        /// context already held.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectAreaPermitted(SelectAreaEventQueryContext context)
        {
            if (IsInteracting)
            {
                if (mbAreaSelection)
                {
                    context.IsPermitted = true;
                }    
            }
        }
        public override void OnBegin()
        {
            Advise();
        }
        public override void OnSuspend()
        {
            UnAdvise();
        }
        public override void OnResume()
        {
            Advise();
        }
        /// <summary>
        /// When suspended, OnSuspend has already unsubscribed, so unsubscribing again is skipped.
        /// </summary>
        public override void OnEnd( Autodesk.Catalyst.Components.Framework.Objects.Interactor.ReasonsForEnding reason )
        {
            if ( !IsSuspended )
            {
                UnAdvise();
            }
        }

        /// <summary>
        /// Runs after the marker is hidden and the view redrawn; the default does nothing.
        /// </summary>
        protected virtual void OnSelectionEventSelectAreaEnd( SelectAreaEventContext context )
        {
        }

        /// <summary>
        /// A key was released while the interactor listens. The default implementation does
        /// nothing.
        /// </summary>
        protected virtual void KeyboardEvents_OnKeyboardEventKeyUp( KeyboardEventContext context )
        {
        }
    }


}
