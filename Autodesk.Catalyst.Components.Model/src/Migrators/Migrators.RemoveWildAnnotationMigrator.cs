using System.Linq;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using IStorageObject = Autodesk.Catalyst.Components.Interfaces.Storage.IStorageObject;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    /// <summary>
    /// Removes wild Annotation
    /// </summary>
    public class RemoveWildAnnotationMigrator : Migrator
    {
        /// <summary>
        /// Lazy instancing for this migrator.
        /// </summary>
        public static RemoveWildAnnotationMigrator Instance = new RemoveWildAnnotationMigrator();

        /// <summary>
        /// RemoveWildAnnotationMigrator Constructor.
        /// </summary>
        public RemoveWildAnnotationMigrator() { }

        /// <summary>
        /// A virtual method from InfrastructureMigrator.
        /// </summary>
        /// <param name="storageObject">An IStorageObject of StorageProvider.</param>
        public override void Migrate(IStorageObject storageObject)
        {
            Annotation annotation = storageObject as Annotation;
            if (annotation != null && annotation.Parent != null
                                   && !(annotation.Parent.Contains(annotation)))
            {
                // The annotation's parent does not list it, so its persistent flag is changed
                // here. This separates it from annotations that the parent does hold.
                annotation._StorageChangeState(StorageObjectStates.PersistentFlag);
            }
        }
    }
}
