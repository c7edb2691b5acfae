/*
 * Repairs the thumbnail graphics cached on a loaded table annotation by resetting depth priority
 * on the direct children of its cached graphics group. Children with no user data get a new
 * DepthPriorityAttribute of 32, and children whose user data is a TableAnnotation get one of 14.
 * Each of these also gets a ViewPlacementAttribute if it lacks one, while children with any other
 * user data are left untouched. One shared Instance is exposed for use by loaders.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Components.Annotations.Migrators
{
    /// <summary>
    /// Class that resolves the missing depth priority attributes in table annotation thumbnail images
    /// </summary>
    public class TableAnnotationMigratorResolveDepthPriorityAttribute : Migrator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TableAnnotationMigratorResolveDepthPriorityAttribute"/> class
        /// </summary>
        public TableAnnotationMigratorResolveDepthPriorityAttribute()
        {
        }

        /// <summary>
        /// This function migrates from one version to the next
        /// </summary>
        public override void Migrate(IStorageObject storageObject)
        {
            TableAnnotation annotation = storageObject as TableAnnotation;

            if (annotation == null)
            {
                return;
            }

            // Nothing is done when the cached graphics are missing or are not a Group, so
            // annotations without built thumbnail graphics pass through unchanged.
            Group outerThumbnailGroup = annotation.GraphicsCache as Group;

            if (outerThumbnailGroup == null)
            {
                return;
            }

            // Only the group's direct children are visited; nested nodes keep whatever attributes
            // they already have.
            foreach (Node node in outerThumbnailGroup.GetChildrenList())
            {
                if (node.UserData == null)
                {
                    // Any existing depth priority is removed before the new one is added, so the
                    // stale value is replaced rather than kept beside it.
                    if (node.Attributes.DepthPriorityAttribute != null)
                    {
                        node.Attributes.Remove(node.Attributes.DepthPriorityAttribute);
                    }

                    node.Attributes.Add(new DepthPriorityAttribute(32));

                    if (node.Attributes.ViewPlacementAttribute == null)
                    {
                        node.Attributes.Add(new ViewPlacementAttribute());
                    }
                }
                else if (node.UserData is TableAnnotation)
                {
                    if (node.Attributes.DepthPriorityAttribute != null)
                    {
                        node.Attributes.Remove(node.Attributes.DepthPriorityAttribute);
                    }

                    node.Attributes.Add(new DepthPriorityAttribute(14));

                    if (node.Attributes.ViewPlacementAttribute == null)
                    {
                        node.Attributes.Add(new ViewPlacementAttribute());
                    }
                }
            }
        }

        /// <summary>
        /// The instance of the class
        /// </summary>
        public static TableAnnotationMigratorResolveDepthPriorityAttribute Instance = new TableAnnotationMigratorResolveDepthPriorityAttribute();
    }
}
