using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    /// <summary>
    /// The handles of an arrow: one at each corner and edge of its box and one where the shaft
    /// meets the head, in the arrow's own frame. A drag of a handle is handed to that handle, which
    /// records the drag as a size and a position change; the arrow's manipulator applies them.
    /// </summary>
    public abstract class ArrowModifier : ModelModifier
    {
        protected Arrow mArrow;
        protected Point2d mHeadInner = Point2d.kOrigin;
        protected ModifierComponents mModifierComponentsAll = new ModifierComponents();

        private Vector2d mSizeDelta = Vector2d.kZeroVec;
        private Vector2d mPositionDelta = Vector2d.kZeroVec;

        protected ArrowModifier(ModelDocument modelDocument, Arrow arrow)
            : base(modelDocument)
        {
            mArrow = arrow;
            Initialize();
        }

        public Arrow Arrow
        {
            get { return mArrow; }
        }

        /// <summary>
        /// The arrow's box, read from the arrow, so the handles follow its changes.
        /// </summary>
        public SizeF Size
        {
            get { return mArrow.BoundingBox; }
        }

        public Matrix3d Transform
        {
            get { return mArrow.Transform; }
        }

        /// <summary>
        /// Where the shaft meets the head, in the arrow's frame.
        /// </summary>
        public virtual Point2d HeadInner
        {
            get { return mHeadInner; }
        }

        /// <summary>
        /// The change of size of the drag under way, from where it began.
        /// </summary>
        public Vector2d SizeDelta
        {
            get { return mSizeDelta; }
            set { mSizeDelta = value; }
        }

        public Vector2d PositionDelta
        {
            get { return mPositionDelta; }
            set { mPositionDelta = value; }
        }

        /// <summary>
        /// The handle being dragged; only valid during a drag.
        /// </summary>
        internal ArrowModifierComponent.Identify OperatingIdentify
        {
            get { return (ActiveComponent as ArrowModifierComponent).Id; }
        }

        /// <summary>
        /// The handles shown: all of them.
        /// </summary>
        public ModifierComponents ActiveComponents
        {
            get { return mModifierComponentsAll; }
        }

        public override ModifierComponents ModifierComponents
        {
            get { return mModifierComponentsAll; }
        }

        public override void OnDragBegin(DragEventContext context)
        {
            base.OnDragBegin(context);
            ArrowModifierComponent component = DraggedComponent(context);
            if (component != null)
            {
                component.OnDragBegin(context);
            }
        }

        public override void OnDragMove(DragEventContext context)
        {
            base.OnDragMove(context);
            ArrowModifierComponent component = DraggedComponent(context);
            if (component != null)
            {
                component.OnDragMove(context);
            }
        }

        public override void OnDragEnd(DragEventEndContext context)
        {
            base.OnDragEnd(context);
            ArrowModifierComponent component = DraggedComponent(context);
            if (component != null)
            {
                component.OnDragEnd(context);
            }
        }

        /// <summary>
        /// The first selected handle of this modifier.
        /// </summary>
        private ArrowModifierComponent DraggedComponent(DragEventContext context)
        {
            if (context.Selections == null)
            {
                return null;
            }
            foreach (Selection selection in context.Selections)
            {
                ArrowModifierComponent component = selection.PathedObject.Object as ArrowModifierComponent;
                if (component != null && mModifierComponentsAll.Contains(component))
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Makes the handles of the box and the head.
        /// </summary>
        protected virtual void Initialize()
        {
            ArrowModifierComponent.Identify[] ids =
            {
                ArrowModifierComponent.Identify.TopLeft, ArrowModifierComponent.Identify.Top,
                ArrowModifierComponent.Identify.TopRight, ArrowModifierComponent.Identify.Right,
                ArrowModifierComponent.Identify.BottomRight, ArrowModifierComponent.Identify.Bottom,
                ArrowModifierComponent.Identify.BottomLeft, ArrowModifierComponent.Identify.Left,
                ArrowModifierComponent.Identify.HeadInner
            };
            foreach (ArrowModifierComponent.Identify id in ids)
            {
                mModifierComponentsAll.Add(new ArrowModifierComponent(this, id));
            }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ArrowModifierGraphicsFactory.Instance; }
        }
    }
}
