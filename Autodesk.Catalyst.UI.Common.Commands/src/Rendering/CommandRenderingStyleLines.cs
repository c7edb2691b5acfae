/*
 * A rendering style command that takes its behaviour from CommandRenderingStyle. It supplies only
 * an identifier from Globals and a null adorner.
 */
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.PlugIn;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    // for drawing face as lines
    public class CommandRenderingStyleLines : CommandRenderingStyle
    {
        public CommandRenderingStyleLines(Application application)
            : base(application)
        {
            
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandRenderingStyleLines; }
        }

        /// <summary>
        /// Returning null means this style provides no adorner.
        /// </summary>
        protected override Adorner GetAdorner()
        {
            return null;
        }
    }
}
