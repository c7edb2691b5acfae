using System.Reflection;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Framework.PlugIn;

namespace Autodesk.Catalyst.PlugIns.LandeLia.PlugIn
{
    /// <summary>
    /// Class holding registrations for classes, factories, versioning, etc.
    /// </summary>
    public class Globals
    {
        /// <summary>
        /// The unique identifier for this application server plug-in.
        /// </summary>
        public static readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

        /// <summary>
        /// Registered type factories
        /// </summary>
        public class RegisteredTypeFactories
        {
        }

        /// <summary>
        /// Registered type versions
        /// </summary>
        public class RegisteredTypeVersions
        {
        }

        /// <summary>
        /// Registrered types
        /// </summary>
        public class RegisteredTypes
        {
        }
    }
}
