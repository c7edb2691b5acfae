namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Enumeration of various types of embedded storage providers. If a entry does not exist for a new type, please utilize
    /// the Unknown type.
    /// </summary>
    public enum EmbeddedStorageType : uint
    {
        /// <summary>
        /// The embed storage provider exclusively contains a component definition. It can be opened as if it were a document.
        /// </summary>
        ComponentDefinition = 0,

        /// <summary>
        /// The embedded storage provider content could not be identifier by the system.
        /// </summary>
        Unknown = 1,

        /// <summary>
        /// The embedded storage provider contains an AcadBlock object. Legacy translators such as IV2 and iPartFactory Handlers
        /// previous to 3.0 embedded the AcadBlock separate from the component definitions, which contains it in 3.0.
        /// </summary>
        AcadBlock = 2,

        /// <summary>
        /// The embedded storage provider contains images utilized in the model.
        /// </summary>
        Image = 3,

        /// <summary>
        /// The embedded storage provider contains styles utilized in the model.
        /// </summary>
        Style = 4,
    }
}
