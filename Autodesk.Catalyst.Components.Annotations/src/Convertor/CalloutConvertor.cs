/*
 * Turns a callout into 2D entity containers in window coordinates. Each world point is projected
 * through the active model sheet's view. Containers are appended in a fixed order: first the
 * leaders, styled by the callout's leader type; then the shape, translated to the projected
 * callout position; then, for cone leaders only, a fill-only copy of each cone; and last a
 * container for the image or text that shares the shape's matrix. The two static leader builders
 * are also called by CalloutHaloConvertor, so both converters produce the same leader geometry.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Convertor
{
    internal class CalloutConvertor : ShapeConvertor
    {
        /// <summary>
        /// Turns each simple or elbow leader's arrowhead into containers, which are appended right
        /// after that leader's line containers.
        /// </summary>
        private ArrowHeadConvertor mArrowHeadConvertor = new ArrowHeadConvertor();

        internal IList<EntityContainer> Convert(Callout callout)
        {
            var list = new List<EntityContainer>();


            // The active document must be a ModelDocument; if it is not, the as-cast yields null
            // and this line throws.
            var view = (Framework.Objects.Application.ApplicationInstance.ActiveDocument as ModelDocument).ActiveModelSheet.Scene.View;
            foreach (var leader in callout.Leaders)
            {
                // The branch is chosen by the callout's LeaderType, not each leader's, so every
                // leader of one callout takes the same path.
                if (callout.LeaderType == LeaderType.SimpleLine)
                {
                    var lineSeg = new LineSeg2d(view.WorldToWindow(leader.StartPoint), view.WorldToWindow(leader.EndPoint));
                    var leaderContainer = new EntityContainer(new List<Entity2d>() { lineSeg });
                    leaderContainer.LineColor = callout.LineColor;
                    // The int cast truncates a fractional weight toward zero, so a weight of 1.9
                    // draws with width 1.
                    leaderContainer.LineWidth = (int)callout.LineWeight;
                    list.Add(leaderContainer);
                    list.AddRange(mArrowHeadConvertor.Convert(leader.ArrowHead));
                }
                else if (callout.LeaderType == LeaderType.Elbow)
                {
                    // An elbow leader becomes two separate containers, start to middle and middle
                    // to end, both with the callout's colour and truncated width.
                    var lineSeg1 = new LineSeg2d(view.WorldToWindow(leader.StartPoint), view.WorldToWindow(leader.MiddlePoint));
                    var lineSeg2 = new LineSeg2d(view.WorldToWindow(leader.MiddlePoint), view.WorldToWindow(leader.EndPoint));
                    var leaderContainer1 = new EntityContainer(new List<Entity2d>() { lineSeg1 });
                    leaderContainer1.LineColor = callout.LineColor;
                    leaderContainer1.LineWidth = (int)callout.LineWeight;
                    list.Add(leaderContainer1);
                    var leaderContainer2 = new EntityContainer(new List<Entity2d>() { lineSeg2 });
                    leaderContainer2.LineColor = callout.LineColor;
                    leaderContainer2.LineWidth = (int)callout.LineWeight;
                    list.Add(leaderContainer2);
                    list.AddRange(mArrowHeadConvertor.Convert(leader.ArrowHead));
                }
                else if(callout.LeaderType == LeaderType.Cone)
                {
                    // With NoBorder a cone leader is dropped from this pass and from the fill pass
                    // below, so it is not drawn at all.
                    if (callout.NoBorder)
                        continue;

                    var lineSegs = ConvertConeLeader(leader, view);

                    var leaderContainer = new EntityContainer(lineSegs);

                    leaderContainer.LineColor = callout.LineColor;
                    // The cast binds before the multiply, so a weight of 1.5 gives (int)1.5 = 1,
                    // then a width of 2.
                    leaderContainer.LineWidth = (int)(callout.LineWeight) * 2;
                    leaderContainer.FillColor = callout.FillColor;
                    list.Add(leaderContainer);
                }
            }

            // The shape container is built by the base ShapeConvertor; only the translation below
            // places it at the callout's projected position.
            var shapeContainter = base.Convert(callout.Shape);
            var position = view.WorldToWindow(callout.Position);
            var matrix = Matrix2d.Identity;
            matrix.setTranslation(position);

            shapeContainter.Matrix = matrix;
            shapeContainter.FillColor = callout.FillColor;
            shapeContainter.LineWidth = (int)callout.LineWeight;
            // NoBorder hides the shape outline by using Color.Empty as the line colour, while the
            // fill colour stays.
            if (callout.NoBorder)
                shapeContainter.LineColor = Color.Empty;
            else
                shapeContainter.LineColor = callout.LineColor;
            
            list.Add(shapeContainter);

            // Second cone pass: the same triangles are built again, with no line and only the
            // callout's fill, and are appended after the shape container.
            foreach (var leader in callout.Leaders)
            {
                if (callout.LeaderType == LeaderType.Cone && !callout.NoBorder)
                {
                    var lineSegs = ConvertConeLeader(leader, view);

                    var leaderContainer = new EntityContainer(lineSegs);

                    leaderContainer.LineColor = Color.Empty;
                    leaderContainer.LineWidth = 0;
                    leaderContainer.FillColor = callout.FillColor;
                    list.Add(leaderContainer);
                }
            }


            // The text or image container gets the same translation as the shape. An image block
            // takes precedence over a text block, and if neither exists an empty container is
            // still appended.
            var renderedText = new EntityContainer(new List<Entity2d>());
            renderedText.Matrix = matrix;

            if (callout.Shape.ImageBlock != null)
            {
                UpdateImageInformation(callout.Shape.ImageBlock, renderedText);
            }
            else if (callout.Shape.TextBlock != null)
            {
                UpdateTextInformation(callout.Shape.TextBlock, renderedText);
            }
            list.Add(renderedText);

            return list;
        }

        /// <summary>
        /// Returns one window-space segment from start to end only when the leader itself is
        /// SimpleLine; any other leader type gives an empty list.
        /// </summary>
        static internal List<Entity2d> ConvertSimpleLineLeader(Leader leader, IView view)
        {
            if (leader.LeaderType != LeaderType.SimpleLine)
                return new List<Entity2d>();
             
            var lineSeg = new LineSeg2d(view.WorldToWindow(leader.StartPoint), view.WorldToWindow(leader.EndPoint));
            var lineSegs = new List<Entity2d>() { lineSeg };
            return lineSegs;
        }

        /// <summary>
        /// Given a leader on a callout that is of the style LeaderType.Cone, this function supplies the geometry for the cone leader
        /// 2 of these line segments represent the outer line segments of the leader, the 3rd one draws the line across the back of the tip
        /// </summary>
        static internal List<Entity2d> ConvertConeLeader(Leader leader, IView view)
        {
            // A leader that is not a cone gives an empty list, so the caller's container holds no
            // geometry.
            if (leader.LeaderType != LeaderType.Cone)
                return new List<Entity2d>();

            // Builds a frame whose origin is the leader's start point and whose first axis follows
            // the start-to-end direction.
            var direction = leader.EndPoint - leader.StartPoint;

            var matrix = Matrix3d.Identity;
            var xAxis = Vector3d.kZeroVec;
            var yAxis = Vector3d.kZeroVec;
            var zAxis = Vector3d.kZeroVec;
            Vector3d.BuildBasis(direction, ref xAxis, ref yAxis, ref zAxis);
            matrix.setCoordinateSystem(leader.StartPoint, xAxis, yAxis, zAxis);

            var primary = matrix * Vector3d.kAxisX;
            var secondary = new Vector3d();
            var tertiary = new Vector3d();
            // The vector from the frame origin toward the view position is used with the leader
            // direction to rebuild the frame. The second and third results are assigned to axes 2
            // and 1 respectively.
            var viewDir = view.Position - matrix.getTranslation();
            Vector3d.BuildBasis(primary, viewDir, ref primary, ref secondary, ref tertiary);
            matrix.setAxis(0, primary);
            matrix.setAxis(1, tertiary);
            matrix.setAxis(2, secondary);

            Point3d p1, p2, sameSide;
            // The factory supplies three points in the leader's local frame; each is moved into
            // world space by the matrix and then projected to window coordinates.
            LeaderGraphicsFactory.AddConeLeaderGeometry(leader, out p1, out p2, out sameSide);
            p1 = matrix * p1;
            p2 = matrix * p2;
            sameSide = matrix * sameSide;


            var windowP1 = view.WorldToWindow(p1);
            var windowP2 = view.WorldToWindow(p2);
            var windowP3 = view.WorldToWindow(sameSide);

            // The three segments form a closed triangle, p1 to p2 to sameSide and back to p1, so
            // it can take a fill.
            var lineSeg1 = new LineSeg2d(windowP1, windowP2);
            var lineSeg2 = new LineSeg2d(windowP2, windowP3);
            var lineSeg3 = new LineSeg2d(windowP3, windowP1);

            var lineSegs = new List<Entity2d>() { lineSeg1, lineSeg2, lineSeg3 };
            return lineSegs;
        }
    }
}
