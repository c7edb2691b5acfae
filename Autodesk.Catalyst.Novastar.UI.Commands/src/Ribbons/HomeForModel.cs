/*
 * Builds the Home ribbon page for the model view. Create makes the page and adds the groups from
 * CreateModelGroup and then CreateComponentGroup, in that order; CreateClipboardGroup builds a
 * separate copy, cut and paste group. Every builder creates its controls through the one
 * ControlDefinitions passed in and takes text and icons from the resource classes. Each control
 * gets its Handler by looking up a command by name in application.CommandManager.Commands and
 * casting it to the handler interface that control kind expects, so those commands must already be
 * registered when these methods run.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Ribbons
{
    class HomeForModel
    {
        /// <summary>
        /// Builds the clipboard group from three buttons whose handlers are existing commands. The
        /// command registered under each name must implement IRibbonControlButtonHandler, or the
        /// explicit cast throws InvalidCastException.
        /// </summary>
        internal static RibbonPageGroup CreateClipboardGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Paste Existing Command
            string commandNamePasteEx = Names.Commands.CommandPaste;//already exist in catalyst
            RibbonControlButton pasteExButton = controlDefinitions.CreateRibbonControlButton(commandNamePasteEx);
            pasteExButton.Text = Properties.Resources.RibbonControlPaste;
            pasteExButton.Icon = Properties.Resources.Clipboard_Paste;
            pasteExButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Names.Commands.CommandPaste];

            // Cut Command
            string commandNameCut = Names.Commands.CommandCut;//already exist in catalyst
            RibbonControlButton cutButton = controlDefinitions.CreateRibbonControlButton(commandNameCut);
            cutButton.Text = Properties.Resources.RibbonControlCut;
            cutButton.Icon = Properties.Resources.Home_Cut;
            cutButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Names.Commands.CommandCut];

            // Copy Command
            string commandNameCopy = Names.Commands.CommandCopy;//already exist in catalyst
            RibbonControlButton copyButton = controlDefinitions.CreateRibbonControlButton(commandNameCopy);
            copyButton.Text = Properties.Resources.RibbonControlCopy;
            copyButton.Icon = Properties.Resources.Home_Copy_32px;
            copyButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Names.Commands.CommandCopy];

            // Clipboard Group
            RibbonPageGroup clipboardGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Clipboard");
            clipboardGroup.Text = Properties.Resources.RibbonGroupClipboard;

            // The buttons are added in the order copy, cut, paste, which differs from the order in
            // which they were built above.
            clipboardGroup.Controls.Add(copyButton);
            clipboardGroup.Controls.Add(cutButton);
            clipboardGroup.Controls.Add(pasteExButton);

            return clipboardGroup;
        }
        
        /// <summary>
        /// Builds the Modify group: a Move split button, an empty auto-explode subgroup, the
        /// rendering-style gallery, and a subgroup holding assign-material and opacity controls.
        /// These four are added to the group in that order.
        /// </summary>
        internal static RibbonPageGroup CreateComponentGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Component Group
            RibbonPageGroup modelGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Modify");
            modelGroup.Text = Resources.RibbonGroupModify;
            modelGroup.KeyTip = "CP";
            modelGroup.Order = Globals.RibbonPageGroupOrder.HomeComponent;

            //Style
            string commandNameStyle = Names.Commands.CommandRenderingStyleForGalleryItems;//Already exist in Catalyst
            // The gallery and its handler share one command name, so the command registered under
            // that name must implement IRibbonControlGalleryHandler.
            RibbonControlGallery styleRibbonControlGallery = controlDefinitions.CreateRibbonControlGallery(commandNameStyle);
            styleRibbonControlGallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[commandNameStyle];

            styleRibbonControlGallery.Text = Properties.ViewResource.RibbonControlStyle;
            styleRibbonControlGallery.LargeImage = Resources.Technical_Line_DrawingLarge;

            styleRibbonControlGallery.GalleryMode = GalleryMode.RightAligned;
            styleRibbonControlGallery.NumberOfColumns = 3;
            styleRibbonControlGallery.Width = 150;
            // With three columns of 160-pixel items the items need 480 pixels, leaving 60 of the
            // 540-pixel drop-down width to spare.
            styleRibbonControlGallery.DropDownWidth = 540;
            styleRibbonControlGallery.ItemWidth = 160;
            // Each item is 20 pixels taller than the gallery's image height; an image height of 64
            // would give items 84 pixels high.
            styleRibbonControlGallery.ItemHeight = styleRibbonControlGallery.ImageSize.Height + 20;
            styleRibbonControlGallery.MaxDropDownHeight = 300;

            styleRibbonControlGallery.KeyTip = "AP";

            //set menuItem for Gallery
            RibbonControlGalleryGroup renderingStylesEditingGalleryGroup = controlDefinitions.CreateRibbonControlGalleryGroup(Globals.RenderingStylesEditingGalleryGroup);
            
             // Create New Style 
            string commandNameCreateNewStyle = Names.Commands.CommandCreateNewStyle;//Already exist in Catalyst
            RibbonControlMenuItem createNewStyleMenuItem = controlDefinitions.CreateRibbonControlMenuItem(commandNameCreateNewStyle);
            createNewStyleMenuItem.Text = Properties.Resources.RibbonMenuItemCreateNewStyle;
            createNewStyleMenuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[commandNameCreateNewStyle];
            // Menu items are cast to IRibbonControlMenuItemHandler, so their commands need that
            // interface rather than the button one.
            renderingStylesEditingGalleryGroup.MenuItems.Add(createNewStyleMenuItem);

            // Edit Selected Style
            string commandNameEditSelectedStyle = Names.Commands.CommandEditSelectedStyle;//Already exist in Catalyst
            RibbonControlMenuItem editSelectedStyleMenuItem = controlDefinitions.CreateRibbonControlMenuItem(commandNameEditSelectedStyle);
            editSelectedStyleMenuItem.Text = Properties.Resources.RibbonMenuItemEditSelectedStyle;
            editSelectedStyleMenuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[commandNameEditSelectedStyle];
            renderingStylesEditingGalleryGroup.MenuItems.Add(editSelectedStyleMenuItem);

            // Delete Selected Style
            string commandNameDeleteSelectedStyle = Names.Commands.CommandDeleteSelectedStyle;//Already exist in Catalyst
            RibbonControlMenuItem deleteSelectedStyleMenuItem = controlDefinitions.CreateRibbonControlMenuItem(commandNameDeleteSelectedStyle);
            deleteSelectedStyleMenuItem.Text = Properties.Resources.RibbonMenuItemDeleteSelectedStyle;
            deleteSelectedStyleMenuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[commandNameDeleteSelectedStyle];
            renderingStylesEditingGalleryGroup.MenuItems.Add(deleteSelectedStyleMenuItem);

            // The editing group is added before the styles group, which fixes their order inside
            // the gallery.
            styleRibbonControlGallery.Groups.Add(renderingStylesEditingGalleryGroup);

            //Rendering-Style-Gallery-Group
            RibbonControlGalleryGroup renderingStylesGalleryGroup = controlDefinitions.CreateRibbonControlGalleryGroup(Globals.RenderingStylesGalleryGroup);
            styleRibbonControlGallery.Groups.Add(renderingStylesGalleryGroup);
            //Move
            string commandNameMove = Globals.CommandMove; //Already exist in Catalyst
            // The as cast yields null if the created control is not a RibbonControlSplitButton, so
            // every property set below depends on it being one.
            RibbonControlSplitButton moveSplitButton = controlDefinitions.CreateRibbonControlSplitButton(commandNameMove) as RibbonControlSplitButton;
            moveSplitButton.Text = Properties.Resources.RibbonControlHomeMove;
            moveSplitButton.KeyTip = "M";
            moveSplitButton.IsSynchronizedWithCurrentItem = true;
            moveSplitButton.IsSplit = true;
            moveSplitButton.ListImageSize = RibbonImageSize.Large;
            moveSplitButton.ListStyle = RibbonSplitButtonListStyle.Full;
            moveSplitButton.Icon = Resources.Move;
             moveSplitButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandNameMove];

             // The first list item repeats the split button's own command name, text, icon,
             // handler and key tip.
             RibbonControlButton moveButton = controlDefinitions.CreateRibbonControlButton(commandNameMove);
             moveButton.Text = Properties.Resources.RibbonControlHomeMove;
             moveButton.Icon = Resources.Move;
             moveButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandNameMove];
             moveButton.KeyTip = "M";
             moveSplitButton.Items.Add(moveButton);


             //RestoreHome
             string commandNameRestoreHome = Globals.CommandRestoreHome;//Already exist in Catalyst
             RibbonControlButton restoreHomeButton = controlDefinitions.CreateRibbonControlButton(commandNameRestoreHome);
             string restoreHome = Properties.Resources.RibbonRestoreHome;
             restoreHomeButton.ShortText = restoreHome;
             // ShortText keeps the single-line text, while Text replaces every space with a line
             // break, so a two-word label such as "A B" is shown as "A" over "B".
             restoreHomeButton.Text = restoreHome.Replace(" ", "\n");
             restoreHomeButton.Icon = Resources.RestoreHome;
             restoreHomeButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandNameRestoreHome];
             restoreHomeButton.KeyTip = "R";
             // Restore Home is the second item in the Move list, after the plain Move button.
             moveSplitButton.Items.Add(restoreHomeButton);

            modelGroup.Controls.Add(moveSplitButton);

            // The auto-explode subgroup is added with no controls in this method.
            RibbonPageSubGroup autoExplodeSubGroup = controlDefinitions.CreateRibbonPageSubGroup("Publisher-Group-Model-Auto-Explode");
            modelGroup.Controls.Add(autoExplodeSubGroup);
            // The gallery sits after the auto-explode subgroup and before the style subgroup,
            // which is added only at the end of the method.
            modelGroup.Controls.Add(styleRibbonControlGallery);

             //Style sub group
             RibbonPageSubGroup styleSubGroup = controlDefinitions.CreateRibbonPageSubGroup("Publisher-Group-Model-Style");

             //Assign Material
             string commandNameAssignMaterial = Names.Commands.CommandModelAssignMaterial;//Already exist in Catalyst
             // A large button with horizontal layout, placed first in the style subgroup.
             RibbonControlButton assignMaterialButton = controlDefinitions.CreateRibbonControlButton(commandNameAssignMaterial);
             assignMaterialButton.Text = Properties.Resources.RibbonMenuItemAssignMaterial;
             assignMaterialButton.Icon = Properties.Resources.IconMaterial;
             assignMaterialButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandNameAssignMaterial];
             assignMaterialButton.RibbonControlSize = RibbonControlSize.Large;
             assignMaterialButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
             assignMaterialButton.KeyTip = "AM";

             styleSubGroup.Controls.Add(assignMaterialButton);

             // Opacity

             //buttons
             string commandOpacity = Globals.CommandEditOpacity;//Already exist in Catalyst
             // Same as cast as for Move: a result that is not a RibbonControlSplitButton gives
             // null here.
             RibbonControlSplitButton opacitySplitButton = controlDefinitions.CreateRibbonControlSplitButton(commandOpacity) as RibbonControlSplitButton;
             opacitySplitButton.Text = Properties.Resources.RibbonbuttonOpacity;
             opacitySplitButton.Icon = Properties.Resources.OpacityOn;
            
             opacitySplitButton.IsSynchronizedWithCurrentItem = false;
             opacitySplitButton.IsSplit = true;
             opacitySplitButton.ListStyle = RibbonSplitButtonListStyle.Full;
             opacitySplitButton.RibbonControlSize = RibbonControlSize.Large;
             opacitySplitButton.ListImageSize = RibbonImageSize.Regular;
             opacitySplitButton.KeyTip = "EO";
             // The split button and all three of its list items share the same opacity command as
             // their handler.
             opacitySplitButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandOpacity];

             RibbonControlButton opacityOnButton = controlDefinitions.CreateRibbonControlButton(Globals.RibbonButtonOpacityDefault);
             opacityOnButton.Text = Properties.Resources.RibbonButtonOpacityDefault;
             opacityOnButton.Icon = Properties.Resources.OpacityOff;
             opacityOnButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandOpacity];
             // The three items differ only in text, icon and Tag; the Tag floats are 1f, 0.3f and
             // 0.05f, all within 0 to 1.
             opacityOnButton.Tag = 1f;

             RibbonControlButton opacityGhostButton = controlDefinitions.CreateRibbonControlButton(Globals.RibbonButtonOpacityGhostImage);
             opacityGhostButton.Text = Properties.Resources.RibbonButtonOpacityGhostImage;
             opacityGhostButton.Icon = Properties.Resources.OpacityOn;
             opacityGhostButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandOpacity];
             opacityGhostButton.Tag = 0.3f;

             RibbonControlButton opacityBarelyVisibleButton = controlDefinitions.CreateRibbonControlButton(Globals.RibbonButtonOpacityBarelyVisible);
             opacityBarelyVisibleButton.Text = Properties.Resources.RibbonButtonOpacityBarelyvisible;
             opacityBarelyVisibleButton.Icon = Properties.Resources.OpacityOn;
             opacityBarelyVisibleButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandOpacity];
             opacityBarelyVisibleButton.Tag = 0.05f;

             //add buttons
             opacitySplitButton.Items.Add(opacityOnButton);
             opacitySplitButton.Items.Add(opacityGhostButton);
             opacitySplitButton.Items.Add(opacityBarelyVisibleButton);
             opacitySplitButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;

            // The row break goes before the opacity split button, so it separates that control
            // from the assign-material button added earlier.
            styleSubGroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            styleSubGroup.Controls.Add(opacitySplitButton);

            // The style subgroup is added last, after the gallery, which completes the group's
            // control order.
            modelGroup.Controls.Add(styleSubGroup);
            return modelGroup;
        }

        /// <summary>
        /// Builds the group holding one Insert button tied to the file-insert command.
        /// </summary>
        internal static RibbonPageGroup CreateModelGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Group
            RibbonPageGroup modelGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Insert");
            modelGroup.Text = Resources.RibbonGroupModelModel;
            modelGroup.KeyTip = "MD";
            modelGroup.Order = Globals.RibbonPageGroupOrder.HomeModel;

            //Insert File
            string commandFileImport = Globals.CommandFileInsert;
            RibbonControlButton insertButton = controlDefinitions.CreateRibbonControlButton(commandFileImport);
            insertButton.Text = Resources.InsertText;
            // Description is set to the same resource string as Text.
            insertButton.Description = Resources.InsertText;
            insertButton.Icon = Resources.Insert;
            // As with the other buttons, the command registered under Globals.CommandFileInsert
            // must implement IRibbonControlButtonHandler.
            insertButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandFileImport];
            insertButton.KeyTip = "I";
            modelGroup.Controls.Add(insertButton);
            
            return modelGroup;
        }
                
        /// <summary>
        /// Builds the Home page from the context's ControlDefinitions and adds the model group and
        /// then the component group. The page, its groups and every control come from that same
        /// ControlDefinitions instance.
        /// </summary>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;
            RibbonPage homePage = controlDefinitions.CreateRibbonPage("Catalyst-Page-Model-Home");

            homePage.Text = Resources.RibbonPageHome;
            homePage.KeyTip = "H";
            // 0x10000 is 65536 in decimal.
            homePage.Order = 0x10000;

            // Get model group.
            RibbonPageGroup modelGroup = HomeForModel.CreateModelGroup(controlDefinitions, application);
            // The model (insert) group is added before the component group; each group also
            // carries its own Order value from Globals.RibbonPageGroupOrder.
            homePage.Groups.Add(modelGroup);

            // Get Component group
            RibbonPageGroup componentGroup = HomeForModel.CreateComponentGroup(controlDefinitions, application);
            homePage.Groups.Add(componentGroup);

           
            // The returned page holds exactly two groups, added in that order.
            return homePage;
        }
    }
}
