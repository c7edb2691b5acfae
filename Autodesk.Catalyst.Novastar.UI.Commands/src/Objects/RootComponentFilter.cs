/*
 * Filter for the root component, which reuses ComponentFilter's load and apply unchanged. Its only
 * change is that the source name comes from Globals rather than from the source object.
 */
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Objects
{
    public class RootComponentFilter : ComponentFilter
    {
        #region Constructor
        public RootComponentFilter() : base()
        {
        }
        #endregion
        #region Define
        public override PropertySets OnLoad()
        {
            return base.OnLoad();
        }

        public override void OnApply(bool valued)
        {
            base.OnApply(valued);  
        }

        public override string OnSourceName()
        {
            // Unlike the base version, this never reads Source, so it works even when Source is
            // unset.
            return Globals.RootComponentName;
        }
        #endregion
    }
}
