/*
 * Turns a label into one drawable container in window coordinates: the label's outline is
 * flattened into entities and moved to the label's on-screen position. It then gets image or text
 * content and the label's fill, line width and border colour.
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
    internal class LabelConvertor : ShapeConvertor
    {
        internal IList<EntityContainer> Convert(Label label)
        {
            var entityContainer = new List<EntityContainer>();
            // Requires the active document to be a ModelDocument with an active sheet; otherwise
            // the cast yields null and this line throws.
            var activeView = (Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;

            var entities = Convert(label.Shape);
            var pos = activeView.WorldToWindow(label.Position);
            var transform = Matrix2d.Identity;
            transform.setTranslation(pos);
            entities.Matrix = transform;

            // An image takes precedence: when a shape has both blocks, its text is not added.
            if (label.Shape.ImageBlock != null)
            {
                UpdateImageInformation(label.Shape.ImageBlock, entities);
            }
            else if (label.Shape.TextBlock != null)
            {
                UpdateTextInformation(label.Shape.TextBlock, entities);
            }

            entities.FillColor = label.FillColor;
            entities.LineWidth = (int)label.LineWeight;
            if (label.NoBorder)
            {
                entities.LineColor = System.Drawing.Color.Empty;
            }
            else
            {
                entities.LineColor = label.LineColor;
            }

            entityContainer.Add(entities);
            return entityContainer;
        }
    }
}
