/*
 * Wraps one PathedObject as a context-menu source: the constructor sets it once, and SectionPlane
 * only reads it back.
 */
namespace Autodesk.Catalyst.Components.Framework.Contexts
{
    using Autodesk.Catalyst.Components.Core.Utility;

    public class ContextMenuSectionPlaneSource : ContextMenuSource
    {
        #region Declarations
        private PathedObject mSectionPlane;
        #endregion

        #region Constructors
        public ContextMenuSectionPlaneSource(PathedObject sectionPlane)
        {
            // No null check is made, so a null sectionPlane is stored and later returned as is.
            this.mSectionPlane = sectionPlane;
        }
        #endregion

        #region SectionPlane Property
        public PathedObject SectionPlane
        {
            get
            {
                return this.mSectionPlane;
            }
        }
        #endregion
    }
}
