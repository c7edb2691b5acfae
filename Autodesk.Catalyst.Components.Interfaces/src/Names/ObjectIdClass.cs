using System;

namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    /// <summary>
    /// The classes of the objects that object ids (such as the ids of picked geometry) name.
    /// </summary>
    public class ObjectIdClass
    {
        public static readonly Guid ComponentDefinition = new Guid("{5E0D2B7A-91C4-4F36-A8E2-3C7B1D9F4A01}");
        public static readonly Guid Face = new Guid("{5E0D2B7A-91C4-4F36-A8E2-3C7B1D9F4A02}");
        public static readonly Guid Bodies = new Guid("{5E0D2B7A-91C4-4F36-A8E2-3C7B1D9F4A03}");
    }
}
