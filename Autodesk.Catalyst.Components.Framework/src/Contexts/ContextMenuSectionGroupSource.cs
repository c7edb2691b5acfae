using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    /// <summary>
    /// Context-menu source for a section group or object path.
    /// </summary>
    public class ContextMenuSectionGroupSource : ContextMenuSource
    {
        private PathedObject mSectionGroup;

        /// <summary>
        /// Constructor for the ContextMenuSectionGroupSource class.
        /// </summary>
        ///
        /// <param name="SectionGroup">The reference item (SectionGroup (folder) or ObjectPath ) that 
        /// the ContextMenu is associated with.</param>
        public ContextMenuSectionGroupSource(PathedObject SectionGroup) 
        {
            mSectionGroup = SectionGroup;
        }


        /// <summary>
        /// Returns the object passed to the constructor; it may be null, since nothing checks it.
        /// </summary>
        public PathedObject SectionGroup
        {
            get
            {
                return mSectionGroup;
            }
        }
    }
}
