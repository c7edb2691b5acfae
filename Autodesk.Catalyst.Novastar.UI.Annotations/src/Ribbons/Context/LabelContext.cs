/*
 * Builds the contextual ribbon page shown for label annotations. Create gets a page from the
 * context's ControlDefinitions and marks it as contextual and not merged. It then appends five
 * groups in sequence: font, label style, size, screen placement and halo gap. Most of these come
 * from shared helpers in Utility and AnnotationContext. CreateLabelContextGroup assembles the
 * label style group from fill-color and line menu buttons plus shape and style galleries.
 */
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.UI;
using Autodesk.Catalyst.UI.Common.Utility;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context
{
    class LabelContext
    {
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            // The page is created under the Globals.RibbonPageTextBoxContext identifier, while its
            // caption comes from the annotation context resource.
            RibbonPage labelContextPage = controlDefinitions.CreateRibbonPage(Globals.RibbonPageTextBoxContext);
            labelContextPage.Text = Properties.Resources.AnnotationContextGlb;
            // The page key tip is a single letter; each group below gets its own two-letter key
            // tip.
            labelContextPage.KeyTip = "A";
            labelContextPage.Order = 1179648;
            labelContextPage.IsContextualPage = true;
            labelContextPage.IsMergedContextualPage = false;


            //create the font group
            RibbonPageGroup fontgrp = Utility.CreateFontGroup(controlDefinitions, application, "font");
            fontgrp.Text = Properties.Resources.FontGlb;
            fontgrp.KeyTip = "FT";
            labelContextPage.Groups.Add(fontgrp);
            //create the label style group
            RibbonPageGroup labelStyleGroup = CreateLabelContextGroup(controlDefinitions, application);
            labelStyleGroup.Text = Properties.Resources.RibbonGroupLabelStyle;
            labelStyleGroup.KeyTip = "LS";
            labelContextPage.Groups.Add(labelStyleGroup);
            //create the size group
            RibbonPageGroup sizeGroup = AnnotationContext.CreateSizeContextGroup(controlDefinitions, application);
            labelStyleGroup.Text = Properties.Resources.RibbonGroupLabelStyle;
            labelContextPage.Groups.Add(sizeGroup);
            //create the screen placement group
            RibbonPageGroup screenPlacementGroup = AnnotationContext.CreateScreenPlacementContextGroup(controlDefinitions, application);
            // The screen placement group is captioned with the layer resource string.
            screenPlacementGroup.Text = Properties.Resources.RibbonGroupLayer;
            screenPlacementGroup.KeyTip = "LG";
            labelContextPage.Groups.Add(screenPlacementGroup);
            //create the halo gap group
            RibbonPageGroup haloGapGroup = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGapGroup.Text = Properties.Resources.Halo;
            haloGapGroup.KeyTip = "HG";
            labelContextPage.Groups.Add(haloGapGroup);

            return labelContextPage;
        }

        private static RibbonPageGroup CreateLabelContextGroup(ControlDefinitions controlDefinitions,
                                                                 Application application)
        {
            // The caption set here is replaced by the caller, which sets the group's Text to the
            // label style resource after this method returns.
            RibbonPageGroup pageGroup = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAnnotationContext);
            pageGroup.Text = Properties.Resources.RibbonGroupAnnotationStyle;

            //ribbon for fill color start.
            RibbonControlMenuButton fillColorMenuBtn = Utility.CreateFillMenuBtn(controlDefinitions, application, Globals.CommandFillColor);
            // The fill menu button is bound to the Globals.CommandFillColor command identifier,
            // and the line menu button to Globals.LineStyle.
            pageGroup.Controls.Add(fillColorMenuBtn);

            //ribbon for line color start.
            RibbonControlMenuButton lineMenuBtn = Utility.CreateLineMenuBtn(controlDefinitions, application, Globals.LineStyle, true);
            pageGroup.Controls.Add(lineMenuBtn);

            //ribbon for Shape gallary
            pageGroup.Controls.Add(AnnotationContext.CreateShapeGallery(controlDefinitions, application));

            //ribbon for Style gallary
            pageGroup.Controls.Add(Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));

            return pageGroup;
        }
    }
}
