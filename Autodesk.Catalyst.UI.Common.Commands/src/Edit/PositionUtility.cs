using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Vector3d = Autodesk.Catalyst.Components.Core.Math.Vector3d;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
{
    /// <summary>
    /// A class that handles position and orientation from selection(s)
    /// </summary>
    /// <exclude/>
    public static class PositionUtility
    {
        /// <summary>
        /// This method takes a selection set and returns the PathedObject's of the minimum number of 
        /// objects that need to be displaced to move all of the objects in the selection set.  
        /// </summary>
        /// <param name="selectionSet">Set of selected objects</param>
        /// <returns>Shallowest selected objects in the hierarchy</returns>
        public static Set<PathedObject> GetShallowestObjects( SelectionSet selectionSet )
        {
            Set<PathedObject> shallowestObjects = new Set<PathedObject>(); 
            // An object is kept only if neither it nor any ancestor is already in the set. The
            // result depends on selection order: if a child comes before its parent, both are
            // kept.
            foreach( PathedObject pathedObj in selectionSet )
            {
                bool isContainingAlreadyAdded = false;
                PathedObject currentPathedObj = new PathedObject( pathedObj );

                // Each Pop removes one level, so the walk tests the object itself and then every
                // ancestor up to the root.
                while( currentPathedObj.Length > 0 )
                {
                    if( shallowestObjects.Contains( currentPathedObj ) )  
                        // Selected Object is deeper than already find one in the Set
                    {
                        isContainingAlreadyAdded = true;
                        break;
                    }

                    currentPathedObj.Pop();
                }

                if( false == isContainingAlreadyAdded )
                {
                    shallowestObjects.Add( pathedObj );
                }
            }
            return shallowestObjects;
        }

        /// <summary>
        /// This method takes a sorted selection sets by the path to select the min number of shallow objects
        /// </summary>
        /// <param name="selectionSet">Set of selected objects</param>
        /// <returns>Shallowest selected objects in the hierarchy</returns>
        internal static Set<PathedObject> GetShallowestObjectsByOrder(SelectionSet selectionSet)
        {
            Set<PathedObject> shallowestObjects = new Set<PathedObject>();
            List<PathedObject> sortedSelectSet = new List<PathedObject>();
            foreach (PathedObject pathedObj in selectionSet)
            {
                sortedSelectSet.Add(pathedObj);
            }
            // Sorting by path length puts parents ahead of their descendants, so a descendant is
            // always dropped once its ancestor is in. Paths [A] and [A,B] give just [A].
            sortedSelectSet.Sort(ShallowestFirst);
            foreach (PathedObject pathedObj in sortedSelectSet)
            {
                // The first, shallowest item has nothing to compare against and is added directly.
                if (shallowestObjects.Count == 0)
                {
                    shallowestObjects.Add(pathedObj);
                    continue;
                }
                bool isContainingAlreadyAdded = false;
                PathedObject currentPathedObj = new PathedObject(pathedObj);

                while (currentPathedObj.Length > 0)
                {
                    if (shallowestObjects.Contains(currentPathedObj))
                    // Selected Object is deeper than already find one in the Set
                    {
                        isContainingAlreadyAdded = true;
                        break;
                    }

                    currentPathedObj.Pop();
                }

                if (false == isContainingAlreadyAdded)
                {
                    shallowestObjects.Add(pathedObj);
                }
            }
            return shallowestObjects;
        }

        /// <summary>
        /// Shorter paths sort first; paths of equal length keep no set order.
        /// </summary>
        private static int ShallowestFirst(PathedObject left, PathedObject right)
        {
            return left.Length.CompareTo(right.Length);
        }

        /// <summary>
        /// Gets a bounds structure for the given PathedObject.
        /// This is useful, for example, for determining where a gizmo should be placed on an object.
        /// </summary>
        /// <param name="pathedObj"></param>
        /// <returns>A reference to a Bounds, or null if the pathedObj does not have accessible bounds (e.g. the underlying nodes don't have any defined bounds values).</returns>
        public static Bounds GetBounds( PathedObject pathedObj )
        {
            NodePath nodePath;
            Node node = Scene.GetNodeAndPathForPathedObject( pathedObj, out nodePath );
            if( null == node )
            {
                return null;
            }

            // Node bounds are in the parent's space, so they are moved into world space with the
            // path's parent-to-world transform.
            Bounds bounds = new Bounds( node.GetBoundsByNodePath( nodePath ) );
            Matrix3d parentToWorld = GetParentToWorld( pathedObj );
            bounds.Transform( parentToWorld );

            return bounds;
        }

        /// <summary>
        /// Gets the center of the bounds of the given PathedObject in its world space.
        /// </summary>
        /// <param name="pathedObj">The object we want the bounds of the center of.</param>
        /// <returns>Null if we are unable to determine the center for some reason, or a Point3d for the center of the bounds for the object, in world space.</returns>
        public static Point3d? GetBoundsCenter( PathedObject pathedObj )
        {
            ComponentInstance selectedCi = pathedObj.Object as ComponentInstance;
            if( null == selectedCi )
            {
                return null;
            }

            ModelDocument doc = selectedCi.Application.ActiveDocument as ModelDocument;
            if( null == doc )
            {
                return null;
            }

            ModelSheet3D modelSheet = doc.ActiveModelSheet as ModelSheet3D;
            if( null == modelSheet )
            {
                return null;
            }

            // the root model component instance is a special case because it doesn't have any resources at all.

            Bounds finalBounds = null;
            // Any instance other than the model root uses its own bounds directly.
            if( selectedCi != modelSheet.Model.ComponentInstance )
            {
                finalBounds = GetBounds( pathedObj );
                if( null == finalBounds )
                {
                    return null;
                }
                return finalBounds.Center;
            }
            else
            {
                // The model root has no bounds of its own, so its centre is taken from the
                // combined bounds of every component instance it references.
                finalBounds = new Bounds( GlobalStorageProvider.Instance );

                PathedObject pathToModelComponentInstance = new PathedObject( pathedObj );
                // The path goes through the child and its reference collection so each child's
                // path matches the scene hierarchy.
                pathToModelComponentInstance.Push( selectedCi.Child );
                pathToModelComponentInstance.Push( selectedCi.Child.ReferencedComponentInstances );

                foreach( ComponentInstance childCI in selectedCi.Child.ReferencedComponentInstances )
                {
                    PathedObject intermediatePath = new PathedObject( pathToModelComponentInstance );
                    intermediatePath.Push( childCI );

                    finalBounds.Add( GetBounds( intermediatePath ) );
                }

                return finalBounds.Center;
            }
        }

        /// <summary>
        /// Gets the transform from a given PathedObject to his parent. Parent could be another PathedObject or it could be the root in world space.
        /// </summary>
        /// <param name="pathObj">The object we want the transform from.</param>
        /// <returns>The transform from the given pathedObj to his parent.</returns>
        public static Matrix3d GetParentToWorld( PathedObject pathObj )
        {
            IPathedObjectUtility pathedUtility = Singletons.PathedObjectUtility;
            return pathedUtility.CalculateTransformFromObjectPathToWorld( pathObj );
        }

        /// <summary>
        /// Get direction vector from pathedObject(Only line and mesh is supported)
        /// </summary>
        /// <param name="pathedObject">the object we want to get the direction from</param>
        /// <returns>get direction</returns>
        public static Vector3d GetDirectionFromGeometry( PathedObject pathedObject )
        {
            if( pathedObject == null )
            {
                return Vector3d.kZeroVec;
            }

            Vector3d dir = Vector3d.kZeroVec;

            object geoObject = pathedObject.Object;
            // Lines give their segment direction or arc normal; meshes give the normal at the
            // centroid parameter. Anything else stays the zero vector.
            if( geoObject is Line )
            {
                Line line = geoObject as Line;
                Curve3d curve = line.Curve;

                if( curve is LineSeg3d )
                {
                    LineSeg3d lineSeg = (LineSeg3d)curve;

                    dir = lineSeg.direction;
                }
                else if( curve is CircArc3d )
                {
                    CircArc3d circArc = curve as CircArc3d;

                    dir = circArc.normal;
                }
            }
            else if( geoObject is Mesh )
            {
                Mesh mesh = geoObject as Mesh;
                MeshEvaluator meshEvaluator = mesh.Evaluator;

                Point2d centroid = meshEvaluator.GetParamOfCentroid();
                dir = meshEvaluator.GetNormalAtParam( centroid );
            }

            // The local direction is transformed into world space before returning.
            return Singletons.PathedObjectUtility.CalculateTransformFromObjectToWorld( pathedObject ) * dir;
        }

        /// <summary>
        /// Get center point from pathedObject(Only mesh is supported)
        /// </summary>
        /// <param name="pathedObject">the object we want to get the direction from</param>
        /// <returns>get center</returns>
        public static Point3d GetCenterPointFromGeometry( PathedObject pathedObject )
        {
            if( pathedObject == null )
            {
                return Point3d.kOrigin;
            }

            Point3d center = Point3d.kOrigin;

            object geoObject = pathedObject.Object;

            if( geoObject is Line )
            {
                //not supported
            }
            else if( geoObject is Mesh )
            {
                Mesh mesh = geoObject as Mesh;
                MeshEvaluator meshEvaluator = mesh.Evaluator;

                Point2d centroid = meshEvaluator.GetParamOfCentroid();
                center = meshEvaluator.GetPointAtParam( centroid );
            }

            // Lines and other objects leave the centre at the local origin, which is then
            // transformed like any other point.
            return Singletons.PathedObjectUtility.CalculateTransformFromObjectToWorld( pathedObject ) * center;
        }

        /// <summary>
        /// This function track down the possible snap target according to PathedObect. 
        ///  
        ///  Default behavior rules according to different geometry.
        ///  1) Line Segment : Endpoint, Middlepoint, vertext. 
        ///  2) Arc:  Center of Arc
        ///  
        /// </summary>
        /// <param name="selection">where you get selection from</param>
        /// <param name="pixelLengthTol">The length of view plane pixel , zero value every pixel treated size as tolerance</param>
        /// <param name="position">Output, origin to snap the ruler to</param>
        /// <param name="direction">Output, direction for the ruler in worldspace</param>
        /// <returns>bool value represent the success of the function, pointing to whether toe direction and position is valid</returns>
        public static SnapGeomType GetPositionAndDirectionFromSelection( ModelSelection selection, double pixelLengthTol, bool bSpecialHandleCap, out Point3d position, out Vector3d direction )
        {
            position = Point3d.kOrigin;
            direction = Vector3d.kZeroVec;
            // An empty or missing selection returns Undefined, with the origin and the zero vector
            // as outputs.
            if( selection == null || selection.Empty )
            {
                return SnapGeomType.Undefined;
            }

            PathedObject pathedObject = selection.PathedObject;
            TriadAxis triadAxis = pathedObject.Object as TriadAxis;
            TriadPlane triadPlane = pathedObject.Object as TriadPlane;
            TriadModifier triad;
            // A triad axis or plane snaps to the triad's current position and the direction of
            // that axis or normal, ignoring the pick point.
            if( null != triadAxis )
            {
                triad = triadAxis.ModelModifier as TriadModifier;
                direction = triad.CurrentDirection( (int)triadAxis.Axis );
                position = triad.CurrentPosition;
                return SnapGeomType.TriadAxis;
            }
            else if( null != triadPlane )
            {
                triad = triadPlane.ModelModifier as TriadModifier;
                direction = triad.CurrentDirection( (int)triadPlane.Normal );
                position = triad.CurrentPosition;
                return SnapGeomType.TriadPlane;
            }
            else if( !( pathedObject.Object is Line ) && !( pathedObject.Object is Mesh ) )
            {
                // Objects that are neither lines nor meshes fall back to the world pick point and
                // normal.
                position = selection.PickItem.PointWorld;
                direction = selection.PickItem.NormalWorld;
                //None of the Implies was founded, return to default normal handling.
                return SnapGeomType.Undefined;
            }

            SnapGeomType snapGeomType = SnapGeomType.Undefined;

            ModelDocument modelDocument = selection.ModelDocument as ModelDocument;
            // Tolerance snapping needs a document to measure pixel size, and a pixel length above
            // the point-equality tolerance.
            bool bUseTol = modelDocument != null && pixelLengthTol > Tol.defaultTol.equalPoint;
            // The pick point is in local space, so the parameter found below is relative to the
            // local segment.
            Point3d pickPoint = selection.PickItem.Point; // This is in component instance local space, NOT world space

            Line line = pathedObject.Object as Line;
            Mesh mesh = pathedObject.Object as Mesh;
            Matrix3d worldTransform = Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld( pathedObject );

            if( line != null )
            {
                Curve3d curve = line.Curve;

                if( curve is LineSeg3d )
                {
                    LineSeg3d lineSeg = (LineSeg3d)curve;
                    direction = worldTransform * lineSeg.direction;

                    double length = lineSeg.length();

                    double tolParamOf = 0.0;
                    double paramOf = lineSeg.paramOf( pickPoint );
                    
                    if( bUseTol )
                    {
                        Ray3d visualRay = new Ray3d( selection.PickItem.PointWorld, direction.normal() );
                        double tol = modelDocument.DefaultModelWindow.GetWorldSizeForDeviceSize( visualRay, pixelLengthTol );

                        // The pixel tolerance is turned into a fraction of the segment. For a 10
                        // unit segment and a 0.5 unit tolerance the fraction is 0.05. A near-zero
                        // length uses 0.5.
                        tolParamOf = (  length < Tol.defaultTol.equalVector ? 0.5 : tol / length );

                        // Above a quarter, the start, middle and end zones would overlap, so the
                        // pick is forced to the midpoint with a tiny tolerance.
                        if ( tolParamOf > 0.25 )
                        {
                            paramOf = 0.5;
                            tolParamOf = Tol.defaultTol.equalVector;
                        }
                    }

                    // Zones are tested start, middle, then end, so with overlapping ranges the
                    // earlier one wins. Without tolerance every pick lands on the segment itself.
                    if( System.Math.Abs( paramOf ) < tolParamOf )
                    {
                        position = worldTransform * lineSeg.start;
                        snapGeomType = SnapGeomType.LineStart;
                    }
                    else if( System.Math.Abs( paramOf - 0.5 ) < tolParamOf )
                    {
                        position = worldTransform * lineSeg.midPoint;
                        snapGeomType = SnapGeomType.LineMidpoint;
                    }
                    else if( System.Math.Abs( paramOf - 1.0 ) < tolParamOf )
                    {
                        position = worldTransform * lineSeg.end;
                        snapGeomType = SnapGeomType.LineEnd;
                    }
                    else
                    {
                        position = worldTransform * lineSeg.evalPoint( paramOf );
                        snapGeomType = SnapGeomType.LineSeg;
                    }
                }
                else if( curve is CircArc3d )
                {
                    CircArc3d circArc = curve as CircArc3d;
                    position = worldTransform * circArc.center;
                    direction = worldTransform * circArc.normal;
                    snapGeomType = SnapGeomType.ArcCenter;
                }
                else
                {
                    position = selection.PickItem.PointWorld;
                    direction = selection.PickItem.NormalWorld;
                    snapGeomType = SnapGeomType.Undefined;
                }
            }
            else if( mesh != null && null != mesh.Surface )
            {
                Surface surface = mesh.Surface;
                Plane realPlane = null;

                // Planar faces snap to the pick, unless cap handling is on and the face has
                // exactly one edge that is an arc; then they snap to the arc centre.
                if( mesh.Surface.isPlanar( out realPlane ) )
                {
                    Face face = pathedObject.Object as Face;
                    bool willSnapToCircleCenter = bSpecialHandleCap;

                    if( bSpecialHandleCap && null != surface )
                    {
                        CircArc3d circArc3d = null;
                        int numberOfEdge = 0;

                        foreach( Edge edge in face.EdgeEnumerator )
                        {
                            ++numberOfEdge;
                            // Only the last edge is kept, which is enough because the centre is
                            // used only when there is a single edge.
                            circArc3d = ( (Line)edge ).Curve as CircArc3d;
                        }

                        if( numberOfEdge == 1 && null != circArc3d )
                        {
                            position = worldTransform * circArc3d.center;
                            direction =  selection.PickItem.NormalWorld;
                        }
                        else
                        {
                            willSnapToCircleCenter = false;
                        }                       
                    }
                   
                    if( willSnapToCircleCenter == false )
                    {
                        position = selection.PickItem.PointWorld;
                        direction = selection.PickItem.NormalWorld;
                    }

                    snapGeomType = SnapGeomType.Plane;
                }
                else if( mesh.Surface is Cylinder )
                {
                    Cylinder cylinder = mesh.Surface as Cylinder;
                    direction = worldTransform * cylinder.axisOfSymmetry;

                    // The axis segment runs from the origin along the axis for the cylinder's
                    // height, so parameter 0 is one cap and 1 is the other.
                    LineSeg3d height = new LineSeg3d( cylinder.origin, cylinder.origin + cylinder.axisOfSymmetry * cylinder.height.length );
                                        
                    double paramOf = height.paramOf( pickPoint );

                    // For a bounded cylinder, picks below 0.25 snap to the start centre, above
                    // 0.75 to the end centre, and otherwise to the middle.
                    if( cylinder.height.boundedAbove && cylinder.height.boundedBelow )
                    {
                        if( ( 0.25 - paramOf ) > 0.0 )
                        {
                            position = worldTransform * height.start;
                            snapGeomType = SnapGeomType.CylinderStartCenter;
                        }
                        else if( ( paramOf - 0.75 ) > 0.0 )
                        {
                            position = worldTransform * height.end;
                            snapGeomType = SnapGeomType.CylinderEndCenter;
                        }
                        else
                        {
                            position = worldTransform * height.midPoint;
                            snapGeomType = SnapGeomType.CylinderMidCenter;
                        }
                    }
                    else
                    {
                        // An unbounded cylinder has no caps, so the pick is projected onto the
                        // axis.
                        position = worldTransform * height.evalPoint( paramOf );
                        snapGeomType = SnapGeomType.Cylinder;
                    }
                }
                else if( mesh.Surface is Torus )
                {
                    Torus torus = mesh.Surface as Torus;
                    position = worldTransform * torus.Center;
                    // The torus axis is normalized before the transform.
                    direction = worldTransform * torus.Axis.normal();
                    snapGeomType = SnapGeomType.TorusCenter;
                }
                else
                {
                    position = selection.PickItem.PointWorld;
                    direction = selection.PickItem.NormalWorld;
                    snapGeomType = SnapGeomType.Undefined;
                }

            }
            else if( mesh != null )
            {
                // Meshes without a surface keep the raw pick but are reported as Mesh, not
                // Undefined.
                position = selection.PickItem.PointWorld;
                direction = selection.PickItem.NormalWorld;
                snapGeomType = SnapGeomType.Mesh;

            }

            return snapGeomType;
        }

        /// <summary>
        /// Enum of snap geometry type
        /// </summary>
        public enum SnapGeomType
        {
            Undefined = 0,
            LineSeg,
            Arc,
            LineStart,
            LineMidpoint,
            LineEnd,
            ArcCenter,
            Plane,
            PlaneCenter,
            Cylinder,
            CylinderStartCenter,
            CylinderMidCenter,
            CylinderEndCenter,
            Cone,
            ConeVertex,
            ConeMidCenter,
            ConeEndCenter,
            Torus,
            TorusCenter,
            Mesh,
            TriadAxis,
            TriadPlane
        }
    }
}
