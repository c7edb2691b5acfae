/*
 * Arranges the main window's MDI child windows in horizontal tiles. It is enabled only when the
 * base command is enabled and the active document is a ModelDocument, so a null or other document
 * type disables it.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Framework.Objects;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.Windows
{
    internal class CommandTileHorizontally : Command
    {
        public CommandTileHorizontally(Application application)
            : base(application) { }
        public override string UniqueIdentifier { get { return Names.Commands.CommandTileHorizontally; } }
        public override bool Enabled { get { return base.Enabled && Application.ActiveDocument is ModelDocument; } }
        protected override void OnExecute()
        {
            Application.MDIParent.ArrangeChildren(MdiLayout.TileHorizontal);
        }
    }
}
