using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;


namespace Autodesk.Catalyst.Components.OverlayControls.ScaleBar
{
    /// <summary>
    /// A slider for the hud control.
    /// </summary>
    public abstract class Slider:Autodesk.Catalyst.Components.OverlayControls.Controls.OverlayCacheControlItem
    {
        /// <summary>
        /// This is the constructor. It takes the parent hud.
        /// </summary>
        /// <param name="parentHud"></param>
        public Slider( Autodesk.Catalyst.Components.Framework.Objects.HeadsUpDisplay parentHud) : base(parentHud) { }

        #region Properties
        /// <summary>
        /// This property returns the top left corner location of the slider.
        /// </summary>
        public Point Position { get { return mBounds.Location; } }
        /// <summary>
        /// This property can get/set the slider bounds;
        /// </summary>
        public virtual Rectangle Bounds
        {
            get { return mBounds; }
            protected set { mBounds = value; }
        }
        /// <summary>
        /// This property can get/set the displacement ratio.
        /// It is greater or equal to 0..0001 and smaller than or equal to 100. Unit is percentage.
        /// </summary>
        public virtual double DisplacementRatio
        {
            // Assigns only when the value differs. The value is not clamped here.
            protected set
            {
                if (mDisplacementRatio != value)
                {// update only when its different from the previous value.
                    mDisplacementRatio = value;
                }
            }
            get { return mDisplacementRatio; }
        }
        /// <summary>
        /// This property can get/set the displacement ratio's reciprocal.
        /// </summary>
        public virtual int DisplacementDiv
        {
            get { return mDisplacementDiv; }
            protected set { mDisplacementDiv = value; }
        }
        #endregion

        #region API
        /// <summary>
        /// This method updates the slider bounds
        /// </summary>
        public virtual void UpdateBounds()
        {
            // Exact comparisons: 0 pins the slider to the HUD's left edge and 100 to its right
            // edge. Any other value is placed proportionally, but only when the HUD is a ScaleBar;
            // otherwise Bounds is left unchanged.
            if (mDisplacementRatio == 0.0)
            {
                Bounds = new Rectangle(this.HeadsUpDisplay.Bounds.Left, this.HeadsUpDisplay.Bounds.Bottom-this.ImageDefault.Size.Height, ImageDefault.Size.Width, ImageDefault.Size.Height);
            }
            else if (mDisplacementRatio == 100.0)
            {
                Bounds = new Rectangle(this.HeadsUpDisplay.Bounds.Right - this.Bounds.Width, this.HeadsUpDisplay.Bounds.Bottom - ImageDefault.Size.Height, ImageDefault.Size.Width, ImageDefault.Size.Height);
            }
            else
            {
                if (this.HeadsUpDisplay is ScaleBar)
                {
                    // The result is truncated toward zero. A ratio of 25 over a 400 px interval
                    // gives 100 px, and 33.3 over 100 px gives 33.
                    int displacement = (int)(DisplacementRatio * (this.HeadsUpDisplay as ScaleBar).PixelInterval.length/100.0);
                    // In every branch the slider's bottom is aligned with the HUD's bottom, and it
                    // takes the default image's size.
                    Bounds = new Rectangle(this.HeadsUpDisplay.Bounds.Left + displacement, this.HeadsUpDisplay.Bounds.Bottom - ImageDefault.Size.Height, ImageDefault.Size.Width, ImageDefault.Size.Height);
                }
            }

            //update the model window when the Viewport id dirty
            if (this.HeadsUpDisplay.Application.ActiveDocument is ModelDocument)
            {
                (this.HeadsUpDisplay.Application.ActiveDocument as ModelDocument).DefaultModelWindow.DrawLater();
            }
        }
        /// <summary>
        /// Gets the height of the slider buffer. buffer is the rendering cache of the slider. 
        /// The result is in pixels.
        /// </summary>
        /// <returns>the height of the buffer</returns>
        public virtual int GetBufferHeight()
        {
            // The buffer is 10 px taller than the default image.
            return this.ImageDefault.Height + 10;// roughly just half dimond... 
        }
        /// <summary>
        /// Updates the displacement ratio and slider position based on the internal value.
        /// </summary>
        public virtual void UpdateFromDispRatio()
        {
        }
        /// <summary>
        /// Updates the internal value and the slider position.
        /// </summary>
        public virtual void UpdateFromValue()
        {
        }
        /// <summary>
        /// Updates the internal value
        /// </summary>
        /// <param name="val">new value</param>
        public virtual void UpdateValue(double val)
        {
        }
        /// <summary>
        /// Get the value of the slider which varies depending on the slider type.
        /// </summary>
        /// <remarks>Please see the derived class for details.</remarks>
        public virtual double Value
        {
            // The base value is a constant. Derived sliders override it.
            get { return 1.0; }
        }
        /// <summary>
        /// Registers the event handers
        /// </summary>
        public void Advise()
        {
            // Pair each call with UnAdvise. There is no registration flag, so a repeated Advise
            // subscribes every handler again.
            Autodesk.Catalyst.Components.Framework.Events.SelectionEvents selectionEvents = this.HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventDragPermitted += OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventDragBegin += OnSelectionEventDragBegin;
            selectionEvents.OnSelectionEventDragMove += OnSelectionEventDragMove;
            selectionEvents.OnSelectionEventDragEnd += OnSelectionEventDragEnd;
            selectionEvents.OnSelectionEventSelectPermitted += OnSelectionEventSelectPermitted;
        }
        /// <summary>
        /// Unregisters the event handlers.
        /// </summary>
        public void UnAdvise()
        {
            Autodesk.Catalyst.Components.Framework.Events.SelectionEvents selectionEvents = this.HeadsUpDisplay.Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventDragPermitted -= OnSelectionEventDragPermitted;
            selectionEvents.OnSelectionEventDragBegin -= OnSelectionEventDragBegin;
            selectionEvents.OnSelectionEventDragMove -= OnSelectionEventDragMove;
            selectionEvents.OnSelectionEventDragEnd -= OnSelectionEventDragEnd;
            selectionEvents.OnSelectionEventSelectPermitted -= OnSelectionEventSelectPermitted;
        }



