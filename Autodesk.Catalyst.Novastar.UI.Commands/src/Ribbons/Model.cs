/*
 * Builds the ribbon's selection group and keeps the rendering-styles gallery in step with the
 * active document. CreateSelectionGroup makes a Select button and a select-filter combo box whose
 * items each carry a selection mode in Tag, wiring both to commands looked up by name in the
 * application's command manager. CreateTheRenderingStylesGalleryGroup rebuilds a gallery group
 * with a clear-style item first and then one item per rendering style handle, each filled in by
 * UpdateRenderingStyleItem.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Selections;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Ribbons
{
    class Model
    {
        internal static RibbonPageGroup CreateSelectionGroup(ControlDefinitions controlDefinitions, Application application)
        {
            string commandSelectName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelect;
            RibbonControlButton selectButton = controlDefinitions.CreateRibbonControlButton(commandSelectName);
            selectButton.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.RibbonControlSelect;            
            selectButton.Icon = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.Home_Select;
            // The explicit cast throws if the registered command does not implement the button
            // handler interface; if the lookup yields null, the handler is simply null.
            selectButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandSelectName];

            string commandSelectFilterName = PlugIn.Globals.CommandSelectFilter;
            RibbonControlComboBox selectFilterComboBox = controlDefinitions.CreateRibbonControlComboBox(commandSelectFilterName);
            selectFilterComboBox.Text = Properties.Resources.RibbonComboboxSelectFilter;
            // Neither image nor text is shown on the combo box itself, though an image is still
            // assigned to it.
            selectFilterComboBox.ShowImage = false;
            selectFilterComboBox.ShowText = false;
            selectFilterComboBox.Image = Properties.Resources.SF_component.ToBitmap();

            selectFilterComboBox.Handler = (IRibbonControlComboBoxHandler)application.CommandManager.Commands[commandSelectFilterName];

            string commandSelectAllName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelectAll;
            RibbonControlComboBoxItem selectFilterAll = controlDefinitions.CreateRibbonControlComboBoxItem(commandSelectAllName);
            selectFilterAll.Image = Properties.Resources.SF_all.ToBitmap();
            selectFilterAll.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.ComboBoxItemSF_All;            
            // The All and Multiple Occurrences items both carry ActivationSelectionMode.Instance,
            // so code that reads only Tag cannot tell the two apart.
            selectFilterAll.Tag = ActivationSelectionMode.Instance;
            selectFilterComboBox.Items.Add(selectFilterAll);
            
            string commandSelectComponentName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelectComponent;
            RibbonControlComboBoxItem selectFilterComponent = controlDefinitions.CreateRibbonControlComboBoxItem(commandSelectComponentName);
            selectFilterComponent.Image = Properties.Resources.SF_component.ToBitmap();
            selectFilterComponent.Text = Properties.Resources.ComboBoxItemSF_Component;
            selectFilterComponent.Tag = PlugIn.PlugIn.ComponentSelectionMode;
            selectFilterComboBox.Items.Add(selectFilterComponent);

            string commandSelectGeometryName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelectGeometry;
            RibbonControlComboBoxItem selectFilterGeometry = controlDefinitions.CreateRibbonControlComboBoxItem(commandSelectGeometryName);
            selectFilterGeometry.Image = Properties.Resources.SF_geometry.ToBitmap();
            selectFilterGeometry.Text = Properties.Resources.ComboBoxItemSF_Geometry;
            selectFilterGeometry.Tag = PlugIn.PlugIn.GeometrySelectionMode;
            selectFilterComboBox.Items.Add(selectFilterGeometry);

            string commandSelectMultipleOccurrencesName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelectMultipleOccurrences;
            RibbonControlComboBoxItem selectFilterMultipleOccurrences = controlDefinitions.CreateRibbonControlComboBoxItem(commandSelectMultipleOccurrencesName);
            selectFilterMultipleOccurrences.Image = Properties.Resources.SF_multiple_occurances.ToBitmap();
            selectFilterMultipleOccurrences.Text = Properties.Resources.ComboBoxItemSF_Multiple_Occurrences;
            selectFilterMultipleOccurrences.Tag = ActivationSelectionMode.Instance;
            selectFilterComboBox.Items.Add(selectFilterMultipleOccurrences);

            string commandSelectNoneName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandSelectNone;
            RibbonControlComboBoxItem selectFilterNone = controlDefinitions.CreateRibbonControlComboBoxItem(commandSelectNoneName);
            // This item uses as Bitmap rather than ToBitmap, so Image is null if the resource is
            // not a Bitmap.
            selectFilterNone.Image = Properties.Resources.IconSelect as Bitmap;
            selectFilterNone.Text = Properties.Resources.ComboBoxItemSF_None;
            selectFilterNone.Tag = NoSelectionMode.Instance;
            selectFilterComboBox.Items.Add(selectFilterNone);

            // The subgroup name is a fresh GUID on each call, so every call creates a separate
            // subgroup instead of reusing one.
            RibbonPageSubGroup selectButtonSubgroup = controlDefinitions.CreateRibbonPageSubGroup(Guid.NewGuid().ToString());
            // The row break is placed before the combo box, so the filter sits on its own row
            // inside the subgroup.
            selectButtonSubgroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            selectButtonSubgroup.Controls.Add(selectFilterComboBox);

            // The group is created under a fixed id, while its visible caption comes from
            // resources.
            RibbonPageGroup selectGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Selection");
            selectGroup.Text = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.RibbonGroupSelection;
            selectGroup.Controls.Add(selectButton);
            selectGroup.Controls.Add(selectButtonSubgroup);

            return selectGroup;
        }

        private static void UpdateRenderingStyleItem(RenderingStyleHandle styleHandle, RibbonControlGalleryItem ctlGalleryItem)
        {
            // A missing handle, a missing style or a missing item leaves the gallery item
            // untouched.
            if (styleHandle == null || styleHandle.Style == null || ctlGalleryItem == null)
                return;

            RenderingStyle style = styleHandle.Style;

            ctlGalleryItem.Text = style.Name;
            // Tag holds the handle, not the style, so a chosen gallery item leads back to its
            // handle.
            ctlGalleryItem.Tag = styleHandle;

            ctlGalleryItem.Description = style.Description;
            ctlGalleryItem.Image = style.SmallImage;
            ctlGalleryItem.LargeImage = style.LargeImage;

            // Existing tooltips are cleared so that exactly one tooltip remains after each update.
            ctlGalleryItem.ToolTips.Clear();
            ToolTips tips = new ToolTips(style.UniqueStyleType);
            FullToolTip currentTip = new FullToolTip();
            // Each FullToolTip found overwrites the same fields, so the last one in the collection
            // wins; if there is none, the added tooltip stays empty and has no title.
            foreach (ToolTip t in tips)
            {
                FullToolTip tip = t as FullToolTip;
                if (tip != null)
                {
                    currentTip.Title = style.Name;
                    currentTip.ExpandedContent = tip.ExpandedContent;
                    currentTip.IsHelpEnabled = tip.IsHelpEnabled;
                    currentTip.Content = tip.Content;
                }
            }
            ctlGalleryItem.ToolTips.Add(currentTip);
        }

        #region Rendering Styles Gallery API

        internal static void CreateTheRenderingStylesGalleryGroup(RibbonControlGalleryGroup galleryGroup, ControlDefinitions controlDefinitions, Application app)
        {
            // Without an active document the gallery is left exactly as it was.
            if (app.ActiveDocument == null)
                return;

            RibbonControlGalleryItem unsetStyleItem = null;

            // On the first build the clear-style item is created with a null Tag, which sets it
            // apart from style items, whose Tag is a handle. Later builds reuse whatever item sits
            // at index 0.
            if (galleryGroup.Items.Count == 0)
            {
               string commandRenderingStylesClearStyleName = Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandRenderingStylesClearStyle;

               unsetStyleItem = controlDefinitions.CreateRibbonControlGalleryItem(commandRenderingStylesClearStyleName);
               unsetStyleItem.Text = Properties.Resources.RibbonControlGalleryItem;
               unsetStyleItem.Tag = null;
               unsetStyleItem.Description = string.Empty;
               unsetStyleItem.Image = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.UnsetStyle.ToBitmap();
               unsetStyleItem.LargeImage = Autodesk.Catalyst.Novastar.UI.Commands.Properties.Resources.UnsetStyle.ToBitmap();
            }
            else
                unsetStyleItem = galleryGroup.Items[0];

            // Clearing and re-adding keeps the clear-style item always first; if there are no
            // style handles, it is the only item left.
            galleryGroup.Items.Clear();
            galleryGroup.Items.Add(unsetStyleItem);

            if (app.ActiveDocument.RenderingStyleHandles == null || app.ActiveDocument.RenderingStyleHandles.Count == 0)
                return;

            int i = 0;
            foreach (RenderingStyleHandle styleHandle in app.ActiveDocument.RenderingStyleHandles)
            {
                // Item names follow the handle's position: three handles give
                // RenderingStyleGalleryItem0, 1 and 2, and the gallery then holds four items.
                string newGalleryItemName = "RenderingStyleGalleryItem" + i++;
                // Controls are looked up by name first, so later rebuilds update the existing item
                // definitions instead of creating them again.
                RibbonControlGalleryItem newGalleryItem = controlDefinitions.RibbonControls[newGalleryItemName] as RibbonControlGalleryItem;
                if (newGalleryItem == null) {
                    newGalleryItem = controlDefinitions.CreateRibbonControlGalleryItem(newGalleryItemName);
                }
                // A handle with no style still adds its item; a reused item keeps its earlier text
                // and images, and a new one stays blank.
                UpdateRenderingStyleItem(styleHandle, newGalleryItem);
                galleryGroup.Items.Add(newGalleryItem);
            }
        }

        #endregion

        #region Public methods

        internal static RibbonPage Create(ControlContext context, Application application)
        {
            return null;
        }

        #endregion
    }
}
