namespace Autodesk.Catalyst.UI.Common.Commands.Materials
{
  /// <summary>
  /// Possible apply option - why can the information want to invoke us
  /// this way?
  /// </summary>
  public enum ApplyMaterialOption
  {
    /// <summary>
    /// Apply the material - BIG RED COMMIT BUTTON
    /// </summary>
    Apply,

    /// <summary>
    /// Begin preview
    /// </summary>
    BeginPreview,

    /// <summary>
    /// Show the next preview
    /// </summary>
    PreviewNext,

    /// <summary>
    /// Cancel the preview
    /// </summary>
    CancelPreview,

    /// <summary>
    /// Apply the material - coming out of preview - for undo/transaction purposes
    /// </summary>
    ApplyPreview,

    /// <summary>
    /// Apply the selected material to the default material
    /// </summary>
    ApplyToDefault
  }
}
