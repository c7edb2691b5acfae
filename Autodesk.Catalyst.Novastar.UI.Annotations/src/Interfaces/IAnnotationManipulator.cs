/*
 * Contract for moving and resizing an annotation through Begin, Move and End drag calls. Resize
 * moves carry a size delta, a position delta and a SizeModifierComponent.Identify value;
 * CanOperate is a settable flag.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Interfaces
{
    public interface IAnnotationManipulator
    {
        void PositionDragBegin();

        void PositionDragMove(Vector2d screenDelta);

        void PositionDragEnd();

        void ReSizeDragBegin();

        void ReSizeDragMove(Vector2d sizeDelta, Vector2d positionDelta, SizeModifierComponent.Identify operatingId);

        void ReSizeDragEnd();

        bool CanOperate { get; set; }
    }
}
