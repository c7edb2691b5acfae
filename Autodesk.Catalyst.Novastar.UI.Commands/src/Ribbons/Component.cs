/*
 * Builds the contextual "Component" ribbon page, which holds a single Materials group. Create
 * makes the page and then calls CreateMaterialsGroup, which returns a gallery bound to the
 * apply-material command. The gallery has one item for each material definition in the global
 * material library. Each item shows the material's display name and thumbnail and keeps the
 * definition itself in its Tag.
 */
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;

using Autodesk.Catalyst.Components.Interfaces.Names;

using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Materials.Objects;


namespace Autodesk.Catalyst.Novastar.UI.Commands.Ribbons
{
    class Component
    {
        //
        // Methods
        //

        internal static Autodesk.Catalyst.Components.Controls.Objects.RibbonPageGroup
            CreateMaterialsGroup(Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions controlDefinitions,
            Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            // The group uses the fixed model-materials group name, and its caption comes from
            // resources.
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(Autodesk.Catalyst.Components.Interfaces.Names.RibbonGroups.MaterialsForModel);
            group.Text = Resources.RibbonPageMaterials;
            string ribbonMaterialsApplyMaterial = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandModelApplyMaterial;
            // The gallery's identifier and its handler both come from the apply-material command
            // name. The cast throws InvalidCastException if that command does not implement
            // IRibbonControlGalleryHandler.
            RibbonControlGallery gallery = controlDefinitions.CreateRibbonControlGallery(ribbonMaterialsApplyMaterial);
            // Thumbnails are shown at 48 by 48 pixels.
            gallery.ImageSize = new System.Drawing.Size(48, 48);
            gallery.Handler = (Autodesk.Catalyst.Components.Interfaces.Controls.Handlers.IRibbonControlGalleryHandler)
                application.CommandManager.Commands[ribbonMaterialsApplyMaterial];
            group.Controls.Add(gallery);

            // A single group with an empty identifier holds every material item.
            RibbonControlGalleryGroup galleryGroup = controlDefinitions.CreateRibbonControlGalleryGroup("");
            gallery.Groups.Add(galleryGroup);

            // read materials if not already read
            Autodesk.Catalyst.Components.Materials.Objects.MaterialLibrary.Instance.ReadGlobalMaterials(false);                    

            // Items follow the library's enumeration order, and their number matches the number of
            // definitions; an empty library gives an empty gallery.
            foreach (MaterialDefinition materialDefinition in Autodesk.Catalyst.Components.Materials.Objects.MaterialLibrary.Instance.MaterialDefinitions)
            {
                RibbonControlGalleryItem item = controlDefinitions.CreateRibbonControlGalleryItem("");
                galleryGroup.Items.Add(item);
                item.Text = materialDefinition.DisplayName;
                item.Tag = materialDefinition;
                // Casting through object lets this compile whatever Thumbnail's declared type is.
                // At run time it throws unless the thumbnail is null or a Bitmap.
                item.Image = (System.Drawing.Bitmap)(object)materialDefinition.Thumbnail;
            }

            MaterialPreview.Clear();	// need to clear this out, since it has cached MaterialDefinitions

            return group;
        }

        internal static Autodesk.Catalyst.Components.Controls.Objects.RibbonPage
        Create(Autodesk.Catalyst.Components.Controls.Objects.ControlContext context,
               Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            // Component contextual tab
            Autodesk.Catalyst.Components.Controls.Objects.ControlDefinitions controlDefinitions =
                        context.ControlDefinitions;
            // A contextual page that is not merged, with a sort order of 65536 and the fixed
            // identifier "Catalyst-Page-Component".
            RibbonPage page = controlDefinitions.CreateRibbonPage("Catalyst-Page-Component");
            page.Text = "Component";
            page.Order = 65536;
            page.IsContextualPage = true;
            page.IsMergedContextualPage = false;

            // Materials group
            RibbonPageGroup group4 = CreateMaterialsGroup(controlDefinitions, application);
            page.Groups.Add(group4);

            return page;
        }
    }
}
