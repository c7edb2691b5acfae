namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
  /// <summary>
  /// Flags to indicate which properties of the image are being passed.
  /// </summary>
  public enum ImageFlags
  {
    /// <summary>
    /// Bit values meant to be combined. All sets the low 16 bits, which covers every defined flag.
    /// </summary>
    None = 0x0, Location = 0x1, Bitmap = 0x2, Opacity = 0x4, All = 0xffff
  }
}
