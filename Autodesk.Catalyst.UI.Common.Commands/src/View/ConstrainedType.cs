namespace Autodesk.Catalyst.UI.Common.Commands.View
{
  /// <summary>
  /// This enum determines what orientation snapping is required during a pan interaction. When the pan
  /// type is not free, motion is constrained in the dominant direction to the chosen axis (X for dominant horizontal
  /// movement, Y for dominant vertical movement, and Z for oblique viewpoint movements).
  /// </summary>
  internal enum ConstrainedType
  {
    /// <summary>
    /// An invalid value.
    /// </summary>
    None = -1,

    /// <summary>
    /// No constraint enforced on pan interaction.
    /// </summary>
    Free,

    /// <summary>
    /// Dominant horizontal motion is enforced on pan interactions.
    /// </summary>
    AxisX,

    /// <summary>
    /// Dominant vertical motion is enforced on pan interactions.
    /// </summary>
    AxisY,

    /// <summary>
    /// Motion in one of the top/bottom/isometric views is enforced on pan interactions.
    /// </summary>
    AxisZ,
  }
}
