using System;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// Specifies the kind of style this is.
    /// </summary>
    [Flags]
    public enum StyleClassification : byte
    {
        /// <summary>
        /// No classification specified.
        /// </summary>
        UnKnown = 0x00,

        /// <summary>
        /// The style is a standard style. Stye are built-in to the application. Style objects will not be serialized with the document.
        /// </summary>
        Preset = 0x01,

        /// <summary>
        /// Styles Edited by the user. These are also saved with the document.
        /// </summary>
        Edited = 0x02,

        /// <summary>
        /// Style modified by the user and saved as a different name than the original.
        /// </summary>
        UserDefined = 0x03,

        /// <summary>
        /// An obsoleted style that is loaded from the document.
        /// </summary>
        Obsoleted = 0x04
    }
}
