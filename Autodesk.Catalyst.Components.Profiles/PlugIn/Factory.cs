/*
 * Registers one document type, Profile, and builds its objects when a document is loaded. The
 * single shared instance registers Profile in its private constructor, using the version and type
 * identifier from Globals and the local number KProfile. When the host later calls Create with a
 * registered type, the switch on that type's factory identifier builds a Profile from the
 * activation context. Globals also holds the identifiers that PlugIn hands to the host.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Profiles.Objects;

namespace Autodesk.Catalyst.Components.Profiles.PlugIn
{
    /// <summary>
    /// Creates the registered types of this assembly when a document is loaded.
    /// </summary>
    public class Factory : RegisteredTypeFactory
    {
        /// <summary>
        /// This number links the registration in the constructor to the case in Create, so both
        /// must keep the same value.
        /// </summary>
        private const uint KProfile = 0;

        public static readonly Factory Instance = new Factory();

        /// <summary>
        /// The private constructor fills this once, so Instance already holds the Profile
        /// registration when it is first used.
        /// </summary>
        private readonly RegisteredTypes mRegisteredTypes = new RegisteredTypes();

        private Factory()
        {
            mRegisteredTypes.Register(this, typeof(Profile), Globals.RegisteredTypeVersions.Profile, Globals.RegisteredTypes.Profile, KProfile);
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
                case KProfile:
                    return new Profile(context);
            }
            // Any factory identifier other than KProfile gives null.
            return null;
        }
    }

    public static class Globals
    {
        public const string UniqueIdentifier = "{6B0E4C57-2F7A-4D1B-9C3E-5A8D10F2B641}";

        public static class RegisteredTypeFactories
        {
            public static readonly Guid Default = new Guid("{0C7D9A3E-84B2-4F5D-A61C-2E9B7F4D5C18}");
        }

        public static class RegisteredTypes
        {
            public const string Profile = "{A4E2F6B1-3C9D-4E87-B250-7D1F8C6A9E03}";
        }

        public static class RegisteredTypeVersions
        {
            public const ulong Profile = 0;
        }
    }
}
