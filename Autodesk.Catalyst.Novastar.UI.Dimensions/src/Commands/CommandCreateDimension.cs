/*
 * Abstract CommandForModel base that makes its subclasses repeatable by overriding Repeatable to
 * return true; the constructor only forwards the application to the base.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    public abstract class CommandCreateDimension : CommandForModel
    {
        public CommandCreateDimension(Application application)
            : base(application)
        {
        }

        public override bool Repeatable
        {
            get { return true; }
        }
    }
}
