/*
 * Builds the halo drawn behind a leader's arrowhead and places it the same way as the plain
 * arrowhead conversion. The base-converted profile is rotated by the negated angle from the
 * projected start point toward the end or middle point, then moved to the start point. A callout
 * with halo off or a cone leader gives an empty list.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    class ArrowHeadHaloConvertor : ShapeConvertor
    {
        internal IList<EntityContainer> Convert(Arrowhead arrowHead)
        {

            List<EntityContainer> backgrounds = new List<EntityContainer>();
            if (arrowHead.Leader.Callout.Halo == false)
            {
                return backgrounds;
            }
            if (arrowHead.Leader.Callout.LeaderType == LeaderType.Cone)
            {
                return backgrounds;
            }

            IView view = (Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;

            Point2d startPoint = view.WorldToWindow(arrowHead.Leader.StartPoint);
            Point2d endPoint;

            if (arrowHead.Leader.Callout.LeaderType == LeaderType.SimpleLine)
            {
                endPoint = view.WorldToWindow(arrowHead.Leader.EndPoint);
            }
            else
            {
                endPoint =
                    view.WorldToWindow(arrowHead.Leader.MiddlePoint);
            }
            Matrix2d xform = Matrix2d.Identity;
            Vector2d xformVec = endPoint - startPoint;
            xform.setRotation(new Point2d(0, 0), -1 * xformVec.angle());
            xform.setTranslation(startPoint);
            EntityContainer container = base.Convert(arrowHead.Profile);
            container.Matrix = xform;
            // The int cast binds before the multiplication, so the gap is converted first and then
            // doubled; a gap of 3 gives a line width of 6. Colors are not set here and stay as
            // base.Convert left them.
            container.LineWidth = (int)arrowHead.Leader.Callout.HaloGap * 2;

            backgrounds.Add(container);

            return backgrounds;
        }
    }
}
