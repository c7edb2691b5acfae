/*
 * Identifies the component-definition object class: UniqueIdentifier always returns the static
 * kUniqueIdentifier, taken from ObjectIdClass.ComponentDefinition, and Clone builds a new id bound
 * to the same storage provider.
 */
using System;

using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class ComponentDefinitionObjectId : ObjectId
    {
        public ComponentDefinitionObjectId(IStorageProvider provider)
            : base(provider)
        {
        }

        public ComponentDefinitionObjectId(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        #region Public Members

        public static Guid kUniqueIdentifier = ObjectIdClass.ComponentDefinition;
        public override Guid UniqueIdentifier
        {
            get { return kUniqueIdentifier; }
        }

        public override Object Clone()
        {
            // The clone carries no state beyond the storage provider, because the identifier comes
            // from the static field.
            return new ComponentDefinitionObjectId(_StorageProvider);
        }

        #endregion
    }
}
