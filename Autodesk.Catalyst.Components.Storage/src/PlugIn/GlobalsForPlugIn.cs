using System.Reflection;

using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Storage.PlugIn
{
    /// <summary>
    /// Storage plugin integration globals.
    /// </summary>
    public partial class Globals
    {
    	/// <summary>
        /// The assembly's name.
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
    }

}
