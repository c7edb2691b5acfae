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
        Obsoleted = 0x04,
        /// <summary>
        /// No classification given yet (a handle before its style is placed).
        /// </summary>
        NotDefined = 0x05,
        /// <summary>
        /// A handle that refers to a style of the document.
        /// </summary>
        Ref = 0x06,
        /// <summary>
        /// A standard style with an override (colour, opacity) of its own.
        /// </summary>
        StandardOverride = 0x07,
        /// <summary>
        /// A style taken out of the document's list (undo can put it back).
        /// </summary>
        Discard = 0x08,
        /// <summary>
        /// The empty style: nothing is applied.
        /// </summary>
        Empty = 0x09,
        /// <summary>
        /// A style that only others derive from; it is not applied itself.
        /// </summary>
        Abstract = 0x0A,
        /// <summary>
        /// The system's default style.
        /// </summary>
        System = 0x0B,

        // Names the style commands and dialogs use: styles of the application, styles the user
        // made, handles that refer to other handles, prototypes, and the default style.
        Application = Preset,
        Global = Preset,
        Custom = UserDefined,
        Style = UserDefined,
        User = UserDefined,
        Defined = Ref,
        Instance = Ref,
        Reference = Ref,
        ProtoInstance = Abstract,
        Base = System
    }
}
