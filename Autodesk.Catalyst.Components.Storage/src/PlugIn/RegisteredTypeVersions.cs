using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Storage.Base;
using Autodesk.Catalyst.Components.Storage.Binary;
namespace Autodesk.Catalyst.Components.Storage.PlugIn
{
    /// <summary>
    /// Storage plugin integration -- RegisteredTypeVersion.
    /// </summary>
    public partial class Globals
    {
        /// <summary>
        /// Container of RegisteredTypeVersion properties.
        /// </summary>
        public class RegisteredTypeVersions
        {
        }
    }
}
