namespace Autodesk.Catalyst.Novastar.Components.Documents.Objects
{
    /// <summary>
    /// Values are bits and may be combined; the byte base type leaves room for eight flags.
    /// </summary>
    [ System.Flags ]
    public enum IllustrationComponentDefinitionFlags : byte
    {
        /// <summary>
        /// No meaning
        /// </summary>
        None      = 0,

        /// <summary>
        /// Weldment flag
        /// </summary>
        Weldment  = 1
    };
}
