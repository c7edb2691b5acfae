using Autodesk.Catalyst.Components.Framework.Utilities;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The class is currently underdevelopment.
    /// </summary>
    public class StorageItemProperty
    {
        /// <summary>
        /// Has no state or behaviour yet.
        /// </summary>
        public StorageItemProperty()
        {
        }
    }
}
