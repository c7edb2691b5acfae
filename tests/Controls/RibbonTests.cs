/*
 * Tests the ribbon model with no host window. Control definitions are grouped per plug-in context,
 * pages and groups are sorted by Order, handlers are told which controls they drive, and the
 * ribbon and application menu raise events through an event manager. Handler records its Advise
 * and UnAdvise calls. EventManager keeps Events keyed by their unique identifier. Application
 * returns null for everything except that manager. Ribbon and ApplicationMenu built with it
 * register their events there, and the tests fetch them back by identifier and subscribe.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Xunit;

namespace Tests.Controls
{
    public class RibbonTests
    {
        /// <summary>
        /// A command as the ribbon sees it: it learns which buttons it drives and is clicked.
        /// </summary>
        private class Handler : IRibbonControlButtonHandler
        {
            /// <summary>
            /// Holds the controls in the order they were advised. UnAdvise removes the first
            /// matching entry.
            /// </summary>
            public List<IControl> Controls = new List<IControl>();
            public void Advise(IControl control) { Controls.Add(control); }
            public void UnAdvise(IControl control) { Controls.Remove(control); }
            public void OnPreCreate(IControl control) { }
            public void OnClick(IRibbonControlButton button) { }
        }

        private class EventManager : IEventManager
        {
            /// <summary>
            /// Add overwrites an entry with the same identifier, and Remove ignores an unknown one.
            /// The getter throws KeyNotFoundException for an identifier that was never added.
            /// </summary>
            private Dictionary<string, Events> mEvents = new Dictionary<string, Events>();
            public void Add(Events events) { mEvents[events.UniqueIdentifier] = events; }
            public void Remove(Events events) { mEvents.Remove(events.UniqueIdentifier); }
            public Events this[string id] { get { return mEvents[id]; } set { mEvents[id] = value; } }
        }

        private class Application : IApplication
        {
            private EventManager mEventManager = new EventManager();
            public IClientApplication ClientApplication { get { return null; } }
            public IDocument ActiveDocument { get { return null; } }
            public IPlugIns PlugIns { get { return null; } }
            public IFrameworkSettingsCollection Settings { get { return null; } }
            public IEventManager EventManager { get { return mEventManager; } }
            public IServiceManager ServiceManager { get { return null; } }
            public void AbortRender(bool bWait) { }
        }

        [Fact]
        public void PageWithGroupsAndControlsKeepsOrderStatesAndHandlers()
        {
            // Creating the same context name twice returns the same definitions. The indexer gives
            // null for a name never created.
            ControlContexts contexts = new ControlContexts();
            ControlDefinitions definitions = contexts.Create("PlugIn-A").ControlDefinitions;
            Assert.Same(definitions, contexts.Create("PlugIn-A").ControlDefinitions);
            Assert.True(contexts.Contains("PlugIn-A"));
            Assert.Null(contexts["PlugIn-B"]);

            RibbonPage page = definitions.CreateRibbonPage("Page-Home");
            RibbonPageGroup modify = definitions.CreateRibbonPageGroup("Group-Modify");
            // The Orders 4, 1 and 4 sort to insert, modify and clipboard.
            modify.Order = 4;
            RibbonPageGroup insert = definitions.CreateRibbonPageGroup("Group-Insert");
            insert.Order = 1;
            RibbonPageGroup clipboard = definitions.CreateRibbonPageGroup("Group-Clipboard");
            clipboard.Order = 4;
            page.Groups.Add(modify);
            page.Groups.Add(insert);
            page.Groups.Add(clipboard);
            // Sorted by Order; equal orders keep the order they were added in.
            Assert.Equal(new[] { insert, modify, clipboard }, page.Groups);
            // A name lookup on the group collection returns null for an unknown name rather than
            // throwing.
            Assert.Same(modify, page.Groups["Group-Modify"]);
            Assert.Null(page.Groups["Group-None"]);

            Handler move = new Handler();
            Handler restore = new Handler();
            RibbonControlSplitButton split = definitions.CreateRibbonControlSplitButton("Move");
            // Assigning a handler advises it of the control. Setting the restore button's handler
            // twice unadvises the first handler, so move ends up with only the split and moveItem.
            split.Handler = move;
            RibbonControlButton moveItem = definitions.CreateRibbonControlButton("Move");
            moveItem.Handler = move;
            RibbonControlButton restoreItem = definitions.CreateRibbonControlButton("RestoreHome");
            restoreItem.Handler = move;
            restoreItem.Handler = restore;
            split.Items.Add(moveItem);
            split.Items.Add(restoreItem);
            // Index 1 selects the restore button, which is checked further down.
            split.CurrentIndex = 1;
            modify.Controls.Add(split);
            RibbonControlCheckBox visibility = definitions.CreateRibbonControlCheckBox("Visibility");
            modify.Controls.Add(definitions.CreateRibbonControlRowBreak());
            modify.Controls.Add(visibility);

            // A handler knows the controls it drives; one replaced lets go of the control.
            Assert.Equal(new IControl[] { split, moveItem }, move.Controls);
            Assert.Equal(new IControl[] { restoreItem }, restore.Controls);
            // Clearing the split's handler unadvises move from the split only; moveItem stays with
            // it.
            split.Handler = null;
            Assert.Equal(new IControl[] { moveItem }, move.Controls);

            // Without a host window the control keeps its states itself.
            visibility.Text = "Visibility";
            visibility.Enabled = false;
            visibility.IsChecked = true;
            Assert.Null(visibility.Support);
            // CheckState mirrors IsChecked as a nullable value. Setting it to null reads back as
            // unchecked, and Enabled keeps the false it was given.
            Assert.Equal(true, visibility.CheckState);
            visibility.CheckState = null;
            Assert.False(visibility.IsChecked);
            Assert.False(visibility.Enabled);
            Assert.Same(restoreItem, split.Items[split.CurrentIndex]);
            Assert.Same(visibility, modify.Controls["Visibility"]);

            // The check-list styles make check-list buttons, the others split buttons.
            Assert.IsType<RibbonControlCheckListButton>(definitions.CreateRibbonControlSplitButton("Options", RibbonListButtonStyle.CheckListButton));
            Assert.IsType<RibbonControlSplitButton>(definitions.CreateRibbonControlSplitButton("Orbit", RibbonListButtonStyle.SplitButton));

            // Every control made is found among the definitions until it is deleted.
            Assert.Contains(visibility, definitions.RibbonControls);
            definitions.DeleteRibbonControl(visibility);
            Assert.DoesNotContain(visibility, definitions.RibbonControls);
            // Deleting a control leaves the pages untouched.
            Assert.Same(page, definitions.RibbonPages["Page-Home"]);

            // A tooltip added to a control names that control, for its hot key.
            FullToolTip tip = new FullToolTip { Title = "Move" };
            split.ToolTips.Add(tip);
            // The identifier is taken from the control the tip was added to. A tip never added
            // anywhere gives an empty string, not null.
            Assert.Equal("Move", ToolTips.GetRibbonControlId(tip));
            Assert.Same(tip, split.ToolTips.ActiveToolTip());
            Assert.Equal(string.Empty, ToolTips.GetRibbonControlId(new FullToolTip()));
        }

        [Fact]
        public void RibbonSelectsPagesAndFiresItsEvents()
        {
            Application application = new Application();
            Ribbon ribbon = new Ribbon(application);
            // The cast to the concrete RibbonEvents type is needed to subscribe to its events.
            RibbonEvents events = (RibbonEvents)application.EventManager["Catalyst-Events-Ribbon"];
            int tabChanges = 0;
            List<bool> truncations = new List<bool>();
            events.OnRibbonActiveTabChanged += context => tabChanges++;
            events.OnRibbonTruncatedChanged += context => truncations.Add(context.IsCurrentTruncated);

            // Pages the plug-ins define go onto the ribbon, by an Order that may be set later; a
            // page added twice is held once.
            ControlDefinitions definitions = new ControlContexts().Create("PlugIn").ControlDefinitions;
            RibbonPage view = definitions.CreateRibbonPage("View");
            // With home 0x10000, model 0x20000 and view 0x40000, the sorted order is home, model,
            // view. The contextual page, which has no Order set, comes before all three.
            view.Order = 0x40000;
            RibbonPage home = definitions.CreateRibbonPage("Home");
            home.Order = 0x10000;
            RibbonPage context = definitions.CreateRibbonPage("Context");
            context.IsContextualPage = true;
            // This page is built directly rather than through the definitions. It is added twice,
            // yet it appears once in the sorted list.
            RibbonPage model = new RibbonPage("Model") { Order = 0x20000 };
            ribbon.Pages.Add(model);
            ribbon.Pages.Add(model);
            Assert.Equal(new[] { context, home, model, view }, ribbon.Pages);
            Assert.Same(home, ribbon.Pages.HomePage);

            // SetHomePage, the push and the first pop each change the tab, giving the three events
            // counted below. The second pop finds nothing saved and fires nothing.
            ribbon.Pages.SetHomePage();
            Assert.Same(home, ribbon.SelectedPage);
            ribbon.PushSelectedPage(view);
            Assert.Same(view, ribbon.SelectedPage);
            ribbon.PopSelectedPage();
            Assert.Same(home, ribbon.SelectedPage);
            // Nothing left to restore: the selection stays.
            ribbon.PopSelectedPage();
            Assert.Same(home, ribbon.SelectedPage);
            Assert.Equal(3, tabChanges);

            // Setting the same value twice fires once, so only the real changes to true and back
            // to false are recorded.
            ribbon.IsTruncated = true;
            ribbon.IsTruncated = true;
            ribbon.IsTruncated = false;
            Assert.Equal(new[] { true, false }, truncations);

            // Disabling the events object silences it: the push below changes the page, but the
            // count stays at 3.
            events.Enabled = false;
            ribbon.PushSelectedPage(model);
            Assert.Equal(3, tabChanges);

            // The application menu finds items nested in items and fires on opening and closing.
            ApplicationMenu menu = new ApplicationMenu(application);
            ApplicationMenuEvents menuEvents = (ApplicationMenuEvents)application.EventManager["Catalyst-Events-ApplicationMenu"];
            List<string> menuChanges = new List<string>();
            menuEvents.OnApplicationMenuOpening += (sender, e) => menuChanges.Add("opening");
            menuEvents.OnApplicationMenuClosing += (sender, e) => menuChanges.Add("closing");
            ApplicationMenuItem publish = new ApplicationMenuItem("ApplicationMenu-Publish");
            ApplicationMenuItem word = new ApplicationMenuItem("ApplicationMenu-Publish-Word");
            publish.Items.Add(word);
            menu.Items.Add(publish);
            // The lookup searches items nested inside items and gives null for an unknown
            // identifier.
            Assert.Same(word, menu.GetApplicationMenuItemById("ApplicationMenu-Publish-Word"));
            Assert.Null(menu.GetApplicationMenuItemById("ApplicationMenu-None"));
            // Asking twice for the same standard item returns the same instance.
            Assert.Same(menu.GetStandardMenuItem(ApplicationMenuStandardItems.Save), menu.GetStandardMenuItem(ApplicationMenuStandardItems.Save));
            // The flag set before opening is false once the menu has opened and closed. Opening
            // twice fires only one opening event.
            menu.FreshMRUListRequired = true;
            menu.IsOpen = true;
            menu.IsOpen = true;
            menu.IsOpen = false;
            Assert.Equal(new[] { "opening", "closing" }, menuChanges);
            Assert.False(menu.FreshMRUListRequired);
        }
    }
}
