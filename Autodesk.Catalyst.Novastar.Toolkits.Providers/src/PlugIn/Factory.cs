//# The Autodesk.Novastar.PlugIns.Providers plug-in factory.

using System;

using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn
{
    /// <summary>
    /// Implements a CATALYST RegisteredTypeFactory for this plug-in.  The Factory is responsible for
    /// constructing instances of types whose co-class is supported by this plug-in.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        /// <summary>
        /// These constants are the factory type identifiers. Each is passed as the last argument to
        /// Register in the constructor and matched again in the switch in Create, so a new type
        /// needs the same constant in both places. The values 1 to 14 are distinct, and reusing one
        /// would make the switch's case labels collide and fail to compile.
        /// </summary>
        private const int _kInventorReferenceKeyManagerInformation = 1;
        private const int _kInventorReferenceKeyInformation = 2;
        private const int _kInventorComponentDefinitionInformation = 3;
        private const int _kInventorPartComponentDefinitionInformation = 4;
        private const int _kInventorAssemblyomponentDefinitionInformation = 5;
        /// <summary>
        /// The next three identifiers cover the FusionDWG types, and the ones after them cover the
        /// Views types.
        /// </summary>
        private const int _kModelSpaceInformation = 6;
        private const int _kEntityInformation = 7;
        private const int _kBlockInformation = 8;
        private const int _kViewBlockData = 9;
        private const int _kViewLayerData = 10;
        private const int _kViewEntityData = 11;
        private const int _kViewDataModel = 12;
        private const int _kViewBases = 13;
        private const int _kViewTextData = 14;

        /// <summary>
        /// Registration table built once in the constructor and returned unchanged by the
        /// RegisteredTypes property.
        /// </summary>
        RegisteredTypes mRegisteredTypes;

        /// <summary>Constructs a Factory.</summary>
        public Factory()
        {
            // Each Register call links this factory, the CLR type to build, a per-type numeric
            // value, the type's identifier from Globals.RegisteredTypes and the local factory type
            // identifier. The order of these calls does not affect Create, which dispatches only
            // on that last identifier.
            mRegisteredTypes = new RegisteredTypes();
            //InventorReferenceKeyManagerInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ReferenceKeyManagerInformation), (ulong)0x00000001, Globals.RegisteredTypes.InventorReferenceKeyManagerInformation, (uint)_kInventorReferenceKeyManagerInformation);
            //InventorReferenceKeyInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ReferenceKeyInformation), (ulong)0x00000000, Globals.RegisteredTypes.InventorReferenceKeyInformation, (uint)_kInventorReferenceKeyInformation);
            //InventorComponentDefinitionInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ComponentDefinitionInformation), (ulong)0x00000001, Globals.RegisteredTypes.InventorComponentDefinitionInformation, (uint)_kInventorComponentDefinitionInformation);
            //InventorPartComponentDefinitionInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.PartComponentDefinitionInformation), (ulong)0x00000000, Globals.RegisteredTypes.InventorPartComponentDefinitionInformation, (uint)_kInventorPartComponentDefinitionInformation);
            //InventorAssemblyomponentDefinitionInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.AssemblyComponentDefinitionInformation), (ulong)0x00000001, Globals.RegisteredTypes.InventorAssemblyComponentDefinitionInformation, (uint)_kInventorAssemblyomponentDefinitionInformation);
            //ModelSpaceInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG.ModelSpaceInformation), (ulong)0x00000000, Globals.RegisteredTypes.ModelSpaceInformation, (uint)_kModelSpaceInformation);
            //EntityInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG.EntityInformation), (ulong)0x00000001, Globals.RegisteredTypes.EntityInformation, (uint)_kEntityInformation);
            //BlockInformation
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG.BlockInformation), (ulong)0x00000000, Globals.RegisteredTypes.BlockInformation, (uint)_kBlockInformation);
            //ViewBlockData
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewBlockData), (ulong)0x00000000, Globals.RegisteredTypes.ViewBlockData, (uint)_kViewBlockData);
            //ViewLayerData
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewLayerData), (ulong)0x00000001, Globals.RegisteredTypes.ViewLayerData, (uint)_kViewLayerData);
            //ViewEntityData
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewEntityData), (ulong)0x00000002, Globals.RegisteredTypes.ViewEntityData, (uint)_kViewEntityData);
            //ViewDataModel
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewDataModel), (ulong)0x00000001, Globals.RegisteredTypes.ViewDataModel, (uint)_kViewDataModel);
            //ViewBases
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewBase), (ulong)0x00000000, Globals.RegisteredTypes.ViewBase, (uint)_kViewBases);
            //ViewTextData
            mRegisteredTypes.Register(this, typeof(Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewTextData), (ulong)0x00000003, Globals.RegisteredTypes.ViewTextData, (uint)_kViewTextData);
        }

        /// <summary>
        /// Provides the unique identifier for this type factory.
        /// </summary>
        public override Guid UniqueIdentifier
        {
            // Every Factory reports the same Globals identifier, so the static Instance and any
            // other Factory object cannot be told apart by this property.
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        /// <summary>
        /// Provides the RegisteredTypes for this factory.
        /// </summary>
        /// <return>Returns RegisteredTypes.</return>
        public override RegisteredTypes RegisteredTypes
        {
            // Returns the table filled by the constructor; this class adds no types to it
            // afterwards.
            get { return mRegisteredTypes; }
        }

        /// <summary>
        /// Provides a singleton instance of the Factory.
        /// </summary>
        public static Factory Instance = new Factory();

        /// <summary>Constructs an instance for a RegisteredType.</summary>
        /// <param name="registeredType">RegisteredType to construct.</param>
        /// <param name="context">Invoke context for construction.</param>
        /// <returns>The constructed instance or null.</returns>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            // FactoryTypeIdentifier is compared against the same constants that were given to
            // Register, and each match calls that type's activation-context constructor. For the
            // types whose code appears here, that constructor only passes the context to the base
            // class and leaves their own fields to be filled by Load.
            switch (registeredType.FactoryTypeIdentifier)
            {
            // Inventor provider types.
            case _kInventorReferenceKeyManagerInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ReferenceKeyManagerInformation(context);
            case _kInventorReferenceKeyInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ReferenceKeyInformation(context);
            case _kInventorComponentDefinitionInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.ComponentDefinitionInformation(context);
            case _kInventorPartComponentDefinitionInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.PartComponentDefinitionInformation(context);
            case _kInventorAssemblyomponentDefinitionInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Inventor.AssemblyComponentDefinitionInformation(context);
            // FusionDWG provider types.
            case _kModelSpaceInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG.ModelSpaceInformation(context);
            case _kEntityInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG.EntityInformation(context);
            case _kBlockInformation:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.FusionDWG.BlockInformation(context);
            // ViewBlockData derives from ViewLayerData, which derives from ViewBase, yet each has
            // its own identifier and case. Create therefore builds exactly the class registered
            // under an identifier, never one of its base classes in its place.
            case _kViewBlockData:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewBlockData(context);
            case _kViewLayerData:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewLayerData(context);
            case _kViewEntityData:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewEntityData(context);
            case _kViewDataModel:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewDataModel(context);
            case _kViewBases:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewBase(context);
            case _kViewTextData:
                return new Autodesk.Catalyst.Novastar.PlugIns.Providers.Views.ViewTextData(context);
            // An identifier with no case falls through to a null return, so the caller receives
            // null rather than an exception and must check for it.
            default:
                break;
            }
            //# Should not get here!!!
            return null;
        }
    }
}
