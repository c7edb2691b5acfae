/*
 * Builds the section-plane ribbon controls. CreateSectionPlaneGroup makes a split button and adds
 * five view buttons to its list: top, front, right, face and three-quarter. Each view button is
 * created from an identifier in Globals, and the same identifier is used to fetch its command from
 * application.CommandManager.Commands. That command is cast to IRibbonControlButtonHandler once,
 * when the control is built. The hatching-style button is built the same way, but this file never
 * adds it to the group.
 */
using Autodesk.Catalyst.Components;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Ribbons
{
	/// <summary>Section plane ribbon controls.</summary>
	internal class SectionPlanes
	{
        #region PlugInGroup
        /// <summary>
        /// The return type is RibbonControlButton, so callers get the split button through its base
        /// type.
        /// </summary>
        internal static RibbonControlButton CreateSectionPlaneGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // The order of the Items.Add calls below sets the order of the entries in the
            // drop-down list.
            RibbonControlSplitButton ribbonControlSplitButton = CreateSectionPlaneSplitButton(controlDefinitions, application);
            ribbonControlSplitButton.Items.Add(CreateSectionTopButton(controlDefinitions, application));
            ribbonControlSplitButton.Items.Add(CreateSectionFrontButton(controlDefinitions, application));
            ribbonControlSplitButton.Items.Add(CreateSectionRightButton(controlDefinitions, application));
            ribbonControlSplitButton.Items.Add(CreateSectionFaceButton(controlDefinitions, application));
            ribbonControlSplitButton.Items.Add(CreateSectionThreeQuarterButton(controlDefinitions, application));

            // Size and orientation are set after the items are added, and they apply to the split
            // button itself.
            ribbonControlSplitButton.RibbonControlSize = RibbonControlSize.Large;
            ribbonControlSplitButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            return ribbonControlSplitButton;
        }        

        internal static RibbonControlSplitButton CreateSectionPlaneSplitButton(ControlDefinitions controlDefinitions, Application application)
        {
            string uname = Globals.CommandCreateSectionPlane;
            // The as cast depends on the factory returning a RibbonControlSplitButton for this
            // identifier. If it returns anything else, the following property assignments
            // dereference null.
            var createSectionPlaneButton = controlDefinitions.CreateRibbonControlSplitButton(
                uname,
                RibbonListButtonStyle.Gallery) as RibbonControlSplitButton;
        
            string s = Statics.RibbonGroupSectionPlane;
            // Each space in the localized label becomes a line break, so a two-word label such as
            // "Section Plane" is shown on two lines of the large button. The view buttons below do
            // the same.
            createSectionPlaneButton.Text = s.Replace(" ", "\n");
            createSectionPlaneButton.IsSynchronizedWithCurrentItem = true;
            createSectionPlaneButton.IsSplit = true;
            createSectionPlaneButton.ListStyle = RibbonSplitButtonListStyle.List;
            createSectionPlaneButton.ListImageSize = RibbonImageSize.Small;
            // The control is created under the CommandCreateSectionPlane identifier, but its own
            // handler is the CommandEmptyForModel command. The section-creating commands are bound
            // only on the list items.
            createSectionPlaneButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Names.Commands.CommandEmptyForModel];

            // Key tips in this group are SP, ST, SF, SR, SF and STQ, so the front and face buttons
            // share SF.
            createSectionPlaneButton.KeyTip = "SP";

        return createSectionPlaneButton;
        }

        /// <summary>
        /// Each view-button factory follows the same pattern, so the Globals identifier has to name
        /// both the control definition and a registered command.
        /// </summary>
        internal static RibbonControlButton CreateSectionTopButton(ControlDefinitions controlDefinitions, Application application)
        {
            var uname = Globals.CommandCreateTopSectionPlane;
            var sectionTopButton = controlDefinitions.CreateRibbonControlButton(uname);
            string s = Statics.RibbonGroupSectionTop;
            sectionTopButton.Text = s.Replace(" ", "\n");
            sectionTopButton.Icon = Statics.IconSectionTop;
            sectionTopButton.KeyTip = "ST";
            // The looked-up command must implement IRibbonControlButtonHandler, or this explicit
            // cast throws InvalidCastException.
            sectionTopButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[uname];
            return sectionTopButton;
        }

        internal static RibbonControlButton CreateSectionFrontButton(ControlDefinitions controlDefinitions, Application application)
        {
            var uname = Globals.CommandCreateFrontSectionPlane;
            var sectionFrontButton = controlDefinitions.CreateRibbonControlButton(uname);
            string s = Statics.RibbonGroupSectionFront;
            sectionFrontButton.Text = s.Replace(" ", "\n");
            sectionFrontButton.Icon = Statics.IconSectionFront;
            sectionFrontButton.KeyTip = "SF";
            // Front binds to its own command identifier, not to any command shared with the split
            // button.
            sectionFrontButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[uname];
            return sectionFrontButton;
        }

        internal static RibbonControlButton CreateSectionRightButton(ControlDefinitions controlDefinitions, Application application)
        {
            var uname = Globals.CommandCreateRightSectionPlane;
            var sectionRightButton = controlDefinitions.CreateRibbonControlButton(uname);
            string s = Statics.RibbonGroupSectionRight;
            sectionRightButton.Text = s.Replace(" ", "\n");
            sectionRightButton.Icon = Statics.IconSectionRight;
            sectionRightButton.KeyTip = "SR";
            sectionRightButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[uname];
            return sectionRightButton;
        }

        internal static RibbonControlButton CreateSectionFaceButton(ControlDefinitions controlDefinitions, Application application)
        {
            var uname = Globals.CommandCreateFaceSectionPlane;
            var sectionFaceButton = controlDefinitions.CreateRibbonControlButton(uname);
            string s = Statics.RibbonGroupSectionFace;
            sectionFaceButton.Text = s.Replace(" ", "\n");
            sectionFaceButton.Icon = Statics.IconSectionFace;
            // This is the same key tip as the front button's.
            sectionFaceButton.KeyTip = "SF";
            sectionFaceButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[uname];
            return sectionFaceButton;
        }

        internal static RibbonControlButton CreateSectionThreeQuarterButton(ControlDefinitions controlDefinitions, Application application)
        {
            var uname = Globals.CommandCreateThreeQuarterSectionPlane;
            var sectionThreeQuarterButton = controlDefinitions.CreateRibbonControlButton(uname);
            string s = Statics.RibbonGroupSectionThreeQuarter;
            sectionThreeQuarterButton.Text = s.Replace(" ", "\n");
            // Icon property used as named in Statics.
            sectionThreeQuarterButton.Icon = Statics.IconSecionThreeQuarter;
            // This is the only three-letter key tip in the group.
            sectionThreeQuarterButton.KeyTip = "STQ";
            sectionThreeQuarterButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[uname];
            return sectionThreeQuarterButton;
        }

        /// <summary>
        /// CreateSectionPlaneGroup does not call this. The label is used without replacing spaces,
        /// and no key tip is set.
        /// </summary>
        internal static RibbonControlButton CreateHatchingStyleButton(ControlDefinitions controlDefinitions, Application application)
        {
            var uname = Globals.CommandHatchingStyle;
            var hatchingStyleButton = controlDefinitions.CreateRibbonControlButton(uname);
            hatchingStyleButton.Text = Statics.RibbonButtonHatchingStyle;
            hatchingStyleButton.Icon = Statics.IconHatchingStyle;
            // As with the view buttons, the handler is the command registered under the same
            // identifier that created the control.
            hatchingStyleButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[uname];
            return hatchingStyleButton;
        }
        #endregion PlugInGroup
    }
}
