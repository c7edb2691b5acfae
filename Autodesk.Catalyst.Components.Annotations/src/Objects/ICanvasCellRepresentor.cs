/*
 * Declares a contract for what displays a canvas cell: its display node, position, size and value.
 * It can refresh itself, take style from a table annotation, update after a component instance is
 * removed, and clone itself for a new cell.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using System.Drawing;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public interface ICanvasCellRepresentor
    {
        IDisplayNode DisplayNode { get; }

        Point2d Position { get; set; }

        Size Size { get; set; }

        object CellValue { get; set; }

        void UpdatePixelScaling();

        void UpdateStyle(TableAnnotation ta);

        void Update();

        void UpdateWithRemovedInstance(ComponentInstance removedInstance);

        ICanvasCellRepresentor Clone(CanvasCell newcell);

        Size MiniSize { get; }
    }
}
