/*
 * Places linear arrow annotations on the model sheet in three ways. Clicking empty space anchors
 * an arrow at that world point with a default size, and UpdateArrow then rotates and stretches it
 * toward the cursor. Clicking a mesh face or a line builds an arrow aligned to that geometry,
 * finishes it at once and selects it. CreateArrowByComponent points an arrow along a component's
 * move between the active snapshot and the next one. Every path takes its starting size from
 * GetWorldDefaultArrowSize, which works from a fixed pixel width at the depth of the chosen point.
 */
using System;
using System.Linq;

using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Utility;
using Autodesk.Catalyst.Novastar.UI.Commands;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Commands
{
    public class CommandLinearArrowInteractor : CommandArrowInteractor
    {
        /// <summary>
        /// Pixel width that GetWorldDefaultArrowSize converts into a default arrow size at a given
        /// depth.
        /// </summary>
        private const double kArrowDefaultPixelWidth = 250.0;

        /// <summary>
        /// Direction the arrow points before rotation. CreateArrowByComponent rotates this onto the
        /// component's motion direction.
        /// </summary>
        private Vector3d DEFAULT_ARROW_DIRECTION = new Vector3d(-1.0, 0.0, 0.0);

        /// <summary>
        /// World point of the empty-space click. It stays the fixed end while UpdateArrow follows
        /// the cursor.
        /// </summary>
        private Point3d mFirstPoint = Point3d.kOrigin;

        private Point3d mCurrentPosition = Point3d.kOrigin;

        /// <summary>
        /// Length kept for the arrow head along the box's X axis. It is set on each empty-space
        /// click and serves as the minimum length while stretching.
        /// </summary>
        private float mDefaultArrowHeadHeight;

        public CommandLinearArrowInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        protected override void OnSelectEmpty(SelectionEventContext context)
        {
            // After the first click places an arrow, NeedSelection is false, so later empty clicks
            // do not start another arrow.
            if (!NeedSelection)
            {
                return;
            }
            Point2d point = new Point2d(context.MouseEventContext.MouseEventArgs.X, context.MouseEventContext.MouseEventArgs.Y);
            mFirstPoint = ModelSheet3D.Scene.View.WindowToWorld(point);
            Creating = true;
            System.Drawing.SizeF boundingBox;
            Point2d shaftPoint;
            GetWorldDefaultArrowSize(mFirstPoint, out boundingBox, out shaftPoint);
            CreatingArrow = CreateArrow(mFirstPoint, shaftPoint, boundingBox);

            if (CreatingArrow != null)
            {
                ModelSheet3D.Model.ComponentDefinition.Annotations.Add(CreatingArrow);
            }
            // Head length is half the box width minus the shaft point's X offset. For example,
            // width 4 gives shaft X -1, so the head is 2 - 1 = 1.
            mDefaultArrowHeadHeight = (float)(boundingBox.Width / 2f - System.Math.Abs(shaftPoint.x));
            // Clearing NeedSelection stops later clicks from starting or picking arrows.
            NeedSelection = false;
            Application.StatusBarText = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.StatusBarLinearArrowEnd;
        }

        protected override void OnSelect(SelectionEventContext context)
        {
            if (!NeedSelection)
            {
                return;
            }

            // Each guard below silently ignores a pick that yields no model pick item.
            if (context.Selection == null || context.Selection.PathedObject == null)
            {
                return;
            }

            ModelSelection modelSelection = context.Selection as ModelSelection;
            if (modelSelection == null)
            {
                return;
            }

            PickItem pickItem = modelSelection.PickItem;
            if (pickItem == null)
            {
                return;
            }

            // Arrows built from geometry are complete on creation: they are added, ended and
            // selected in one step instead of being dragged.
            CreatingArrow = CreateArrowByGeometry(pickItem);
            if (CreatingArrow != null)
            {
                Creating = true;
                ModelSheet3D.Model.ComponentDefinition.Annotations.Add(CreatingArrow);

                // Kept in a local so that this same arrow is the one selected after EndArrow runs.
                Arrow arrow = CreatingArrow;
                EndArrow();

                var pathedObject = Autodesk.Catalyst.Components.Annotations.Utility.AnnotationUtility.BuildPathedObject(arrow);
                // Checked first so the arrow is not added to the selection set twice.
                if (!Document.SelectionSet.Contains(pathedObject))
                {
                    Document.SelectionSet.Add(pathedObject);
                }
            }
        }

        protected override void BeginArrow()
        {
            base.BeginArrow();
            Application.StatusBarText = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.StatusBarLinearArrowStart;
        }

        protected override void UpdateArrow(Point3d location)
        {
            // Cursor moves closer than ten times the point tolerance to the arrow's Position cause
            // no rebuild.
            if (location.distanceTo(CreatingArrow.Position) > 10.0 * Tol.defaultTol.equalPoint)
            {
                // Both ends are converted to window coordinates so the rotation angle is measured
                // on screen.
                var p1 = ModelSheet3D.Scene.View.WorldToWindow(mFirstPoint);
                var p2 = ModelSheet3D.Scene.View.WorldToWindow(location);

                PushWriteToObjectMode();
                {
                    var m1 = ModelSheet3D.Scene.View.ViewToWorld;
                    m1.setTranslation((Point3d)p1);

                    var v1 = p2 - p1;
                    var v2 = new Vector2d(1.0, 0.0);
                    // Angle between the drag vector and the window's +X axis. It rotates the arrow
                    // about -Z around the anchor point.
                    var angle = v1.angle(v2);

                    var m2 = Matrix3d.Identity;
                    m2.setRotation(mFirstPoint, new Vector3d(0.0, 0.0, -1.0), angle);

                    CreatingArrow.Transform = m1 * m2;

                    // The arrow is centered midway between the anchor and the cursor, so its box
                    // grows evenly about that midpoint.
                    var center = new Point3d((mFirstPoint.x + location.x) / 2.0, (mFirstPoint.y + location.y) / 2.0, (mFirstPoint.z + location.z) / 2.0);

                    CreatingArrow.Position = center;

                    var wp1 = ModelSheet3D.Scene.View.WindowToWorld(p1);
                    var wp2 = ModelSheet3D.Scene.View.WindowToWorld(p2);

                    // Length is measured between world points rebuilt from the window points, then
                    // clamped so the head always fits.
                    var len = (float)(wp1.distanceTo(wp2));
                    var minLen = mDefaultArrowHeadHeight;
                    ArrowStyle style = null;
                    if (CreatingArrow.StyleHandle != null)
                    {
                        style = CreatingArrow.StyleHandle.Style as ArrowStyle;
                    }
                    if (style != null && style.DoubleHeaded)
                    {
                        // A double-headed style needs room for two heads, so the minimum length
                        // doubles.
                        minLen *= 2.0f;
                    }
                    if (len < minLen)
                    {
                        len = minLen;
                    }
                    CreatingArrow.BoundingBox = new System.Drawing.SizeF(len, CreatingArrow.BoundingBox.Height);

                    // Puts the shaft transition one head length in from the box's -X edge. For
                    // example, len 10 and head 1 give x = -5 + 1 = -4, so the head keeps its size
                    // while only the shaft stretches.
                    var x = -len / 2.0f + mDefaultArrowHeadHeight;

                    var linearArrow = CreatingArrow as LinearArrow;
                    linearArrow.ShaftTransitionPoint = new Point2d(x, linearArrow.ShaftTransitionPoint.y);
                }
                PopWriteToObjectMode();

                // Only the node's graphics are rebuilt, and then the document is redrawn, so the
                // change shows while dragging.
                var node = new TypedPathedObject<IDisplayNode, IDisplayNode>(CreatingArrow);
                var request = new DisplayNodeGraphicsFactoryUpdateRequest(node, UpdateFlags.NodeGraphicsOnly);
                node.Object.GraphicsFactory.Update(request);

                ModelDocument.Draw();
            }
        }

        protected override Arrow CreateArrowByComponent(PathedObject pathedObject)
        {
            // Requires the active sheet to be an illustration sheet with a snapshot after the
            // active one. With no next snapshot there is no motion to show, so no arrow is made.
            var doc = Document.ActiveSheet as Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationSheet;
            var startEntry = doc.ActiveSnapshotSequenceEntry;
            var endEntry = startEntry.NextSnapshotEntry;
            if (endEntry == null)
            {
                return null;
            }

            var sm = GetComponentInstanceWorldTransform(pathedObject, startEntry.Snapshot);
            var em = GetComponentInstanceWorldTransform(pathedObject, endEntry.Snapshot);
            // Equal transforms mean the component does not move between the two snapshots, so no
            // arrow is made.
            if (sm.isEqual(em))
            {
                return null;
            }

            // apply the direction to the arrow
            var start = sm.getTranslation();
            var end = em.getTranslation();

            var bounds = PositionUtility.GetBounds(pathedObject);

            System.Drawing.SizeF boundingBox;
            Point2d shaftPoint;
            GetWorldDefaultArrowSize(bounds.Center, out boundingBox, out shaftPoint);

            var direction = end - start;
            var length = direction.length();
            direction.normalize();

            // Moves the arrow center past the bounding sphere by half the arrow width so that it
            // sits just outside the part. For example, radius 5 and width 4 place it 7 units from
            // the center along the motion.
            var staPoint = bounds.Center + direction * (bounds.Radius + boundingBox.Width / 2.0f);

            // Rotates the default -X direction onto the motion direction, then moves the frame to
            // the offset point.
            var arrowTransform = GeometryUtility.GetRotateTransform(DEFAULT_ARROW_DIRECTION, direction);
            arrowTransform.setTranslation(staPoint);

            var arrow = new LinearArrow(ModelSheet3D.Model.ComponentDefinition, arrowTransform, boundingBox, shaftPoint);
            return arrow;
        }

        /// <summary>
        /// Shows the same start prompt that BeginArrow sets.
        /// </summary>
        protected override void UpdateStatusBar()
        {
            Application.StatusBarText = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.StatusBarLinearArrowStart;
        }

        private Arrow CreateArrow(Point3d startPoint, Point2d shaftPoint, System.Drawing.SizeF boundingBox)
        {
            // Starts from the view-to-world transform, so the arrow takes the view's orientation,
            // and then moves it to the click point.
            var transform = ModelSheet3D.Scene.View.ViewToWorld;
            transform.setTranslation(startPoint);

            LinearArrow arrow = new LinearArrow(ModelSheet3D.Model.ComponentDefinition, transform, boundingBox, shaftPoint);
            return arrow;
        }

        private Arrow CreateArrowByGeometry(PickItem pickItem)
        {
            var pathedObject = pickItem.PathedObjectFull;

            Arrow arrow = null;
            // Only mesh faces and lines are handled. Any other picked object yields null.
            if (pathedObject.Object is Mesh)
            {
                arrow = CreateArrowByFace(pickItem);
            }
            else if (pathedObject.Object is Line)
            {
                arrow = CreateArrowByLine(pickItem);
            }

            if (arrow == null)
            {
                // When no arrow can be made, the invalid-pick tip is shown and any current
                // selection is cleared.
                Application.StatusBarText = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.StatusBarLinearArrowInvalidTip;
                if (Document.SelectionSet.Count > 0)
                {
                    Document.SelectionSet.Clear();
                }
            }
            return arrow;
        }

        private Arrow CreateArrowByLine(PickItem pickItem)
        {
            System.Drawing.SizeF boundingBox;
            Point2d shaftPoint;
            GetWorldDefaultArrowSize(pickItem.PointWorld, out boundingBox, out shaftPoint);
            // Half the arrow width is passed to the aligner. A null result means no arrow can be
            // aligned to this line, so none is created.
            var transform = Utility.LinearArrowUtility.AlignToLine(pickItem.PointWorld, pickItem.PathedObjectFull, boundingBox.Width / 2);

            if (!transform.HasValue)
            {
                return null;
            }

            LinearArrow arrow = new LinearArrow(ModelSheet3D.Model.ComponentDefinition, transform.Value, boundingBox, shaftPoint);
            return arrow;
        }

        private Arrow CreateArrowByFace(PickItem pickItem)
        {
            var pathedObject = pickItem.PathedObjectFull;
            if (!(pathedObject.Object is Mesh))
            {
                return null;
            }

            System.Drawing.SizeF boundingBox;
            Point2d shaftPoint;
            GetWorldDefaultArrowSize(pickItem.PointWorld, out boundingBox, out shaftPoint);
            // Alignment uses the picked point, its world normal and an offset of half the arrow
            // width. A null result means no arrow is created.
            var transform = Utility.LinearArrowUtility.AlignToFace(pickItem.PathedObjectFull, pickItem.PointWorld, pickItem.NormalWorld, boundingBox.Width / 2);

            if (!transform.HasValue)
            {
                return null;
            }

            LinearArrow arrow = new LinearArrow(ModelSheet3D.Model.ComponentDefinition, transform.Value, boundingBox, shaftPoint);
            return arrow;
        }

        private void GetWorldDefaultArrowSize(Point3d worldPoint, out System.Drawing.SizeF boundingBox, out Point2d shaftPoint)
        {
            // Finds how deep the point lies along a ray built for the fixed pixel width, then asks
            // the window for the size matching that pixel width at that depth.
            var ray = ModelDocument.DefaultModelWindow.GetRayFromWorld(worldPoint, kArrowDefaultPixelWidth);
            var depth = worldPoint.distanceTo(ray.pointOnLine);
            var size = ModelDocument.DefaultModelWindow.GetDeviceSizeForWorldSize(kArrowDefaultPixelWidth, depth);
            // Width is half that size and height is half the width. For example, size 8 gives a 4
            // by 2 box and a shaft point of (-1, 0.5).
            var width = size / 2.0;
            var height = width / 2.0;
            boundingBox = new System.Drawing.SizeF((float)width, (float)height);
            shaftPoint = new Point2d(-boundingBox.Width / 4f, boundingBox.Width / 8f);
        }
    }
}
