using System;
using System.Reflection;

namespace Autodesk.Catalyst.Components.Model.PlugIn
{
    /// <summary>
    /// Names, identifiers and storage versions of the model assembly.
    /// </summary>
    public class Globals
    {
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public class RegisteredTypeFactories
        {
            public static Guid Default = new Guid("{6A1D3C52-0F64-4B7E-9C1A-3E58B0D27F41}");
        }

        /// <summary>
        /// Event objects of this assembly, under the names the event manager holds them by.
        /// </summary>
        public class RegisteredEvents
        {
            public class TableViewEvents
            {
                public const string UniqueId = "Catalyst-Events-TableView";
            }
        }

        /// <summary>
        /// Version enums for saved data. Members take their values from declaration order, so new
        /// versions are added at the end.
        /// </summary>
        public class RegisteredTypeVersions
        {
            public enum ModelSheet
            {
                Initial,
                WithEdgeFlag_V2,
                RemoveDisplayNodeGraphicsCache,
                Current = RemoveDisplayNodeGraphicsCache
            }
        }
    }
}
