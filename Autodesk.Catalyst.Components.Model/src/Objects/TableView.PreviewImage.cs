/*
 * Returns the thumbnail of the view row with the given ID, searching child rows too; the ID must
 * name an existing row.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.PartsList;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
  public partial class TableView : IPreviewImageProvider
  {
    public Bitmap GetPreviewImage( int viewRowID )
    {
      ViewRow viewRow = GetRow( viewRowID,true );
      return viewRow.GetThumbnail();
    }
  }
}
