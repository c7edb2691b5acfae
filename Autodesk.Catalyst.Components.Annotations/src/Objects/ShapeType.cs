namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Bit flags, so text and image blocks can be combined; zero means unknown.
    /// </summary>
    public enum ShapeType : byte
    {
        kUseTextBlock = 1 << 0,
        kUseImageBlock = 1 << 1,
        kUnknown = 0,

        // Names the callers use: a text shape, and an outline built from its own values (an
        // arrow) that holds neither block.
        Text = kUseTextBlock,
        ShapeTypeDynamic = kUnknown,
        BodyBased = kUnknown
    }
}
