/*
 * Supplies the plug-in's identifier, the name of the assembly holding this code, which PlugIn
 * returns as its UniqueIdentifier.
 */
using System.Reflection;

using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Talrerex.Components.Migrations.PlugIn
{
    /// <summary>
    /// The static readonly identifier is read once, when this class is first used.
    /// </summary>
    public class Globals
    {

        /// <summary>
        /// A global string that represents the unique identifier for this particular plug-in.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// The nested classes declare no members.
        /// </summary>
        public class RegisteredTypeFactories
        {
        }

        public class RegisteredTypes
        {
        }

        public class RegisteredTypeVersions
        {
        }
    }
}
