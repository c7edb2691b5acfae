/*
 * Computes and compares three-dimensional bounding boxes for component instances reached through
 * an assembly path, each stored as a base point with three edge vectors. A constructor chooses how
 * the box is built by Bounds3DType: as a cube around the cached bounding sphere, as an oriented
 * box from the cached bounds, or by walking the instance's definition recursively through child
 * instances and body meshes while pushing and popping the shared PathedObject. Built boxes are
 * mapped to world space and can then be merged, transformed, projected to window pixels, and
 * tested for separation by comparing projected intervals along candidate axes.
 */
using System.Collections.Generic; 
using System.Drawing;

using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Objects;

using Autodesk.Catalyst.Novastar.Components.Documents.ObjectTypes;
using Autodesk.Catalyst.Novastar.UI.Explode.Strategies;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using System;

namespace Autodesk.Catalyst.Novastar.UI.Explode.AutoExplode
{
    /// <summary>
    /// Wraps one BoundBlock3d; every public query reads mBoundBlock3d, Extend grows it in place and
    /// Transform replaces it.
    /// </summary>
    internal class Bounds3D
    {
        /// <summary>
        /// Base point plus three edge vectors; Corners builds the eight corners as the base plus
        /// each sum of a subset of the three vectors.
        /// </summary>
        private BoundBlock3d mBoundBlock3d;
        /// <summary>
        /// Builds the box immediately from the object at the end of the path; a null path gives an
        /// empty block, as Process shows.
        /// </summary>
        public Bounds3D(PathedObject pathedObject, Bounds3DType type)
        {
            Process(pathedObject, type);
        }

        public Bounds3D()
        {
            this.mBoundBlock3d = new BoundBlock3d();
        }

        public Bounds3D(Bounds3D bounds3D)
        {
            this.mBoundBlock3d = new BoundBlock3d(bounds3D.mBoundBlock3d);
        }

        public Point3d Center
        {
            // Midpoint of the main diagonal: base (0,0,0) with edges (2,0,0), (0,4,0) and (0,0,6)
            // gives (1,2,3).
            get { return mBoundBlock3d.basePoint + (mBoundBlock3d.direction1 + mBoundBlock3d.direction2 + mBoundBlock3d.direction3) / 2.0; }
        }

        public double Radius
        {
            // Half the main diagonal, so a sphere of this radius around Center passes through
            // corners 0 and 7: for the same edges, sqrt(4+16+36)/2 is about 3.74.
            get { return ((mBoundBlock3d.direction1 + mBoundBlock3d.direction2 + mBoundBlock3d.direction3).length()) / 2.0; }
        }

        public Point3d BasePoint
        {
            get { return mBoundBlock3d.basePoint; }
        }

        public Vector3d Direction1
        {
            get { return mBoundBlock3d.direction1; }
        }

        public Vector3d Direction2
        {
            get { return mBoundBlock3d.direction2; }
        }

        public Vector3d Direction3
        {
            get { return mBoundBlock3d.direction3; }
        }

        public Point3d[] Corners
        {
            get 
            {
                // Index 0 is the base, 1 to 3 add one edge, 4 to 6 add two and 7 adds all three;
                // GetInterval and ProjectToScreen use only the set of corners, not their order.
                Point3d[] corners = new Point3d[8];
                corners[0] = BasePoint;
                corners[1] = BasePoint + Direction1;
                corners[2] = BasePoint + Direction2;
                corners[3] = BasePoint + Direction3;

                corners[4] = BasePoint + Direction1 + Direction2;
                corners[5] = BasePoint + Direction1 + Direction3;
                corners[6] = BasePoint + Direction2 + Direction3;

                corners[7] = BasePoint + Direction1 + Direction2 + Direction3;
                
                return corners;
            }
        }

