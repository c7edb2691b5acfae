/*
 * Builds the display entity for a leader's arrowhead: an empty list for cone leaders, otherwise a
 * single container. The leader's start point and a second point are projected to window
 * coordinates through the active sheet's view. The second point is the end point for simple-line
 * leaders and the middle point for the rest. The direction between the two points orients the
 * profile that the base ShapeConvertor converts, and the callout supplies its line width and
 * color.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    /// <summary>
    /// Shape convertor for simple 2d arrow head.
    /// </summary>
    internal class ArrowHeadConvertor : ShapeConvertor
    {
        internal IList<EntityContainer> Convert(Arrowhead arrowHead)
        {
            List<EntityContainer> backgrounds = new List<EntityContainer>();

            IView view = (Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
            if (arrowHead.Leader.Callout.LeaderType == LeaderType.Cone)
            {
                return backgrounds;
            }
            Point2d startPoint = view.WorldToWindow(arrowHead.Leader.StartPoint);
            Point2d endPoint;
            if (arrowHead.Leader.Callout.LeaderType == LeaderType.SimpleLine)
            {
                endPoint = view.WorldToWindow(arrowHead.Leader.EndPoint);
            }
            else
            {
                endPoint = view.WorldToWindow(arrowHead.Leader.MiddlePoint);
            }

            Matrix2d xform = Matrix2d.Identity;
            // The vector points from the start point toward the second point, so its angle is the
            // leader's direction in window space; a vector along +x has angle zero and leaves the
            // profile unrotated.
            Vector2d xformVec = endPoint - startPoint;
            // Rotation about the origin is set before the translation, so the profile turns about
            // its own origin and is then moved onto the start point.
            xform.setRotation(new Point2d(0, 0), -1 * xformVec.angle());
            xform.setTranslation(startPoint);
            EntityContainer container = base.Convert(arrowHead.Profile);
            container.Matrix = xform;
            container.LineWidth = (int)arrowHead.Leader.Callout.LineWeight;
            container.LineColor = arrowHead.Leader.Callout.LineColor;
            if (arrowHead.Profile.FilledStyle == FilledStyle.Solid)
            {
                container.FillColor = Color.Black;
            }
            else
            {
                container.FillColor = Color.White;
            }

            backgrounds.Add(container);

            return backgrounds;
        }
    }// Class ArrowHeadConvertor
}// Namespace Autodesk.Catalyst.Components.Annotations.Convertor
