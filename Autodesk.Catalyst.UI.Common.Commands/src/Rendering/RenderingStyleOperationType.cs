namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
  /// <summary>
  /// Determine which functions of the command to invoke.
  /// </summary>
  public enum RenderingStyleOperationType
  {
    /// <summary>
    /// None of these operations.
    /// </summary>
    None,

    /// <summary>
    /// Delete the rendering style.
    /// </summary>
    Delete,

    /// <summary>
    /// Edit the rendering style.
    /// </summary>
    Edit,

    /// <summary>
    /// Create a new rendering style.
    /// </summary>
    New
  }
}
