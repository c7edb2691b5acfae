/*
 * Turns an arrow annotation into drawable 2D geometry in window coordinates. Convert lets the base
 * shape convertor build an entity container from the arrow's shape, then replaces its entities
 * with the output of GetTransformedEntities and copies the arrow's fill, line width and border
 * colour onto it. GetTransformedEntities lifts each 2D point to z = 0, applies the arrow's 3D
 * transform and projects the result with the active view. Linear arrows keep only their line
 * segments. Circular arrows also flatten elliptical arcs into chains of line segments. The halo
 * convertor reuses the same geometry step.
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
    class ArrowConvertor : ShapeConvertor
    {
        /// <summary>
        /// Converts the specified arrow.
        /// </summary>
        /// <param name="arrow">The arrow.</param>
        internal IList<EntityContainer> Convert(Arrow arrow)
        {
           
            List<EntityContainer> renderEntities = new List<EntityContainer>();
            // Requires the active document to be a ModelDocument with an active model sheet,
            // because the view comes from that sheet's scene.
            IView view =(ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
            EntityContainer tmpArrow = base.Convert(arrow.Shape);
            List<Entity2d> transformedEntities = GetTransformedEntities(arrow, tmpArrow, view);
            // The base convertor's untransformed entities are discarded and replaced by the
            // projected ones.
            tmpArrow.Entities.Clear();
            foreach (Entity2d e2d in transformedEntities)
            {
                tmpArrow.Entities.Add(e2d);
            }
            // The entities already carry the arrow transform and view projection, so the
            // container's matrix is reset to identity.
            tmpArrow.Matrix = Matrix2d.Identity;
            tmpArrow.FillColor = arrow.FillColor;
            // The line weight is truncated to an integer, so 1.8 gives a line width of 1.
            tmpArrow.LineWidth = (int)arrow.LineWeight;
            if (arrow.NoBorder)
            {
                // An empty colour is used when the arrow has no border.
                tmpArrow.LineColor = System.Drawing.Color.Empty;
            }
            else
            {
                tmpArrow.LineColor = arrow.LineColor;
            }
            renderEntities.Add(tmpArrow);
            return renderEntities;
        }

        /// <summary>
        /// Entity types other than line segments and elliptical arcs are dropped. Arrows that are
        /// neither linear nor circular produce an empty list.
        /// </summary>
        internal static List<Entity2d> GetTransformedEntities(Arrow arrow,EntityContainer entityContainer,IView view)
        {
             List<Entity2d> transformedEntities = new List<Entity2d>();
             if (arrow is LinearArrow)
             {
                 foreach (Entity2d entity in entityContainer.Entities)
                 {
                     if (entity is LineSeg2d)
                     {
                         LineSeg2d original = entity as LineSeg2d;

                         Point3d sp = new Point3d(original.start.x, original.start.y, 0);
                         Point3d ep = new Point3d(original.end.x, original.end.y, 0);

                         Point3d sp1 = arrow.Transform * sp;
                         Point3d ep1 = arrow.Transform * ep;

                         Point2d sp2d = view.WorldToWindow(sp1);
                         Point2d ep2d = view.WorldToWindow(ep1);
                         LineSeg2d transformedLine = new LineSeg2d(sp2d, ep2d);
                         transformedEntities.Add(transformedLine);
                     }
                 }
             }
             else if (arrow is CircularArrow)
             {
                 foreach (Entity2d entity in entityContainer.Entities)
                 {
                     if (entity is LineSeg2d)
                     {
                         LineSeg2d original = entity as LineSeg2d;

                         Point3d sp = new Point3d(original.start.x, original.start.y, 0);
                         Point3d ep = new Point3d(original.end.x, original.end.y, 0);

                         Point3d sp1 = arrow.Transform * sp;
                         Point3d ep1 = arrow.Transform * ep;

                         Point2d sp2d = view.WorldToWindow(sp1);
                         Point2d ep2d = view.WorldToWindow(ep1);
                         LineSeg2d transformedLine = new LineSeg2d(sp2d, ep2d);
                         transformedEntities.Add(transformedLine);
                     }
                     else if (entity is EllipArc2d)
                     {
                         EllipArc2d original = entity as EllipArc2d;
                         Point2d prev = new Point2d();
                         Boolean epv = true;
                         // Orders the two arc parameters so that sampling always runs upward,
                         // whichever way the arc was defined.
                         double start = original.startAngParam > original.endAngParam ? original.endAngParam : original.startAngParam;
                         double end = original.startAngParam > original.endAngParam ? original.startAngParam : original.endAngParam;
                         // Splits the parameter range into 100 equal steps. For example, a range
                         // from 0 to π gives steps of π/100, which yields up to 101 sample points
                         // and 100 segments. Because the parameter is added up in floating point,
                         // the final sample at the end may fall just past the end and be skipped.
                         double stp = (end - start) / 100;
                         // If the start and end parameters are equal, the step is zero and this
                         // loop is skipped.
                         for (double i = start; stp > 0 && i <= end; i += stp)
                         {
                             Point2d p = original.evalPoint(i);
                             Point3d sp = new Point3d(p.x, p.y, 0);
                             Point3d sp1 = arrow.Transform * sp;
                             Point2d sp2d = view.WorldToWindow(sp1);
                             // The first sample only seeds the previous point. Each later sample
                             // closes a segment from the previous point to itself.
                             if (epv)
                             {
                                 prev = sp2d;
                                 epv = false;
                             }
                             else
                             {
                                 LineSeg2d transformedLine = new LineSeg2d(prev, sp2d);
                                 prev = sp2d;
                                 transformedEntities.Add(transformedLine);
                             }
                             
                         }
                     }
                 }
             }
             return transformedEntities;
        }
    }
}
