/*
 * Builds a ribbon page shown as "Surface" that holds one Materials group. Create calls
 * CreateMaterialsGroup, which fills a gallery with an item for every material definition in the
 * global material library. Selections in that gallery are handled by the command registered as
 * CommandModelApplyMaterial.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Materials.Objects;
using NovastarProperties = Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Ribbons
{
    internal class Mesh
    {
        /// <summary>
        /// Create 'Material' RibbonPageGroup
        /// </summary>
        /// <param name="controlDefinitions">The Control Definitions to work against</param>
        /// <param name="application">The Application to work against</param>
        /// <returns>The RibbonPageGroup of controls</returns>
        internal static RibbonPageGroup CreateMaterialsGroup(ControlDefinitions controlDefinitions,
                                                             Application application)

        {
            var group = controlDefinitions.CreateRibbonPageGroup(Autodesk.Catalyst.Components.Interfaces.Names.RibbonGroups.MaterialsForModel);
            group.Text = NovastarProperties.Resources.RibbonPageMaterials;
            var commandApplyMaterial = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandModelApplyMaterial;
            var applyMaterialGallery = controlDefinitions.CreateRibbonControlGallery(commandApplyMaterial);
            applyMaterialGallery.ImageSize = new Size(48, 48);
            // The command registered under this name must already exist in the command manager and
            // must implement IRibbonControlGalleryHandler, otherwise the cast throws.
            applyMaterialGallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[commandApplyMaterial];
            group.Controls.Add(applyMaterialGallery);
            // A single untitled gallery group holds every material item.
            var applyMaterialGalleryItems = controlDefinitions.CreateRibbonControlGalleryGroup(string.Empty);
            applyMaterialGallery.Groups.Add(applyMaterialGalleryItems);
            // The global materials are read before the loop so that MaterialDefinitions is filled
            // when it is enumerated.
            MaterialLibrary.Instance.ReadGlobalMaterials(false);
            foreach (var materialDefinition in MaterialLibrary.Instance.MaterialDefinitions)
            {
                var item = controlDefinitions.CreateRibbonControlGalleryItem(string.Empty);
                applyMaterialGalleryItems.Items.Add(item);
                item.Text = materialDefinition.DisplayName;
                // Storing the definition in Tag lets the gallery handler find out which material
                // an item stands for.
                item.Tag = materialDefinition;
                // The cast requires each Thumbnail to be a Bitmap or null; any other Image type
                // throws an InvalidCastException.
                item.Image = (Bitmap)materialDefinition.Thumbnail;
            }
            return group;
        }

        /// <summary>
        /// Create 'Mesh' RibbonPage
        /// </summary>
        /// <param name="context">The context within which we're creating controls</param>
        /// <param name="application">The Application to work against</param>
        /// <returns>The RibbonPage of controls</returns>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            var defs = context.ControlDefinitions;
            var page = defs.CreateRibbonPage("Catalyst-Page-Mesh");
            page.Text = "Surface";
            page.Order = 131072;
            page.Groups.Add(CreateMaterialsGroup(defs, application));
            return page;
        }
    }
}
