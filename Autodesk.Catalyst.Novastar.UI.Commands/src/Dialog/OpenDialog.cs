using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Dialog
{
    /// <summary>
    /// The open dialog of the program's own files. A file handed to the open commands needs no
    /// dialog: the translators are then recognized without showing it.
    /// </summary>
    public class OpenDialog : Autodesk.Catalyst.UI.Controls.Dialog.OpenDialog
    {
        public OpenDialog(Application application) : base(application)
        {
        }

        public void InitializeAllTheTranslators()
        {
            InitializeTranslators();
        }
    }
}
