/*
 * Turns a CircularArrow's control points into modifier properties and components. Each property
 * casts the base arrow field to CircularArrow and calls GetControlPoints on every read, returning
 * one named point from the result. Initialize lets the base modifier build its components first
 * and then appends four more to mModifierComponentsAll, one per circular-specific point, each
 * tagged with an Identify value. Graphics for these modifiers come from the shared
 * ArrowModifierGraphicsFactory instance.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    public class CircularArrowModifier : ArrowModifier
    {
        public CircularArrowModifier(ModelDocument modelDocument, CircularArrow arrow)
            : base(modelDocument, arrow)
        {
        }

        /// <summary>
        /// Tail point of the circular arc, taken from a fresh GetControlPoints call on each access.
        /// </summary>
        public Point2d TailInner
        {
            get
            {
                CircularArrow circularArrow = mArrow as CircularArrow;
                return circularArrow.GetControlPoints().Tail;
            }
        }

        /// <summary>
        /// Overrides the base head so it comes from the circular arrow's own control points rather
        /// than the base arrow's.
        /// </summary>
        public override Point2d HeadInner
        {
            get
            {
                CircularArrow circularArrow = mArrow as CircularArrow;
                return circularArrow.GetControlPoints().Head;
            }
        }

        /// <summary>
        /// Mid point of the arc, which the MidPointInner component is tagged for.
        /// </summary>
        public Point2d MidPointInner
        {
            get
            {
                CircularArrow circularArrow = mArrow as CircularArrow;
                return circularArrow.GetControlPoints().Mid;
            }
        }

        /// <summary>
        /// Tip point of the arrowhead from the control points.
        /// </summary>
        public Point2d Tip
        {
            get
            {
                CircularArrow circularArrow = mArrow as CircularArrow;
                return circularArrow.GetControlPoints().Tip;
            }
        }

        /// <summary>
        /// Head extent point from the control points, matched by the HeadExtentInner component.
        /// </summary>
        public Point2d HeadExtentInner
        {
            get
            {
                CircularArrow circularArrow = mArrow as CircularArrow;
                return circularArrow.GetControlPoints().HeadExtent;
            }
        }

        protected override void Initialize()
        {
            // Base components must be added first; the four circular ones are appended after them
            // in the same list.
            base.Initialize();

            //ARROW: TAIL INNER
            CircularArrowModifierComponent tailInnerComponent = new CircularArrowModifierComponent(this, ArrowModifierComponent.Identify.TailInner);
            // Each component gets a reference back to this modifier plus its Identify tag.
            mModifierComponentsAll.Add(tailInnerComponent);

            //ARROW: MID POINT INNER
            CircularArrowModifierComponent midPointInnerComponent = new CircularArrowModifierComponent(this, ArrowModifierComponent.Identify.MidPointInner);
            mModifierComponentsAll.Add(midPointInnerComponent);

            //ARROW: TIP
            CircularArrowModifierComponent tipComponent = new CircularArrowModifierComponent(this, ArrowModifierComponent.Identify.Tip);
            mModifierComponentsAll.Add(tipComponent);

            //ARROW: HEAD EXTENT INNER
            CircularArrowModifierComponent headExtentInnerComponent = new CircularArrowModifierComponent(this, ArrowModifierComponent.Identify.HeadExtentInner);
            mModifierComponentsAll.Add(headExtentInnerComponent);
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            // Returns the same shared factory instance on every read instead of creating a new
            // one.
            get { return ArrowModifierGraphicsFactory.Instance; }
        }
    }
}
