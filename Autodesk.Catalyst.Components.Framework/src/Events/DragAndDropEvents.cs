/*
 * Relays drag-and-drop activity to registered listeners and to an optional per-drag interactor,
 * and also starts drags that leave the application. On enter, the query-interactor event runs
 * first; its handlers may put an interactor on the context. That interactor is kept in
 * mInteractor, begun, and fed the over, leave and drop notifications until a leave or drop ends it
 * and clears the field. Every Fire method reaches listeners only while the event group is enabled.
 * ProcessDragDropBegin wraps the payload, attaches an optional preview image, ends any selection
 * drag in progress and runs the blocking system drag loop on one hidden shared form.
 */
namespace Autodesk.Catalyst.Components.Framework.Events
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces;
    using Autodesk.Catalyst.Components.Interfaces.Events;
    using System.Drawing.Imaging;
    using System.Runtime.InteropServices.ComTypes;
    using System.Windows.Forms;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
    using System.Security.Permissions;

    /// <summary>
    /// Each event has a private delegate field. The add and remove accessors update it through the
    /// base class listener helpers, and the matching Fire method invokes it directly.
    /// </summary>
    public class DragAndDropEvents : Events
    {
        #region Declarations
        /// <summary>
        /// Interactor for the drag now over the view. ProcessDragEnter sets it, and
        /// ProcessDragLeave or ProcessDragDrop clears it; the next enter replaces whatever it
        /// holds.
        /// </summary>
        private InteractorForDragAndDrop mInteractor;

        #region Event Declarations
        private DragAndDropEventContextHandler mOnDragEventEnter;
        private DragAndDropEventContextHandler mOnDragEventOver;
        private DragAndDropEventContextHandler mOnDragEventLeave;
        private DragAndDropEventContextHandler mOnDragEventDrop;
        private DragAndDropInteractorEventContextHandler mOnDragEventQueryInteractor;
        private DragAndDropEventContextHandler mOnDragEventQueryPreviewImage;
        #endregion
        /// <summary>
        /// Static, so one hidden form is created on first use and then shared by every
        /// DragAndDropEvents instance for the rest of the process.
        /// </summary>
        private static Form mDragAndDropForm;

        #endregion
        #region Constructors
        public DragAndDropEvents(Application application) 
            : base(application)
        {
        }
        #endregion
        // A dummy Form object to perform the drag/drop on. Performing a DoDragDrop
        // using anything besides a WinForms control will result in problems.
        private static Form DragDropForm
        {
            get
            {
                if (mDragAndDropForm == null)
                {
                    mDragAndDropForm = new Form();
                    // Its window is made at once: under Mono a control without one drags nothing.
                    System.IntPtr window = mDragAndDropForm.Handle;
                }

                return mDragAndDropForm;
            }
        }

        #region Methods
        /// <summary>
        /// The interactor query runs and its result is stored before the enter listeners are
        /// raised. The interactor is begun and told of the enter only after those listeners return.
        /// Building the query context reads the active document's active interactor without null
        /// checks, so both must exist.
        /// </summary>
        public void ProcessDragEnter(DragAndDropArgs e)
        {
            {
                // Attempt to obtain an interactor.
                DragAndDropInteractorEventContext interactorEventContext = new DragAndDropInteractorEventContext(
                    this.Application,
                    e,
                    this.Application.ActiveDocument,
                    this.Application.ActiveDocument.Interactors.ActiveInteractor.Command);

                this.FireDragEventQueryInteractor(interactorEventContext);

                // If no handler sets an interactor, this stays null, and the later Process calls
                // only raise events.
                this.mInteractor = interactorEventContext.Interactor;
            }
            
            {
                DragAndDropEventContext eventContext = new DragAndDropEventContext(Application, e);
                this.FireDragEnter(eventContext);
            }

            if (this.mInteractor != null)
            {
                // Begin runs once per drag, before the first OnDragEnter; the matching End comes
                // from a leave or a drop.
                this.mInteractor.Begin();
                this.mInteractor.OnDragEnter(e);
            }
        }

        /// <summary>
        /// Raised repeatedly as the drag moves: listeners run first, then the interactor found on
        /// enter, if any.
        /// </summary>
        public void ProcessDragOver(DragAndDropArgs e)
        {
            {
                DragAndDropEventContext eventContext = new DragAndDropEventContext(this.Application, e);
                this.FireDragOver(eventContext);
            }

            if (this.mInteractor != null)
            {
                this.mInteractor.OnDragOver(e);
            }
        }

        public void ProcessDragLeave(DragAndDropArgs e)
        {
            {
                DragAndDropEventContext eventContext = new DragAndDropEventContext(this.Application, e);
                this.FireDragLeave(eventContext);
            }

            // Leave and drop finish the interactor the same way: notify it, call End, then clear
            // the field so nothing reaches it afterwards.
            if (this.mInteractor != null)
            {
                this.mInteractor.OnDragLeave(e);
                this.mInteractor.End();
                this.mInteractor = null;
            }
        }

        /// <summary>
        /// Listeners see the drop before the interactor handles it.
        /// </summary>
        public void ProcessDragDrop(DragAndDropArgs e)
        {
            {
                DragAndDropEventContext eventContext = new DragAndDropEventContext(this.Application, e);
                this.FireDragDrop(eventContext);
            }

            if (this.mInteractor != null)
            {
                this.mInteractor.OnDragDrop(e);
                this.mInteractor.End();
                this.mInteractor = null;
            }
        }

        /// <summary>
        /// Starts an outgoing drag with args.DataObject as the payload, and returns only after the
        /// system drag loop has finished.
        /// </summary>
        public void ProcessDragDropBegin(NativeDragAndDropArgs args)
        {
            // The DataObject is built around a DragDropDataObject. The payload is then added with
            // SetData, which files it under its own type as the format.
            DataObject dataObject = new DataObject(new DragDropDataObject());
            dataObject.SetData(args.DataObject);

            // Stays zeroed when there is no preview, and is still passed to InitializeFromBitmap.
            ShDragImage dragImage = default(ShDragImage);

            if (args.Preview != null)
            {
                Win32Size size;
                size.cx = args.Preview.Size.Width;
                size.cy = args.Preview.Size.Height;
                dragImage.sizeDragImage = size;

                Win32Point offset;
                // Puts the cursor hotspot at the centre of the preview. A 64 x 48 bitmap gives an
                // offset of 32, 24; integer division drops the half pixel of odd sizes.
                offset.x = args.Preview.Size.Width / 2;
                offset.y = args.Preview.Size.Height / 2;
                dragImage.ptOffset = offset;

                // GetHbitmap makes a new GDI bitmap from the preview; that handle, not the managed
                // image, is what the drag helper receives.
                dragImage.hbmpDragImage = args.Preview.GetHbitmap();
                dragImage.crColorKey = System.Drawing.Color.Black.ToArgb();
            }

            // DragDropHelper is created as a COM object and used through IDragSourceHelper to
            // attach the image to the data object before the drag starts.
            IDragSourceHelper dragSource = (IDragSourceHelper)new DragDropHelper();
            dragSource.InitializeFromBitmap(ref dragImage, dataObject);
            // A selection drag still running is ended first. Listeners get a drag-end carrying the
            // current selection, drag targets and mouse context; then dragging and area selection
            // are switched off before the system loop takes over.
            if (Application.EventManager.SelectionEvents.IsDragActive)
            {
                DragEventEndContext dragDropEvenContext = new DragEventEndContext(
                    this.Application,
                    this,
                    this.Application.EventManager.SelectionEvents.ActiveSelection,
                    this.Application.EventManager.SelectionEvents.DragTargets,
                    this.Application.EventManager.MouseEvents.ActiveMouseEventContext);

                Application.EventManager.SelectionEvents.FireDragEnd(dragDropEvenContext);
                //Disable Drag  
                Application.EventManager.SelectionEvents.DisableDrag();
                //disable select area
                Application.EventManager.SelectionEvents.DisableSelectArea();
            }
            // DoDragDrop blocks until the drop completes or is cancelled; the effects offered are
            // those of the application's drags (a reorder in the storyboard editor moves).
            DragDropForm.DoDragDrop(dataObject, DragDropEffects.Copy | DragDropEffects.Move);

            // Runs only after DoDragDrop returns, so the preview stays valid for the whole drag.
            // The method disposes args.Preview itself, so callers must not use it afterwards.
            if (args.Preview != null)
            {
                args.Preview.Dispose();
            }
        }
        #endregion
        #region Events
        #endregion

        #region Event Definitions

        /// <summary>
        /// Every add and remove demands full trust. Each result of IncrementListeners or
        /// DecrementListeners is cast back to the handler type and stored in the backing field.
        /// </summary>
        public event DragAndDropInteractorEventContextHandler OnDragEventQueryInteractor
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            add
            {
                this.mOnDragEventQueryInteractor = (DragAndDropInteractorEventContextHandler)
                    base.IncrementListeners(this.mOnDragEventQueryInteractor, value);
            }
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            remove
            {
                this.mOnDragEventQueryInteractor = (DragAndDropInteractorEventContextHandler)
                    base.DecrementListeners(this.mOnDragEventQueryInteractor, value);
            }
        }
        public event DragAndDropEventContextHandler OnDragEventEnter
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            add
            {
                this.mOnDragEventEnter = (DragAndDropEventContextHandler)
                    base.IncrementListeners(this.mOnDragEventEnter, value);
            }
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            remove
            {
                this.mOnDragEventEnter = (DragAndDropEventContextHandler)
                    base.DecrementListeners(this.mOnDragEventEnter, value);
            }
        }
        public event DragAndDropEventContextHandler OnDragEventOver
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            add
            {
                this.mOnDragEventOver = (DragAndDropEventContextHandler)base.IncrementListeners(this.mOnDragEventOver, value);
            }
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            remove
            {
                this.mOnDragEventOver = (DragAndDropEventContextHandler)base.DecrementListeners(this.mOnDragEventOver, value);
            }
        }
        public event DragAndDropEventContextHandler OnDragEventLeave
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            add
            {
                this.mOnDragEventLeave = (DragAndDropEventContextHandler)base.IncrementListeners(this.mOnDragEventLeave, value);
            }
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            remove
            {
                this.mOnDragEventLeave = (DragAndDropEventContextHandler)base.DecrementListeners(this.mOnDragEventLeave, value);
            }
        }
        public event DragAndDropEventContextHandler OnDragEventDrop
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            add
            {
                this.mOnDragEventDrop = (DragAndDropEventContextHandler)base.IncrementListeners(this.mOnDragEventDrop, value);
            }
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            remove
            {
                this.mOnDragEventDrop=(DragAndDropEventContextHandler)base.DecrementListeners(this.mOnDragEventDrop, value);
            }
        }
        public event DragAndDropEventContextHandler OnDragEventQueryPreviewImage
        {
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            add
            {
                this.mOnDragEventQueryPreviewImage = (DragAndDropEventContextHandler)base.IncrementListeners(this.mOnDragEventQueryPreviewImage, value);
            }
            [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
            remove
            {
                this.mOnDragEventQueryPreviewImage = (DragAndDropEventContextHandler)base.DecrementListeners(this.mOnDragEventQueryPreviewImage, value);
            }
        }
        #endregion

        #region Event Fire Methods

        /// <summary>
        /// All Fire methods share one rule: nothing happens without a listener or while the group
        /// is disabled. Otherwise the handlers run synchronously on the calling thread.
        /// </summary>
        public void FireDragEventQueryInteractor(DragAndDropInteractorEventContext eventContext)
        {
            if ((this.mOnDragEventQueryInteractor != null) && base.Enabled)
            {
                this.mOnDragEventQueryInteractor(eventContext);
            }
        }

        public void FireDragEnter(DragAndDropEventContext eventContext)
        {
            if ((this.mOnDragEventEnter != null) && base.Enabled)
            {
                this.mOnDragEventEnter(eventContext);
            }
        }

        public void FireDragOver(DragAndDropEventContext eventContext)
        {
            if ((this.mOnDragEventOver != null) && base.Enabled)
            {
                this.mOnDragEventOver(eventContext);
            }
        }

        public void FireDragLeave(DragAndDropEventContext eventContext)
        {
            if ((this.mOnDragEventLeave != null) && base.Enabled)
            {
                this.mOnDragEventLeave(eventContext);
            }
        }

        public void FireDragDrop(DragAndDropEventContext eventContext)
        {
            if ((this.mOnDragEventDrop != null) && base.Enabled)
            {
                this.mOnDragEventDrop(eventContext);
            }
        }
        
        public void FireQueryDragPreviewImage(DragAndDropEventContext eventContext)
        {
            if ((this.mOnDragEventQueryPreviewImage != null) && base.Enabled)
            {
                this.mOnDragEventQueryPreviewImage(eventContext);
            }
        }

        #endregion

        #region Override Methods
        /// <summary>
        /// Enabling and disabling need no extra work here, since each Fire method checks Enabled
        /// itself.
        /// </summary>
        protected override void OnEnabled()
        {
        }

        protected override void OnDisabled()
        {
        }
        #endregion

        #region UniqueIdentifier
        public override string UniqueIdentifier
        {
            get
            {
                return "Catalyst-Events-DragAndDrop";
            }
        }
        #endregion
    }
}
