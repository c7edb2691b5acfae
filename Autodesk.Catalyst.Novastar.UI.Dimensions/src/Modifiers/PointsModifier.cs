using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.Dimensions;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Modifiers
{
    /// <summary>
    /// Handles on the anchor points of a dimension: one component for each point, drawn as a
    /// small sphere at it, that can be dragged to move the point.
    /// </summary>
    public class PointsModifier : ModelModifier
    {
        private ModifierComponents mModifierComponents = new ModifierComponents();

        public PointsModifier(ModelDocument document, List<AnchorPoint> points)
            : base(document)
        {
            foreach (AnchorPoint point in points)
            {
                mModifierComponents.Add(new PointsModifierComponent(this, point));
            }
        }

        public override ModifierComponents ModifierComponents
        {
            get { return mModifierComponents; }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return PointsModifierGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Shows (or hides) the snap marks of the handles.
        /// </summary>
        public void ShowSnap(bool show)
        {
            foreach (PointsModifierComponent component in mModifierComponents)
            {
                component.HasSnapView = show;
            }
        }

        /// <summary>
        /// Redraws every handle with the given flags.
        /// </summary>
        public void Update(UpdateFlags flags)
        {
            foreach (PointsModifierComponent component in mModifierComponents)
            {
                component.Update(flags);
            }
        }

        /// <summary>
        /// The component the drag is on becomes the active one; the modifier's listeners hear of
        /// the drag.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
            PointsModifierComponent component = DraggedComponent(context);
            if (component == null)
                return;
            ActiveComponent = component;
            ModifierEvents.FireDragBegin(new ModifierEventDragContext(Application, Application, context, this));
        }

        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);
            if (ActiveComponent is PointsModifierComponent)
                ModifierEvents.FireDragMove(new ModifierEventDragContext(Application, Application, context, this));
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);
            if (ActiveComponent is PointsModifierComponent)
                ModifierEvents.FireDragEnd(new ModifierEventDragContext(Application, Application, context, this));
        }

        private PointsModifierComponent DraggedComponent(DragEventContext context)
        {
            if (context.Document != Document || context.Selections == null)
                return null;
            foreach (Selection selection in context.Selections)
            {
                PointsModifierComponent component = null != selection.PathedObject ? selection.PathedObject.Object as PointsModifierComponent : null;
                if (component != null && mModifierComponents.Contains(component))
                    return component;
            }
            return null;
        }
    }

    /// <summary>
    /// The handle of one anchor point; it follows the point and shows, while the point lies on an
    /// edge, the choice between the distance to the edge and to the point.
    /// </summary>
    public class PointsModifierComponent : ModelModifierComponent
    {
        private AnchorPoint mAnchorPoint;
        private bool mSelectable = true;
        private Point2EdgeDistanceHUD mHUD;

        public PointsModifierComponent(PointsModifier modifier, AnchorPoint anchorPoint)
            : base(modifier)
        {
            mAnchorPoint = anchorPoint;
            EventsHandledDirectly = true;
        }

        public AnchorPoint AnchorPoint
        {
            get { return mAnchorPoint; }
        }

        /// <summary>
        /// Whether picks find the handle; not while it is dragged.
        /// </summary>
        public bool Selectable
        {
            get { return mSelectable; }
            set { mSelectable = value; }
        }

        /// <summary>
        /// Whether the handle shows that it snapped onto an edge.
        /// </summary>
        public bool HasSnapView { get; set; }

        public Point3d Position
        {
            get { return mAnchorPoint.Position; }
            set { mAnchorPoint.SetPosition(value); }
        }

        /// <summary>
        /// The model object the point lies on, null for none.
        /// </summary>
        public PathedObject AssociatedObject
        {
            get { return mAnchorPoint.AssociatedObject; }
            set { mAnchorPoint.AssociatedObject = value; }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return PointsModifierGraphicsFactory.Instance; }
        }

        public void Update(UpdateFlags flags)
        {
            if (GraphicsCache == null)
                return;
            TypedPathedObject<IDisplayNode, IDisplayNode> path = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(path, flags));
        }

        /// <summary>
        /// Shows the distance choice beside a point of a linear dimension that lies on an object,
        /// and hides it otherwise.
        /// </summary>
        public void UpdateHUD()
        {
            bool show = mAnchorPoint.Associated && mAnchorPoint.Dimension is LinearDimension;
            if (!show)
            {
                if (mHUD != null)
                    mHUD.Hide();
                return;
            }
            if (mHUD == null)
                mHUD = new Point2EdgeDistanceHUD(Modifier.Application, Modifier.Document, mAnchorPoint);
            mHUD.Show();
            mHUD.PerformLayout();
        }

        public override void OnModifierDisabled()
        {
            base.OnModifierDisabled();
            if (mHUD != null)
                mHUD.Hide();
        }
    }

    /// <summary>
    /// A point dragged on its own, such as the end of a dimension line.
    /// </summary>
    public class DragPointModifier : Autodesk.Catalyst.Components.Modifiers.Objects.PositionModifier
    {
        public DragPointModifier(ModelDocument document, Point3d position)
            : base(document, position)
        {
        }
    }
}
