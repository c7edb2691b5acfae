/*
 * Builds halo containers for a callout, or an empty list when Halo is off. It uses the same view
 * lookup and leader-type branches as CalloutConvertor and reuses its static leader geometry. It
 * sets no colours; every leader and shape container gets a line width of twice the truncated halo
 * gap, and arrowhead halos come from ArrowHeadHaloConvertor. No text or image container is
 * produced.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using System;
using System.Collections.Generic;
using System.Text;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;


namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    class CalloutHaloConvertor : ShapeConvertor
    {
        /// <summary>
        /// Supplies the halo containers for each simple or elbow leader's arrowhead.
        /// </summary>
        private ArrowHeadHaloConvertor mArrowHeadHaloConvertor = new ArrowHeadHaloConvertor();

        internal IList<EntityContainer> Convert(Callout callout)
        {
            var list = new List<EntityContainer>();
            // With Halo off nothing is built, not even the view lookup.
            if (!callout.Halo)
                return list;

            var view = (Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
            foreach (var leader in callout.Leaders)
            {
                if (callout.LeaderType == LeaderType.SimpleLine)
                {
                    // This helper checks the leader's own type, so a leader whose type differs
                    // from the callout's gives an empty container here.
                    var lineSegs = CalloutConvertor.ConvertSimpleLineLeader(leader, view);
                    var leaderContainer = new EntityContainer(lineSegs);

                    list.Add(leaderContainer);

                    // The width is set after the container is added; this still takes effect
                    // because the list holds a reference to the same container. A gap of 2.7 gives
                    // (int)2.7 * 2 = 4.
                    leaderContainer.LineWidth = (int)callout.HaloGap * 2;

                    list.AddRange(mArrowHeadHaloConvertor.Convert(leader.ArrowHead));
                }
                else if (callout.LeaderType == LeaderType.Elbow)
                {
                    var lineSeg1 = new LineSeg2d(view.WorldToWindow(leader.StartPoint), view.WorldToWindow(leader.MiddlePoint));
                    var lineSeg2 = new LineSeg2d(view.WorldToWindow(leader.MiddlePoint), view.WorldToWindow(leader.EndPoint));
                    var leaderContainer1 = new EntityContainer(new List<Entity2d>() { lineSeg1 });
                    // Both elbow segments get the same doubled-gap width, each in its own
                    // container.
                    leaderContainer1.LineWidth = (int)callout.HaloGap * 2;
                    list.Add(leaderContainer1);
                    var leaderContainer2 = new EntityContainer(new List<Entity2d>() { lineSeg2 });
                    list.Add(leaderContainer2);
                    leaderContainer2.LineWidth = (int)callout.HaloGap * 2;
                    list.AddRange(mArrowHeadHaloConvertor.Convert(leader.ArrowHead));
                }
                else if(callout.LeaderType == LeaderType.Cone)
                {
                    // Cone leaders on a borderless callout get no halo, matching the main
                    // converter, which does not draw them.
                    if (callout.NoBorder)
                        continue;

                    var lineSegs = CalloutConvertor.ConvertConeLeader(leader, view);

                    var leaderContainer = new EntityContainer(lineSegs);
                    leaderContainer.LineWidth = (int)callout.HaloGap * 2;
                    list.Add(leaderContainer);
                }
            }

            var shapeContainter = base.Convert(callout.Shape);
            var position = view.WorldToWindow(callout.Position);
            var matrix = Matrix2d.Identity;
            matrix.setTranslation(position);

            shapeContainter.Matrix = matrix;
            // The shape halo shares the shape's translation and doubled-gap width, but keeps
            // whatever colours the base converter set.
            shapeContainter.LineWidth = (int)callout.HaloGap * 2;
            list.Add(shapeContainter);

            return list;
        }
    }
}
