/*
 * Registers five plug-in object types with the framework and builds instances of them on request.
 * The constructor records each type with its global registered-type identifier and a local numeric
 * key. Create maps the key stored on a registered type back to a constructor and passes the
 * activation context through. The shared Instance is what the plug-in exposes as its factory.
 */
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Objects;
using static Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Traits.SandwichTraits;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Plugin
{
    public class Factory : RegisteredTypeFactory
    {
        #region Public Static Members

        public static Factory Instance = new Factory();
        #endregion
        #region Constructor

        public Factory()
        {
            mRegisteredTypes = new RegisteredTypes();
            // The last argument is the local key that Create switches on. A type added here needs
            // a matching case there, or Create returns null for it.
            mRegisteredTypes.Register(this, typeof(SandwichImage), 0, Globals.RegisteredTypes.SandwichImage, KSandwichImage);
            mRegisteredTypes.Register(this, typeof(ShowOverlayTrait), 0, Globals.RegisteredTypes.ShowOverlayTrait, KShowOverlay);
            mRegisteredTypes.Register(this, typeof(ShowUnderlayTrait), 0, Globals.RegisteredTypes.ShowUnderlayTrait, KShowUnderlay);
            mRegisteredTypes.Register(this, typeof(SandwichAsset), 0, Globals.RegisteredTypes.SandwichAsset, KSandwichAsset);
            mRegisteredTypes.Register(this, typeof(SketchBookAsset), 0, Globals.RegisteredTypes.SketchBookAsset, KSketchBookAsset);
        }
        #endregion Constructor

        #region Factory properties
        /// <summary>
        /// Identifies this factory by the default registered-type factory identifier from Globals.
        /// </summary>
        public override System.Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }
        #endregion Factory properties

        #region Factory methods
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            switch (registeredType.FactoryTypeIdentifier)
            {
                case KSandwichImage:
                    return new SandwichImage(context);
                case KShowOverlay:
                    return new ShowOverlayTrait(context);
                case KShowUnderlay:
                    return new ShowUnderlayTrait(context);
                case KSandwichAsset:
                    return new SandwichAsset(context);
                case KSketchBookAsset:
                    return new SketchBookAsset(context);
                // Unknown keys yield null instead of throwing.
                default:
                    return null;
            }
        }
        #endregion Factory methods

        #region Constants
        /// <summary>
        /// Keys are local to this factory and must stay distinct to select the right case in
        /// Create.
        /// </summary>
        private const uint KSandwichImage = 0;
        private const uint KShowOverlay = 1;
        private const uint KShowUnderlay = 2;
        private const uint KSandwichAsset = 3;
        private const uint KSketchBookAsset = 4;
        #endregion Constants

        #region Members
        private readonly RegisteredTypes mRegisteredTypes;
        #endregion Members
    }
}