        /// <summary>
        /// Separating axis test: the candidate axes are the three edges of each box and the nine
        /// cross products pairing an edge of this box with an edge of the other. It returns true as
        /// soon as the projected intervals on one axis do not overlap, and a touching pair, where
        /// one upper equals the other lower, counts as disjoint. It returns false when no axis
        /// separates the boxes.
        /// </summary>
        public bool isDisjoint( Bounds3D bounds3D)
        {
            List<Vector3d> testVectors = new List<Vector3d>();

            testVectors.Add(this.Direction1);
            testVectors.Add(this.Direction2);
            testVectors.Add(this.Direction3);

            testVectors.Add(bounds3D.Direction1);
            testVectors.Add(bounds3D.Direction2);
            testVectors.Add(bounds3D.Direction3);

            testVectors.Add(this.Direction1.crossProduct(bounds3D.Direction1));
            testVectors.Add(this.Direction1.crossProduct(bounds3D.Direction2));
            testVectors.Add(this.Direction1.crossProduct(bounds3D.Direction3));

            testVectors.Add(this.Direction2.crossProduct(bounds3D.Direction1));
            testVectors.Add(this.Direction2.crossProduct(bounds3D.Direction2));
            testVectors.Add(this.Direction2.crossProduct(bounds3D.Direction3));

            testVectors.Add(this.Direction3.crossProduct(bounds3D.Direction1));
            testVectors.Add(this.Direction3.crossProduct(bounds3D.Direction2));
            testVectors.Add(this.Direction3.crossProduct(bounds3D.Direction3));

            foreach (var v in testVectors)
            {
                // A zero cross product comes from parallel edges and gives no axis, so it is
                // skipped; GetInterval also normalizes its vector and needs a nonzero one.
                if (!v.isZero(Tol.defaultTol))
                {
                    var result = this.GetInterval(v);
                    var other_result = bounds3D.GetInterval(v);

                    if ((result.upper <= other_result.lower) || (other_result.upper <= result.lower))
                        return true;
                }
            }
            
            return false;
        }
    
        
        /// <summary>
        /// Same interval test, but the axes are only the cross products of each box's edges with
        /// observingDir. Every axis is therefore perpendicular to observingDir, and these are the
        /// in-plane normals of the boxes' outlines seen along that direction. Overlap in depth
        /// along observingDir is ignored; only whether the outlines are apart matters.
        /// </summary>
        public bool isDisjointInDirection(Vector3d observingDir, Bounds3D otherBounds)
        {
            List<Vector3d> testVectors = new List<Vector3d>();

            Vector3d testVector;
            testVector = this.Direction1.crossProduct(observingDir);
            // An edge parallel to observingDir projects to a point and gives a zero vector, which
            // is left out.
            if (!testVector.isZero(Tol.defaultTol))
            {
                testVector.normalize();
                testVectors.Add(testVector);
            }

            testVector = this.Direction2.crossProduct(observingDir);
            if (!testVector.isZero(Tol.defaultTol))
            {
                testVector.normalize();
                testVectors.Add(testVector);
            }

            testVector = this.Direction3.crossProduct(observingDir);
            if (!testVector.isZero(Tol.defaultTol))
            {
                testVector.normalize();
                testVectors.Add(testVector);
            }

            testVector = otherBounds.Direction1.crossProduct(observingDir);
            if (!testVector.isZero(Tol.defaultTol))
            {
                testVector.normalize();
                testVectors.Add(testVector);
            }

            testVector = otherBounds.Direction2.crossProduct(observingDir);
            if (!testVector.isZero(Tol.defaultTol))
            {
                testVector.normalize();
                testVectors.Add(testVector);
            }
            testVector = otherBounds.Direction3.crossProduct(observingDir);
            if (!testVector.isZero(Tol.defaultTol))
            {
                testVector.normalize();
                testVectors.Add(testVector);
            }


            // If every cross product was zero the list is empty and the method returns false.
            for (int ix= 0; ix<testVectors.Count; ix++)
            {
                Vector3d v = testVectors[ix];
                var result = this.GetInterval(v);
                var other_result = otherBounds.GetInterval(v);

                if ((result.upper <= other_result.lower) || (other_result.upper <= result.lower))
                    return true;


            }

            return false;
        }

