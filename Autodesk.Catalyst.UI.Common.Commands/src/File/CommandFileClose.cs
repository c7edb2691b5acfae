/*
 * Closes the active document by having the MDI parent destroy that document's default window.
 * Enabled is true whenever any document is active, but OnExecute also returns quietly when the
 * active document has no default window, so an enabled command does not always close something.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.File
{
    public class CommandFileClose : Command
    {
        public CommandFileClose(Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandFileClose;
            }
        }

        protected override void OnExecute()
        {
            if (Application.ActiveDocument == null ||
                Application.ActiveDocument.DefaultWindow == null)
            {
                return;
            }

            Application.MDIParent.DestroyMDIChild(Application.ActiveDocument.DefaultWindow);
        }
        public override bool Enabled
        {
            get
            {
                return (null != Application.ActiveDocument);
            }
        }
    }
}
