/*
 * Connects the styles assembly to the application's plug-in host. The plug-in reports no flags and
 * no settings, and its activation, UI and command hooks do nothing. Its only contribution is a
 * collection holding the single Factory instance. Factory registers ShadedRenderingStyle once, in
 * its private constructor, under the type identifier string kept in Globals and its own factory
 * number. When that type has to be made again, Create maps the factory number back to a new
 * ShadedRenderingStyle built from the activation context.
 */
using System;
using Autodesk.Catalyst.Components.Styles.Objects.RenderingStyles;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Styles.PlugIn
{
    /// <summary>
    /// The plug-in of the styles assembly: it hands the factory of its stored types to the
    /// application, so that rendering styles are read back with their documents.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            get { return PlugInFlags.None; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
        }

        void IPlugIn.OnDeactivate()
        {
        }

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // A new collection is built on every read, but each one holds the same shared
                // Factory.Instance.
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        IFrameworkSettings IPlugIn.Settings
        {
            get { return null; }
        }
    }

    /// <summary>
    /// Makes the rendering styles again when a document is read.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        /// <summary>
        /// The constructor's registration and the case in Create must use this same number. If they
        /// differ, the type is registered but Create returns null for it.
        /// </summary>
        private const uint kShadedRenderingStyle = 0;

        public static readonly Factory Instance = new Factory();

        private readonly RegisteredTypes mRegisteredTypes = new RegisteredTypes();

        private Factory()
        {
            // Runs only once per process, because the constructor is private and is called only to
            // build Instance.
            mRegisteredTypes.Register(this, typeof(ShadedRenderingStyle), 0, Globals.RegisteredTypes.ShadedRenderingStyle, kShadedRenderingStyle);
        }

        public override Guid UniqueIdentifier
        {
            get { return Globals.RegisteredTypeFactories.Default; }
        }

        public override RegisteredTypes RegisteredTypes
        {
            get { return mRegisteredTypes; }
        }

        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            switch (registeredType.FactoryTypeIdentifier)
            {
                case kShadedRenderingStyle: return new ShadedRenderingStyle(context);
            }
            // Any other factory number gives null rather than an exception.
            return null;
        }
    }

    public static class Globals
    {
        public const string UniqueIdentifier = "Autodesk.Catalyst.Components.Styles";

        public static class RegisteredTypeFactories
        {
            public static readonly Guid Default = new Guid("{962BABAA-42CE-5740-A0AE-B2D1104F3BAC}");
        }

        public static class RegisteredTypes
        {
            public const string ShadedRenderingStyle = "{4DD09583-9B5C-56CD-9280-BB8B66552288}";
        }
    }
}
