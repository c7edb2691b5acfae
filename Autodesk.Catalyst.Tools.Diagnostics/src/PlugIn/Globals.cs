using System;

using Autodesk.Catalyst.Components.Interfaces.PlugIns;

namespace Autodesk.Catalyst.Tools.Diagnostics.PlugIn
{
    /// <summary>
    /// Base globals class for this assembly, containing constants and identifiers necessary
    /// for working with the Plugins.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// Unique identifier for this assembly
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Guids corresponding to each IItemFactory registered with this assembly.
        /// </summary>
        [RegisteredTypeFactory]
        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Identifier for the default item factory of this assembly
            /// </summary>
            public static Guid Default = new Guid("d472d092-adef-4fa2-a8ec-01b6d502ca88");
        }

        /// <summary>
        /// Persistent Guids for each Item that is registered with this assembly.
        /// </summary>
        [RegisteredType()]
        public class RegisteredTypes
        {
            /// <summary>
            /// Identifier for the ContextSettings object saved with each document.
            /// </summary>
            [GuidAttribute("780650b2-cb6b-433d-8763-104d7a79805f")]
            public const string ContextSettings = "780650b2-cb6b-433d-8763-104d7a79805f";
        }

        /// <summary>
        /// Project Specific Version Identifiers
        /// Contains an enum for each version of an Item serialized for this project.
        /// See CatPersistence documentation for more information on the meaning of
        /// these enums.
        /// </summary>
        public class RegisteredTypeVersions
        {
            /// <summary>
            /// Version identifiers for the ContextSettingsItem
            /// </summary>
            public enum ContextSettings
            {
                Initial = 0
                ,
                /// <summary>
                /// Current is an alias for the newest version. When a version is added, repoint
                /// Current rather than renumber the existing ones, because those values are
                /// persisted.
                /// </summary>
                Current = Initial
            };
        }
    }
}
