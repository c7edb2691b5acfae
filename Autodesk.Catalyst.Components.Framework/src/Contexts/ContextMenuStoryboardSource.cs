/*
 * Wraps one Storyboard as a context-menu source: the constructor fixes it, and the Storyboard
 * property only reads it.
 */
#region References
using Autodesk.Catalyst.Components.Framework.Objects;
#endregion

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    public class ContextMenuStoryboardSource : ContextMenuSource
    {
        #region Declarations
        private Storyboard mStoryboard;
        #endregion
        #region Constructors
        public ContextMenuStoryboardSource(Storyboard storyboard)
        {
            // The value is stored without a null check, so the property returns whatever the
            // caller passed, null included.
            mStoryboard = storyboard;
        }
        #endregion
        #region Storyboard Property
        public Storyboard Storyboard
        {
            get
            {
                return mStoryboard;
            }
        }
        #endregion
    }
}
