/*
 * Provides the eight resize handles around a rectangular annotation and routes drag events to
 * whichever handle was grabbed. The constructor stores the starting world position, size,
 * screen-space flag and 2D position, creates four handle collections and then calls Initialize to
 * fill them. Drag events reach this modifier, which forwards each one to the first selected
 * SizeModifierComponent it owns. That component then writes back Size, Position, SizeDelta and
 * PositionDelta and sets ActiveComponent. ActiveComponents reads the current Size to pick which
 * subset of handles to offer, dropping edge handles once a side falls below 16.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    // ===============================================================================
    // ------------------------------Class::SizeModifier------------------------------
    // ===============================================================================
    /// <summary>
    /// Represents a Size Modifier
    /// </summary>
    public class SizeModifier : ModelModifier
    {
        // ---------------------------------------------------------------------------  
        // ---------------------------------Declarations------------------------------
        // ---------------------------------------------------------------------------  
        private bool mScreenSpace;

        /// <summary>
        /// World-space centre of the box; SizeModifierComponent converts it to window coordinates
        /// when a drag starts and writes it back after each drag move.
        /// </summary>
        private Point3d mPosition = Point3d.kOrigin;
        /// <summary>
        /// Reference point for handle positions when ScreenSpace is true; window y grows downward
        /// there, so Top handles sit at y minus half the height. Drags do not update it.
        /// </summary>
        private Point2d mPosition2d = Point2d.kOrigin;
        /// <summary>
        /// Width and height in the same units as mouse offsets, since a drag adds the pointer
        /// movement straight onto the size recorded at drag start.
        /// </summary>
        private System.Drawing.Size mSize = System.Drawing.Size.Empty;

        // Manages the collection of all ModifierComponent for this Modifier
        private ModifierComponents mModifierComponentsAll;

        // Manages the collection of noVertical ModifierComponent for this Modifier
        private ModifierComponents mModifierComponentsNoVertical;

        // Manages the collection of noHorizontal ModifierComponent for this Modifier
        private ModifierComponents mModifierComponentsNoHorizontal;

        // Manages the collection of diagonal ModifierComponent for this Modifier
        private ModifierComponents mModifierComponentsDiagonal;

        // Graphics for this Modifier
        private SizeModifierComponentGraphics mSizeModifierComponentGraphics;

        // The ModelModifiers which were provided by other components.
        private List<ModelModifier> mExternalModifiers;

        /// <summary>
        /// Last size change applied by a handle drag, after the handle has zeroed or flipped the
        /// axes it does not control; zero before any drag.
        /// </summary>
        private Vector2d mSizeDelta = Vector2d.kZeroVec;
        /// <summary>
        /// Last shift of the centre in window coordinates, set by a drag to half of the masked drag
        /// vector; zero before any drag.
        /// </summary>
        private Vector2d mPositionDelta = Vector2d.kZeroVec;

        /// <summary>
        /// A width below this drops the Top and Bottom handles in ActiveComponents; a width of
        /// exactly 16 keeps them.
        /// </summary>
        static internal readonly int WIDTHTHRESHHOLD = 16;
        /// <summary>
        /// A height below this drops the Left and Right handles in ActiveComponents; a height of
        /// exactly 16 keeps them.
        /// </summary>
        static internal readonly int HEIGHTTHRESHHOLD = 16;

        /// <summary>
        /// Defaults to showing the handles; this class only stores the flag.
        /// </summary>
        private bool mShowSizeModifier = true; 

        /// ---------------------------------------------------------------------------  
        // ------------------------------------Methods------------------------------
        /// ---------------------------------------------------------------------------  
        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="modelDocument">ModelDocument</param>
        /// <param name="position">Position</param>
        /// <param name="size">Size</param>
        public SizeModifier(ModelDocument modelDocument, Point3d position, System.Drawing.Size size, bool screenSpace, Point2d position2d)
            : base(modelDocument)
        {
            mPosition = position;
            mSize = size;

            // The four collections must exist before Initialize runs, because it adds the same
            // handle objects to each of them.
            mModifierComponentsAll = new ModifierComponents();
            mModifierComponentsNoVertical = new ModifierComponents();
            mModifierComponentsNoHorizontal = new ModifierComponents();
            mModifierComponentsDiagonal = new ModifierComponents();
            mExternalModifiers = new List<ModelModifier>();

            mScreenSpace = screenSpace;
            mPosition2d = position2d;
    
            // Called last so that every field is ready when the eight handles are built; each
            // handle receives this modifier in its constructor.
            Initialize();
        }

        /// <summary>
        /// ScreenSpace.
        /// </summary>
        public bool ScreenSpace
        {
            // Chooses between the two coordinate schemes in SizeModifierComponent.LocalPosition.
            get { return mScreenSpace; }
            set { mScreenSpace = value; }
        }

        /// <summary>
        /// Position.
        /// </summary>
        public Point3d Position
        {
            set { mPosition = value; }
            get { return mPosition; }
        }

        /// <summary>
        /// Position2d.
        /// </summary>
        public Point2d Position2d
        {
            get { return mPosition2d; }
            set { mPosition2d = value; }
        }

        /// <summary>
        /// Size.
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return mSize; }
            set { mSize = value; }
        }

        /// <summary>
        /// SizeModifierComponentGraphics.
        /// </summary>
        internal SizeModifierComponentGraphics SizeModifierComponentGraphics
        {
            // Set from outside; this class only stores it.
            get { return mSizeModifierComponentGraphics; }
            set { mSizeModifierComponentGraphics = value; }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// ActiveComponents.
        /// </summary>
        public ModifierComponents ActiveComponents
        {
            get
            {
                // Tested first because a box small in both directions would also match the
                // single-axis tests below. Example: 10x10 returns only the four corners, 10x40 the
                // corners plus Left and Right, 40x10 the corners plus Top and Bottom, and 16x16
                // all eight.
                if (mSize.Width < WIDTHTHRESHHOLD && mSize.Height < HEIGHTTHRESHHOLD)
                    return mModifierComponentsDiagonal;

                if (mSize.Width < WIDTHTHRESHHOLD)
                    return mModifierComponentsNoVertical;

                if (mSize.Height < HEIGHTTHRESHHOLD)
                    return mModifierComponentsNoHorizontal;

                // Reached only when both sides are at least 16.
                return mModifierComponentsAll;
            }
        }

        /// <summary>
        /// Returns the collection of model modifiers which were provided by other components.
        /// </summary>
        public List<ModelModifier> ExternalModifiers
        {
            // Returns the live list, so callers adding or removing through it change what this
            // modifier holds.
            get { return mExternalModifiers; }
        }

        /// <summary>
        /// Adds an arbitrary MOdelModifier (used when a Component wants to
        /// share a Modifier with a Component via the SizeModifier)   
        /// </summary>
        /// <param name="externalModifier">ModelModifier</param>
        public void AddExternalModifer(ModelModifier externalModifier)
        {
            // List semantics apply: the same modifier can be added twice and will then appear
            // twice.
            mExternalModifiers.Add(externalModifier);
        }

        /// <summary>
        /// Removes an external MOdelModifier.
        /// </summary>
        /// <param name="externalModifier">ModelModifier</param>
        public void RemoveExternalModifier(ModelModifier externalModifier)
        {
            // Removes only the first matching entry and does nothing if the modifier is absent.
            mExternalModifiers.Remove(externalModifier);
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// SizeDelta.
        /// </summary>
        public Vector2d SizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        /// <summary>
        /// PositionDelta.
        /// </summary>
        public Vector2d PositionDelta
        {
            get { return mPositionDelta; }
            set { mPositionDelta = value; }
        }

        /// <summary>
        /// ShowSizeModifier.
        /// </summary>
        public bool ShowSizeModifier
        {
            get { return mShowSizeModifier; }
            set { mShowSizeModifier = value; }
        }

        /// <summary>
        /// OperatingIdentify.
        /// </summary>
        public SizeModifierComponent.Identify OperatingIdentify
        {
            get 
            {
                // ActiveComponent is set by SizeModifierComponent.OnDragBegin and cleared to null
                // in its OnDragEnd, so this getter works only during a drag; outside one the cast
                // yields null and reading Id throws NullReferenceException.
                SizeModifierComponent component = ActiveComponent as SizeModifierComponent;
                return component.Id;
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// All ModifierComponents for this Modifier.
        /// </summary>
        public override ModifierComponents ModifierComponents
        {
            // Returns the full set built in Initialize regardless of size; the drag handlers also
            // test membership against this set, not against ActiveComponents.
            get { return mModifierComponentsAll; }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Handles drag begin events.
        /// </summary>
        /// <param name="context">A DragEventContext.</param>
        public override void OnDragBegin(DragEventContext context)
        {
            // The base handler runs first; the event is then passed to one handle, which records
            // its drag start.
            base.OnDragBegin(context);

            // With no selections there is no handle to forward to.
            if (context.Selections == null)
                return;

            // Only the first selected handle that belongs to this modifier gets the event, and the
            // break stops a second handle from acting on the same drag. Handles owned by another
            // SizeModifier fail the Contains test and are skipped.
            foreach (Selection selection in context.Selections)
            {
                if (selection.PathedObject.Object is SizeModifierComponent)
                {
                    SizeModifierComponent component = selection.PathedObject.Object as SizeModifierComponent;

                    if (component != null && mModifierComponentsAll.Contains(component))
                    {
                        component.OnDragBegin(context);
                        break;
                    }
                }
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Handles drag move events.
        /// </summary>
        /// <param name="context">A DragEventContext.</param>
        public override void OnDragMove(DragEventContext context)
        {
            // Same dispatch as OnDragBegin; the chosen handle recomputes size and position from
            // the start it recorded.
            base.OnDragMove(context);

            if (context.Selections == null)
                return;

            foreach (Selection selection in context.Selections)
            {
                if (selection.PathedObject.Object is SizeModifierComponent)
                {
                    SizeModifierComponent component = selection.PathedObject.Object as SizeModifierComponent;

                    if (component != null && mModifierComponentsAll.Contains(component))
                    {
                        component.OnDragMove(context);
                        break;
                    }
                }
            }
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// Handles drag end events.
        /// </summary>
        /// <param name="context">A DragEventEndContext.</param>
        public override void OnDragEnd(DragEventEndContext context)
        {
            // Same dispatch; the chosen handle clears its drag state and resets ActiveComponent.
            base.OnDragEnd(context);

            if (context.Selections == null)
                return;

            foreach (Selection selection in context.Selections)
            {
                if (selection.PathedObject.Object is SizeModifierComponent)
                {
                    SizeModifierComponent component = selection.PathedObject.Object as SizeModifierComponent;

                    if (component != null && mModifierComponentsAll.Contains(component))
                    {
                        component.OnDragEnd(context);
                        break;
                    }
                }
            }
        }

        /// ---------------------------------------------------------------------------  
        private void Initialize()
        {
            // create all ModifierComponents
            SizeModifierComponent component0 = new SizeModifierComponent(this, SizeModifierComponent.Identify.Bottom);
            // One handle per Identify value, all sharing this modifier; the same objects are
            // placed in several collections below.
            SizeModifierComponent component1 = new SizeModifierComponent(this, SizeModifierComponent.Identify.BottomLeft);
            SizeModifierComponent component2 = new SizeModifierComponent(this, SizeModifierComponent.Identify.BottomRigth);
            SizeModifierComponent component3 = new SizeModifierComponent(this, SizeModifierComponent.Identify.Left);
            SizeModifierComponent component4 = new SizeModifierComponent(this, SizeModifierComponent.Identify.Right);
            SizeModifierComponent component5 = new SizeModifierComponent(this, SizeModifierComponent.Identify.TopLeft);
            SizeModifierComponent component6 = new SizeModifierComponent(this, SizeModifierComponent.Identify.TopRight);
            SizeModifierComponent component7 = new SizeModifierComponent(this, SizeModifierComponent.Identify.Top);

            // add ModifierComponents to the ModifierComponentAll collection
            mModifierComponentsAll.Add(component0);
            mModifierComponentsAll.Add(component1);
            mModifierComponentsAll.Add(component2);
            mModifierComponentsAll.Add(component3);
            mModifierComponentsAll.Add(component4);
            mModifierComponentsAll.Add(component5);
            mModifierComponentsAll.Add(component6);
            mModifierComponentsAll.Add(component7);

            // add ModifierComponents to the ModifierComponentNoVertical collection
            mModifierComponentsNoVertical.Add(component1);
            // Leaves out Bottom and Top (component0 and component7); used when the width is under
            // WIDTHTHRESHHOLD.
            mModifierComponentsNoVertical.Add(component2);
            mModifierComponentsNoVertical.Add(component3);
            mModifierComponentsNoVertical.Add(component4);
            mModifierComponentsNoVertical.Add(component5);
            mModifierComponentsNoVertical.Add(component6);

            // add ModifierComponents to the ModifierComponentNoHorizontal collection
            mModifierComponentsNoHorizontal.Add(component0);
            // Leaves out Left and Right (component3 and component4); used when the height is under
            // HEIGHTTHRESHHOLD.
            mModifierComponentsNoHorizontal.Add(component1);
            mModifierComponentsNoHorizontal.Add(component2);
            mModifierComponentsNoHorizontal.Add(component5);
            mModifierComponentsNoHorizontal.Add(component6);
            mModifierComponentsNoHorizontal.Add(component7);

            // add ModifierComponents to the ModifierComponentDiagonal collection
            mModifierComponentsDiagonal.Add(component1);
            // Only the four corners; used when both sides are under their thresholds.
            mModifierComponentsDiagonal.Add(component2);
            mModifierComponentsDiagonal.Add(component5);
            mModifierComponentsDiagonal.Add(component6);
        }

        /// ---------------------------------------------------------------------------  
        /// <summary>
        /// GraphicsFactory.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // A shared singleton factory; SizeModifierComponent.OnDragMove asks the graphics
                // factory of a pathed object built on this modifier to refresh visual properties
                // after every move.
                return SizeModifierGraphicsFactory.Instance;
            }
        }
    }
}
