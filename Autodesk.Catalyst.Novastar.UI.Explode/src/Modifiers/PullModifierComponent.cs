/*
 * Base for the drag handles of an explode modifier: it turns mouse drags into positions along the
 * modifier's axis and owns a scene Group for its graphics. A drag is projected by intersecting the
 * mouse ray with a ray from StartPosition along Direction. The offset recorded at drag start is
 * subtracted on each move, so the handle keeps its grab point. The static values size handle
 * geometry in multiples of dDeta and supply the pixel scaling and client id used when attributes
 * are set.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
    internal class PullModifierComponent : ModelModifierComponent
    {
        public static float fPixelScaling = 1.0f;
        public static double dDeta = 4;
        /// <summary>
        /// The sizes are computed once, when the type initializes, so changing dDeta later does not
        /// resize them. With dDeta 4 the sphere radius is 4.8, the arrow body is 48 long with
        /// radius 4, and the head is 24 long with base radius 8.
        /// </summary>
        public static double sphereRadius = 1.2 * PullModifierComponent.dDeta;
        public static double arrowBodyLength = 12 * PullModifierComponent.dDeta;
        public static double arrowBodyRadius = 1 * PullModifierComponent.dDeta;
        public static double arrowHeadLength = 6 * PullModifierComponent.dDeta;
        public static double arrowHeadRadiusBottom = 2 * PullModifierComponent.dDeta;
        public static double arrowHeadRadiusTop = 0;
        public static byte clientID = 0xA3;

        Group mNode = null;

        ExplodeModifier mExplodeModifier;

        Point3d mPosition = Point3d.kOrigin;
        Vector3d mVecOffset = new Vector3d();

        public PullModifierComponent(ExplodeModifier modifier)
            : base(modifier) {
            mExplodeModifier = modifier;
        }

        /// <summary>
        /// Records the offset from StartPosition to the grabbed point on the axis, so the handle
        /// does not jump to the cursor. When no point is found, the offset is zero.
        /// </summary>
        public override void OnDragBegin(DragEventContext context) {
            Point3d ptPullModifierBottom = this.ExplodeModifier.StartPosition;
            GetRelaxedPoint(context, ref ptPullModifierBottom);
            mVecOffset = new Vector3d(this.ExplodeModifier.StartPosition, ptPullModifierBottom);
        }

        public override void OnDragMove(DragEventContext context) {
            // When no intersection is found, CurrentPosition is left unchanged, but the event is
            // still marked handled.
            Point3d ptPullModifierBottom = new Point3d();
            bool bFound = GetRelaxedPoint(context, ref ptPullModifierBottom);
            if (bFound)
                this.ExplodeModifier.CurrentPosition = ptPullModifierBottom - mVecOffset;
            context.Handled = true;
        }

        public override void OnDragEnd(DragEventEndContext context) {
            context.ClearAfterDrag = false;
        }

        /// <summary>
        /// Builds the mouse ray from the document's default window, cast to ModelWindow. It writes
        /// the point on the axis ray closest to that mouse ray into ptRelaxed and returns whether
        /// intersectWithClosest found one.
        /// </summary>
        protected bool GetRelaxedPoint(DragEventContext context, ref Point3d ptRelaxed) 
        {
            ModelWindow window = context.Document.DefaultWindow as ModelWindow;

            Ray3d mouseRay = window.GetRayFromDevice(new Point2d(context.MouseEventContext.MouseEventArgs.Location), 0.0);

            // Cast a ray from base axis
            Ray3d ray3d = new Ray3d(this.ExplodeModifier.StartPosition, this.ExplodeModifier.Direction);
            Point3d ptClosestOnMouseRay = new Point3d();
            return mouseRay.intersectWithClosest(ray3d, ref ptClosestOnMouseRay, ref ptRelaxed);
        }

        public Group Node {
            get { return mNode; }
            set { mNode = value; }
        }

        public Color ColorHighlight {
            get { return Color.Orange; }
        }

        public Point3d Position {
            get { return mPosition; }
        }
        public float Opacity {
            // Handles belonging to a set-direction modifier draw at 30% opacity; all others draw
            // fully opaque.
            get { return (ModelModifier is PullSetDirectionModifier) ? 0.3f : 1.0f; }
        }
        public ExplodeModifier ExplodeModifier {
            get { return mExplodeModifier; }
        }

        /// <summary>
        /// The default node is an empty Group tagged with this component as UserData. It is not
        /// added to either parent here.
        /// </summary>
        public virtual void CreateNode(Group topNode, Group wholeNode) {
            mNode = new Group(topNode._StorageProvider);
            mNode.UserData = this;
        }
        public virtual void UpdateNode(Group topNode, Group wholeNode) {

        }
        public virtual void DeleteNode(Group topNode, Group wholeNode) {

        }
    }
}
