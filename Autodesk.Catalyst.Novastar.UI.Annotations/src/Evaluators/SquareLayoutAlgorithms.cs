/*
 * Places annotation labels along the edges of a screen rectangle centered in the window, then
 * lifts each label back into 3D. Run projects the anchors to window coordinates. CutBasedOnScreen
 * gives each anchor one side through GetBelongId, according to the chosen SquareLayoutIndentify.
 * The side routines then stack that side's labels in a column or row with an even gap. Within a
 * side, slots are filled greedily, each taking the remaining anchor with the lowest direction
 * score. Transform2DTo3D maps each slot onto a plane through its anchor. All output lists share
 * one order: left, right, top, then bottom.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Evaluators
{
    // this algorithm will seize the closed square or rectanglar area in model window as the label placing area
    // the label will come from 4 sides, top, right, bottom, left
    public enum SquareLayoutIndentify
    {
        /// <summary>
        /// Each side owns one bit, and the combined members OR those bits, so Square is 1|2|4|8 =
        /// 15 and Horizontal is Top|Bottom = 5. GetBelongId handles only the four sides,
        /// Horizontal, Vertical and Square; the corner members fall through to Unkown.
        /// </summary>
        Top          = 1,
        Right        = 1<<1,
        Bottom       = 1<<2,
        Left         = 1<<3,
        TopLeft      = (1<<3) | 1,
        TopRight     = (1<<1) | 1,
        BottomRigth  = (1<<1) | (1 << 2),
        BottomLeft   = (1<<2) | (1<<3),
        Horizontal   = 1 | (1<<2),
        Vertical     = (1<<1) | (1 << 3),
        Square       = (1<<3) | (1<<2) | (1<<1) | 1,
        Unkown       = 0
    }


    internal class SquareLayoutAlgorithms: LayoutAlgorithm
    {
        /// <summary>
        /// Decides which sides receive labels; it is fixed at construction.
        /// </summary>
        private SquareLayoutIndentify mSquareLayoutIndentify;

        public SquareLayoutAlgorithms(ModelDocument document, SquareLayoutIndentify id)
            :base(document)
        {
            mSquareLayoutIndentify = id;
        }

        public override bool Run()
        {       
            // Needs Init first, because it reads mAnchorPositions. If the document, active sheet,
            // scene or view is missing, it returns false and leaves the outputs as Init cleared
            // them.
            if (mDocument == null || 
                mDocument.ActiveModelSheet == null ||
                mDocument.ActiveModelSheet.Scene == null ||
                mDocument.ActiveModelSheet.Scene.View == null)
                return false;

            int count = mAnchorPositions.Count;

            // These lists are rebuilt on each run. The three target lists share one index per
            // placed label, and mTargetAnchorIndexes maps that index back to its anchor.
            mTargetPositions = new List<Point3d>(count);
            mTargetScreenPositions = new List<Point2d>(count);
            mTargetAnchorIndexes = new List<int>(count);
            mAnchorScreenPositions = new List<Point2d>(count);

            // Prefilled with origins so Transform2DTo3D can write by index. Entries beyond the
            // placed labels, or whose ray misses its plane, stay at the origin.
            for (int i = 0; i < count; i++)
                mTargetPositions.Add(Point3d.kOrigin);

            for (int i = 0; i < count; i++)
            {
                // Indexed like mAnchorPositions; side assignment and slot scoring both work on
                // these window positions.
                mAnchorScreenPositions.Add(mDocument.ActiveModelSheet.Scene.View.WorldToWindow(mAnchorPositions[i]));
            }

            var leftList = new List<int>();
            var rightList = new List<int>();
            var topList = new List<int>();
            var bottomList = new List<int>();
            // Each anchor index lands in at most one side list. The Run calls then append to the
            // shared outputs, so their order fixes the output order.
            CutBasedOnScreen(ref leftList, ref rightList, ref topList, ref bottomList);
            RunLeft(leftList, ref mTargetScreenPositions, ref mTargetAnchorIndexes);
            RunRight(rightList, ref mTargetScreenPositions, ref mTargetAnchorIndexes);
            RunTop(topList, ref mTargetScreenPositions, ref mTargetAnchorIndexes);
            RunBottom(bottomList, ref mTargetScreenPositions, ref mTargetAnchorIndexes);


            // Must follow the four side calls, since it reads the screen slots and anchor indexes
            // they appended.
            Transform2DTo3D();

            return true;
        }

        /// <summary>
        /// Centers the layout area in the model window. An 800x600 window with a 700x500 area gives
        /// a rectangle at (50, 50) sized 700x500; integer division drops the half pixel on odd
        /// differences.
        /// </summary>
        private Rectangle GetModelBounder()
        {
            Size layoutArea = GetMaxLayoutArea();
            Size modelSize = mDocument.DefaultModelWindow.Size;
            return new Rectangle((modelSize.Width - layoutArea.Width) / 2,
                         (mDocument.DefaultModelWindow.Size.Height - layoutArea.Height) / 2,
                          layoutArea.Width, layoutArea.Height);
        }

        /// <summary>
        /// Twice the signed area of triangle p1, p2, p3. Its sign tells which side of the line
        /// through p2 and p3 the point p1 lies on.
        /// </summary>
        private double Sign(Point2d p1, Point2d p2, Point2d p3)
        {
            return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
        }

        /// <summary>
        /// A point is inside when it lies on the same side of all three edges, which works for
        /// either vertex winding. A zero sign counts as not negative, so a point exactly on an edge
        /// is inside for one winding and outside for the other.
        /// </summary>
        private bool IsPointInTriangle(Point2d pt, Point2d p1, Point2d p2, Point2d p3)
        {
            bool b1, b2, b3;

            b1 = Sign(pt, p1, p2) < 0.0f;
            b2 = Sign(pt, p2, p3) < 0.0f;
            b3 = Sign(pt, p3, p1) < 0.0f;

            return ((b1 == b2) && (b2 == b3));
        } 
        private SquareLayoutIndentify GetBelongId(Point2d screenPos)
        {
            // Centroid of all anchor screen positions, built by adding each coordinate divided by
            // the count. It is recomputed on every call.
            Point2d center = new Point2d(0, 0);
            int count = mAnchorScreenPositions.Count;
            foreach (Point2d p in mAnchorScreenPositions)
            {
                center.x = center.x + p.x/count;
                center.y = center.y + p.y/ count;
            }

            switch (mSquareLayoutIndentify)
            {
                case SquareLayoutIndentify.Left:
                case SquareLayoutIndentify.Top:
                case SquareLayoutIndentify.Right:
                case SquareLayoutIndentify.Bottom:
                    return mSquareLayoutIndentify;
                case SquareLayoutIndentify.Horizontal:
                    // A position with greater y than the centroid goes to Bottom; anything else,
                    // including a tie, goes to Top.
                    return (screenPos.y > center.y) ? SquareLayoutIndentify.Bottom : SquareLayoutIndentify.Top;
                case SquareLayoutIndentify.Vertical:
                    // A position with greater x than the centroid goes to Right; ties go to Left.
                    return (screenPos.x > center.x) ? SquareLayoutIndentify.Right : SquareLayoutIndentify.Left;
                case SquareLayoutIndentify.Square:
                    // The bounder corners and the centroid form triangles tested in the order
                    // Left, Top, Right, with Bottom as the fallback, so anything outside all three
                    // becomes Bottom. Example: with corners (50,50) to (750,550) and centroid
                    // (400,300), point (100,300) lies in the left triangle.
                    Rectangle modelBounder = GetModelBounder();
                    var topLeft = new Point2d(modelBounder.Left, modelBounder.Top);
                    var topRight = new Point2d(modelBounder.Right, modelBounder.Top);
                    var leftBottom = new Point2d(modelBounder.Left, modelBounder.Bottom);
                    var rightBottom = new Point2d(modelBounder.Right, modelBounder.Bottom);
                    if (IsPointInTriangle(screenPos, topLeft, center, leftBottom)) return SquareLayoutIndentify.Left;
		            if (IsPointInTriangle(screenPos, topLeft, center, topRight)) return SquareLayoutIndentify.Top;
		            if (IsPointInTriangle(screenPos, rightBottom, center, topRight)) return SquareLayoutIndentify.Right;
		            return SquareLayoutIndentify.Bottom;
                default:
                    // Corner modes and Unkown reach here. CutBasedOnScreen then drops the anchor,
                    // so it gets no slot.
                    return SquareLayoutIndentify.Unkown;

            }
        }

        /// <summary>
        /// The side lists are only appended to, so they must start empty.
        /// </summary>
        private void CutBasedOnScreen(ref List<int> left, ref List<int> right, ref List<int> top, ref List<int> bottom)
        {
            for (int i = 0; i < mAnchorScreenPositions.Count; i++)
            {
                var id = GetBelongId(mAnchorScreenPositions[i]);
                switch (id)
                {
                    case SquareLayoutIndentify.Top:
                        top.Add(i);
                        break;
                    case SquareLayoutIndentify.Bottom:
                        bottom.Add(i);
                        break;
                    case SquareLayoutIndentify.Right:
                        right.Add(i);
                        break;
                    case SquareLayoutIndentify.Left:
                        left.Add(i);
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Stacks one side's labels down a column at startPos.x. Each pass scores every remaining
        /// anchor against the next slot and places the lowest scorer, centered half its own height
        /// below the current top edge. The top edge then moves down past that label plus
        /// distBetween.
        /// </summary>
        private void LocateVertically(List<int> verticalAnchors, ref List<Point2d> positions, ref List<int> anchorIndex, Point2d startPos, int distBetween)
            // left & right lab locations
        {
            // Works on a copy so the caller's list is not emptied.
            List<int> leftAnchors = new List<int>(verticalAnchors);
            var area = GetMaxLayoutArea();

            // Shifts the area-relative start into window coordinates by half the size difference;
            // for example, a 900-wide window and an 800-wide area add 50.
            startPos.x = startPos.x + (mDocument.DefaultWindow.Size.Width - area.Width) / 2;
            startPos.y = startPos.y + (mDocument.DefaultWindow.Size.Height - area.Height) / 2;

            Point2d startPoint = startPos;

            while (leftAnchors.Count > 0)
            {
                // 10 exceeds any component of a unit vector, so the first scored anchor normally
                // sets the minimum.
                double minWeighted = 10;
                int minAnchorIndex = -1;
                Point2d minLocation = startPoint;
                foreach (int index in leftAnchors)
                {
                    Point2d pos = new Point2d(startPoint.x, startPoint.y + mSizeInfos[index].Height / 2);
                    Vector2d v = mAnchorScreenPositions[index] - pos;
                    // The score is the y component of the unit direction from slot to anchor, so
                    // the anchor lying most upward wins. Example: for slot (10, 50), anchor A at
                    // (100, 20) scores about -0.32 and anchor B at (100, 80) about 0.32, so A
                    // takes this slot.
                    double t = v.normal().y; //cos(angle)*len to minimize line change, it makes lines straigtner

                    if (t < minWeighted)
                    {
                        minWeighted = t;
                        minAnchorIndex = index;
                        minLocation = pos;
                    }
                }

                // If no anchor scored below the threshold, the loop stops and the remaining
                // anchors get no slot.
                if (minAnchorIndex != -1)
                {
                    positions.Add(minLocation);
                    anchorIndex.Add(minAnchorIndex);
                    leftAnchors.Remove(minAnchorIndex);
                    // The next top edge is the placed label's bottom (its center plus half its
                    // height) plus the gap.
                    startPoint = new Point2d(minLocation.x, minLocation.y + mSizeInfos[minAnchorIndex].Height / 2 + distBetween);
                }
                else
                {
                    //something wrong..
                    return;
                }
            }
        }
        /// <summary>
        /// Minimum gap kept between the labels and each edge of the layout area.
        /// </summary>
        public static readonly Margins MINMARGIN = new Margins(5, 5, 5, 5);
        private void RunLeft(List<int> leftAnchors, ref List<Point2d> positions, ref List<int> anchorIndex)
        {
            // Returning on an empty side also avoids dividing by a zero count below.
            if (leftAnchors.Count == 0) return;
            var layoutArea = GetMaxLayoutArea();

            Size maxSizeInfo = GetMaxSize(leftAnchors);
            int heightTotal = GetTotalHeight(leftAnchors);
            // The column x centers the widest label one margin in from the left edge. The first
            // top edge sits the tallest label's height plus the top margin down.
            Point2d startPos = new Point2d(maxSizeInfo.Width / 2 + MINMARGIN.Left,
                                           maxSizeInfo.Height + MINMARGIN.Top);
            // The height left after the margins, the tallest label and all label heights is split
            // per label with integer division. Example: an area 500 high, tallest label 20, three
            // labels totalling 60, margins 5: (500 - 20 - 60 - 10) / 3 = 136.
            int distBetween = (layoutArea.Height - maxSizeInfo.Height - heightTotal - MINMARGIN.Top - MINMARGIN.Bottom) / leftAnchors.Count;

            LocateVertically(leftAnchors, ref positions, ref anchorIndex, startPos, distBetween);
        }

        private void RunRight(List<int> rightAnchors, ref List<Point2d> positions, ref List<int> anchorIndex)
        {
            if (rightAnchors.Count == 0) return;
            var layoutArea = GetMaxLayoutArea();

            Size maxSizeInfo = GetMaxSize(rightAnchors);
            int heightTotal = GetTotalHeight(rightAnchors);
            // Mirrors RunLeft, but the column centers the widest label one margin in from the
            // right edge.
            Point2d startPos = new Point2d(layoutArea.Width - maxSizeInfo.Width / 2 - MINMARGIN.Right,
                                           maxSizeInfo.Height + MINMARGIN.Top);
            int distBetween = (layoutArea.Height - maxSizeInfo.Height - heightTotal - MINMARGIN.Top - MINMARGIN.Bottom) / rightAnchors.Count;

            LocateVertically(rightAnchors, ref positions, ref anchorIndex, startPos, distBetween);
        }

        /// <summary>
        /// Row counterpart of LocateVertically. Slots advance along x at a fixed y, and the score
        /// is the x component of the unit direction, so the anchor lying furthest left of the slot
        /// fills it first.
        /// </summary>
        private void LocateHorizontally(List<int> horizontalAnchors, ref List<Point2d> positions, ref List<int> anchorIndex, Point2d startPos, int distBetween)
        // top & bottom lab locations
        {
            List<int> topAnchors = new List<int>(horizontalAnchors);
            var area = GetMaxLayoutArea();

            startPos.x = startPos.x + (mDocument.DefaultWindow.Size.Width - area.Width) / 2;
            startPos.y = startPos.y + (mDocument.DefaultWindow.Size.Height - area.Height) / 2;

            Point2d startPoint = startPos;

            while (topAnchors.Count > 0)
            {
                double minWeighted = 10;
                int minAnchorIndex = -1;
                Point2d minLocation = startPos;
                foreach (int index in topAnchors)
                {
                    Point2d pos = new Point2d(startPoint.x + mSizeInfos[index].Width / 2, startPoint.y);
                    Vector2d v = mAnchorScreenPositions[index] - pos;
                    double t = v.normal().x; //cos(angle)*len to minimize line change, it makes lines straigtner

                    if (t < minWeighted)
                    {
                        minWeighted = t;
                        minAnchorIndex = index;
                        minLocation = pos;
                    }
                }

                if (minAnchorIndex != -1)
                {
                    positions.Add(minLocation);
                    anchorIndex.Add(minAnchorIndex);
                    topAnchors.Remove(minAnchorIndex);
                    // The next left edge is the placed label's right side plus the gap; y stays
                    // fixed.
                    startPoint = new Point2d(minLocation.x + mSizeInfos[minAnchorIndex].Width / 2 + distBetween, startPoint.y);
                }
                else
                {
                    //something wrong..
                    return;
                }
            }
        }

        private void RunTop(List<int> topAnchors, ref List<Point2d> positions, ref List<int> anchorIndex)
        {
            if (topAnchors.Count == 0) return;

            var layoutArea = GetMaxLayoutArea();
            Size maxSizeInfo = GetMaxSize(topAnchors);
            int widthTotal = GetTotalWidth(topAnchors);
            // The row y centers the tallest label one margin below the top. The first left edge
            // sits the widest label's width plus the left margin in.
            Point2d startPos = new Point2d(maxSizeInfo.Width + MINMARGIN.Left,
                                           maxSizeInfo.Height / 2 + MINMARGIN.Top);
            // Leftover width after margins, the widest label and all label widths, split per label
            // with integer division.
            int distBetween = (layoutArea.Width - maxSizeInfo.Width - widthTotal - MINMARGIN.Left - MINMARGIN.Right) / topAnchors.Count;

            LocateHorizontally(topAnchors, ref positions, ref anchorIndex, startPos, distBetween);
        }

        private void RunBottom(List<int> bottomAnchors, ref List<Point2d> positions, ref List<int> anchorIndex)
        {
            if (bottomAnchors.Count == 0) return;

            var layoutArea = GetMaxLayoutArea();
            Size maxSizeInfo = GetMaxSize(bottomAnchors);
            int widthTotal = GetTotalWidth(bottomAnchors);
            // Same row layout as RunTop, but centered one margin above the bottom edge of the
            // area.
            Point2d startPos = new Point2d(maxSizeInfo.Width + MINMARGIN.Left,
                                           layoutArea.Height - maxSizeInfo.Height / 2 - MINMARGIN.Bottom);
            int distBetween = (layoutArea.Width - maxSizeInfo.Width - widthTotal - MINMARGIN.Left - MINMARGIN.Right) / bottomAnchors.Count;

            LocateHorizontally(bottomAnchors, ref positions, ref anchorIndex, startPos, distBetween);
        }


        /// <summary>
        /// Clamps the sheet's publish area to the model window per axis, so 1000x400 and 800x600
        /// give 800x400. The active sheet must be an IllustrationSheet; otherwise the as-cast
        /// yields null and reading PublishArea throws.
        /// </summary>
        private Size GetMaxLayoutArea()
        {
            Size publishArea = (mDocument.ActiveModelSheet as IllustrationSheet).PublishArea.Size;
            Size area = mDocument.DefaultModelWindow.Size;
            return new Size(Math.Min(publishArea.Width, area.Width), Math.Min(publishArea.Height, area.Height));
        }

        /// <summary>
        /// Turns each screen slot into a world point at its anchor's depth. It intersects the ray
        /// through the slot with a plane through the anchor whose normal is opposite the view
        /// direction. On a miss, the entry keeps its origin value.
        /// </summary>
        private void Transform2DTo3D()
        {
            for (int i = 0; i < mTargetScreenPositions.Count; i++)
            {
                Point3d point3d = Point3d.kOrigin;
                Point3d orignalPos = mAnchorPositions[mTargetAnchorIndexes[i]];
                Plane plane = new Plane(orignalPos, -mDocument.ActiveModelSheet.Scene.View.Direction);
                Ray3d ray = mDocument.DefaultModelWindow.GetRayFromDevice(mTargetScreenPositions[i], 1);
                if (ray.intersectWith(plane, ref point3d))
                {
                    mTargetPositions[i] = point3d;
                }
            }
        }

        /// <summary>
        /// Width and height maxima are taken separately, so they can come from different labels. An
        /// empty list gives 0x0.
        /// </summary>
        private Size GetMaxSize(List<int> indexes)
        {
            Size result = new Size(0, 0);
            foreach (int i in indexes)
            {
                Size info = mSizeInfos[i];
                if (info.Width > result.Width)
                    result.Width = info.Width;
                if (info.Height > result.Height)
                    result.Height = info.Height;
            }
            return result;
        }

        /// <summary>
        /// Feeds the row gap calculation in RunTop and RunBottom; GetTotalHeight does the same for
        /// columns.
        /// </summary>
        private int GetTotalWidth(List<int> indexes)
        {
            int totalWidth = 0;
            foreach (int i in indexes)
            {
                totalWidth += mSizeInfos[i].Width;
            }
            return totalWidth;
        }

        private int GetTotalHeight(List<int> indexes)
        {
            int totalHeight = 0;
            foreach (int i in indexes)
            {
                totalHeight += mSizeInfos[i].Height;
            }
            return totalHeight;
        }  
    }
}
