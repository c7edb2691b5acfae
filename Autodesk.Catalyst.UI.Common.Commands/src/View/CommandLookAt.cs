using System;
using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using System.Drawing;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
  /// <summary>
  /// Idle command class that resides in the Free Orbit state.
  /// </summary>
  internal class CommandLookAt : CommandForViewing
  {
    /// <summary>
    /// The center position of the part we are zoomed in on currently. This value is derived from when
    /// the selection event triggers a selection.
    /// </summary>
    private Point3d mCenter = Point3d.kOrigin;

    /// <summary>
    /// The click position based from the last selection. This value is derived from when
    /// the selection event triggers a selection.
    /// </summary>
    private Point3d mTarget = Point3d.kOrigin;

    /// <summary>
    /// The normal of the face selected.
    /// </summary>
    private Vector3d mNormal = Vector3d.kZeroVec;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="application"></param>
    public CommandLookAt(Application application)
      : base(application)
    {
      // Subscribing here keeps the cached pick fields current for the command's lifetime, so the
      // last select event before OnExecute decides the target, center and normal used.
      Application.EventManager.SelectionEvents.OnSelectionEventSelect +=
        new SelectionEventContextHandler(SelectionEvents_OnSelectionEventSelect);
    }

    /// <summary>
    /// Records the center position and normals of the selected object
    /// on selection events.
    /// </summary>
    /// <param name="context">selection event context</param>
    private void SelectionEvents_OnSelectionEventSelect(SelectionEventContext context)
    {
      // Called each time command events are generated, this event is received from the selection manager.
      if (null != context)
      {
        ModelSelection modelSelection = context.Selection as ModelSelection;
        // Do we have a model selection with pick item
        if (null != modelSelection && !modelSelection.Empty && null != modelSelection.PickItem)
        {
          // Get the point information and calculate geometry bounding box center

          PickItem item = modelSelection.PickItem;
          // The center changes only when the picked geometry has bounds; otherwise the center from
          // an earlier pick is kept, while target and normal below are always replaced.
          if (null != item.Geometry && null != item.Geometry.Bounds)
            mCenter = item.Geometry.Bounds.Center;
          this.mTarget = item.Point;
          this.mNormal = item.Normal;
        }
      }
    }

    /// <summary>
    /// Unique identifier name for this command
    /// </summary>
    public override string UniqueIdentifier
    {
      get
      {
        return Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandLookAt;
      }
    }

    /// <summary>
    /// Command to execute for orthographic view point
    /// </summary>
    protected override void OnExecute()
    {
      // Without a document or a selection set there is nothing to aim at and no interactor is
      // started.
      if ((null == this.ModelDocument) || (null == this.ModelDocument.SelectionSet))
        return;

      if (this.ModelDocument.SelectionSet.Count > 0)
      {
        bool success = false;
        // Only the first selected object is used; any others are cleared along with it below.
        PathedObject pathedObject = this.ModelDocument.SelectionSet[0];
        if (null != pathedObject && null != pathedObject.Object)
        {
          success = this.LookAtSelectedObject(pathedObject);
        }

        // Clear highlights and selections
        this.ModelDocument.HighlightSet.Clear();
        this.ModelDocument.SelectionSet.Clear();

        if (success)
          return;
      }

      // The only case we would get here is if there is a case where our LookAtSelectedObject has failed
      // which means we have either an unknown shape encoding type or it failed.  Regardless, 
      // we'll no begin the command interactor to fall back on the user finding it. The Normal should be
      // bogus because of the above stated circumstances. There are some cases where a selection event happens,
      // but the target value was bad so we'll at least ensure we have a normal or the camera's direction.

      CommandLookAtInteractor lookAtInteractor =
        new CommandLookAtInteractor(this.Application, this.ModelDocument, this);
      // Reached when nothing was selected, the first entry had no object, or LookAtSelectedObject
      // returned false.
      lookAtInteractor.Begin();
    }

    /// <summary>
    /// Returns whether this command is exclusive.
    /// </summary>
    public override bool IsExclusive()
    {
      return false;
    }

    /// <summary>
    /// Returns the description of this command
    /// </summary>
    public override string Description
    {
      get
      {
        return Autodesk.Catalyst.UI.Common.Properties.Resources.CommandLookAtDescription;
      }
    }

    /// <summary>
    /// Property that identifies if a command is enabled for execution
    /// </summary>
    public override bool Enabled
    {
      get
      {
        // Enabled only on a 3D model sheet, where the active model sheet supplies the camera.
        return base.Enabled && null != this.ModelDocument
            && null != this.ModelDocument.ActiveSheet &&
            this.ModelDocument.ActiveSheet is ModelSheet3D;
      }
    }

    /// <summary>
    /// Method that determines the look at target
    /// using the params set by the classes handler for Selection events
    /// </summary>
    /// <returns></returns>
    internal bool LookAtSelectedObject(PathedObject pathedObject)
    {
      bool success = false;
      // Work planes just need normals
      if (pathedObject.Object is WorkPlane)
      {
        // A work plane supplies its own normal and axes, so the cached pick values are ignored for
        // it.
        success = LookAtSelectedObject(Point3d.kOrigin, Point3d.kOrigin, Vector3d.kZeroVec, pathedObject);
      }
      else
      {
        success = this.LookAtSelectedObject(this.mTarget, this.mCenter, this.mNormal, pathedObject);
      }
     
      return success;
    }

    /// <summary>
    /// Method will reorient the camera to center and point at this object that the user clicked.
    /// </summary>
    /// <param name="point"> The click location in model space and assumed to be a point on the object. 
    /// Sometimes we get a valid normal from a pick point and other times we have times where we could
    /// use a fallback to the object's center point.</param>
    /// <param name="center"> The center position in model space of the object clicked.</param>
    /// <param name="normal"> The assumed normal is based from the select object's geometry information.
    /// For work planes we fallback on center and normal having kZeroVec for values.</param>
    /// <param name="pathedObject"> The picked object which will be translated out of the pathed object.</param>
    /// <returns></returns>
    internal bool LookAtSelectedObject(Point3d? point, Point3d? center, 
      Vector3d? normal, PathedObject pathedObject)
    {
      bool success = false;

      Point3d centerPoint = Point3d.kOrigin;
      Vector3d upVector = Vector3d.kZeroVec;
      // A null normal becomes the zero vector; the Line, Mesh and WorkPlane branches each replace
      // it before LookAt.
      Vector3d normalVector = normal.HasValue ? (Vector3d)normal : Vector3d.kZeroVec;

      // Curve and mesh points and vectors are in the object's local space and go through this
      // transform before reaching the world-space camera.
      Matrix3d transformPtoW = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(pathedObject);

      Camera activeCamera = this.ModelDocument.ActiveModelSheet.ActiveCamera;

      // also fallback normal can be checked for type in the caller
      if ((null == activeCamera) || (null == pathedObject.Object))
        return success;

      // Our default case here is to grab the object's bounding box and try to orient the camera
      // using normals on geo, or xy plane check on geo, or just default camera direction, failing that 
      // we just use the camera's up.
      if (pathedObject.Object is Line)
      {
        Line selectedLine = pathedObject.Object as Line;
        LineSeg3d line3d = selectedLine.Curve as LineSeg3d;
        CircArc3d circleArc = selectedLine.Curve as CircArc3d;
        if (null != line3d)
        {
          // OnExecute always passes a value here, so the midpoint is only used by callers that
          // pass null.
          centerPoint = null != point ? (Point3d)point : line3d.midPoint;

          // Using the selected point or the mid point, we translate to world space
          centerPoint = transformPtoW * centerPoint;

          // We use a flat out conical normal assumption, the camera will be rotated as the face area set in
          // applying the camera location to view that cone somewhat uniformly.
          normalVector = activeCamera.Direction * -1;

          // The view direction stays as it was for a line; only the up vector turns, choosing
          // between the line direction and its reverse.
          Vector3d lineVector = transformPtoW * line3d.direction;
          Vector3d lineVectorInverse = lineVector * -1;

          upVector = GetRightVector(activeCamera, normalVector, lineVector, lineVectorInverse);
        }
        else if (null != circleArc)
        {
          // The arc's center is used as the target; the pick point is ignored.
          centerPoint = transformPtoW * circleArc.center;

          // Using the selected point or the mid point, we translate to world space
          normalVector = transformPtoW * circleArc.normal;

          Vector3d directionCameraEyeLook = activeCamera.Position - activeCamera.Target;
          // Position minus Target points from the target toward the eye; a negative dot means the
          // arc normal faces away, so it is flipped toward the current viewing side.
          if (normalVector.dotProduct(directionCameraEyeLook) < 0)
            normalVector = -normalVector;

          // Column like structures will have this condition occur, also useful if the curves are generated as circular.
          // Rectangular extruded parts still have vertical surfaces populated with curves that include circular (curved)
          // surfaces so we end up going to this method of determining the up.
          upVector = GetRightVector(activeCamera, normalVector, normalVector.perpVector(), normalVector.perpVector() * -1);
        }
        else
          return success;
      }
      // We do not have a lot of options in this path, we have only to rely on vertices and are unclear about any normals if we get called
      // in here with a null for those normalized 3d points.
      else if (pathedObject.Object is Mesh)
      {
        // Mesh needs both the bounds center and a pick normal. From OnExecute both always have
        // values, though the normal stays zero until a select event arrives.
        if (!center.HasValue || !normal.HasValue)
          return success;

        // Mesh views center on the bounding-box center, not the pick point.
        centerPoint = transformPtoW * (Point3d)center;

        // Using the selected point or the mid point, we translate to world space
        normalVector = transformPtoW * normalVector;

        // Column like structures will have this condition occur, also useful if the curves are generated as circular.
        // Rectangular extruded parts still have vertical surfaces populated with curves that include circular (curved)
        // surfaces so we end up going to this method of determining the up.
        upVector = GetRightVector(activeCamera, normalVector, normalVector.perpVector(), normalVector.perpVector() * -1);
      }
      else if (pathedObject.Object is WorkPlane)
      {
        WorkPlane selectedWorkPlane = pathedObject.Object as WorkPlane;
        BoundedPlane workPlanePlane = selectedWorkPlane.Location;

        normalVector = workPlanePlane.normal;
        // The plane's U and V axes are the up candidates. The normal and axes are used without the
        // path transform, and centerPoint keeps its origin default.
        upVector = GetRightVector(activeCamera, normalVector, workPlanePlane.directionU, workPlanePlane.directionV);
      }
      // For all other cases just fallback on the camera's looking at the work point/center point.
      else
        return success;

      // Lookat calls revaluate and move the camera, we want to suppress the inbetween renderings
      // by suspending and resuming the draw.
      this.ModelDocument.DrawSuspend();

      // This transition is to match the end transition times with the old transition
      this.BeginCameraTransition();

      // Only do the necessary lookat on the activeCamera. Since our id is unique we use the interactor to assume the 
      // first of the ModelSheet3D's camer collection is the active one.
      activeCamera.LookAt(centerPoint, normalVector, upVector);

      // Match the start transition of the mouse-based camera rotation mechanism.
      this.EndCameraTransition();
 
      // Resume draw and force a re-render of 3D scene
      this.ModelDocument.DrawResume(true);
        
      // True only once LookAt has run; every earlier exit returns false so OnExecute falls back to
      // the interactor.
      success = true;

      return success;
    }

    /// <summary>
    /// Method for checking the normal against the camera and the right vector and setting the right direction
    /// for the look at to avoid orienting the final camera upside down.
    /// </summary>
    /// <param name="activeCamera"> This is the active camere</param>
    /// <param name="vecNormal"> Typical normal.</param>
    /// <param name="candidate1"> First vector</param>
    /// <param name="candidate2"> Second candidate vector is used if the first result in up being down.</param>
    /// <returns></returns>
    private Vector3d GetRightVector(Camera activeCamera, Vector3d vecNormal, Vector3d candidate1, Vector3d candidate2)
    {
      Point3d cameraTarget = activeCamera.Target;
      Point3d camera = activeCamera.Position;

      // use the difference
      Vector3d camerLookVector = new Vector3d(cameraTarget, camera);

      // Crossing the camera up with the look vector gives an axis across the screen, against which
      // the candidates are signed and compared.
      Vector3d cameraVectorUpTransposed = activeCamera.Up.crossProduct(camerLookVector);

      camerLookVector.normalize();
      cameraVectorUpTransposed.normalize();

      // Check the direction of the camera normal and a pseudo-normal created from the camera target 
      // and position, we want to keep the reported normal the same directionality if its off.
      Vector3d directionCameraEyeLook = camera - cameraTarget;
      if (vecNormal.dotProduct(directionCameraEyeLook) < 0)
        vecNormal = -vecNormal;

      // Normalize our candidates, we need a 90 degree difference from our normalized
      // camera up vector
      candidate1.normalize();
      // Each candidate is flipped to point along the positive side of that screen axis, so the
      // chosen up never reverses the current orientation.
      double a = candidate1.dotProduct(cameraVectorUpTransposed);
      if (a < 0)
        candidate1 = -candidate1;

      candidate2.normalize();
      double b = candidate2.dotProduct(cameraVectorUpTransposed);
      if (b < 0)
        candidate2 = -candidate2;

      // For orientation to match the object, we want to compare our candidates
      // Using the one with the most difference of course since our scene is viewed
      // from the position where the camera located and on for this command will always be 
      // back.
      Vector3d upVector = candidate1;
      // a and b keep their pre-flip signs, so only magnitudes are compared. With a = -0.8 and b =
      // 0.3, candidate1 is flipped and kept because 0.8 > 0.3; ties keep candidate1. When the
      // candidates are v and -v, both flip to the same vector and either choice gives the same
      // result.
      if (System.Math.Abs(b) > System.Math.Abs(a))
        upVector = candidate2;

      return upVector;
    }
  }
}
