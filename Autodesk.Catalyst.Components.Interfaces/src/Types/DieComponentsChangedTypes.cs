using System;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
    /// <summary>
    /// What a change of an object of a registered type changes in the documents that hold it; a
    /// plug-in's factory registers each of its types with these flags.
    /// </summary>
    [Flags]
    public enum DieComponentsChangedTypes : ulong
    {
        None = 0,
        Standard = 0x1,
        Style = 0x2
    }
}