        public void Extend(Point3d point)
        {
            mBoundBlock3d.extend(point);
        }

        public void Extend(Bounds3D bounds)
        {
            mBoundBlock3d.extend(bounds.mBoundBlock3d);
        }

        /// <summary>
        /// Merges each box of the list in turn; an empty list leaves the box unchanged.
        /// </summary>
        public void Extend(IList<Bounds3D> boundslst)
        {
            foreach ( var b in boundslst)
            {
                mBoundBlock3d.extend(b.mBoundBlock3d);
            }
        }

        /// <summary>
        /// Replaces the block with mtx applied to it, the same product Process uses to bring boxes
        /// into world space.
        /// </summary>
        public void Transform(Matrix3d mtx)
        {
            mBoundBlock3d = mtx * mBoundBlock3d;
        }

        /// <summary>
        /// Projects all eight corners into window pixels of the active camera's view, keeps their
        /// minimum and maximum, and clips the rectangle to the default model window, whose origin
        /// is taken as (0,0).
        /// </summary>
        public System.Drawing.Rectangle ProjectToScreen(ModelSheet modelSheet)
        {
            int minX = Int32.MaxValue;
            int maxX = Int32.MinValue;
            int minY = Int32.MaxValue;
            int maxY = Int32.MinValue;
            foreach (var point in Corners)
            {
                Point2d screenPoint = modelSheet.ActiveCamera.Scene.View.WorldToWindow(point);
                // The cast truncates toward zero, so 10.9 becomes 10 and -0.5 becomes 0.
                int x = (int)screenPoint.x;
                int y = (int)screenPoint.y;
                if (minX > x)
                    minX = x;
                if (maxX < x)
                    maxX = x;
                if (minY > y)
                    minY = y;
                if (maxY < y)
                    maxY = y;
            }
            Size size = new Size(maxX - minX, maxY - minY);
            Point p = new Point(minX, minY);
            // Clips the left and top edges: minX = -10 and maxX = 50 give width 60, which becomes
            // width 50 at X 0.
            if (p.X < 0)
            {
                size.Width += p.X;
                p.X = 0;
            }
            if (p.Y < 0)
            {
                size.Height += p.Y;
                p.Y = 0;
            }

            // Clips the right and bottom edges: with a window width of 40 and X at 0, a width of
            // 50 becomes 40.
            var sz = modelSheet.ModelDocument.DefaultModelWindow.Size;
            if (p.X + size.Width > sz.Width)
                size.Width = sz.Width - p.X;
            if (p.Y + size.Height > sz.Height)
                size.Height = sz.Height - p.Y;
            
            return new Rectangle(p, size);
        }

        /// <summary>
        /// Projects every corner onto the unit direction of vec, measured from the world origin,
        /// and keeps the smallest and largest value; both isDisjoint methods compare these
        /// intervals between two boxes.
        /// </summary>
        public Interval GetInterval(Vector3d vec)
        {
            // Normalizing makes both boxes' intervals lengths along the same unit axis; the
            // callers filter out zero vectors before calling.
            vec.normalize();
            Interval r = new Interval(Double.MaxValue, Double.MinValue);
            double dotProduct = 0.0;
            var corners = Corners;
            foreach (var c in corners)
            {
                // Example: corner (1,2,3) with vec (0,0,2), normalized to (0,0,1), gives 3.
                dotProduct = (c - Point3d.kOrigin).dotProduct(vec);
                if (dotProduct < r.lower)
                {
                    r.lower = dotProduct;
                }
                if (dotProduct > r.upper)
                {
                    r.upper = dotProduct;
                }

            }
            return r;
        }

