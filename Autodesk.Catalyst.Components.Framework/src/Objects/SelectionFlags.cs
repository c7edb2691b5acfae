using System;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Provides flags to specify properties of Selections.
    /// </summary>
    [Flags]
    public enum SelectionFlags : byte
    {
        /// <summary>
        /// The only member; zero means no selection flags are set.
        /// </summary>
        None = 0x00
    }
}
