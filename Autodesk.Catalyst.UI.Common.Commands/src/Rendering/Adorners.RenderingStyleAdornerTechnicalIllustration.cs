/*
 * A CommandRenderingStyle variant for the technical-illustration style. Its identifier comes from
 * Globals, and GetAdorner supplies a RenderingStyleAdornerTechnicalIllustration built on the
 * pathed object returned by GetPathedObject.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.UI.Common.PlugIn;

namespace Autodesk.Catalyst.UI.Common.Commands.Rendering
{
    public class CommandRenderingStyleTechnicalIllustration : CommandRenderingStyle
    {
        public CommandRenderingStyleTechnicalIllustration(Application application) : base( application )
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandRenderingStyleTechnicalIllustration; }
        }

        protected override Adorner GetAdorner()
        {
            return new Autodesk.Catalyst.Components.Adorners.Adorners.RenderingStyleAdornerTechnicalIllustration(GetPathedObject());
        }
    }
}
