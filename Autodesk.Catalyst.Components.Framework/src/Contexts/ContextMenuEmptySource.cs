using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
	/// A context menu that does nothing (Created to support middle-mouse only behaviour)
    /// </summary>
    public class ContextMenuEmptySource : ContextMenuSource
    {
        #region Fields

        #region Static fields
		
        /// <summary>
        /// @brief Empty context menu singleton 
        /// </summary>
        public static ContextMenuEmptySource Instance = new ContextMenuEmptySource();

        #endregion

        #endregion


    }
}
