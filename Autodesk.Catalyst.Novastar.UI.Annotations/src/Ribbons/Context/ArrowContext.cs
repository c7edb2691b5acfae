/*
 * Builds the contextual ribbon pages for selected arrows and selected image callouts. Each Create
 * defines a page under its Globals id, then defines groups, fills them with controls, and adds the
 * groups to the page in display order. The controls come from local helpers, the shared
 * Ribbons.Utility methods and the AnnotationContext group builders. Buttons and check boxes get
 * their handler from the command registered under the same id as the control, so those commands
 * must already be registered when the pages are built. The page ids are the ones the selection
 * categories look up, so these pages must exist before the categories are created.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context
{
    using System.Drawing;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using P = Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

    /// <summary>
    /// The contextual page shown while arrows are selected: their look (fill, outline, double
    /// head, style), their placement (flip, align, move, motion), their layer and their halo.
    /// </summary>
    internal class ArrowContext
    {
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            RibbonPage page = controlDefinitions.CreateRibbonPage(Globals.RibbonPageArrowContext);
            page.Text = P.Resources.AnnotationContextGlb;
            page.KeyTip = "A";
            // Both pages use the same caption, key tip "A" and order, and both are contextual
            // pages that are not marked as merged.
            page.Order = 1179648;
            page.IsContextualPage = true;
            page.IsMergedContextualPage = false;

            RibbonPageGroup styleGroup = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupArrowStyle);
            styleGroup.Text = P.Resources.RibbonGroupAnnotationStyle;
            styleGroup.KeyTip = "AS";
            styleGroup.Controls.Add(Ribbons.Utility.CreateFillMenuBtn(controlDefinitions, application, Globals.CommandFillColor));
            styleGroup.Controls.Add(Ribbons.Utility.CreateLineMenuBtn(controlDefinitions, application, Globals.LineStyle, true));
            // The double-head option is a check box, while the placement commands below are large
            // buttons.
            styleGroup.Controls.Add(CreateCheckBox(controlDefinitions, application, Globals.CommandArrowDoubleHead, P.Resources.ArrowDoubleHeaded, Statics.Linear_Arrow, "DH"));
            styleGroup.Controls.Add(Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));
            page.Groups.Add(styleGroup);

            RibbonPageGroup positionGroup = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupArrowPosition);
            // The placement group reuses the context menu button's caption. It holds the same
            // commands as the arrow context menu, except the double head.
            positionGroup.Text = P.Resources.ContextMenuArrowButtonText;
            positionGroup.KeyTip = "AP";
            positionGroup.Controls.Add(CreateButton(controlDefinitions, application, Globals.CommandFlipDirection, P.Resources.CommandFlipDirectionName, Statics.FlipDirection, "FD"));
            positionGroup.Controls.Add(CreateButton(controlDefinitions, application, Globals.CommandArrowAlign, P.Resources.CommandArrowAlignUserName, Statics.ArrowAlign, "AL"));
            positionGroup.Controls.Add(CreateButton(controlDefinitions, application, Globals.CommandArrowPosition, P.Resources.CommandArrowPositionName, Statics.ArrowMove, "MV"));
            positionGroup.Controls.Add(CreateButton(controlDefinitions, application, Globals.CommandCreateArrowForMotion, P.Resources.CommandArrowMotionUserName, Statics.ArrowMotion, "AM"));
            page.Groups.Add(positionGroup);

            // The layer and halo groups are built by AnnotationContext; only their key tips, and
            // the halo caption, are set here.
            RibbonPageGroup layerGroup = AnnotationContext.CreateLayerContextGroup(controlDefinitions, application);
            layerGroup.KeyTip = "LG";
            page.Groups.Add(layerGroup);

            RibbonPageGroup haloGroup = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGroup.Text = P.Resources.Halo;
            haloGroup.KeyTip = "HG";
            page.Groups.Add(haloGroup);

            return page;
        }

        /// <summary>
        /// Makes a large, vertically laid-out button whose handler is the command registered under
        /// commandId. The cast throws an InvalidCastException if that command does not implement
        /// IRibbonControlButtonHandler; a null command gives a null handler.
        /// </summary>
        private static RibbonControlButton CreateButton(ControlDefinitions controlDefinitions, Application application, string commandId, string text, Icon icon, string keyTip)
        {
            RibbonControlButton button = controlDefinitions.CreateRibbonControlButton(commandId);
            button.Text = text;
            button.Icon = icon;
            button.KeyTip = keyTip;
            button.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            button.RibbonControlSize = RibbonControlSize.Large;
            button.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            return button;
        }

        private static RibbonControlCheckBox CreateCheckBox(ControlDefinitions controlDefinitions, Application application, string commandId, string text, Icon icon, string keyTip)
        {
            // Same as CreateButton, but it makes a check box, which takes its orientation from the
            // button's layout enum.
            RibbonControlCheckBox checkBox = controlDefinitions.CreateRibbonControlCheckBox(commandId);
            checkBox.Text = text;
            checkBox.Icon = icon;
            checkBox.KeyTip = keyTip;
            checkBox.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            checkBox.RibbonControlSize = RibbonControlSize.Large;
            checkBox.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            return checkBox;
        }
    }

    /// <summary>
    /// The contextual page shown while image callouts are selected: as for image labels, with
    /// their leader and arrowhead galleries.
    /// </summary>
    internal class ImageCalloutContext
    {
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            RibbonPage page = controlDefinitions.CreateRibbonPage(Globals.RibbonPageImageCalloutContext);
            page.Text = P.Resources.AnnotationContextGlb;
            page.KeyTip = "A";
            page.Order = 1179648;
            page.IsContextualPage = true;
            page.IsMergedContextualPage = false;

            // Image callouts get a single style group. The arrowhead and shape galleries are added
            // only when their builders return one, while the line menu, leader gallery, keep-ratio
            // button and style gallery are always added.
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAnnotationContext);
            group.Text = P.Resources.RibbonGroupImageLabelStyle;
            group.KeyTip = "ML";
            RibbonControlGallery arrowheads = AnnotationContext.CreateArrowheadGallery(controlDefinitions, application);
            if (arrowheads != null)
            {
                group.Controls.Add(arrowheads);
            }
            group.Controls.Add(Ribbons.Utility.CreateLineMenuBtn(controlDefinitions, application, Globals.LineStyle, true));
            RibbonControlGallery shapes = AnnotationContext.CreateImageShapeGallery(controlDefinitions, application);
            if (shapes != null)
            {
                group.Controls.Add(shapes);
            }
            group.Controls.Add(AnnotationContext.CreateLeaderGallery(controlDefinitions, application, false));
            group.Controls.Add(AnnotationContext.CreateKeepRatioButton(controlDefinitions, application));
            group.Controls.Add(Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));
            page.Groups.Add(group);

            // For callouts the layer group comes from the screen-placement builder and gets its
            // caption here, unlike the layer group on the arrow page.
            RibbonPageGroup layerGroup = AnnotationContext.CreateScreenPlacementContextGroup(controlDefinitions, application);
            layerGroup.Text = P.Resources.RibbonGroupLayer;
            layerGroup.KeyTip = "LG";
            page.Groups.Add(layerGroup);

            RibbonPageGroup haloGroup = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGroup.Text = P.Resources.Halo;
            haloGroup.KeyTip = "HG";
            page.Groups.Add(haloGroup);

            return page;
        }
    }
}
