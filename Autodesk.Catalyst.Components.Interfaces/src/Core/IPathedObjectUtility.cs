using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Helpers for paths rooted at either a data set (scene) or a model; the Ensure methods add the
    /// missing root, so transforms and document lookups get a consistent root.
    /// </summary>
    public interface IPathedObjectUtility
    {
        /// <summary>
        /// Creates a pathed object which uses a data set as the root for the path.
        /// </summary>
        /// <returns>The PathedObject</returns>
        PathedObject CreatePathForScene(object[] path);
        
        /// <summary>
        /// Creates a pathed object which uses the model as the root for the path.
        /// </summary>
        /// <returns>The PathedObject</returns>
        PathedObject CreatePathForModel(object[] path);
        
        /// <summary>
        /// Takes the the path and adds a leading data set if there is not a data set as the root.
        /// </summary>
        /// <returns>The PathedObject that has a data set in the path.</returns>
        PathedObject EnsurePathForScene(PathedObject pathedObject);

        /// <summary>
        /// Takes the the path and adds the active model if there is not a model as the root.
        /// </summary>
        /// <returns>The PathedObject that has a model in the path.</returns>
        PathedObject EnsurePathForModel(PathedObject pathedObject);
        
        /// <summary>
        /// Calculates a transform to convert from world space to local object space.
        /// </summary>
        /// <returns>A transform that transforms from world space into the current objects space.</returns>
        Matrix3d CalculateTransformFromWorldToObject(PathedObject pathedObject);
        
        /// <summary>
        /// Calculates a transform to convert from local object space to world space.
        /// </summary>
        /// <returns>A transform that transforms from the current objects space into world space.</returns>
        Matrix3d CalculateTransformFromObjectToWorld(PathedObject pathedObject);

        /// <summary>
        /// Calculates a transform to convert from world space to the space of the object which is the path.
        /// </summary>
        /// <returns>A transform that transforms from world space into the object path space.</returns>
        Matrix3d CalculateTransformFromWorldToObjectPath(PathedObject pathedObject);
        
        /// <summary>
        /// Calculates a transform to convert from the object path space into world space.
        /// </summary>
        /// <returns>A transform that transforms from the object path space into world space.</returns>
        Matrix3d CalculateTransformFromObjectPathToWorld(PathedObject pathedObject);

        /// <summary>
        /// Viewport variant of the object-path-to-world transform.
        /// </summary>
        Matrix3d CalculateTransformFromViewportObjectPathToWorld(PathedObject pathedObject);

        /// <summary>
        /// Finds the top most parent in the path of the current object.
        /// </summary>
        /// <returns>The top most parent in the path.</returns>
        IDocument GetTopMostDocument(PathedObject pathedObject);
    }
}
