/*
 * Builds the string identifiers that this plug-in uses for its commands and controls. Each one is
 * the executing assembly's name followed by a dot and a fixed suffix. The nested classes declare
 * nothing beyond a public constructor.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishDWF.PlugIn
{
    // PlugIn Globals

    public class Globals
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay first. If it were
        /// moved below the others, they would read it as null and end up as just ".DWFPublisher"
        /// and so on.
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        // Used to identify commands and controls
        public static readonly string DWFPublisher = Globals.UniqueIdentifier + ".DWFPublisher";
        public static readonly string DWFPasswordOption = Globals.UniqueIdentifier + ".DWFPasswordOption";
        public static readonly string DWFPermissionOption = Globals.UniqueIdentifier + ".DWFPermissionOption";
        public static readonly string DWFDisplayFileOption = Globals.UniqueIdentifier + ".DWFDisplayFileOption";
        /// <summary>
        /// PlugIn uses this key to look up the registered DWF command, then sets it as the handler
        /// of the menu item and the ribbon button.
        /// </summary>
        public static readonly string CommandPublishDWF = Globals.UniqueIdentifier + ".CommandPublishDWF";
        public static readonly string AppMenuItemPublishDWF = Globals.UniqueIdentifier + ".AppMenuItemPublishDWF";

        /// <summary>
        /// These have no fields or methods; only their constructors exist.
        /// </summary>
        public class RegisteredTypeFactories
        {
            public RegisteredTypeFactories() { }
        }

        public class RegisteredTypes
        {
            public RegisteredTypes() { }
        }

        public class RegisteredTypeVersions
        {
            public RegisteredTypeVersions() { }
        }  
    }
}
