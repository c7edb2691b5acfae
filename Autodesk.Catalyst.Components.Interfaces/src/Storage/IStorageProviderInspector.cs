using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Inspection interface provided by a StorageProvider to expose the internals of its composition
    /// </summary>
    public interface IStorageProviderInspector
    {
        /// <summary>
        /// All of the streams currently within the storage provider
        /// </summary>
        StreamInspectionRecord[] Streams
        {
            // Read-only inspection views of the provider's internals.
            get;
        }

        /// <summary>
        /// All of the objects currently written to the StorageProvider
        /// </summary>
        ObjectInspectionRecord[] Objects
        {
            get;
        }

        /// <summary>
        /// All of the types currently read in the storage provider
        /// </summary>
        TypeInspectionRecord[] Types
        {
            get;
        }

        /// <summary>
        /// All of the imports the storage provider currently has
        /// </summary>
        ImportInspectionRecord[] Imports
        {
            get;
        }

        /// <summary>
        /// All of the identifiers the provider is currently using
        /// </summary>
        IdentifierInspectionRecord[] Identifiers
        {
            get;
        }

        /// <summary>
        /// The current markers within the stream
        /// </summary>
        Tree<MarkerInspectionRecord> Markers
        {
            // Markers form a tree; GetObjectInspectionFromMarker maps a marker to the object
            // record it points to.
            get;
        }

        /// <summary>
        /// The current storages within the stream
        /// </summary>
        StorageInspectionRecord[] Storages
        {
            get;
        }

        /// <summary>
        /// Using a marker inspection record, the storage provider provides the object inspection records to which the marker actually points.
        /// </summary>
        /// <param name="marker">The marker to resolve to the object inspection record.</param>
        /// <returns>The resolved record.</returns>
        ObjectInspectionRecord GetObjectInspectionFromMarker(MarkerInspectionRecord marker);
    }
}
