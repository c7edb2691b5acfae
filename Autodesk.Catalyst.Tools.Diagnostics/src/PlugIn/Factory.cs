/*
 * Registers ContextSettings with the registry under factory key 1 and builds it on demand. Create
 * reads the key back from the registered type and constructs a ContextSettings from the activation
 * context; any other key yields null.
 */
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Tools.Diagnostics.Objects;
using System;

namespace Autodesk.Catalyst.Tools.Diagnostics.PlugIn
{
    public class Factory : RegisteredTypeFactory
    {
        public Factory() :base()
        {
            this.mRegisteredTypes = new RegisteredTypes();
            this.mRegisteredTypes
                .Register(this, typeof(ContextSettings), 0UL, "780650b2-cb6b-433d-8763-104d7a79805f", _kContextSettings);

        }
        public override Guid UniqueIdentifier => Globals.RegisteredTypeFactories.Default;
        public override RegisteredTypes RegisteredTypes => this.mRegisteredTypes;
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {

            switch (registeredType.FactoryTypeIdentifier)
            {
                // This key must match the one passed to Register in the constructor, or Create
                // returns null for ContextSettings.
                case _kContextSettings:
                    return new ContextSettings(context);
                default:
                    return null;
            }

        }
        private RegisteredTypes mRegisteredTypes = null;
        /// <summary>
        /// Shared instance created once, when the class is first used.
        /// </summary>
        public static Factory Instance = new Factory();
        private const Int32 _kContextSettings = 1;
    }

}
