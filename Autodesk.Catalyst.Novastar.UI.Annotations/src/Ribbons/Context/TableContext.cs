/*
 * Builds the contextual ribbon page for tables. Create makes the page and then adds four groups in
 * a fixed sequence: font, table style, layers and halo. The font, layers and halo groups come from
 * shared builders in Utility and AnnotationContext. Only the style group is assembled here, by
 * CreateTableContextGroup, which collects the fill, line, alignment and style-gallery controls.
 * The caller sets each group's caption and key tip after the builder returns.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context
{
    class TableContext
    {
        /// <summary>
        /// Creates a new Table Context ribbon page
        /// </summary>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;
            RibbonPage tableContextPage = controlDefinitions.CreateRibbonPage(Globals.RibbonPageTableContext);
            tableContextPage.Text = Resources.AnnotationContextGlb;
            tableContextPage.KeyTip = KeyTipManager.CONTEXT_RIBBON_PAGE;
            tableContextPage.Order = 1179648u;
            // Flags the page as a contextual page that is kept separate rather than merged with
            // other contextual pages.
            tableContextPage.IsContextualPage = true;
            tableContextPage.IsMergedContextualPage = false;

            // Create the font group
            RibbonPageGroup fontGroup = Utility.CreateFontGroup(controlDefinitions, application, "font");
            fontGroup.Text = Resources.FontGlb;
            fontGroup.KeyTip = KeyTipManager.FONT_GROUP;
            // Groups.Add appends, so the font group comes first in tableContextPage.Groups.
            // Reordering these blocks reorders the collection.
            tableContextPage.Groups.Add(fontGroup);

            // Create an Table context group

            RibbonPageGroup tableContextGroup = CreateTableContextGroup(controlDefinitions, application);
            // This caption replaces the RibbonGroupAnnotationStyle text that
            // CreateTableContextGroup assigned, because this line runs after the helper returns.
            tableContextGroup.Text = Resources.RibbonGroupTableStyle;
            // The table style group reuses the LABEL_STYLE_GROUP key tip ("LS") rather than having
            // one of its own.
            tableContextGroup.KeyTip = KeyTipManager.LABEL_STYLE_GROUP;
            tableContextPage.Groups.Add(tableContextGroup);

            // Create the layers group
            RibbonPageGroup layersGroup = AnnotationContext.CreateLayerContextGroup(controlDefinitions, application);
            // AnnotationContext builds the layer and halo groups, and this page sets only their
            // captions and key tips.
            layersGroup.Text = Resources.RibbonGroupLayer;
            layersGroup.KeyTip = KeyTipManager.LAYER_GROUP;
            tableContextPage.Groups.Add(layersGroup);

            // Create the halo gap group
            RibbonPageGroup haloGroup = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGroup.Text = Resources.Halo;
            haloGroup.KeyTip = KeyTipManager.HALO_GROUP;
            tableContextPage.Groups.Add(haloGroup);

            return tableContextPage;
        }


        /// <summary>
        /// Creates the annotation context group
        /// </summary>
        private static RibbonPageGroup CreateTableContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Create the group
            RibbonPageGroup contextGroup = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAnnotationContext);
            // The group is registered under Globals.RibbonGroupAnnotationContext, not a
            // table-specific id. Create overwrites this caption with the table style text.
            contextGroup.Text = Resources.RibbonGroupAnnotationStyle;

            // Create the fill menu button
            RibbonControlMenuButton fillBtn = Utility.CreateFillMenuBtn(controlDefinitions, application, Globals.CommandFillColor);
            contextGroup.Controls.Add(fillBtn);

            // Create the line menu button
            RibbonControlMenuButton asLineMenuBtn = Utility.CreateLineMenuBtn(controlDefinitions, application, Globals.LineStyle, false);
            contextGroup.Controls.Add(asLineMenuBtn);

            // Create the change alignment button
            RibbonControlMenuButton tableAlignmentBtn = Utility.CreateTableAlignmentMenuBtn(controlDefinitions, application, Globals.CommandTableAnnotationAlignment);
            contextGroup.Controls.Add(tableAlignmentBtn);

            // Create the change the annotation styles button
            contextGroup.Controls.Add(Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));

            // The group holds, in order, the fill menu, line menu, table alignment menu and style
            // gallery.
            return contextGroup;
        }
    }
}