        /// <summary>
        /// Chooses how the block is built, and a null path gives an empty block. The Sphere and OBB
        /// helpers return null when the object is not a ComponentInstance whose graphics cache is a
        /// Node, and mBoundBlock3d is then null.
        /// </summary>
        private void Process(PathedObject pathedObject, Bounds3DType boundsType)
        {
            if (pathedObject == null)
            {
                mBoundBlock3d = new BoundBlock3d();
                return;
            }
            switch(boundsType)
            {
                case Bounds3DType.Sphere:
                    mBoundBlock3d = ProcessSphereBounds(pathedObject);
                    break;
                case Bounds3DType.OBB:
                    mBoundBlock3d = ProcessOBBBounds(pathedObject);
                    break;
                case Bounds3DType.OrthoOBB:
                    mBoundBlock3d = ProcessOrthoOBBBounds(pathedObject, boundsType);
                    break;
                case Bounds3DType.BoundBlock3d:
                    mBoundBlock3d = ProcessBoundBlock3d(pathedObject, boundsType);
                    break;
                case Bounds3DType.SystemBoundBlock3d:
                    mBoundBlock3d = ProcessSystemBoundBlock3d(pathedObject);
                    break;
                // The world bounds of the object at the path (what the explode items, the
                // occlusion and the moving distances ask for): its box in its own space, through
                // the path's transform to the world.
                case Bounds3DType.ObjectPathToWorldBoundingBox:
                case Bounds3DType.Both:
                    mBoundBlock3d = ProcessBoundBlock3d(pathedObject, Bounds3DType.BoundBlock3d);
                    break;
                // Any other type falls back to an empty block.
                default:
                    mBoundBlock3d = new BoundBlock3d();
                    break;

            }
        }

        /// <summary>
        /// Builds an axis-aligned cube around the node's bounding sphere and maps it with the
        /// parent-to-world transform. Example: center (5,0,0) with radius 1 gives base (4,-1,-1)
        /// and three edges of length 2.
        /// </summary>
        private BoundBlock3d ProcessSphereBounds(PathedObject pathedObject)
        {
            var object3d = pathedObject.Object as ComponentInstance;
            if (object3d == null)
                return null;
            Node node = object3d.GraphicsCache as Node;
            if (node == null)
                return null;
            double radius = node.Bounds.Radius;
            Point3d cofg = node.Bounds.Center;

            Point3d minPoint = cofg - (Vector3d.kAxisX * radius + Vector3d.kAxisY * radius + Vector3d.kAxisZ * radius);
            // Doubling turns the radius into the edge length, because the base sits one radius
            // below the center on each axis.
            radius *= 2.0;

            BoundBlock3d bound = new BoundBlock3d(minPoint, Vector3d.kAxisX * radius, Vector3d.kAxisY * radius, Vector3d.kAxisZ * radius);
            return PositionUtility.GetParentToWorld(pathedObject) * bound;            
        }

        /// <summary>
        /// Builds an oriented box from the node's distinct bounding corners in the order the set
        /// yields them: corner 0 is the base, and corners 1, 3 and 4 end its three edges. The box
        /// is then mapped with the parent-to-world transform.
        /// </summary>
        private BoundBlock3d ProcessOBBBounds(PathedObject pathedObject)
        {
            var object3d = pathedObject.Object as ComponentInstance;
            if (object3d == null)
                return null;
            Node node = object3d.GraphicsCache as Node;
            if (node == null)
                return null;

            HashSet<Point3d> corners = node.Bounds.GetUniqueBoundCorners();
            Point3d[] vetex = new Point3d[8];
            int ix = 0;
            foreach(Point3d vertex in corners)
            {
                vetex[ix] = vertex;
                ix++;
            }
            Point3d minPoint = vetex[0];
            Point3d directional1 = vetex[1];
            Point3d directional2 = vetex[3];
            Point3d directional3 = vetex[4];

            Vector3d dir1Vector = new Vector3d(minPoint, directional1);
            Vector3d dir2Vector = new Vector3d(minPoint, directional2);
            Vector3d dir3Vector = new Vector3d(minPoint, directional3);

            BoundBlock3d bound = new BoundBlock3d(minPoint, dir1Vector, dir2Vector, dir3Vector);
            return PositionUtility.GetParentToWorld(pathedObject) * bound;
            
        }

