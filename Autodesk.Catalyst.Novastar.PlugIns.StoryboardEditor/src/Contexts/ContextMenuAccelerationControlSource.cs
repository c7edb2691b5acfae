using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;

// ContextMenuHUDItemSource classes
// The role of ContextMenuHUDItemSource classes is to provide dynamic context menu item sources.
// The item source is requested in relation the context menu command item when the context menu is 
// displayed so that the item choices can be updated and set to match the currently selected 
// object,  if only one object is selected, using the item.SetItemSource() method.
// If a particular context menu item is not dynamic or always has the same menu sources, the sources
// can be placed in the ContextMenuItem database.
namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts
{
    /// <summary>
    /// Class ContextMenuAccelerationControlSource defines a list of menu items for the acceleration
    /// control context menu items.
    /// </summary>
    public class ContextMenuAccelerationControlSource : ContextMenuHeadsUpDisplayItemSource
    {
        /// <summary>This constructor stores a accControl for future use.
        /// </summary>
        /// <param name="accControl">The acceleration control</param>
        public ContextMenuAccelerationControlSource(AccelerationControl accControl) : base(accControl)
        {
            // Kept typed as AccelerationControl so menu items can use it without a cast; the base
            // constructor receives the same control.
            AccelerationControl = accControl;
        }

        /// <summary>
        /// This is the stored acceleration control
        /// </summary>
        public AccelerationControl AccelerationControl { get; set; }
    }
}
