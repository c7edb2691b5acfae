/*
 * Builds the contextual ribbon page for image labels from three groups, added in this order: an
 * image label style group built here, then the layer group and the halo gap group shared with
 * AnnotationContext. Each group's caption and key tip are set after it is created, so the caption
 * given inside CreateImageLabelContextGroup is replaced. All controls come from the passed
 * ControlDefinitions, and the page is registered under Globals.RibbonPageImageLabelContext.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context
{
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using P = Autodesk.Catalyst.Novastar.UI.Annotations.Properties;

    /// <summary>
    /// The ribbon page for image label style.
    /// </summary>
    internal class ImageLabelContext
    {
        /// <summary>
        /// Creates this instance.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="application">The application.</param>
        /// <returns>The instance.</returns>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            var controlDefinitions = context.ControlDefinitions;

            var page = controlDefinitions.CreateRibbonPage(Globals.RibbonPageImageLabelContext);
            page.Text = P.Resources.AnnotationContextGlb;
            page.KeyTip = "A";
            page.Order = 1179648;
            page.IsContextualPage = true;
            // A contextual page that is shown as its own page rather than merged into another one.
            page.IsMergedContextualPage = false;

            var group = CreateImageLabelContextGroup(controlDefinitions, application);
            // Replaces the caption set inside CreateImageLabelContextGroup.
            group.Text = P.Resources.RibbonGroupImageLabelStyle;
            group.KeyTip = "ML";
            page.Groups.Add(group);

            // The shared placement group gets its own caption and key tip for this page.
            var layerGroup = AnnotationContext.CreateScreenPlacementContextGroup(controlDefinitions, application);
            layerGroup.Text = P.Resources.RibbonGroupLayer;
            layerGroup.KeyTip = "LG";
            page.Groups.Add(layerGroup);

            var haloGroup = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGroup.Text = P.Resources.Halo;
            haloGroup.KeyTip = "HG";
            page.Groups.Add(haloGroup);

            return page;
        }

        /// <summary>
        /// Create the group of the context.
        /// </summary>
        /// <param name="controlDefinitions">The <see cref="ControlDefinitions"/> instance.</param>
        /// <param name="application">The <see cref="Application"/> instance.</param>
        /// <returns>The instance.</returns>
        private static RibbonPageGroup CreateImageLabelContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // The group identifier is Globals.RibbonGroupAnnotationContext, not an
            // image-label-specific one.
            var group = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAnnotationContext);
            group.Text = P.Resources.RibbonGroupAnnotationStyle;

            // Line style menu button, created through the annotations ribbon utility; the final
            // argument is passed as true.
            var btn = Ribbons.Utility.CreateLineMenuBtn(controlDefinitions, application, Globals.LineStyle, true);
            group.Controls.Add(btn);

            group.Controls.Add(AnnotationContext.CreateImageShapeGallery(controlDefinitions, application));

            var labelBtn = AnnotationContext.CreateKeepRatioButton(controlDefinitions, application);
            group.Controls.Add(labelBtn);
            // The style gallery comes from the common commands ribbon utility, not from the
            // annotations one used for the line button.
            group.Controls.Add(Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));
            return group;
        }
    }
}
