/*
 * Builds the SketchBook ribbon group shown on the annotations plug-in's image label and image
 * callout pages. The group holds one split button whose face is bound to the empty model command.
 * Its drop-down carries one button per installed SketchBook edition, each bound to the edit
 * command of the same name. Nothing is built when neither edition is installed or the annotations
 * control context is missing.
 */
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Plugin;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Commands;

namespace Autodesk.Catalyst.Novastar.PlugIns.SketchBook.Ribbon
{
    public static class Utility
    {
        internal static void CreateSbpGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Which editions are installed decides which drop-down items exist and which icon and
            // key tip the split button face shows.
            var showSbpCmd = Commands.CommandEditImageInSbp.IsSbInstalled;
            var showSbdCmd = Commands.CommandEditImageInSbd.IsSbInstalled;

            if (!showSbpCmd && !showSbdCmd)
            {
                return;
            }
            // This context is looked up separately from the controlDefinitions argument. PlugIn
            // passes this same context's definitions, but the group is attached only to this
            // lookup's pages.
            var ctx = application.ControlManager.ControlContexts[Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.UniqueIdentifier];
            if (ctx == null)
            {
                return;
            }
            var group = controlDefinitions.CreateRibbonPageGroup(Globals.CommandSbpGroup);
            group.Text = Properties.Resources.SBPGroupText;

            //Create the split button for sketch book pro
            var listBtnid = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandImageLableSpiltBtn;
            var listBtn = controlDefinitions.CreateRibbonControlSplitButton(
                                      listBtnid, RibbonListButtonStyle.Standard) as RibbonControlSplitButton;

            // With the Sbd edition installed, the face uses the Sbd icon and the ED key tip;
            // otherwise it uses the Sbp icon and EP. The text is the Sbp resource in both
            // branches. For example, with only Sbp installed, the face shows the Sbp icon and EP,
            // and the drop-down holds one item.
            if (showSbdCmd)
            {
                listBtn.Text = Properties.Resources.SbpCommandEditImageInSbp;                
                listBtn.Icon = Globals.SbdInsert;
                listBtn.KeyTip = "ED";
                listBtn.IsSynchronizedWithCurrentItem = true;
                //Make the display Icon and text have same behavior
                listBtn.IsSplit = true;
                //Set default list style
                listBtn.ListStyle = RibbonSplitButtonListStyle.SmallIcons;
                //Set default small icon size
                listBtn.ListImageSize = RibbonImageSize.Small;
                //An empty command so user know it is an split button
                listBtn.Handler = (Autodesk.Catalyst.Components.Interfaces.Controls.Handlers.IRibbonControlButtonHandler)
                    application.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEmptyForModel];
            } else
            {
                listBtn.Text = Properties.Resources.SbpCommandEditImageInSbp;                
                listBtn.Icon = Globals.SbpInsert;
                listBtn.KeyTip = "EP";
                listBtn.IsSynchronizedWithCurrentItem = true;
                //Make the display Icon and text have same behavior
                listBtn.IsSplit = true;
                //Set default list style
                listBtn.ListStyle = RibbonSplitButtonListStyle.SmallIcons;
                //Set default small icon size
                listBtn.ListImageSize = RibbonImageSize.Small;
                //An empty command so user know it is an split button
                listBtn.Handler = (Autodesk.Catalyst.Components.Interfaces.Controls.Handlers.IRibbonControlButtonHandler)
                    application.CommandManager.Commands[Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandEmptyForModel];
            }
            
            group.Controls.Add(listBtn);
            // Items are added in a fixed order, so with both editions installed the Sbp entry
            // comes first in the drop-down.
            if (showSbpCmd)
            {
                // Add drop-down menu item for sketch book pro.                
                var item = Globals.CommandEditImageInSbp;
                var menuItem = controlDefinitions.CreateRibbonControlButton(item);
                menuItem.Text = Properties.Resources.SbpCommandEditImageInSbp;                
                menuItem.Icon = Globals.SbpInsert;
                // Binding the handler to the command of the same name is what runs the edit when
                // the item is clicked.
                menuItem.Handler = (Autodesk.Catalyst.Components.Interfaces.Controls.Handlers.IRibbonControlButtonHandler)
                    application.CommandManager.Commands[item];
                //Add to the drop menu
                listBtn.Items.Add(menuItem);
            }
            
            if (showSbdCmd)
            {
                // Add drop-down menu item for sketch book designer.                                
                var item = Globals.CommandEditImageInSbd;
                var menuItem = controlDefinitions.CreateRibbonControlButton(item);
                menuItem.Text = Properties.Resources.SbpCommandEditImageInSbd;                
                menuItem.Icon = Globals.SbdInsert;
                menuItem.Handler = (Autodesk.Catalyst.Components.Interfaces.Controls.Handlers.IRibbonControlButtonHandler)
                    application.CommandManager.Commands[item];
                listBtn.Items.Add(menuItem);                
            }
            // The same group object is added to each of the two pages that exists, and a missing
            // page is skipped without error.
            var groupPageImageLabel = ctx.ControlDefinitions.RibbonPages[Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.RibbonPageImageLabelContext];
            if(groupPageImageLabel != null)
            {
                groupPageImageLabel.Groups.Add(group);
            }
            var groupPageImageCallout = ctx.ControlDefinitions.RibbonPages[Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.RibbonPageImageCalloutContext];
            if (groupPageImageCallout != null)
            {
                groupPageImageCallout.Groups.Add(group);
            }
        }

        public static void CreateSandwichButton(ControlDefinitions controlDefinitions, Application application)
        {
        }
    }
}
