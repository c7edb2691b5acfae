/*
 * Builds an application with a headless client, activates a fixed list of plug-ins, and adds a
 * model document. Each test uses this setup for a marking menu, a keyboard-driven context menu or
 * an in-place edit control. mActivated keeps the plug-ins in activation order so Dispose can end
 * the application and deactivate them in reverse. The tests drive the controls through the cursor
 * position and the application's keyboard and in-place edit events, with no user input.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.MarkingMenu;
using Autodesk.Catalyst.Components.OverlayControls.Menus;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using ModelGlobals = Autodesk.Catalyst.Components.Model.PlugIn.Globals;

namespace Tests.Overlay
{
    /// <summary>
    /// The overlay controls' jobs, on a model document of an application whose plug-ins are
    /// activated as the program activates them.
    /// </summary>
    [Collection("Framework")]
    public class OverlayTests : IDisposable
    {
        readonly Application mApplication;
        readonly List<PlugIn> mActivated = new List<PlugIn>();
        readonly ModelDocument mDocument;

        public OverlayTests()
        {
            mApplication = new Application(new Tests.Framework.TestInformation());
            mApplication.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            Activate(new Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Framework.PlugInImplementation.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Display.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Body.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Model.PlugInImplementation.PlugIn());
            // The model document type is found by its registered GUID. The document supplies the
            // DefaultWindow that the menu and panel are placed in.
            mDocument = (ModelDocument)mApplication.Documents.Add(new Guid(ModelGlobals.RegisteredTypes.ModelDocument), true);
        }

        void Activate(IPlugIn plugIn)
        {
            // Wraps each plug-in object with the assembly it came from, activates it and keeps it
            // so Dispose can undo the activation.
            PlugIn activated = new PlugIn(mApplication, plugIn.GetType().Assembly, plugIn);
            activated.Activate();
            mActivated.Add(activated);
        }

        public void Dispose()
        {
            mApplication.OnApplicationEnd();
            // Reversing puts the last-activated plug-in first, so Model is deactivated before
            // Body, Display, Framework and Interfaces.
            mActivated.Reverse();
            mActivated.ForEach(plugIn => plugIn.Deactivate());
        }

        /// <summary>
        /// A command that counts its runs.
        /// </summary>
        class CountingCommand : Command
        {
            /// <summary>
            /// Returned as UniqueIdentifier. It must equal a MenuItem Name in Structure for the
            /// menu to run this command, as north and south do.
            /// </summary>
            readonly string mId;

            public CountingCommand(Application application, string id)
                : base(application)
            {
                mId = id;
            }

            public int Runs { get; private set; }

            public override string UniqueIdentifier
            {
                get { return mId; }
            }

            protected override void OnExecute()
            {
                Runs++;
            }
        }

        /// <summary>
        /// Default has a command at NORTH, a group at EAST holding one nested command, and a
        /// command at the short position 'S'. Other has no items but is still built, as the keys
        /// assertion shows.
        /// </summary>
        const string Structure =
            "<MarkingMenus>" +
            "  <MarkingMenu Name='Default' Type='Circular'>" +
            "    <MenuItems>" +
            "      <MenuItem Name='Test-Command-North' Type='Command' Position='NORTH' />" +
            "      <MenuItem Name='Test-Group' Type='Group' Position='EAST'>" +
            "        <MenuItem Name='Test-Command-Nested' Type='Command' Position='WEST' />" +
            "      </MenuItem>" +
            "      <MenuItem Name='Test-Command-South' Type='Command' Position='S' />" +
            "    </MenuItems>" +
            "  </MarkingMenu>" +
            "  <MarkingMenu Name='Other' Type='Circular'>" +
            "    <MenuItems />" +
            "  </MarkingMenu>" +
            "</MarkingMenus>";

        [Fact]
        public void MarkingMenuIsBuiltFromItsStructureAndRunsTheChosenCommand()
        {
            CountingCommand north = new CountingCommand(mApplication, "Test-Command-North");
            CountingCommand south = new CountingCommand(mApplication, "Test-Command-South");
            mApplication.CommandManager.Commands.Add(north);
            mApplication.CommandManager.Commands.Add(south);

            Dictionary<string, AirMarkingMenu> menus = new Dictionary<string, AirMarkingMenu>();
            new MarkingMenuBuilder(mApplication, Structure).BuildControls(menus);

            Assert.Equal(new[] { "Default", "Other" }, new List<string>(menus.Keys).ToArray());
            CircularMarkingMenu menu = (CircularMarkingMenu)menus["Default"];
            Assert.NotNull(menu.GetItem("Test-Command-North"));
            Assert.NotNull(menu.GetItem("Test-Command-South"));
            // An entry with children is a group, not an item, and its children are not items either.
            Assert.Null(menu.GetItem("Test-Group"));
            Assert.Null(menu.GetItem("Test-Command-Nested"));

            // The stroke from the show point up to the pointer chooses the item at the top.
            Point shown = new Point(300, 300);
            // (300, 220) is 80 pixels straight above the show point (300, 300), with no sideways
            // offset.
            System.Windows.Forms.Cursor.Position = new Point(300, 220);
            // The pointer has already moved when Show is called. The stroke completes at once: the
            // north command runs once and the menu is no longer showing.
            menu.Show(shown, null);
            Assert.Equal(1, north.Runs);
            Assert.Equal(0, south.Runs);
            Assert.False(menu.IsShowing());

            // A stroke down chooses the item at the bottom.
            System.Windows.Forms.Cursor.Position = new Point(302, 380);
            // (302, 380) is 80 below and 2 to the right of the show point. The small sideways
            // drift still picks SOUTH.
            menu.Show(shown, null);
            Assert.Equal(1, south.Runs);
        }

        /// <summary>
        /// Choosing a menu item that holds a list opens the list; Right moves into it, Left closes
        /// it and Enter opens it again.
        /// </summary>
        [Fact]
        public void EnterOpensTheListOfTheMenuItemChosenWithTheKeys()
        {
            // A menu button holding one button, so the context menu's first item has a list to
            // open.
            RibbonControlMenuButton list = new RibbonControlMenuButton("Test-List");
            list.Items.Add(new RibbonControlButton("Test-Item"));
            RibbonControls controls = new RibbonControls();
            controls.Add(list);
            MenuWindow menu = new MenuWindow(new Point(100, 100), mDocument.DefaultWindow);
            menu.SetRibbonControls(controls);
            menu.Show();
            // As at the end of the menu's opening animation.
            menu.VisiblePortion = 1f;
            ContextMenuItem item = (ContextMenuItem)menu.Items[0];

            KeyboardEvents keys = mApplication.EventManager.KeyboardEvents;
            // Keys are fed as key-down contexts through the application's keyboard events, the
            // path the menu reacts to.
            Action<System.Windows.Forms.Keys> press = key => keys.FireKeyDown(new KeyboardEventContext(mApplication, this, new System.Windows.Forms.KeyEventArgs(key)));
            // Down chooses the first item, and its list opens right away.
            press(System.Windows.Forms.Keys.Down);
            Assert.NotNull(item.SubMenu);
            press(System.Windows.Forms.Keys.Right);
            // Left leaves the list and closes it, but the item stays chosen, so the Enter that
            // follows applies to it.
            press(System.Windows.Forms.Keys.Left);
            Assert.Null(item.SubMenu);
            press(System.Windows.Forms.Keys.Enter);
            Assert.NotNull(item.SubMenu);
        }

        /// <summary>
        /// A display to hold the control, in the document's window.
        /// </summary>
        class Panel : Autodesk.Catalyst.Components.OverlayControls.Windows.Window
        {
            public Panel(Application application, Document document)
                : base(application)
            {
                // Setting Document and Window ties the edit control placed on this panel to the
                // test's document window.
                Document = document;
                Window = document.DefaultWindow;
            }

            public override HeadsUpDisplayItem GetHitItem(Point point)
            {
                // Hit tests use the base HitTest. Draw is left empty because nothing here is
                // rendered.
                return HitTest(point);
            }

            public override void Draw(HeadsUpDisplayDrawContext context)
            {
            }
        }

        /// <summary>
        /// A long text is cut to the control's width, and shown whole in the editor it opens.
        /// </summary>
        [Fact]
        public void InPlaceEditControlShowsItsWholeTextInTheEditor()
        {
            InPlaceEditControl control = new InPlaceEditControl(new Panel(mApplication, mDocument));
            control.Readonly = false;
            control.Text = "A name much too long to show in the control";
            // After TruncateText the extents are exactly MaxWidth wide.
            control.TruncateText();
            Assert.Equal(control.MaxWidth, control.Extents.Width);

            InPlaceEditShowEventContext shown = null;
            InPlaceEditEvents editEvents = mApplication.EventManager.InPlaceEditEvents;
            // Keeps the context the show event carries, so the test can check the editor got the
            // untruncated text.
            InPlaceEditShowEventContextsHandler onShow = context => shown = context;
            editEvents.OnInPlaceEditShow += onShow;
            try
            {
                control.BeginEdit();
                Assert.True(control.Editing);
                Assert.Equal("A name much too long to show in the control", shown.Text);
                // While editing, the control shows the whole text.
                Assert.True(control.Extents.Width > control.MaxWidth);
            }
            finally
            {
                // Detaching in finally keeps the handler from outliving the test even when an
                // assertion fails.
                editEvents.OnInPlaceEditShow -= onShow;
            }
        }
    }
}
