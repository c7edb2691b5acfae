/*
 * Provides the handles for editing a circular arrow, adding four handle kinds to those of
 * ArrowModifierComponent: TailInner, MidPointInner, Tip and HeadExtentInner. For these four ids
 * the component shows a cross cursor and reads its position from the owning CircularArrowModifier.
 * Any other id falls back to the base arrow behaviour. All instances draw through one shared
 * graphics factory.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

    internal class CircularArrowModifierComponent : ArrowModifierComponent
    {
        public CircularArrowModifierComponent(ArrowModifier modifier, Identify id)
            : base(modifier, id)
        {
            EventsHandledDirectly = false;
        }

        public CircularArrowModifier CircularArrowModifier
        {
            get
            {
                // The as cast gives null when Modifier is not a CircularArrowModifier, and
                // LocalPosition dereferences it for the four inner ids.
                return Modifier as CircularArrowModifier;
            }
        }

        public override Cursor Cursor
        {
            get
            {
                // These are the same four ids that LocalPosition maps to the circular modifier, so
                // cursor and position stay in step when an id is added.
                if ((Id == Identify.TailInner) || (Id == Identify.MidPointInner) || (Id == Identify.Tip) ||
                    (Id == Identify.HeadExtentInner))
                {
                    return Cursors.Cross;
                }

                return base.Cursor;
            }
        }

        public override Autodesk.Catalyst.Components.Core.Math.Point2d LocalPosition
        {
            get
            {
                // Placeholder only; every switch branch below overwrites it.
                var position = new Autodesk.Catalyst.Components.Core.Math.Point2d();

                switch (Id)
                {
                    case Identify.TailInner:
                        position = CircularArrowModifier.TailInner;
                        break;
                    case Identify.MidPointInner:
                        position = CircularArrowModifier.MidPointInner;
                        break;
                    case Identify.Tip:
                        position = CircularArrowModifier.Tip;
                        break;
                    case Identify.HeadExtentInner:
                        position = CircularArrowModifier.HeadExtentInner;
                        break;
                    // Ids shared with plain arrows, such as the outer handles, keep the base
                    // position.
                    default:
                        position = base.LocalPosition;
                        break;
                }

                return position;
            }
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get
            {
                // A single shared instance, so every circular arrow handle uses the same factory.
                return CircularArrowModifierComponentGraphicsFactory.Instance;
            }
        }
    }
}
