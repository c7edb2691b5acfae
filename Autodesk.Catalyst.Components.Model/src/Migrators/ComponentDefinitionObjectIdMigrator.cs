/*
 * Migrates a stored object by giving a component definition's group graphics cache an
 * instantiatable object id when it has none. The work happens only when the object is a display
 * node whose cache is a Group with a null id, and the object is also a ComponentDefinition with at
 * least one body. Every other case leaves the object unchanged.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    public class ComponentDefinitionObjectIdMigrator : Migrator
    {
        #region Migrator Members
        public override void Migrate(IStorageObject storageObject)
        {
            IDisplayNode node = storageObject as IDisplayNode;
            if (node != null)
            {
                Group graphicsCache = node.GraphicsCache as Group;
                if (graphicsCache != null &&
                    graphicsCache.InstantiatableObjectId == null)
                {
                    ComponentDefinition component = storageObject as ComponentDefinition;
                    // Definitions whose Bodies is null or empty keep a null id.
                    if (component != null &&
                        component.Bodies != null &&
                        component.Bodies.Count > 0)
                    {
                        // The new id is built from the migrated object's own storage provider.
                        graphicsCache.InstantiatableObjectId = new ComponentDefinitionObjectId(storageObject.StorageProvider);
                    }
                }
            }
        }
        #endregion

        #region Singleton
        /// <summary>
        /// Shared instance handed out for running this migration.
        /// </summary>
        public static ComponentDefinitionObjectIdMigrator Instance = new ComponentDefinitionObjectIdMigrator();
        #endregion
    }
}
