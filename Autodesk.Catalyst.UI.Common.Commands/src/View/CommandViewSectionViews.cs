/*
 * View command that reports the CommandViewSectionViews identifier from the shared name table and
 * returns false from IsExclusive.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandViewSectionViews : Command
    {
        public CommandViewSectionViews(Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewSectionViews;
            }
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
