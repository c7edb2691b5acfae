/*
 * Drives the started program through its commands and mouse input, then reads which panels the
 * active document's window holds through Panel. The visibility commands act on whichever document
 * is active, and a new file becomes the active one. The first test switches back to the first
 * document to see the hidden state carry over. The marking menu test keeps the menu that a right
 * click shows, picks its repeat item, and checks that this runs the last command again.
 */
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
        /// <summary>
        /// Looks in the active document's window each time it is called, so it follows document
        /// switches. Returns null when no panel of type T is docked, and SingleOrDefault throws if
        /// two are, so every check also proves a panel is docked at most once.
        /// </summary>
        T Panel<T>() where T : HeadsUpDisplay
        {
            return mApplication.ActiveDocument.DefaultWindow.HeadsUpDisplays.OfType<T>().SingleOrDefault();
        }

        [Fact]
        public void TheBrowserAndTheStoryboardEditorAreHiddenAndShownInEveryDocument()
        {
            Document first = Document;
            Assert.NotNull(Panel<BrowserHUD>());
            Assert.NotNull(Panel<StoryboardEditor>());
            // The new document becomes the active one, so the visibility commands below act on it
            // and not on the first.
            Run(Names.Commands.CommandFileNew);

            Run(ManagerGlobals.CommandBrowserVisibility);
            Run(ManagerGlobals.CommandStoryboardEditorVisibility);
            Assert.Null(Panel<BrowserHUD>());
            Assert.Null(Panel<StoryboardEditor>());
            Assert.False(mApplication.CommandManager.Commands[ManagerGlobals.CommandBrowserVisibility].Pressed);

            // The other document follows when it is active again.
            mApplication.SetActiveDocument(first);
            Assert.Null(Panel<BrowserHUD>());
            Assert.Null(Panel<StoryboardEditor>());
            // The command toggles: running it again shows the browser, while the storyboard editor
            // stays hidden because its own command was not run again.
            Run(ManagerGlobals.CommandBrowserVisibility);
            Assert.NotNull(Panel<BrowserHUD>());
            Assert.Null(Panel<StoryboardEditor>());
        }

        [Fact]
        public void ThePanelsAreDockedLeftAndAtTheBottomOfTheWindow()
        {
            // Both panels keep a 4 pixel margin and stack in the left column. With a client height
            // of 600, the editor's bottom is at 596, and the browser ends 4 pixels above the
            // editor's top.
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
            // Adding a placed part to the active component's parts list is enough to dock its
            // panel, at the same 4, 4 corner as the browser.
            PathedObject part = PlacePart();
            ((ModelDocument)Document).ActiveComponentInstance.Child.PartsList.Add(part);
            PartsListHUD partsList = Panel<PartsListHUD>();
            Assert.NotNull(partsList);
            Assert.Equal(new Point(4, 4), partsList.Bounds.Location);

            Run(ManagerGlobals.CommandClosePartsList);
            Assert.Null(Panel<PartsListHUD>());
        }

        [Fact]
        public void TheMarkingMenuRepeatsTheLastCommand()
        {
            Start(null, true);
            // The handler keeps the menu the show event passes as its sender, so an item can be
            // picked from it after the right click below.
            CircularMarkingMenu shown = null;
            ((AirMenuEvents)mApplication.EventManager["Catalyst-Events-AirMenu"]).OnShowMarkingMenu += sender => shown = (CircularMarkingMenu)sender;
            Run(ManagerGlobals.CommandBrowserVisibility);
            Assert.Null(Panel<BrowserHUD>());

            // A right click on the document's window shows the menu; the stroke to its repeat
            // item runs the browser's command again.
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Right, 1, 50, 50, 0));
            MarkingMenuItemMgd repeat = shown.GetItem("Autodesk.Catalyst.Novastar.RepeatLast");
            Assert.True(repeat.IsEnabled());
            // The repeat item is enabled because a command has already run; choosing it toggles
            // the browser back on.
            shown.itemChosen(repeat);
            Assert.NotNull(Panel<BrowserHUD>());
        }
    }
}