        private BoundBlock3d ProcessOrthoOBBBounds(PathedObject pathedObject, Bounds3DType type)
        {
            // Passing OrthoOBB on makes each body use its meshes' cached boxes instead of their
            // vertices.
            return ProcessBoundBlock3d(pathedObject, type);
        }

        /// <summary>
        /// Gathers the box of the instance's definition in that definition's space, starting from
        /// its scaling transform. Child instances are added through the recursive helpers, then the
        /// definition's own bodies. The result is mapped to world with the path's object-to-world
        /// transform.
        /// </summary>
        private BoundBlock3d ProcessBoundBlock3d(PathedObject pathedObject, Bounds3DType type)
        {
            BoundBlock3d block = new BoundBlock3d();
            ComponentInstance cInst = pathedObject.Object as ComponentInstance;
            ComponentDefinition cDef = cInst.Child;
            Matrix3d mtx = Matrix3d.Identity;
            mtx *= cDef.ScalingTransform;
            // The definition and its instance collection are pushed so that each child's transform
            // trait is read with the full path down to that child.
            pathedObject.Push(cDef);
            pathedObject.Push(cDef.ReferencedComponentInstances);
            foreach (ComponentInstance cInstChild in cDef.ReferencedComponentInstances)
            {
                pathedObject.Push(cInstChild);
                block.orthoExtend(ComputeBoundBlock3dForPathedComponentInstance(mtx, pathedObject, type));
                 pathedObject.Pop();
            }

            // These two pops undo the two pushes, so the path ends at the instance again before
            // GetTransformObjectToWord reads it.
            pathedObject.Pop();

            pathedObject.Pop();
            foreach (Body body in cDef.Bodies)
            {
                block.orthoExtend(ComputeBoundblock3dForBody(mtx, body, type));
            }

            return ExplodeUtility.GetTransformObjectToWord(pathedObject) * block;
        }

        /// <summary>
        /// Leaves the box to the definition's MeshOrthoBoundBlock, with the instance's scaling
        /// transform read for this path, then maps the result to world.
        /// </summary>
        private BoundBlock3d ProcessSystemBoundBlock3d(PathedObject pathedObject)
        {
            
            ComponentInstance cInst = pathedObject.Object as ComponentInstance;
            ComponentDefinition cDef = cInst.Child;
            Matrix3d mtx = Matrix3d.Identity;
            mtx *= (Matrix3d)cInst.GetTraitValue(ComponentInstanceTraitName.ScalingTransform, pathedObject);
            BoundBlock3d block = cDef.MeshOrthoBoundBlock(pathedObject, mtx);          

            return ExplodeUtility.GetTransformObjectToWord(pathedObject) * block;
        }

        /// <summary>
        /// Recursive step for a definition at the end of the path: each referenced child instance
        /// is pushed, measured through ComputeBoundBlock3dForPathedComponentInstance and popped,
        /// then the definition's bodies are added. If the path does not end at a definition, an
        /// empty block is returned.
        /// </summary>
        private BoundBlock3d ComputeBoundBlock3dForPathedComponentDefinition(Matrix3d mtx, PathedObject pathedComponentDefinition, Bounds3DType type)
        {
            BoundBlock3d bound = new BoundBlock3d();

            ComponentDefinition cDef = pathedComponentDefinition.Object as ComponentDefinition;
            if (cDef == null)
                return bound;
            // Every push here is matched by a pop, so the caller gets its path back as it passed
            // it.
            pathedComponentDefinition.Push(cDef.ReferencedComponentInstances);

            foreach (ComponentInstance cInstChild in cDef.ReferencedComponentInstances)
            {
                pathedComponentDefinition.Push(cInstChild);
                bound.orthoExtend(ComputeBoundBlock3dForPathedComponentInstance(mtx, pathedComponentDefinition, type));
                pathedComponentDefinition.Pop();
            }

            pathedComponentDefinition.Pop();

            foreach (Body body in cDef.Bodies)
            {
                bound.orthoExtend(ComputeBoundblock3dForBody(mtx, body, type));
            }

            return bound;
        }

