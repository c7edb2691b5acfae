using Autodesk.Catalyst.UI.Controls.Utility;


namespace Autodesk.Catalyst.UI.Controls
{
   /// <summary>
   /// CurrentFolderChanged Event Handler.
   /// </summary>
   /// <param name="sender"></param>
   /// <param name="e"></param>
   public delegate void CurrentFolderChangedHandler(object sender, CurrentFolderChangedEventArgs e);
}
