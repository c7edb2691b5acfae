namespace Autodesk.Catalyst.UI.Common.Commands.Materials
{
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Framework.Objects;
  using Autodesk.Catalyst.Components.Model.Objects;

  /// <summary>
  /// Helper class to build adorners to display when looking at material
  /// </summary>
  public interface IMaterialAdornerHelper
  {
    /// <summary>
    /// Build a material selection adorner for the doc and path
    /// </summary>
    /// <param name="doc">The doc</param>
    /// <param name="obj">The path to the entity</param>
    /// <returns>The adorner</returns>
    Adorner BuildSelectionAdorner(ModelDocument doc, PathedObject obj, bool selectionPreview);

    /// <summary>
    /// Find out if mat is one of our adorners
    /// </summary>
    /// <param name="ad">The adorner</param>
    /// <returns>Whether this is one of our material adorners (doesn't care about
    /// entity)</returns>
    bool IsMaterialAdorner(Adorner ad);
  }
}
