/*
 * Migrates a stored component instance by setting the priority of the visibility switching
 * attribute on its graphics cache. The public Migrate keeps only ComponentInstance objects and
 * hands them to the private overload. That overload looks the attribute up by switching type and
 * the visibility client id. Objects of other types, instances whose cache is not a Node and caches
 * without that attribute are left untouched.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Attribute = Autodesk.Catalyst.Components.Display.Attributes.Attribute;

namespace Autodesk.Catalyst.Components.Model.Migrators
{
    public class ComponentInstanceVisibilityMigrator : Migrator
    {
        private void Migrate(ComponentInstance displayNode)
        {
            Node graphicsCache = displayNode.GraphicsCache as Node;
            if (graphicsCache != null)
            {
                // The visibility resource-set value is cast to byte to serve as the client id in
                // the lookup.
                Attribute switchingAttribute = graphicsCache.Attributes.GetAttributeByAttributeTypeAndClientId
                                                                (
                                                                Attribute.AttributeTypes.Switching,
                                                                (byte)DisplayAttributeClientResourceSetDescription.VisibilityAttribute);
                if (switchingAttribute != null)
                {
                    // Set unconditionally, so running the migration again leaves the same value.
                    switchingAttribute.Priority = 21;
                }
            }
        }

        #region Migrator Members
        public override void Migrate(IStorageObject storageObject)
        {
            ComponentInstance node = storageObject as ComponentInstance;

            // Objects that are not component instances are skipped without error.
            if (node == null)
                return;

            Migrate(node);
        }
        #endregion

        #region Singleton
        public static ComponentInstanceVisibilityMigrator Instance = new ComponentInstanceVisibilityMigrator();
        #endregion
    }
}
