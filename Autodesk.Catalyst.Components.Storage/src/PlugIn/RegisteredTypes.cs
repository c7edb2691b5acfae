using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Storage.Base;
using Autodesk.Catalyst.Components.Storage.Binary;
namespace Autodesk.Catalyst.Components.Storage.PlugIn
{
    /// <summary>
    /// Storage plugin integration -- RegisteredType.
    /// </summary>
    public partial class Globals
    {
        /// <summary>
        /// Container of RegisteredType properties.
        /// </summary>
        public class RegisteredTypes
        {
        }
    }

}
