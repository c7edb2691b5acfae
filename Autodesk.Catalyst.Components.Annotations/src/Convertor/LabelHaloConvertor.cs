/*
 * Builds the halo drawn around a label: the label's own outline, placed at the same window
 * position as the label itself and stroked with a wide line; when the label has no halo the list
 * is returned empty.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    internal class LabelHaloConvertor : ShapeConvertor
    {
        internal IList<EntityContainer> Convert(Label label)
        {
            var entityContainer = new List<EntityContainer>();

            if (!label.Halo)
                return entityContainer;

            var activeView = (Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;

            var entities = Convert(label.Shape);
            var pos = activeView.WorldToWindow(label.Position);
            var transform = Matrix2d.Identity;
            transform.setTranslation(pos);
            entities.Matrix = transform;
            // The cast binds before the multiplication, so HaloGap is converted to int and then
            // doubled, e.g. 3 gives a width of 6.
            entities.LineWidth = (int)label.HaloGap * 2;

            entityContainer.Add(entities);
            return entityContainer;
        }
    }
}
