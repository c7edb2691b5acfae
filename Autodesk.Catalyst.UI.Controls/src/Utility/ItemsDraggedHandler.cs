using Autodesk.Catalyst.Components.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
   /// <summary>
   /// This delegate defines the callback for receiving items dragged in control 
   /// </summary>
   /// <param name="sender"></param>
   /// <param name="nodes"></param>
   public delegate void ItemsDraggedHandler(object sender, Node[] nodes);
}
