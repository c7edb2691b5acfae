/*
 * Builds the model View ribbon page from five groups of buttons, split buttons, check lists and a
 * slider, all made through one shared ControlDefinitions factory. Create is the entry point: it
 * takes the factory from the ControlContext and calls each group builder with that factory and the
 * Application. The Application's CommandManager supplies the command bound as each button's
 * Handler. No state is kept between calls. Each builder makes fresh controls, sets their text,
 * icon, size, layout and key tip, nests list items and sub-groups, and returns a finished group
 * for Create to append.
 */
using System;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Ribbons
{
    /// <summary>
    /// Holds only static builder methods and no fields, so each call produces a new set of ribbon
    /// objects, and two calls never share a control instance.
    /// </summary>
    internal class ViewForModel
    {
        /// <summary>
        /// Builds the Navigate group. Its final child order is the orbit split button, pan, zoom,
        /// and then two sub-groups that each stack three controls. The zoom-all, zoom-window,
        /// zoom-selected, steering wheel, look-at and home controls are created first but placed
        /// only at the end, so build order differs from child order.
        /// </summary>
        internal static RibbonPageGroup CreateViewNavigateGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Every builder in this class names its group with a fixed string id, then sets its
            // label from a resource, a key tip, and an Order constant from
            // Globals.RibbonPageGroupOrder.
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Navigate");
            group.Text = ViewResource.RibbonGroupNavigate;
            group.KeyTip = "VG";
            group.Order = Globals.RibbonPageGroupOrder.ViewNavigate;

            // The `as` cast yields null if the factory returns another type for the SplitButton
            // style, and the property sets below would then throw. They depend on this style
            // producing a RibbonControlSplitButton.
            RibbonControlSplitButton splitButtonFreeOrbit = controlDefinitions.CreateRibbonControlSplitButton(Names.Commands.CommandOrientOrbit, RibbonListButtonStyle.SplitButton) as RibbonControlSplitButton;
            splitButtonFreeOrbit.Text = ViewResource.RibbonControlFreeOrbit;
            splitButtonFreeOrbit.Icon = ViewResource.INV_View_RotateView_Cmd;
            // Works together with CurrentIndex = 0, set further down after the items are added, so
            // that the head starts tied to the first list entry.
            splitButtonFreeOrbit.IsSynchronizedWithCurrentItem = true;
            splitButtonFreeOrbit.IsSplit = true;
            splitButtonFreeOrbit.ListStyle = RibbonSplitButtonListStyle.ListOfRegularButtons;
            splitButtonFreeOrbit.ListImageSize = RibbonImageSize.Large;
            // The head is bound to the command registered under CommandEmptyForModel. The real
            // orbit commands sit on the list items added below. Every split and check-list head in
            // this class follows this pattern.
            splitButtonFreeOrbit.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            splitButtonFreeOrbit.KeyTip = "O";

            // The first item reuses the same command name that was used as the head's control id.
            // Its handler is the command found under that name.
            string commandButton1 = Names.Commands.CommandOrientOrbit;
            RibbonControlButton button1 = controlDefinitions.CreateRibbonControlButton(commandButton1);
            // Every space becomes a line break, so a label such as "A B" shows as "A\nB" on two
            // lines. The head keeps the unsplit text.
            button1.Text = ViewResource.RibbonControlFreeOrbit.Replace(" ", "\n");
            button1.Icon = ViewResource.INV_View_RotateView_Cmd;
            button1.Handler = application.CommandManager.Commands[commandButton1];
            button1.KeyTip = "FO";
            splitButtonFreeOrbit.Items.Add(button1);

            string commandButton2 = Names.Commands.CommandConstrainedOrbit;
            RibbonControlButton button2 = controlDefinitions.CreateRibbonControlButton(commandButton2);
            button2.Text = ViewResource.RibbonControlConstrainedOrbit.Replace(" ", "\n");
            button2.Icon = ViewResource.INV_View_ConstrainedRotateView_Cmd;
            button2.Handler = application.CommandManager.Commands[commandButton2];
            button2.KeyTip = "CO";
            splitButtonFreeOrbit.Items.Add(button2);

            // Index 0 refers to button1 only because both items are already in Items at this
            // point. Moving this line above the Adds would leave the index with nothing to point
            // at.
            splitButtonFreeOrbit.CurrentIndex = 0;
            group.Controls.Add(splitButtonFreeOrbit);

            // Pan and zoom go straight into the group, so they sit beside the orbit split button
            // instead of inside a stacked sub-group.
            string commandPan = Names.Commands.CommandZoomPan;
            RibbonControlButton buttonPan = controlDefinitions.CreateRibbonControlButton(commandPan);
            buttonPan.Text = ViewResource.RibbonControlPanText;
            buttonPan.Icon = ViewResource.INV_View_PanView_Cmd;
            buttonPan.Handler = application.CommandManager.Commands[commandPan];
            group.Controls.Add(buttonPan);
            buttonPan.KeyTip = "P";

            string commandZoom = Names.Commands.CommandZoom;
            RibbonControlButton buttonZoom = controlDefinitions.CreateRibbonControlButton(commandZoom);
            buttonZoom.Text = ViewResource.RibbonControlZoom;
            buttonZoom.Icon = ViewResource.INV_View_Zoom_Cmd;
            buttonZoom.Handler = application.CommandManager.Commands[commandZoom];
            group.Controls.Add(buttonZoom);
            buttonZoom.KeyTip = "ZM";

            // Zoom all, zoom window and zoom selected are RegularOnly and vertically oriented, and
            // none of them is added to the group here. They become the three rows of subGroup1
            // further down.
            string commandZoomAll = Names.Commands.CommandZoomFit;
            RibbonControlButton buttonZoomAll = controlDefinitions.CreateRibbonControlButton(commandZoomAll);
            buttonZoomAll.Text = ViewResource.RibbonControlZoomAll;
            buttonZoomAll.Icon = ViewResource.INV_View_ZoomAll_Cmd;
            buttonZoomAll.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonZoomAll.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonZoomAll.Handler = application.CommandManager.Commands[commandZoomAll];
            buttonZoomAll.KeyTip = "ZA";

            string commandZoomWindow = Names.Commands.CommandZoomWindow;
            RibbonControlButton buttonZoomWindow = controlDefinitions.CreateRibbonControlButton(commandZoomWindow);
            buttonZoomWindow.Text = ViewResource.RibbonControlZoomWindow;
            buttonZoomWindow.Icon = ViewResource.INV_View_ZoomWindow_Cmd;
            buttonZoomWindow.Handler = application.CommandManager.Commands[commandZoomWindow];
            buttonZoomWindow.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonZoomWindow.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonZoomWindow.KeyTip = "ZW";

            string commandZoomSelected = Names.Commands.CommandZoomSelected;
            RibbonControlButton buttonZoomSelected = controlDefinitions.CreateRibbonControlButton(commandZoomSelected);
            buttonZoomSelected.Text = ViewResource.RibbonControlZoomSelected;
            buttonZoomSelected.Icon = ViewResource.INV_View_ZoomSelect_Cmd;
            buttonZoomSelected.Handler = application.CommandManager.Commands[commandZoomSelected];
            buttonZoomSelected.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonZoomSelected.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonZoomSelected.KeyTip = "ZS";

            // The steering wheel split button gets six list items: three full wheels, a separator,
            // and three mini wheels. Both commandSteeringWheels and button are reassigned for each
            // item. Each item is added before the variable is reused, so every entry is a separate
            // object.
            string commandSteeringWheels = Names.Commands.CommandACShowLastWheel;
            RibbonControlSplitButton splitButtonSteeringWheels = controlDefinitions.CreateRibbonControlSplitButton(commandSteeringWheels, RibbonListButtonStyle.SplitButton) as RibbonControlSplitButton;
            // Unlike the orbit split button, this head is neither split nor synchronized with its
            // current item, and no CurrentIndex is set.
            splitButtonSteeringWheels.IsSynchronizedWithCurrentItem = false;
            splitButtonSteeringWheels.Text = ViewResource.RibbonControlSteeringWheel;
            splitButtonSteeringWheels.Icon = ViewResource.LWFullNav;
            splitButtonSteeringWheels.RibbonControlSize = RibbonControlSize.RegularOnly;
            splitButtonSteeringWheels.IsSplit = false;
            splitButtonSteeringWheels.ListImageSize = RibbonImageSize.Regular;
            splitButtonSteeringWheels.ListStyle = RibbonSplitButtonListStyle.ListOfRegularButtons;
            splitButtonSteeringWheels.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            splitButtonSteeringWheels.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            splitButtonSteeringWheels.KeyTip = "I";

            // The variable that held the head's command name now holds the first item's command.
            // The head keeps its own name, which it was given at creation.
            commandSteeringWheels = Names.Commands.CommandACShowFullWheel;
            RibbonControlButton button = controlDefinitions.CreateRibbonControlButton(commandSteeringWheels);
            button.Text = ViewResource.RibbonControlShowFull;
            button.RibbonControlSize = RibbonControlSize.RegularOnly;
            button.Icon = ViewResource.LWFullNav;
            button.Handler = application.CommandManager.Commands[commandSteeringWheels];
            splitButtonSteeringWheels.Items.Add(button);

            commandSteeringWheels = Names.Commands.CommandACShowObjectWheel;
            button = controlDefinitions.CreateRibbonControlButton(commandSteeringWheels);
            button.Text = ViewResource.RibbonControlShowObject;
            button.RibbonControlSize = RibbonControlSize.RegularOnly;
            button.Icon = ViewResource.LWViewObj;
            button.Handler = application.CommandManager.Commands[commandSteeringWheels];
            splitButtonSteeringWheels.Items.Add(button);

            commandSteeringWheels = Names.Commands.CommandACShowTourWheel;
            button = controlDefinitions.CreateRibbonControlButton(commandSteeringWheels);
            button.Text = ViewResource.RibbonControlShowTour;
            button.RibbonControlSize = RibbonControlSize.RegularOnly;
            button.Icon = ViewResource.LWTourBld;
            button.Handler = application.CommandManager.Commands[commandSteeringWheels];
            splitButtonSteeringWheels.Items.Add(button);

            // The separator keeps the full-size wheels apart from the mini wheels in the drop-down
            // list.
            splitButtonSteeringWheels.Items.Add(controlDefinitions.CreateRibbonControlSeparator());

            commandSteeringWheels = Names.Commands.CommandACShowFullMini;
            button = controlDefinitions.CreateRibbonControlButton(commandSteeringWheels);
            button.Text = ViewResource.RibbonControlShowFullMini;
            button.RibbonControlSize = RibbonControlSize.RegularOnly;
            button.Icon = ViewResource.MWFullNav;
            button.Handler = application.CommandManager.Commands[commandSteeringWheels];
            splitButtonSteeringWheels.Items.Add(button);

            commandSteeringWheels = Names.Commands.CommandACShowObjectMini;
            button = controlDefinitions.CreateRibbonControlButton(commandSteeringWheels);
            button.Text = ViewResource.RibbonControlShowObjectMini;
            button.RibbonControlSize = RibbonControlSize.RegularOnly;
            button.Icon = ViewResource.MWViewObj;
            button.Handler = application.CommandManager.Commands[commandSteeringWheels];
            splitButtonSteeringWheels.Items.Add(button);

            commandSteeringWheels = Names.Commands.CommandACShowTourMini;
            button = controlDefinitions.CreateRibbonControlButton(commandSteeringWheels);
            button.Text = ViewResource.RibbonControlShowTourMini;
            button.RibbonControlSize = RibbonControlSize.RegularOnly;
            button.Icon = ViewResource.MWTourBld;
            button.Handler = application.CommandManager.Commands[commandSteeringWheels];
            splitButtonSteeringWheels.Items.Add(button);

            // Look-at and home, like the steering wheels, are kept for subGroup2 and are not added
            // directly.
            string commandViewFace = Names.Commands.CommandLookAt;
            RibbonControlButton buttonViewFace = controlDefinitions.CreateRibbonControlButton(commandViewFace);
            buttonViewFace.Text = ViewResource.RibbonControlViewFace;
            buttonViewFace.Icon = ViewResource.INV_View_LookAt_Cmd;
            buttonViewFace.Handler = application.CommandManager.Commands[commandViewFace];
            buttonViewFace.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonViewFace.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonViewFace.KeyTip = "F";

            string commandHome = Names.Commands.CommandViewHome;
            RibbonControlButton buttonHome = controlDefinitions.CreateRibbonControlButton(commandHome);
            buttonHome.Text = ViewResource.RibbonControlHome;
            buttonHome.Icon = ViewResource.Home_16;
            buttonHome.Handler = application.CommandManager.Commands[commandHome];
            buttonHome.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonHome.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonHome.KeyTip = "H";

            // Each sub-group is created with an empty name. Row breaks between controls put one
            // control per row, and the row order follows the order of the Add calls.
            RibbonPageSubGroup subGroup1 = controlDefinitions.CreateRibbonPageSubGroup("");
            subGroup1.Controls.Add(buttonZoomAll);
            subGroup1.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subGroup1.Controls.Add(buttonZoomWindow);
            subGroup1.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subGroup1.Controls.Add(buttonZoomSelected);

            // Same three-row pattern: steering wheels, then look-at, then home.
            RibbonPageSubGroup subGroup2 = controlDefinitions.CreateRibbonPageSubGroup("");
            subGroup2.Controls.Add(splitButtonSteeringWheels);
            subGroup2.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subGroup2.Controls.Add(buttonViewFace);
            subGroup2.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subGroup2.Controls.Add(buttonHome);

            // Added last, so both sub-groups follow the orbit, pan and zoom controls in the
            // group's list.
            group.Controls.Add(subGroup1);
            group.Controls.Add(subGroup2);

            return group;
        }

        /// <summary>
        /// Builds the Controls group. It holds a single large check-list button whose two entries
        /// are bound to the view cube command and the navigation bar command.
        /// </summary>
        internal static RibbonPageGroup CreateViewControlsGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Controls");
            group.Text = ViewResource.RibbonGroupControl;
            group.KeyTip = "CT";   
            group.Order = Globals.RibbonPageGroupOrder.ViewControls;

            // The CheckListButton style has to yield a RibbonControlCheckListButton for this cast
            // to succeed. The id comes from PlugIn.Globals.commandNavigationTools, not from
            // Names.Commands.
            RibbonControlCheckListButton checkListButton = controlDefinitions.CreateRibbonControlSplitButton(PlugIn.Globals.commandNavigationTools, RibbonListButtonStyle.CheckListButton)
                as RibbonControlCheckListButton;
            checkListButton.IsSynchronizedWithCurrentItem = false;
            checkListButton.IsSplit = false;
            checkListButton.Icon = ViewResource.INV_View_ViewCube_Cmd;
            checkListButton.RibbonControlSize = RibbonControlSize.Large;
            checkListButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            string navTools = ViewResource.RibbonControlVisibility;
            // Spaces become line breaks so the large button's label wraps one word per line.
            checkListButton.Text = navTools.Replace(" ", "\n");
            checkListButton.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            checkListButton.KeyTip = "N";

            string commandACViewCube = Names.Commands.CommandACViewCube;
            RibbonControlButton buttonACViewCube = controlDefinitions.CreateRibbonControlButton(commandACViewCube);
            buttonACViewCube.Text = ViewResource.RibbonControlViewCube;
            buttonACViewCube.ShowImage = false;
            // The view cube entry starts checked. The navigation bar entry never sets IsChecked,
            // so it keeps the control's default state.
            buttonACViewCube.IsChecked = true;
            buttonACViewCube.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonACViewCube.Handler = application.CommandManager.Commands[commandACViewCube];
            buttonACViewCube.KeyTip = "NC";
            checkListButton.Items.Add(buttonACViewCube);

            string commandACNavigationBar = Names.Commands.CommandACNavigationBar;
            RibbonControlButton buttonNavigationBar = controlDefinitions.CreateRibbonControlButton(commandACNavigationBar);
            buttonNavigationBar.Text = ViewResource.RibbonControlNavBar;
            buttonNavigationBar.ShowImage = false;
            buttonNavigationBar.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonNavigationBar.Handler = application.CommandManager.Commands[commandACNavigationBar];
            buttonNavigationBar.KeyTip = "NB";
            checkListButton.Items.Add(buttonNavigationBar);

            group.Controls.Add(checkListButton);

            return group;
        }

        /// <summary>
        /// Builds the Window group: one sub-group that stacks arrange-all above cascade with a row
        /// break.
        /// </summary>
        internal static RibbonPageGroup CreateViewWindowGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Window");
            group.Text = ViewResource.RibbonGroupWindow;
            group.KeyTip = "WD"; 
            group.Order = Globals.RibbonPageGroupOrder.ViewWindow;

            // The arrange-all label and icon are bound to the tile-vertically command name.
            string commandArrangeVert = Names.Commands.CommandTileVertically;
            RibbonControlButton buttonArrangeVert = controlDefinitions.CreateRibbonControlButton(commandArrangeVert);
            buttonArrangeVert.Text = ViewResource.RibbonControlArrangeAll;
            buttonArrangeVert.Icon = ViewResource.INV_View_ArrangeAllWindows_Cmd;
            buttonArrangeVert.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonArrangeVert.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonArrangeVert.Handler = application.CommandManager.Commands[commandArrangeVert];
            buttonArrangeVert.KeyTip = "A";

            string commandCascade = Names.Commands.CommandCascade;
            RibbonControlButton buttonCascade = controlDefinitions.CreateRibbonControlButton(commandCascade);
            buttonCascade.Text = ViewResource.RibbonControlCascade;
            buttonCascade.Icon = ViewResource.INV_View_CascadeWindows_Cmd;
            buttonCascade.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonCascade.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonCascade.Handler = application.CommandManager.Commands[commandCascade];
            buttonCascade.KeyTip = "C";

            RibbonPageSubGroup windowLayout = controlDefinitions.CreateRibbonPageSubGroup("");
            windowLayout.Controls.Add(buttonArrangeVert);
            windowLayout.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            windowLayout.Controls.Add(buttonCascade);
            group.Controls.Add(windowLayout);

            return group;
        }

        /// <summary>
        /// Builds the Options group. Its Add order is a check list holding the tooltip toggle, then
        /// a large app-manager button, then a view fidelity slider.
        /// </summary>
        internal static RibbonPageGroup CreateApplicationOptionsGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-ApplicationOptions");
            group.Text = ViewResource.RibbonGroupApplicationOptions;
            group.KeyTip = "OP"; 
            group.Order = Globals.RibbonPageGroupOrder.ViewOptions;

            // The id comes from Globals.CommandOptions. The head's label and icon come from
            // Resources rather than ViewResource, and its handler is the empty-model command like
            // the other heads.
            RibbonControlCheckListButton checkListButton = controlDefinitions.CreateRibbonControlSplitButton(Globals.CommandOptions, RibbonListButtonStyle.CheckListButton)
                as RibbonControlCheckListButton;
            checkListButton.IsSynchronizedWithCurrentItem = false;
            checkListButton.IsSplit = false;
            checkListButton.RibbonControlSize = RibbonControlSize.Large;
            checkListButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            checkListButton.Text = Resources.RibbonCheckListButtonOptions; 
            checkListButton.Icon = Resources.Application_Options;
            checkListButton.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            checkListButton.KeyTip = "T";

            string commandToggleTooltips = Globals.commandToggleTooltips;
            RibbonControlButton buttonToggleTooltips = controlDefinitions.CreateRibbonControlButton(commandToggleTooltips);
            buttonToggleTooltips.Text = ViewResource.RibbonControlTooltips;
            buttonToggleTooltips.Handler = application.CommandManager.Commands[commandToggleTooltips];
            buttonToggleTooltips.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            // The tooltip toggle starts in the checked state and shows no image in the list.
            buttonToggleTooltips.IsChecked = true;
            buttonToggleTooltips.ShowImage = false;
            buttonToggleTooltips.KeyTip = "OT";
            checkListButton.Items.Add(buttonToggleTooltips);

            group.Controls.Add(checkListButton);

            // The same Globals.CommandAppManager string serves both as the control id and as the
            // key for its handler.
            string commandACAppOptions = Globals.CommandAppManager;
            RibbonControlButton button = controlDefinitions.CreateRibbonControlButton(commandACAppOptions);
            button.Icon = Resources.app_manager_launch;

            //add newline for format reason
            string text = Resources.CmdAppManager;
            // The label is split on single spaces. The first word is followed by a line break and
            // every later word by a space, so only the first word sits alone on line one. For
            // example, "Alpha Beta Gamma" builds "Alpha\n", then "Alpha\nBeta ", then "Alpha\nBeta
            // Gamma ".
            string[] strArray = text.Split(' ');
            string displayText = string.Empty;
            bool isFirstLine = true;
            foreach (string strTemp in strArray)
            {
                displayText += strTemp;
                if (isFirstLine)
                {
                    displayText += "\n";
                    isFirstLine = false;
                }
                else
                {
                    displayText += " ";
                }
            }
            // Removes the space the loop always adds after the last word. For a one-word label it
            // removes the line break instead: "Alpha" becomes "Alpha\n" and then "Alpha". An empty
            // resource string splits into one empty entry, which gives "\n" and trims down to "".
            displayText = displayText.TrimEnd();
            button.Text = displayText;

            button.Handler = application.CommandManager.Commands[commandACAppOptions];
            button.RibbonControlSize = RibbonControlSize.Large;
            button.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            button.KeyTip = "E";
            group.Controls.Add(button);

            // quality slider control
            RibbonControlSlider viewFidelitySlider = controlDefinitions.CreateRibbonControlSlider(Globals.ControlViewFidelity);
            // The slider runs from 0 to 1 with five tick marks at quarter steps. Snapping is off,
            // so the thumb is not held to those marks and can rest at a value such as 0.4. Its
            // handler is the view fidelity command.
            viewFidelitySlider.Maximum = 1;
            viewFidelitySlider.Minimum = 0;
            viewFidelitySlider.IsSnapToTickEnabled = false;
            viewFidelitySlider.TickPlacement = TickPlacement.BottomRight;
            viewFidelitySlider.Ticks = new double[] {0, 0.25, 0.5, 0.75, 1 };
            viewFidelitySlider.Handler = application.CommandManager.Commands[Names.Commands.CommandViewFidelity];
            group.Controls.Add(viewFidelitySlider);

            return group;
        }

        /// <summary>
        /// Builds the Appearance group. The lights split button is a direct child. It is followed
        /// by two stacked sub-groups: background over camera projection, and ground shadow over
        /// floor reflection.
        /// </summary>
        internal static RibbonPageGroup CreateViewAppearanceGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Appearance");
            group.Text = ViewResource.RibbonGroupAppearance;
            group.KeyTip = "AP"; 
            group.Order = Globals.RibbonPageGroupOrder.ViewAppearance;

            // The head uses Globals.CommandLighting as its control id, is split, and is sized
            // Large. Unlike the other heads in this group, it sits outside the stacked sub-groups.
            RibbonControlSplitButton splitButtonLights = controlDefinitions.CreateRibbonControlSplitButton(Globals.CommandLighting, RibbonListButtonStyle.SplitButton) as RibbonControlSplitButton;
            splitButtonLights.Text = ViewResource.RibbonControlLights;
            splitButtonLights.Icon = Resources.AN_Light;
            splitButtonLights.IsSynchronizedWithCurrentItem = true;
            splitButtonLights.IsSplit = true;
            splitButtonLights.ListStyle = RibbonSplitButtonListStyle.ListOfRegularButtons;
            splitButtonLights.RibbonControlSize = RibbonControlSize.Large;
            splitButtonLights.ListImageSize = RibbonImageSize.Large;
            splitButtonLights.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            splitButtonLights.KeyTip = "L";

            // A single activation context is shared by both lighting-mode objects created below.
            NewDocumentActivationContext newDocumentActivationContext = new NewDocumentActivationContext(application);

            string commandButton1 = Globals.RibbonBottonHeadlight;
            RibbonControlButton button1 = controlDefinitions.CreateRibbonControlButton(commandButton1);
            button1.Text = ViewResource.RibbonControlHeadLight;
            button1.Icon = Resources.AN_Headlight;
            // Both lighting items bind the same Globals.CommandLighting command. Their ids differ,
            // but the only thing that differs in their binding is the Tag: a HeadlightLightingMode
            // on one item and a CloudLightingMode on the other.
            button1.Handler = application.CommandManager.Commands[Globals.CommandLighting];
            button1.Tag = new HeadlightLightingMode(newDocumentActivationContext);
            button1.KeyTip = "LH";
            splitButtonLights.Items.Add(button1);

            string commandButton2 = Globals.RibbonBottonLightCloud;
            RibbonControlButton button2 = controlDefinitions.CreateRibbonControlButton(commandButton2);
            button2.Text = ViewResource.RibbonControlLightCloud;
            button2.Icon = Resources.AN_LightCloud;
            button2.Handler = application.CommandManager.Commands[Globals.CommandLighting];
            button2.Tag = new CloudLightingMode(newDocumentActivationContext);
            button2.KeyTip = "LC";
            splitButtonLights.Items.Add(button2);


            // Background is kept for subGroup1 rather than added to the group directly.
            string commandACBackground = Globals.CommandBackground;
            RibbonControlButton buttonBackground = controlDefinitions.CreateRibbonControlButton(commandACBackground);
            buttonBackground.Text = ViewResource.RibbonControlBackground;
            buttonBackground.Icon = Resources.AN_Background;
            buttonBackground.RibbonControlSize = RibbonControlSize.RegularOnly;
            buttonBackground.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            buttonBackground.Handler = application.CommandManager.Commands[commandACBackground];
            buttonBackground.KeyTip = "B";

            // The projection head takes the orthographic label and icon, the same as its first
            // item. It is synchronized with its current item but not split, and no CurrentIndex is
            // set here, unlike the orbit split button.
            RibbonControlSplitButton splitButtonCamera = controlDefinitions.CreateRibbonControlSplitButton(Names.Commands.CommandViewProjection, RibbonListButtonStyle.SplitButton) as RibbonControlSplitButton;
            splitButtonCamera.Text = Resources.RibbonControlModifyOrthographic;
            splitButtonCamera.Icon = ViewResource.INV_View_OrthographicCamera_Cmd;
            splitButtonCamera.IsSynchronizedWithCurrentItem = true;
            splitButtonCamera.IsSplit = false;
            splitButtonCamera.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            splitButtonCamera.ListStyle = RibbonSplitButtonListStyle.ListOfRegularButtons;
            splitButtonCamera.RibbonControlSize = RibbonControlSize.RegularOnly;
            splitButtonCamera.ListImageSize = RibbonImageSize.Large;
            splitButtonCamera.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            splitButtonCamera.KeyTip = "D";

            string commandButton3 = Names.Commands.CommandViewOrthographic;
            RibbonControlButton button3 = controlDefinitions.CreateRibbonControlButton(commandButton3);
            button3.Text = Resources.RibbonControlModifyOrthographic;
            button3.Icon = ViewResource.INV_View_OrthographicCamera_Cmd;
            button3.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button3.Handler = application.CommandManager.Commands[commandButton3];
            splitButtonCamera.Items.Add(button3);

            string commandButton4 = Names.Commands.CommandViewPerspective;
            RibbonControlButton button4 = controlDefinitions.CreateRibbonControlButton(commandButton4);
            button4.Text = Resources.RibbonControlModifyPerspective;
            button4.Icon = ViewResource.INV_View_PerspectiveCamera_Cmd;
            button4.Handler = application.CommandManager.Commands[commandButton4];
            button4.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            splitButtonCamera.Items.Add(button4);

            // The shadow head has its own ForRibbonSplitButton id, separate from the two item
            // commands. Its starting icon is the no-shadow icon used by the first item.
            RibbonControlSplitButton splitButtonShadow = controlDefinitions.CreateRibbonControlSplitButton(Names.Commands.CommandGroundShadowForRibbonSplitButton, RibbonListButtonStyle.SplitButton)
                as RibbonControlSplitButton;
            splitButtonShadow.Text = ViewResource.RibbonControlTextGroundShadow;
            splitButtonShadow.Icon = Resources.INV_View_NoGroundShadow_Cmd;
            splitButtonShadow.IsSynchronizedWithCurrentItem = true;
            splitButtonShadow.IsSplit = false;
            splitButtonShadow.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            splitButtonShadow.ListStyle = RibbonSplitButtonListStyle.ListOfRegularButtons;
            splitButtonShadow.ListImageSize = RibbonImageSize.Large;
            splitButtonShadow.RibbonControlSize = RibbonControlSize.RegularOnly;
            splitButtonShadow.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            splitButtonShadow.KeyTip = "S";

            // The "no ground shadow" item is added before the "ground shadow" item, so it is the
            // first entry in the list.
            string commandButton5 = Names.Commands.CommandNoGroundShadowForRibbon;
            RibbonControlButton button5 = controlDefinitions.CreateRibbonControlButton(commandButton5);
            button5.Text = ViewResource.RibbonControlTextNoGroundShadow;
            button5.Icon = Resources.INV_View_NoGroundShadow_Cmd;
            button5.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button5.Handler = application.CommandManager.Commands[commandButton5];
            splitButtonShadow.Items.Add(button5);

            string commandButton6 = Names.Commands.CommandGroundShadowForRibbon;
            RibbonControlButton button6 = controlDefinitions.CreateRibbonControlButton(commandButton6);
            button6.Text = ViewResource.RibbonControlTextGroundShadow;
            button6.Icon = Resources.INV_View_GroundShadow_Cmd;
            button6.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button6.Handler = application.CommandManager.Commands[commandButton6];
            splitButtonShadow.Items.Add(button6);

            // Built the same way as the shadow head: a separate id for the head, and the
            // no-reflection icon shown as the head's starting image.
            RibbonControlSplitButton splitButtonReflect = controlDefinitions.CreateRibbonControlSplitButton(Names.Commands.CommandFloorReflectionForRibbonSplitButton, RibbonListButtonStyle.SplitButton)
                as RibbonControlSplitButton;
            splitButtonReflect.Text = ViewResource.RibbonControlTextFloorReflection;
            splitButtonReflect.Icon = Resources.INV_View_NoReflection_Cmd;
            splitButtonReflect.IsSynchronizedWithCurrentItem = true;
            splitButtonReflect.IsSplit = false;
            splitButtonReflect.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            splitButtonReflect.ListStyle = RibbonSplitButtonListStyle.ListOfRegularButtons;
            splitButtonReflect.ListImageSize = RibbonImageSize.Large;
            splitButtonReflect.RibbonControlSize = RibbonControlSize.RegularOnly;
            splitButtonReflect.Handler = application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];
            splitButtonReflect.KeyTip = "R";

            // The "no floor reflection" item is added first, matching the head's starting icon.
            string commandButton7 = Names.Commands.CommandNoFloorReflectionForRibbon;
            RibbonControlButton button7 = controlDefinitions.CreateRibbonControlButton(commandButton7);
            button7.Text = ViewResource.RibbonControlTextNoFloorReflection;
            button7.Icon = Resources.INV_View_NoReflection_Cmd;
            button7.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button7.Handler = application.CommandManager.Commands[commandButton7];
            splitButtonReflect.Items.Add(button7);

            string commandButton8 = Names.Commands.CommandFloorReflectionForRibbon;
            RibbonControlButton button8 = controlDefinitions.CreateRibbonControlButton(commandButton8);
            button8.Text = ViewResource.RibbonControlTextFloorReflection;
            button8.Icon = Resources.INV_View_Reflection_Cmd;
            button8.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button8.Handler = application.CommandManager.Commands[commandButton8];
            splitButtonReflect.Items.Add(button8);

            // Background sits over camera projection, and shadow sits over reflection, each pair
            // split by a row break.
            RibbonPageSubGroup subGroup1 = controlDefinitions.CreateRibbonPageSubGroup("");
            subGroup1.Controls.Add(buttonBackground);
            subGroup1.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subGroup1.Controls.Add(splitButtonCamera);

            RibbonPageSubGroup subGroup2 = controlDefinitions.CreateRibbonPageSubGroup("");
            subGroup2.Controls.Add(splitButtonShadow);
            subGroup2.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subGroup2.Controls.Add(splitButtonReflect);

            // The lights split button is added before the sub-groups, so it comes first in this
            // group's controls.
            group.Controls.Add(splitButtonLights);
            group.Controls.Add(subGroup1);
            group.Controls.Add(subGroup2);

            return group;
        }

        /// <summary>
        /// Builds the View page and appends the five groups in this order: Appearance, Navigate,
        /// Window, Options, Controls. Each group also carries its own Order value, set in its
        /// builder, which is separate from this insertion order.
        /// </summary>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions controls = context.ControlDefinitions;
            RibbonPage page = controls.CreateRibbonPage("Catalyst-Page-Model-View");
            page.Text = Resources.RibbonPageView;
            page.KeyTip = "V";
            // A literal value, unlike the groups, which take their Order from
            // Globals.RibbonPageGroupOrder.
            page.Order = 262144;

            // Every builder receives the same factory and Application, so all controls on the page
            // come from one ControlDefinitions and resolve their handlers against one
            // CommandManager.
            page.Groups.Add(CreateViewAppearanceGroup(controls, application));
            page.Groups.Add(CreateViewNavigateGroup(controls, application));
            page.Groups.Add(CreateViewWindowGroup(controls, application));
            page.Groups.Add(CreateApplicationOptionsGroup(controls, application));
            page.Groups.Add(CreateViewControlsGroup(controls, application));

            return page;
        }
    }
}
