using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using Autodesk.Catalyst.Components.OverlayControls.MarkingMenu;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PartsList.HUDs;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using ManagerGlobals = Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn.Globals;

namespace Tests.PanelManager
{
    /// <summary>
    /// The panels docked in each document's window of the started program, and its marking menu.
    /// </summary>
    [Collection("Framework")]
    public class PanelManagerTests : Tests.CommonCommands.RunningProgram
    {
        T Panel<T>() where T : HeadsUpDisplay
        {
            return mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.OfType<T>().SingleOrDefault();
        }

        [Fact]
        public void ThePanelsAreDockedLeftAndAtTheBottomOfTheWindow()
        {
            Rectangle browser = Panel<BrowserHUD>().Bounds, editor = Panel<StoryboardEditor>().Bounds;
            int height = Document.DefaultWindow.ClientWindowSize.Height;
            Assert.Equal(new Point(4, 4), browser.Location);
            Assert.Equal(height - 4, editor.Bottom);
            Assert.Equal(4, editor.X);
            Assert.Equal(editor.Top - 4, browser.Bottom);
        }

        [Fact]
        public void APartsListShowsItsPanelUntilItIsClosed()
        {
            PathedObject part = PlacePart();
            ((ModelDocument)Document).ActiveComponentInstance.Child.PartsList.Add(part);
            PartsListHUD partsList = Panel<PartsListHUD>();
            Assert.NotNull(partsList);
            Assert.Equal(new Point(4, 4), partsList.Bounds.Location);

            Run(ManagerGlobals.CommandClosePartsList);
            Assert.Null(Panel<PartsListHUD>());
        }
    }
}
