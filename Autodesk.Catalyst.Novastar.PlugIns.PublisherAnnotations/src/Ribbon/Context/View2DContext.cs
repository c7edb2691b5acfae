/*
 * Assembles the contextual ribbon page for 2D views from five groups, added in this order: the
 * shared layer context group, a style group with fill, line, shape and style controls, a scale
 * menu, a layer manager button and the shared halo gap context group. Each control gets its
 * handler by looking up a command in the application's command manager and casting it to the
 * handler interface that control needs, so those commands must already be registered when Create
 * is called.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;
using Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
    internal class View2DContext
    {
        /// <summary>
        /// The page is marked contextual and not merged, and the order of groups on the page
        /// follows the order of the Add calls below.
        /// </summary>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            var controlDefinitions = context.ControlDefinitions;

            var page = controlDefinitions.CreateRibbonPage(Globals.RibbonPageContext2DView);
            page.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.AnnotationContextGlb;
            page.KeyTip = "A";
            page.Order = 1179648;
            page.IsContextualPage = true;
            page.IsMergedContextualPage = false;
                        
            //Layer context
            var layerContext = AnnotationContext.CreateLayerContextGroup(controlDefinitions, application);
            // The shared layer context group gets this page's own text and key tip after creation,
            // while the halo gap group below keeps its text and only gets a key tip.
            layerContext.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.RibbonGroupLayer;
            layerContext.KeyTip = "LG";
            page.Groups.Add(layerContext);

            //background colors
            RibbonPageGroup backgroundGroup = CreateBackgroundGroup(controlDefinitions, application);
            page.Groups.Add(backgroundGroup);

            //scale factor group
            RibbonPageGroup backgroundGroup2D = CreateScaleFactorSplitButton(controlDefinitions, application);
            page.Groups.Add(backgroundGroup2D);
            //edit layers group
            RibbonPageGroup layersListGroup = CreateLayersGroup(controlDefinitions, application);
            page.Groups.Add(layersListGroup);

            //Halo Gap context 
            var haloGapContext = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGapContext.KeyTip = "HG";

            page.Groups.Add(haloGapContext);

            return page;
        }

        private static RibbonPageGroup CreateBackgroundGroup(ControlDefinitions controlDefinitions, Application application)
        {
            var group = controlDefinitions.CreateRibbonPageGroup(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.RibbonGroupAnnotationContext);
            group.Text = Properties.Resources.RibbonGroupDWGStyle;
            // The fill and line menu buttons come from the annotation ribbon utility and are bound
            // to the fill color command and the line style entry; the shape and style galleries
            // follow them in that order within the group.
            group.Controls.Add(Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Utility.CreateFillMenuBtn(controlDefinitions, application, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandFillColor));
            group.Controls.Add(Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Utility.CreateLineMenuBtn(controlDefinitions, application, Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.LineStyle, true));

            group.Controls.Add(AnnotationContext.CreateShapeGallery(controlDefinitions, application));
            group.Controls.Add(Autodesk.Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));

            return group;
        }

        private static RibbonPageGroup CreateLayersGroup(ControlDefinitions controlDefinitions, Application application)
        {
            var group = controlDefinitions.CreateRibbonPageGroup(Globals.CommandEditLayersGroup);
            group.Text = Resources.GroupLayerManger;
            var layerDef = controlDefinitions.CreateRibbonControlButton(Globals.CommandEditLayers);
            layerDef.Text = Resources.CmdLayerManager;
            layerDef.Icon = Novastar.PlugIns.PublisherAnnotations.Plugin.Globals.Layers;
            layerDef.KeyTip = "LM";
            layerDef.ShowImage = true;
            layerDef.RibbonControlSize = RibbonControlSize.Large;
            layerDef.ShowText = true;
            // The command registered under CommandEditLayers must implement
            // IRibbonControlButtonHandler, or this explicit cast throws.
            layerDef.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Globals.CommandEditLayers];
            group.Controls.Add(layerDef);

            return group;
        }

        private static RibbonPageGroup CreatePaddingGroup(ControlDefinitions controlDefinitions, Application application)
        {
            var group = controlDefinitions.CreateRibbonPageGroup(Globals.CommandPaddingGroup);
            group.Text = Resources.RibbonPaddingGroup;
            var slider = controlDefinitions.CreateRibbonControlSlider(Globals.CommandPadding);
            slider.Maximum = 150.0f;
            slider.Minimum = 50.0f;
            slider.IsSnapToTickEnabled = true;
            slider.TickPlacement = TickPlacement.BottomRight;
            slider.Ticks = new double[] { 50, 75, 85, 90, 95, 100, 105, 110, 115, 125, 150 };
            slider.Handler = (IRibbonControlSliderHandler)application.CommandManager.Commands[Globals.CommandPadding];
            slider.Width = 150.0f;
            slider.TickPlacement = TickPlacement.BottomRight;
            slider.ShowText = true;
            slider.RibbonControlSize = RibbonControlSize.Medium;
            group.Controls.Add(slider);
            return group;
        }

        
        private static RibbonPageGroup CreateScaleFactorSplitButton(ControlDefinitions controlDefinitions, Application application)
        {
            // The group reuses the padding group id and title, and the menu button below is keyed
            // by the padding command id.
            var group = controlDefinitions.CreateRibbonPageGroup(Globals.CommandPaddingGroup);
            group.Text = Resources.RibbonPaddingGroup;

            string cmdinfo = Globals.CommandPadding;

            var manualsplit = controlDefinitions.CreateRibbonControlMenuButton(cmdinfo);
            // The button is a plain, non-split drop-down that does not track a current item;
            // choosing a percentage goes straight to that item's handler.
            manualsplit.IsSynchronizedWithCurrentItem = false;
            manualsplit.IsSplit = false;
            manualsplit.ShowText = true;
            manualsplit.ShowImage = true;
            manualsplit.RibbonControlSize = RibbonControlSize.Large;
            manualsplit.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            manualsplit.Icon = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Statics.ScaleDetailView;
            manualsplit.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.ScaleDwg;

            // Each value becomes one menu item; for 95 the item shows "95%" and carries the
            // integer 95 in its Tag, which is the only per-item data besides its text.
            int[] val = { 50, 80, 95, 100,105,120,150 };
            int count = 0;
            foreach(int v in val)
            {
                // A new GUID per item gives every menu item a distinct id, since all the items
                // share one command.
                var item = controlDefinitions.CreateRibbonControlMenuItem(System.Guid.NewGuid().ToString());
                item.Text = string.Format("{0}%", v);
                item.ShowText = true;
                // Items are not checkable, so no item shows a check mark for the current scale.
                item.IsCheckable = false;
                item.IsChecked = false;
                item.Tag = v;
                // All items share the padding command as their handler, cast to
                // IRibbonControlMenuItemHandler.
                item.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[Globals.CommandPadding];
                manualsplit.Items.Add(item);
                count++;
            }
            group.Controls.Add(manualsplit);
            
            return group;
        }
    }
}
