/*
 * Builds the objects of this assembly's stored types when a document is read. The constructor
 * registers each type with its storage version, its GUID from Globals and a small local number.
 * Create later receives one of those registrations and turns its local number back into a new
 * object built from the activation context. PlugIn hands the shared Instance to the framework, so
 * those are the registrations in use.
 */
using System;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Documents.PlugIn
{
    /// <summary>
    /// Creates the stored types of the documents assembly when a document is read.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        /// <summary>
        /// Local numbers 1 to 14, one per registered type. Create switches on the same constants,
        /// so a number must stay matched to the same type in both the constructor and Create.
        /// </summary>
        private const uint kIllustrationDocument = 1;
        private const uint kIllustrationSheet = 2;
        private const uint kIllustrationComponentDefinition = 3;
        private const uint kAssets = 4;
        private const uint kAsset = 5;
        private const uint kKeyedAsset = 6;
        private const uint kDocumentAsset = 7;
        private const uint kImageAsset = 8;
        private const uint kImageDocument = 9;
        private const uint kAnnotationAsset = 10;
        private const uint kStyleSet = 11;
        private const uint kStyleManager = 12;
        private const uint kStyleSetDocument = 13;
        private const uint kAsmOverrides = 14;

        /// <summary>
        /// The shared factory that PlugIn hands out. Its constructor runs once, when the static
        /// field is initialised, and fills the registrations then.
        /// </summary>
        public static Factory Instance = new Factory();

        private RegisteredTypes mRegisteredTypes;

        public Factory()
        {
            // Each registration pairs a type with its storage version, GUID and local number.
            // Types without a version line pass 0. StyleSet and StyleManager pass their enum's
            // Current cast to ulong; for example, StyleSet.Current equals StyleSetDocument, which
            // gives 1.
            mRegisteredTypes = new RegisteredTypes();
            mRegisteredTypes.Register(this, typeof(IllustrationDocument), Globals.RegisteredTypeVersions.IllustrationDocument, Globals.RegisteredTypes.IllustrationDocument, kIllustrationDocument);
            mRegisteredTypes.Register(this, typeof(IllustrationSheet), 0, Globals.RegisteredTypes.IllustrationSheet, kIllustrationSheet);
            mRegisteredTypes.Register(this, typeof(IllustrationComponentDefinition), 0, Globals.RegisteredTypes.IllustrationComponentDefinition, kIllustrationComponentDefinition);
            mRegisteredTypes.Register(this, typeof(Assets), 0, Globals.RegisteredTypes.Assets, kAssets);
            mRegisteredTypes.Register(this, typeof(Asset), 0, Globals.RegisteredTypes.Asset, kAsset);
            mRegisteredTypes.Register(this, typeof(KeyedAsset), 0, Globals.RegisteredTypes.KeyedAsset, kKeyedAsset);
            mRegisteredTypes.Register(this, typeof(DocumentAsset), 0, Globals.RegisteredTypes.DocumentAsset, kDocumentAsset);
            mRegisteredTypes.Register(this, typeof(ImageAsset), 0, Globals.RegisteredTypes.ImageAsset, kImageAsset);
            mRegisteredTypes.Register(this, typeof(ImageDocument), 0, Globals.RegisteredTypes.ImageDocument, kImageDocument);
            mRegisteredTypes.Register(this, typeof(AnnotationAsset), Globals.RegisteredTypeVersions.AnnotationAsset, Globals.RegisteredTypes.AnnotationAsset, kAnnotationAsset);
            mRegisteredTypes.Register(this, typeof(StyleSet), (ulong)Globals.RegisteredTypeVersions.StyleSet.Current, Globals.RegisteredTypes.StyleSet, kStyleSet);
            mRegisteredTypes.Register(this, typeof(StyleManager), (ulong)Globals.RegisteredTypeVersions.StyleManager.Current, Globals.RegisteredTypes.StyleManager, kStyleManager);
            mRegisteredTypes.Register(this, typeof(StyleSetDocument), 0, Globals.RegisteredTypes.StyleSetDocument, kStyleSetDocument);
            mRegisteredTypes.Register(this, typeof(AsmOverrides), 0, Globals.RegisteredTypes.AsmOverrides, kAsmOverrides);
        }

        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        /// <summary>
        /// The registrations made in the constructor, returned as the same object on every call.
        /// </summary>
        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        public override Object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            // The local number chosen at registration picks the constructor, and every object
            // receives the activation context.
            switch (registeredType.FactoryTypeIdentifier)
            {
                case kIllustrationDocument: return new IllustrationDocument(context);
                case kIllustrationSheet: return new IllustrationSheet(context);
                case kIllustrationComponentDefinition: return new IllustrationComponentDefinition(context);
                case kAssets: return new Assets(context);
                case kKeyedAsset: return new KeyedAsset(context);
                case kDocumentAsset: return new DocumentAsset(context);
                case kImageAsset: return new ImageAsset(context);
                case kImageDocument: return new ImageDocument(context);
                case kAnnotationAsset: return new AnnotationAsset(context);
                case kStyleSet: return new StyleSet(context);
                case kStyleManager: return new StyleManager(context);
                case kStyleSetDocument: return new StyleSetDocument(context);
                case kAsmOverrides: return new AsmOverrides(context);
            }
            // A number with no case yields null rather than an exception.
            return null;
        }
    }
}