        #endregion

        #region Overrides

        /// <summary>
        /// Get the display list of the slider (for cache rendering)
        /// </summary>
        /// <param name="modelDrawContext"></param>
        /// <returns></returns>
        public override Autodesk.Catalyst.Components.Display.Renderer.DisplayList GetDrawDisplayList(ModelHeadsUpDisplayDrawContext modelDrawContext)
        {
            // Returns null when no model draw context is given.
            DisplayList rDisplayList = null;

            if (modelDrawContext != null)
            {
                Bitmap buffer = ImageDefault;
                // The highlight image is used while this slider is the HUD's active item.
                if (this.HeadsUpDisplay.ActiveItem == this)
                {
                    buffer = ImageForHighlight;
                }

                //Gets the geometry and store it in displayList item. 
                DisplayListItem displayListItem = new DisplayListItem(new ImageSprite(GlobalStorageProvider.Instance, buffer) { Extents = Bounds });
                {
                    // set the attributes 
                    Autodesk.Catalyst.Components.Display.Attributes.Attributes attributes = new Attributes(null);
                    // The sprite is drawn on depth layer 255 with view placement, no clipping and
                    // full opacity. It lasts one frame, so the list has to be built again every
                    // frame.
                    attributes.Add(new DepthLayerAttribute((byte)255));
                    attributes.Add(new ViewPlacementAttribute());
                    attributes.Add(new ClipabilityAttribute(false));
                    attributes.Add(new LongevityAttribute(LongevityAttribute.Durations.OneFrame));
                    attributes.Add(new OpacityAttribute(1.0f));
                    displayListItem.Attributes = attributes;

                    rDisplayList = new DisplayList(modelDrawContext.ModelWindow.ModelDocument.ActiveModelSheet.Scene);
                    rDisplayList.Add(displayListItem);
                }
            }

            return rDisplayList;
        }


        #endregion

        #region Handling events

        /// <summary>
        /// Called when the slider is released after drag..
        /// </summary>
        /// <param name="ctx"></param>
        protected virtual void OnSelectionEventDragEnd(DragEventEndContext ctx)
        {
            // Only a drag this slider is running ends here: unhandled, in this HUD's document, and
            // with mIsDragging set. The flag is cleared before the context is marked handled.
            if ((ctx != null) && !ctx.Handled && mIsDragging && (ctx.Document == this.HeadsUpDisplay.Document))
            {
                mIsDragging = false;
                ctx.Handled = true;
                ctx.ClearAfterDrag = false;
            }
        }

        /// <summary>
        /// Called when the slider is dragged. The displacement ratio will be updated.
        /// </summary>
        /// <param name="ctx"></param>
        protected virtual void OnSelectionEventDragMove(DragEventContext ctx)
        {
        }

        /// <summary>
        /// Called when the slider is starting being dragged.
        /// </summary>
        /// <param name="ctx"></param>
        protected virtual void OnSelectionEventDragBegin(DragEventContext ctx)
        {
        }

        /// <summary>
        /// Called when the system checks if the slider is OK and on this hud or not.
        /// </summary>
        /// <param name="context"></param>
        protected virtual void OnSelectionEventDragPermitted(DragEventQueryContext context)
        {
            
            // Other documents are ignored, so a slider in another window does not claim the drag.
            if ((context != null) && (context.Document == this.HeadsUpDisplay.Document))
            {
                // This is to isolate just the HUD control item.
                if (((context.Selection != null) && (context.Selection.PathedObject != null) && (context.Selection.PathedObject.Object != null) && (context.Selection.PathedObject.Object == this)) || mIsDragging)
                {
                    // Dragging is allowed when the picked object is this slider. It also continues
                    // while mIsDragging is set, even if the pointer has left the slider.
                    context.IsPermitted = true;
                    context.Handled = true;
                }
            }
        }

        /// <summary>
        ///  Called when the system checks if the it is OK to select the slider or not.
        ///  The object is currently not selectable.
        /// </summary>
        /// <param name="context"></param>
        protected virtual void OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            // Assumes context, Selection and PathedObject are not null. A click on the slider is
            // refused as a selection and marked handled, so it can only drag.
            if (context.Selection.PathedObject.Object == this)
            {
                context.IsPermitted = false;
                context.Handled = true;
            }
        }
        #endregion


        #region Fields
        /// <summary>
        /// Contains the real part of the slider position/displacement used for calculation.
        /// </summary>
        protected double mDisplacementRatio;// Property
        /// <summary>
        /// flag to indicate if the slider is being dragged or not.
        /// </summary>
        protected bool mIsDragging = false;
        /// <summary>
        /// the last windows's cursor position
        /// </summary>
        protected int mOldCursorPos;
        /// <summary>
        /// Contains the reciprocal of the integer part of the slider position/displacement used for calculation.
        /// </summary>
        protected int mDisplacementDiv = -1;// Property
        /// <summary>
        /// The slider bounds.
        /// </summary>
        private Rectangle mBounds = new Rectangle(0, 0, 0, 0);
        #endregion
    }
}
