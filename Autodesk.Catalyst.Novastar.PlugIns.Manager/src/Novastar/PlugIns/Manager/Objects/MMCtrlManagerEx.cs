using System.Linq;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.OverlayControls.MarkingMenu;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects
{
    /// <summary>
    /// The program's marking menus: built by MMBuilderEx from the structure configuration, the
    /// one shown being that of the running command when it has one, else the circular menu.
    /// </summary>
    internal class MMCtrlManagerEx : MarkingMenuControlManager
    {
        public MMCtrlManagerEx(Application application, string menuStructConfig)
            : base(application, menuStructConfig)
        {
        }

        public override void InitializeBuilder()
        {
            mBuilder = new MMBuilderEx(mApplication, mMenuStructConfig);
        }

        public override CircularMarkingMenu GetCurrentMenu()
        {
            Document document = mApplication.ActiveDocument;
            Interactor interactor = document != null && document.Interactors != null ? document.Interactors.ActiveInteractor : null;
            AirMarkingMenu menu = null;
            if (interactor != null && interactor.Command != null)
            {
                MenuDictionary.TryGetValue(interactor.Command.UniqueIdentifier, out menu);
            }
            return (CircularMarkingMenu)(menu as CmdMarkingMenu) ?? MenuDictionary.Values.OfType<CircularMMEx>().FirstOrDefault();
        }
    }
}
