/*
 * Builds a halo for an arrow from the same window-space geometry that ArrowConvertor produces. It
 * returns an empty list when the arrow's Halo flag is off. The halo container has an identity
 * matrix and a line width of twice the halo gap. No fill or line colour is set on it here.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    class ArrowHaloConvertor: ShapeConvertor
    {
        /// <summary>
        /// Converts the specified arrow.
        /// </summary>
        /// <param name="arrow">The arrow.</param>
        internal IList<EntityContainer> Convert(Arrow arrow)
        {

            List<EntityContainer> renderEntities = new List<EntityContainer>();
            if (!arrow.Halo)
            {
                return renderEntities;
            }
            IView view = (ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
            EntityContainer tmpArrow = base.Convert(arrow.Shape);
            List<Entity2d> transformedEntities = ArrowConvertor.GetTransformedEntities(arrow,tmpArrow, view);
            tmpArrow.Entities.Clear();
            foreach (Entity2d e2d in transformedEntities)
            {
                tmpArrow.Entities.Add(e2d);
            }
            tmpArrow.Matrix = Matrix2d.Identity;           
            // The cast happens before the multiplication, so a halo gap of 2.7 becomes 2 and then
            // a width of 4.
            tmpArrow.LineWidth = (int)arrow.HaloGap *2;           
            renderEntities.Add(tmpArrow);
            return renderEntities;
        }

    }
}
