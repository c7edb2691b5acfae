/*
 * Defines a shaded-textures rendering command with an empty OnExecute that returns false from
 * IsExclusive. It contributes only its identifier and that flag.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandRenderingShadedTextures : Command
    {
        public CommandRenderingShadedTextures(Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandRenderingShadedTextures; }
        }

        protected override void OnExecute()
        {
        }

        public override bool IsExclusive()
        {
            return false;
        }
    }
}
