/*
 * Empty marker source; a menu raised with it opens the pull tool menu.
 */
using Autodesk.Catalyst.Components.Framework.Contexts;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Contexts
{
    public class ContextMenuPullToolSource : ContextMenuSource
    {
        public ContextMenuPullToolSource() 
        { }
    }
}
