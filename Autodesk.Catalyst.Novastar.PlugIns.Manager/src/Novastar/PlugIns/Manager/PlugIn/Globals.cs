/*
 * Holds plug-in-wide identifiers: the executing assembly's simple name, command names built from
 * it, and a GUID for the default type factory. RegisteredTypes and RegisteredTypeVersions have no
 * members.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn
{
    public class Globals
    {
        /// <summary>
        /// This is read once, when the type initialises, from the assembly that contains this code,
        /// so renaming that assembly changes every command name below.
        /// </summary>
        public static readonly string UniqueIdentifier =
            Assembly.GetExecutingAssembly().GetName().Name;

        public class RegisteredTypeFactories
        {
            public static Guid Default = new Guid("6FA279CF-3CF2-4DDB-8D5A-B53089DCD1AB");
        }

        public class RegisteredTypes
        {

        }

        public class RegisteredTypeVersions
        {

        }

        /// <summary>
        /// Each command name is the assembly name, a dot and a suffix; for example, an assembly
        /// named X gives "X.CommandClosePartsList".
        /// </summary>
        public static string CommandClosePartsList = 
            UniqueIdentifier + ".CommandClosePartsList";

        public static string CommandBrowserVisibility =
            UniqueIdentifier + ".CommandBrowserVisibility";

        public static string CommandStoryboardEditorVisibility =
            UniqueIdentifier + ".CommandStoryboardEditorVisibility";

        public static string CommandPanelVisibility =
            UniqueIdentifier + ".CommandPanelVisibility";
    }
}