        /// <summary>
        /// Multiplies mtx by the child's own transform, read for this path, then pushes the child's
        /// definition and recurses into it. With mtx on the left, points go through the child's
        /// transform first and then its ancestors', so each nested level maps into the top
        /// definition's space. Returns null when the path does not end at an instance.
        /// </summary>
        private BoundBlock3d ComputeBoundBlock3dForPathedComponentInstance(Matrix3d mtx, PathedObject pathedComponentInstance, Bounds3DType type)
        {
            ComponentInstance cInstChild = pathedComponentInstance.Object as ComponentInstance;
            if (cInstChild == null)
                return null;
            Matrix3d mtxChild = mtx * (Matrix3d)cInstChild.GetTraitValue(ComponentInstanceTraitName.Transform, pathedComponentInstance);
            pathedComponentInstance.Push(cInstChild.Child);
            BoundBlock3d bChild = ComputeBoundBlock3dForPathedComponentDefinition(mtxChild, pathedComponentInstance, type);
            pathedComponentInstance.Pop();
            return bChild;
        }

        /// <summary>
        /// Only the BoundBlock3d and OrthoOBB types add anything; any other type gives an empty
        /// block.
        /// </summary>
        private BoundBlock3d ComputeBoundblock3dForBody(Matrix3d mtx, Body body, Bounds3DType type)
        {
            BoundBlock3d block = new BoundBlock3d();
            if (type == Bounds3DType.BoundBlock3d)
            {
                // Exact but costly, since every vertex of every mesh is visited.
                foreach (Mesh mesh in body.MeshAndFaceEnumerator)
                {
                    block.orthoExtend(ComputeBoundBlockedForMesh(mtx, mesh));
                }
            }
            else if (type == Bounds3DType.OrthoOBB)
            {
                Node node;

                foreach (Mesh mesh in body.MeshAndFaceEnumerator)
                {
                    node = mesh.GraphicsCache as Node;
                    Autodesk.Catalyst.Components.Core.BoundingGeometry.IBGBoundBox bound = node.Bounds;
                    Point3d origin;
                    Vector3d direction1;
                    Vector3d direction2;
                    Vector3d direction3;
                    double[] interval;
                    bound.getBoundBox(out origin, out direction1, out direction2, out direction3, out interval);

                    // The origin is treated as the box's center and each interval entry as the
                    // full extent along its direction. Example: origin (0,0,0), unit directions
                    // along x, y and z, and interval {4,2,2} give base (-2,-1,-1) with edges of 4,
                    // 2 and 2.
                    origin = origin - (direction1 * interval[0] + direction2 * interval[1] + direction3 * interval[2]) / 2.0;
                    BoundBlock3d codednode = new BoundBlock3d(origin, direction1 * interval[0], direction2 * interval[1], direction3 * interval[2]);

                    block.extend(mtx*codednode);
                }

            }

            return block;
        }

        private BoundBlock3d ComputeBoundBlockedForMesh(Matrix3d mtx, Mesh mesh)
        {
            // The block is built in the mesh's own coordinates and mapped with the accumulated
            // matrix only at the end.
            BoundBlock3d bound = new BoundBlock3d();
            List<Point3f> pointlst = mesh.Payload.Coordinates;
            int len = pointlst.Count;
            // Every coordinate is taken, so the block encloses the whole mesh.
            for (int i = 0; i < len; i++)
            {
                 bound.orthoExtend(pointlst[i]);
            }
            return mtx * bound;
        }
    }
}
