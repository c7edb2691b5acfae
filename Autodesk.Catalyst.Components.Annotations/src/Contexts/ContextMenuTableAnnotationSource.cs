namespace Autodesk.Catalyst.Components.Annotations.Contexts
{
  using Autodesk.Catalyst.Components.Annotations.Objects;
  using Autodesk.Catalyst.Components.Core.Utility;
  using Autodesk.Catalyst.Components.Framework.Contexts;
  using Autodesk.Catalyst.Components.Model.Objects;

  /// <summary>
  /// User context menu source of a TableAnnotation
  /// </summary>
  public class ContextMenuTableAnnotationSource : ContextMenuSource
  {
    /// <summary>
    /// Object that caused the display of the context menu.
    /// </summary>
    private PathedObject tableAnnotation;

    /// <summary>
    /// Initializes a new instance of the <see cref="ContextMenuTableAnnotationSource"/> class.
    /// </summary>
    public ContextMenuTableAnnotationSource(PathedObject tableAnnotation)
    {
      // The reference is stored as given; a null value is accepted and returned later.
      this.tableAnnotation = tableAnnotation;
    }

    /// <summary>
    /// Gets the object that caused the display of the context menu.
    /// </summary>
    public PathedObject TableAnnotation
    {
      get
      {
        return this.tableAnnotation;
      }
    }
  }
}
