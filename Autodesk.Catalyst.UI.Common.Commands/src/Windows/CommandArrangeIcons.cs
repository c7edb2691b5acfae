/*
 * Window command that asks the MDI parent to arrange its children with the Windows Forms
 * MdiLayout.ArrangeIcons layout, which lines up minimized child windows as icons, and reports the
 * CommandArrangeIcons identifier.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using System.Windows.Forms;

namespace Autodesk.Catalyst.UI.Common.Commands.Windows
{
    internal class CommandArrangeIcons : Command
    {
        public CommandArrangeIcons(Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandArrangeIcons;
            }
        }

        protected override void OnExecute()
        {
            Application.MDIParent.ArrangeChildren(MdiLayout.ArrangeIcons);
        }
    }
}
