/*
 * Checks that a ribbon model of pages, groups and controls, handed to Support with a ribbon
 * control, turns into tabs, panels and items of matching kinds and values. The first test builds
 * one page with six controls, then adds and selects it. It drives the produced items as a user
 * would and checks that the shared Handler records each control reached, in order. It then pushes
 * states through the per-kind support from GetSupport, reads them back from the items, disables a
 * button and removes the page. The second test checks that two spinners set to the same value each
 * report their own change.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.UI.Controls.Support;
using Autodesk.Windows;
using Xunit;

namespace Tests.UIControls
{
    /// <summary>
    /// Each test builds its own Handler, ribbon and Support, so no state is shared between the
    /// tests.
    /// </summary>
    public class RibbonSupportTests
    {
        /// <summary>
        /// A command as the ribbon sees it: it records the controls it is asked to act for.
        /// </summary>
        private class Handler : IRibbonControlButtonHandler, IRibbonControlSpinnerHandler
        {
            /// <summary>
            /// Holds the controls in the order their handler methods ran; the tests compare it with
            /// an expected sequence, so both order and repeats matter.
            /// </summary>
            public List<IControl> Calls = new List<IControl>();
            /// <summary>
            /// The lifetime and creation callbacks do nothing, since the tests only check clicks
            /// and value changes.
            /// </summary>
            public void Advise(IControl control) { }
            public void UnAdvise(IControl control) { }
            public void OnPreCreate(IControl control) { }
            public void OnClick(IRibbonControlButton button) { Calls.Add(button); }
            public void OnValueChanged(IRibbonControlSpinner spinner) { Calls.Add(spinner); }
        }

        /// <summary>
        /// Acts as a user's click on a produced item: Execute runs only when CanExecute agrees for
        /// the item's parameter, and this is what lets the disabled button be shown to do nothing.
        /// </summary>
        private static void Click(RibbonCommandItem item)
        {
            if (item.CommandHandler.CanExecute(item.CommandParameter))
            {
                item.CommandHandler.Execute(item.CommandParameter);
            }
        }

        [Fact]
        public void RibbonModelBecomesTabsPanelsAndItemsWhoseClicksRunTheHandlers()
        {
            Handler handler = new Handler();
            RibbonPage page = new RibbonPage("Page-Home") { Text = "Home", KeyTip = "H" };
            RibbonPageGroup group = new RibbonPageGroup("Group-Modify") { Text = "Modify", CollapsePanelPriority = 3 };
            page.Groups.Add(group);
            RibbonControlButton move = new RibbonControlButton("Move") { Text = "Move", Handler = handler };
            RibbonControlCheckBox grid = new RibbonControlCheckBox("Grid") { Text = "Grid", Handler = handler, CheckState = true };
            // The list button has no handler of its own and its current index is 1, so a click on
            // it is expected to reach constrained, the second item added below.
            RibbonControlCheckListButton orbit = new RibbonControlCheckListButton("Orbit", RibbonListButtonStyle.CheckListButton) { Text = "Orbit", CurrentIndex = 1 };
            RibbonControlButton free = new RibbonControlButton("Free") { Text = "Free", Handler = handler };
            RibbonControlButton constrained = new RibbonControlButton("Constrained") { Text = "Constrained", Handler = handler };
            orbit.Items.Add(free);
            orbit.Items.Add(constrained);
            RibbonControlSpinner angle = new RibbonControlSpinner("Angle") { Handler = handler, Value = 10.0, Change = 5.0 };
            RibbonControlTextBox find = new RibbonControlTextBox("Find") { Text = "Find", Visible = false };
            group.Controls.Add(move);
            group.Controls.Add(grid);
            group.Controls.Add(new RibbonControlSeperator("Separator"));
            group.Controls.Add(orbit);
            group.Controls.Add(angle);
            group.Controls.Add(find);

            // The ribbon model is shown on the ribbon of the main window, as the Ribbon hands its pages on.
            Autodesk.Windows.RibbonControl ribbon = new Autodesk.Windows.RibbonControl();
            // Only the ribbon is given; the other two constructor arguments are null.
            ISupport support = new Support(null, ribbon, null);
            support.SupportForRibbon.AddPage(0, page);
            support.SupportForRibbon.SelectPage(page);

            // Assert.Single checks that exactly one tab exists and returns it for the checks that
            // follow.
            RibbonTab tab = Assert.Single(ribbon.Tabs);
            Assert.Same(tab, ribbon.ActiveTab);
            Assert.Same(page, support.SupportForRibbon.SelectedPage);
            Assert.Equal(new object[] { "Home", "H" }, new object[] { tab.Title, tab.KeyTip });
            RibbonPanel panel = Assert.Single(tab.Panels);
            Assert.Equal(3, panel.CollapsePanelPriority);
            Assert.Equal("Modify", panel.Source.Title);
            IList<RibbonItem> items = panel.Source.Items;
            // Six items means every control becomes an item: the separator takes a slot, and the
            // hidden Find box is kept with IsVisible false rather than left out.
            Assert.Equal(6, items.Count);
            RibbonButton actualMove = Assert.IsType<RibbonButton>(items[0]);
            RibbonCheckBox actualGrid = Assert.IsType<RibbonCheckBox>(items[1]);
            Assert.IsType<RibbonSeparator>(items[2]);
            RibbonChecklistButton actualOrbit = Assert.IsType<RibbonChecklistButton>(items[3]);
            RibbonSpinner actualAngle = Assert.IsType<RibbonSpinner>(items[4]);
            RibbonTextBox actualFind = Assert.IsType<RibbonTextBox>(items[5]);
            Assert.Equal("Move", actualMove.Text);
            Assert.True(actualGrid.IsChecked);
            Assert.False(actualFind.IsVisible);
            Assert.Equal(10.0, actualAngle.Value);

            // Clicks reach the handlers of the logical controls: the button, the check box, the
            // item of the list button and, for a list button without handler, its current item.
            Click(actualMove);
            Click(actualGrid);
            // The first item inside the list button is free, so clicking that item records free
            // itself.
            Click((RibbonCommandItem)actualOrbit.Items[0]);
            // Clicking the list button itself records constrained, the item at CurrentIndex 1.
            Click(actualOrbit);
            // Moving the spinner from 10 to 15 counts as a value change and records angle without
            // any click.
            actualAngle.Value = 15.0;
            Assert.Equal(new IControl[] { move, grid, free, constrained, angle }, handler.Calls);

            // The states of the logical controls go to the items through the support of their kind.
            ((ISupportForRibbonControlButton)support.GetSupport(move)).SetPressed(move, true);
            support.GetSupport(move).SetText(move, "Move Parts");
            ((ISupportForRibbonControlCheckBox)support.GetSupport(grid)).SetCheckState(grid, false);
            ((ISupportForRibbonControlListButton)support.GetSupport(orbit)).SetCurrentValue(orbit, 0);
            ((ISupportForRibbonControlSpinner)support.GetSupport(angle)).SetValue(angle, 20.0);
            support.GetSupport(page).SetText(page, "Start");
            Assert.True(actualMove.IsChecked);
            Assert.Equal("Move Parts", actualMove.Text);
            Assert.False(actualGrid.IsChecked);
            // SetCurrentValue(orbit, 0) moved the list button from index 1 to 0, and
            // GetCurrentIndex reads that back.
            Assert.Equal(0, ((ISupportForRibbonControlListButton)support.GetSupport(orbit)).GetCurrentIndex(orbit));
            Assert.Equal(20.0, ((ISupportForRibbonControlSpinner)support.GetSupport(angle)).GetValue(angle));
            Assert.Equal("Start", tab.Title);

            // A disabled control shows disabled and its click does nothing.
            int calls = handler.Calls.Count;
            // Enabled is set on the model and also pushed through SetEnabled; the item's IsEnabled
            // is then false, and the CanExecute check in Click keeps Execute from running.
            move.Enabled = false;
            support.GetSupport(move).SetEnabled(move, false);
            Assert.False(actualMove.IsEnabled);
            Click(actualMove);
            Assert.Equal(calls, handler.Calls.Count);

            // Removing the page takes its tab off the ribbon, and ContainsPage no longer finds it.
            support.SupportForRibbon.RemovePage(page);
            Assert.Empty(ribbon.Tabs);
            Assert.False(support.SupportForRibbon.ContainsPage(page));
        }

        [Fact]
        public void TwoSpinnersTurnedInTurnToTheSameValueBothReachTheirHandler()
        {
            Handler handler = new Handler();
            RibbonPage page = new RibbonPage("Page-Spinners") { Text = "Spinners" };
            RibbonPageGroup group = new RibbonPageGroup("Group-Spinners") { Text = "Spinners" };
            page.Groups.Add(group);
            RibbonControlSpinner width = new RibbonControlSpinner("Width") { Handler = handler, Value = 1.0, Change = 0.5 };
            RibbonControlSpinner height = new RibbonControlSpinner("Height") { Handler = handler, Value = 2.0, Change = 0.5 };
            group.Controls.Add(width);
            group.Controls.Add(height);
            Autodesk.Windows.RibbonControl ribbon = new Autodesk.Windows.RibbonControl();
            ISupport support = new Support(null, ribbon, null);
            support.SupportForRibbon.AddPage(0, page);
            // The nested Assert.Single calls require one tab holding one panel, whose items follow
            // the group order: width, then height.
            IList<RibbonItem> items = Assert.Single(Assert.Single(ribbon.Tabs).Panels).Source.Items;

            // The user sets each spinner to 42.5: each change goes to the handler of its own spinner.
            ((RibbonSpinner)items[0]).Value = 42.5;
            ((RibbonSpinner)items[1]).Value = 42.5;
            Assert.Equal(new IControl[] { width, height }, handler.Calls);
        }
    }
}
