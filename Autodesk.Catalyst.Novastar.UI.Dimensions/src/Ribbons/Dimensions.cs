/*
 * Adds a split button for creating dimensions to the model home ribbon page. Create walks from the
 * control context registered under the Commands plug-in identifier to the
 * "Catalyst-Page-Model-Home" page, then to the annotations group, then to its mixed sub-group. If
 * any step is missing, nothing is added. CreateRibbonButtons builds the split button with linear,
 * angular and radius items, each wired to its command, and inserts it first in the sub-group. The
 * three items are kept in static fields, which each call overwrites.
 */
using System;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Dimensions.Properties;




namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Ribbons
{
    class Dimensions
    {

        internal static void Create(ControlContext context, Application application)
        {

            // The new controls are created from the definitions of the passed context, while the
            // ribbon page is found through the context looked up below.
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            String uniqueIdentifier = UI.Commands.PlugIn.Globals.UniqueIdentifier;

            if (application.ControlManager.ControlContexts.Contains(uniqueIdentifier))
            {
                ControlContext controlContext = application.ControlManager.ControlContexts[uniqueIdentifier];

                String ribbonPageIdentify = "Catalyst-Page-Model-Home";

                // Get the modeling home tab
                RibbonPage annotationsRibbonPage = controlContext.ControlDefinitions.RibbonPages[ribbonPageIdentify];

                // A missing page, group or sub-group stops the walk silently, so the dimension
                // buttons simply do not appear.
                if (annotationsRibbonPage != null)
                {
                    String annotateForAnnotationsGroupIdentify = UI.Annotations.PlugIn.Globals.AnnotateForAnnotation;

                    // Get the Annotate For Annotations group from the tab
                    RibbonPageGroup annotateForAnnotationsRibbonPageGroup = annotationsRibbonPage.Groups[annotateForAnnotationsGroupIdentify];

                    if (annotateForAnnotationsRibbonPageGroup != null)
                    {
                        // Get the Mixed Ribbon Page Sub Group from the Annotate For Annotations group
                        RibbonPageSubGroup mixedRibbonPageSubGroup = 
                                annotateForAnnotationsRibbonPageGroup.Controls[UI.Annotations.PlugIn.Globals.RibbonSubGroupMixed] as RibbonPageSubGroup;

                        // The "as" cast also yields null when the control under that identifier is
                        // not a sub-group, so that case is skipped as well.
                        if (mixedRibbonPageSubGroup != null)
                        {
                            // Create dimension buttons
                            CreateRibbonButtons(controlDefinitions, application, mixedRibbonPageSubGroup);
                        }
                    }
                }
            }
        }

        internal static void CreateRibbonButtons(ControlDefinitions controlDefinitions, Application application, RibbonPageSubGroup subGroup)
        {
            String command = Globals.CommandCreateLinearDimension;
            // The split button itself runs the linear dimension command, so clicking its face
            // without opening the list creates a linear dimension.
            RibbonControlSplitButton ribbonControlSplitButton = controlDefinitions.CreateRibbonControlSplitButton(command) as RibbonControlSplitButton;
            ribbonControlSplitButton.Text = Resources.DimensionContextGlb;
            ribbonControlSplitButton.IsSynchronizedWithCurrentItem = true;
            ribbonControlSplitButton.IsSplit = true;
            ribbonControlSplitButton.ListImageSize = RibbonImageSize.RegularImage;
            ribbonControlSplitButton.ListStyle = RibbonSplitButtonListStyle.List;
            ribbonControlSplitButton.RibbonControlSize = RibbonControlSize.RegularSize;
            ribbonControlSplitButton.Icon = Statics.CreateLinearDimension;
            ribbonControlSplitButton.Handler = application.CommandManager.Commands[Globals.CommandCreateLinearDimension];
            ribbonControlSplitButton.KeyTip = "AD";

            // Each list item uses its command identifier as its control identifier and the same
            // command as its handler.
            createLinearDimensionButton = controlDefinitions.CreateRibbonControlButton(Globals.CommandCreateLinearDimension);
            createLinearDimensionButton.Text = Resources.RibbonControlButtonCreateLinearDimension;
            createLinearDimensionButton.RibbonControlSize = RibbonControlSize.RegularSize;
            createLinearDimensionButton.Icon = Statics.CreateLinearDimension;
            createLinearDimensionButton.Handler = application.CommandManager.Commands[Globals.CommandCreateLinearDimension];
            ribbonControlSplitButton.Items.Add(createLinearDimensionButton);

            createAngularDimensionButton = controlDefinitions.CreateRibbonControlButton(Globals.CommandCreateAngularDimension);
            createAngularDimensionButton.Text = Resources.RibbonControlButtonCreateAngularDimension;
            createAngularDimensionButton.RibbonControlSize = RibbonControlSize.RegularSize;
            createAngularDimensionButton.Icon = Statics.CreateAngularDimension;
            createAngularDimensionButton.Handler = application.CommandManager.Commands[Globals.CommandCreateAngularDimension];
            ribbonControlSplitButton.Items.Add(createAngularDimensionButton);

            createRadiusDimensionButton = controlDefinitions.CreateRibbonControlButton(Globals.CommandCreateRadiusDimension);
            createRadiusDimensionButton.Text = Resources.RibbonControlButtonCreateRadiusDimension;
            createRadiusDimensionButton.RibbonControlSize = RibbonControlSize.RegularSize;
            createRadiusDimensionButton.Icon = Statics.CreateRadiusDimension;
            createRadiusDimensionButton.Handler = application.CommandManager.Commands[Globals.CommandCreateRadiusDimension];
            ribbonControlSplitButton.Items.Add(createRadiusDimensionButton);

            // Inserting at index 0 puts the split button ahead of the controls already in the
            // sub-group. Calling this again inserts a second split button.
            subGroup.Controls.Insert(0, ribbonControlSplitButton);
        }

        /// <summary>
        /// Static, so they hold the items from the most recent call to CreateRibbonButtons.
        /// </summary>
        private static RibbonControlButton createLinearDimensionButton;
        private static RibbonControlButton createAngularDimensionButton;
        private static RibbonControlButton createRadiusDimensionButton;

    }
}
