/*
 * Defines the default rendering style command, which relies on CommandRenderingStyle for its
 * behaviour and supplies only its identifier and the absence of an adorner.
 */
#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.PlugIn;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    #region CommandRenderingStyleDefault Class

    internal class CommandRenderingStyleDefault : CommandRenderingStyle
    {
        #region Command Members

        public CommandRenderingStyleDefault(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Globals.CommandRenderingStyleDefault;
            }
        }

        #endregion

        protected override Adorner GetAdorner()
        {
            // Returning null means this style adds no adorner.
            return null;
        }
    }
    #endregion
}
