namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
    /// 
    /// This interface defines methods that are required of objects that implement it.
    /// 
    public interface IToolBarManager
    {
        /// <summary>
        /// This method updates tooltips for western toolbar items.
        /// Since the current menu system does not store a pointer to the
        /// command bar that is built out to west toolbar, the function
        /// to update western toolbar item tooltip must iterate through all of the
        /// command bars out in the specified commandbar to find a match for the
        /// itemName to perform update on the tooltip.
        /// </summary>
        /// <param name="strItemName">Name of the western toolbar item to be updated</param>
        /// <param name="toolTip">Tool tip informations</param>
        void UpdateToolTip( string strItemName, IToolTip toolTip );
    }
}
