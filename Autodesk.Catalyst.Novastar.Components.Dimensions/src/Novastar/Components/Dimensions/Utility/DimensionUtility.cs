using System.Collections.Generic;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using VisibilityTrait = Autodesk.Catalyst.Components.Model.Traits.AnnotationTraits.VisibilityTrait;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Utility
{
    public static class DimensionUtility
    {
        /// <summary>
        /// The path of a dimension from the top of the scene, as a selection of it reads.
        /// </summary>
        public static PathedObject BuildPathedObject(AnnotativeDimension dimension)
        {
            ModelDocument document = dimension.Document;
            ModelSheet3D sheet = document != null ? document.ActiveModelSheet as ModelSheet3D : null;
            if (sheet == null || sheet.Model.ComponentInstance == null)
                return new PathedObject(dimension);
            ComponentInstance instance = sheet.Model.ComponentInstance;
            return new PathedObject(new object[] { sheet.Scene.TopNode, sheet, instance, instance.Child, instance.Child.Dimensions, dimension });
        }

        /// <summary>
        /// Deletes the dimensions at the end of the paths, each as its own undo step, and drops
        /// them from the selection.
        /// </summary>
        public static void DeleteDimensions(TypedPathedObjectSet<object> pathedObjects)
        {
            ModelDocument document = null;
            foreach (PathedObject pathedObject in pathedObjects)
            {
                PathedObject dimensionPath = new PathedObject(pathedObject);
                if (!dimensionPath.PopToLast(typeof(AnnotativeDimension), true))
                    continue;
                AnnotativeDimension dimension = (AnnotativeDimension)dimensionPath.Object;
                if (dimension._StorageState == StorageObjectStates.Deleted)
                    continue;
                document = dimension.Document;
                TransactionManager manager = dimension.Application.TransactionManager;
                TransactionForDeleteDimension transaction = new TransactionForDeleteDimension(manager, dimension.Parent, dimension);
                dimension._StorageChangeState(StorageObjectStates.Deleted);
                manager.StartTransaction(document, transaction);
                transaction.Commit();
            }
            if (document != null)
            {
                document.SelectionSet.RemoveSet(pathedObjects);
                document.HighlightSet.RemoveSet(pathedObjects);
            }
        }

        /// <summary>
        /// Marks dirty the snapshots that show the dimension, so that they take its new look.
        /// </summary>
        public static void UpdateSnapshotsForDimension(AnnotativeDimension dimension)
        {
            VisibilityTrait visibilityTrait = dimension.Traits.OfType<VisibilityTrait>().FirstOrDefault();
            if (visibilityTrait == null || dimension.Document == null || dimension.Document.ActiveModelSheet == null)
                return;
            foreach (Snapshot snapshot in CollectSnapshots(dimension.Document.ActiveModelSheet.StoryboardSequenceEntry, visibilityTrait))
                snapshot.Dirty = true;
        }

        private static IEnumerable<Snapshot> CollectSnapshots(StoryboardSequenceEntry storyboardEntry, VisibilityTrait visibilityTrait)
        {
            foreach (SequenceEntry entry in storyboardEntry.Storyboard.Sequence)
            {
                StoryboardSequenceEntry storyboard = entry as StoryboardSequenceEntry;
                if (storyboard != null)
                {
                    foreach (Snapshot snapshot in CollectSnapshots(storyboard, visibilityTrait))
                        yield return snapshot;
                }
                SnapshotSequenceEntry snapshotEntry = entry as SnapshotSequenceEntry;
                ITrait trait;
                if (snapshotEntry != null && snapshotEntry.Snapshot != null && !snapshotEntry.Snapshot.Dirty
                    && snapshotEntry.Snapshot.TryGetValue(visibilityTrait, out trait)
                    && trait is VisibilityTrait && ((VisibilityTrait)trait).Value)
                    yield return snapshotEntry.Snapshot;
            }
        }

        /// <summary>
        /// A frame at first whose x axis points at second and whose xy plane holds basePoint.
        /// Moving the three points rigidly moves the frame the same way, so the frames taken
        /// before and after a move of an object give that move.
        /// </summary>
        public static Matrix3d CalculateTransform(Point3d first, Point3d second, Point3d basePoint)
        {
            Vector3d xAxis = second - first;
            if (xAxis.isZeroLength())
                xAxis = basePoint - first;
            if (xAxis.isZeroLength())
                xAxis = Vector3d.kAxisX;
            xAxis.normalize();
            Vector3d zAxis = xAxis.crossProduct(basePoint - first);
            if (zAxis.isZeroLength())
                zAxis = xAxis.perpVector();
            zAxis.normalize();
            Vector3d yAxis = zAxis.crossProduct(xAxis);
            Matrix3d frame = Matrix3d.Identity;
            frame.setCoordinateSystem(first, xAxis, yAxis, zAxis);
            return frame;
        }
    }

    /// <summary>
    /// Default names of dimensions: the prefix and the lowest number no dimension of the
    /// collection has yet.
    /// </summary>
    public static class DefaultNameGenerator
    {
        public static string GetDefaultName(IEnumerable<Dimension> container, string prefix)
        {
            List<string> existingNames = container == null ? new List<string>() : container.Select(dimension => dimension.Name).ToList();
            return Autodesk.Catalyst.Components.Framework.Utilities.DefaultNameGenerator.GetDefaultName(existingNames, prefix, 0);
        }
    }
}
