using Autodesk.Catalyst.Components.Model.Events;

namespace Autodesk.Catalyst.Components.Model.Objects
{
  public partial class TableView
  {
  }
}
