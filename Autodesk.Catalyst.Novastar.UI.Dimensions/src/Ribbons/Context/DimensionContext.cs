/*
 * Builds the contextual dimension ribbon page and related dimension controls from a
 * ControlContext's ControlDefinitions. Create declares local functions that capture its
 * application parameter and combines them with the shared Utility and AnnotationContext helpers to
 * build six groups, which it adds to the page in a fixed order. The buttons, checkbox and gallery
 * built here take their Handler from application.CommandManager.Commands using the same Globals or
 * AnnotationGlobals key they use as control id, so those commands are looked up while the ribbon
 * is built. The arrowhead gallery is filled from the ShapeService with the arrowhead shapes that
 * are not in a fixed exclusion list.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Resources = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources;
using AnnotationGlobals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;
using System.Linq;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Ribbons.Context
{
    using ControlContext = Autodesk.Catalyst.Components.Controls.Objects.ControlContext;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    internal class DimensionContext
    {
        /// <summary>
        /// Returns the page with the Font, Style, Text, Unit, Plane and HaloGap groups added in
        /// that order; the local functions below run only when the steps after them call them.
        /// </summary>
        internal static RibbonPage Create(ControlContext context, Application application)
        {
            #region Local Methods

            #region CreateDimensionContextStyleGroup Method

            // Style group holds, in order, the arrowhead dropdown gallery, a line menu button
            // built for AnnotationGlobals.LineStyle with the flag set to true, and the shared text
            // style gallery.
            RibbonPageGroup CreateDimensionContextStyleGroup(ControlDefinitions controlDefinitions)
            {
                RibbonPageGroup rpg = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupDimensionStyle);
                rpg.Text = Resources.RibbonGroupDimensionStyle;
                rpg.KeyTip = "S";

                // Create Arrowhead
                RibbonControlGallery rcgArrowhead = CreateArrowheadGallery(controlDefinitions, application);
                rpg.Controls.Add(rcgArrowhead);

                //Contains the controls embedded in the Line Menubutton in the contextual Dimension Styles Group
                RibbonControlMenuButton splitMenuButtonLineStyleUnit = Utility.CreateLineMenuBtn(controlDefinitions, application, AnnotationGlobals.LineStyle, true);
                rpg.Controls.Add(splitMenuButtonLineStyleUnit);

                //!-- Text Style Control --!
                RibbonControlGallery rcgTextStyle = Catalyst.Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application);
                rpg.Controls.Add(rcgTextStyle);

                return rpg;
            }

            #endregion

            #region CreateDimensionContextTextGroup Method

            // Text group holds Edit and Reset text buttons, each bound to the command registered
            // under its own control id, followed by a precision menu button built for
            // Globals.CommandDimensionPrecision.
            RibbonPageGroup CreateDimensionContextTextGroup(ControlDefinitions controlDefinitions)
            {
                var commandManager = application.CommandManager;

                RibbonPageGroup rpg = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupDimensionText);
                rpg.Text = Resources.RibbonGroupDimensionText;
                rpg.KeyTip = "T";

                RibbonControlButton cmdXrefEditText = controlDefinitions.CreateRibbonControlButton(Globals.CommandEditDimensionText);
                cmdXrefEditText.Text = Resources.EditDimensionText;
                cmdXrefEditText.Icon = Statics.EditText;
                cmdXrefEditText.Handler = commandManager.Commands[Globals.CommandEditDimensionText];
                cmdXrefEditText.RibbonControlSize = RibbonControlSize.MediumOnly;
                rpg.Controls.Add(cmdXrefEditText);
                RibbonControlButton cmdXrefResetText = controlDefinitions.CreateRibbonControlButton(Globals.CommandResetDimensionText);
                cmdXrefResetText.Text = Resources.ResetDimensionText;
                cmdXrefResetText.Icon = Statics.ResetText;
                cmdXrefResetText.Handler = commandManager.Commands[Globals.CommandResetDimensionText];
                cmdXrefResetText.RibbonControlSize = RibbonControlSize.MediumOnly;
                rpg.Controls.Add(cmdXrefResetText);

                RibbonControlMenuButton cmdRmbTextPrecision =
                    Utility.CreatePrecisionGroup(controlDefinitions, application, Globals.CommandDimensionPrecision);
                rpg.Controls.Add(cmdRmbTextPrecision);

                return rpg;
            }

            #endregion

            #region CreateDimensionContextUnitGroup Method

            // Unit group holds one unit menu button for Globals.CommandChangeUnit; its size is set
            // to MediumOnly after Utility creates it, replacing whatever size the helper chose.
            RibbonPageGroup CreateDimensionContextUnitGroup(ControlDefinitions controlDefinitions)
            {
                RibbonPageGroup rpg = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupUnit);
                rpg.Text = Resources.RibbonGroupUnit;
                rpg.KeyTip = "U";

                RibbonControlMenuButton cmdRmbDimensionLinearUnit = Utility.CreateUnitGroup(controlDefinitions, application, Globals.CommandChangeUnit);
                cmdRmbDimensionLinearUnit.RibbonControlSize = RibbonControlSize.MediumOnly;
                rpg.Controls.Add(cmdRmbDimensionLinearUnit);

                return rpg;
            }

            #endregion

            #region CreateDimensionContextEditPlaneGroup

            // Plane group holds one medium button bound to the command registered under
            // Globals.CommandEditDimensionPlane.
            RibbonPageGroup CreateDimensionContextEditPlaneGroup(ControlDefinitions controlDefinitions)
            {
                RibbonPageGroup rpg = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupPlane);
                rpg.Text = Resources.RibbonGroupDimensionPlane;
                rpg.KeyTip = "P";

                RibbonControlButton editPlaneButton = controlDefinitions.CreateRibbonControlButton(Globals.CommandEditDimensionPlane);
                editPlaneButton.Text = Resources.RibbonControlButtonEditPlane;
                editPlaneButton.Icon = Statics.EditPlane;
                editPlaneButton.Handler = application.CommandManager.Commands[Globals.CommandEditDimensionPlane];
                editPlaneButton.RibbonControlSize = RibbonControlSize.MediumOnly;
                rpg.Controls.Add(editPlaneButton);

                return rpg;
            }
            #endregion

            #endregion

            ControlDefinitions cd = context.ControlDefinitions;

            RibbonPage rp = cd.CreateRibbonPage(Globals.RibbonPageDimensionContext);
            rp.Text = Resources.DimensionContextGlb;
            rp.KeyTip = "D";
            // Marked contextual and not merged; DimensionSelection.Create later fetches this page
            // by the same Globals key and adds it to its category.
            rp.IsContextualPage = true;
            rp.IsMergedContextualPage = false;

            // Font group
            RibbonPageGroup rpgFont = Utility.CreateFontGroup(cd, application, "font");
            rpgFont.Text = Resources.FontGlb;
            rpgFont.KeyTip = "FT"; 
            rp.Groups.Add(rpgFont);

            //Style group
            RibbonPageGroup rpgStyle = CreateDimensionContextStyleGroup(cd);
            rp.Groups.Add(rpgStyle);

            //Text group
            RibbonPageGroup rpgText = CreateDimensionContextTextGroup(cd);
            rp.Groups.Add(rpgText);

            //Unit group
            RibbonPageGroup rpgUnit = CreateDimensionContextUnitGroup(cd);
            rp.Groups.Add(rpgUnit);

            //Plane group
            RibbonPageGroup rpgPlane = CreateDimensionContextEditPlaneGroup(cd);
            rp.Groups.Add(rpgPlane);

            // HaloGap Group
            RibbonPageGroup rpgHaloGap = AnnotationContext.CreateHaloGapContextGroup(cd, application);
            rp.Groups.Add(rpgHaloGap);

            return rp;

        }

        #region Dimension Arrowhead controls

        /// <summary>
        /// Builds a group with one large vertical checkbox. Its handler is the command registered
        /// under Globals.CommandDiameterDimension, the identifier CommandDiameterDimension reports,
        /// whose OnUpdateUI sets Checked to true, false or null for a mixed selection.
        /// </summary>
        internal static RibbonPageGroup CreateDimensionTypeContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupDimensionType);
            group.Text = Resources.RibbonGroupDimensionType;

            string cmdDiameter = Globals.CommandDiameterDimension;
            RibbonControlCheckBox checkBoxDiameter = controlDefinitions.CreateRibbonControlCheckBox(cmdDiameter);
            checkBoxDiameter.Text = Resources.DiameterDimensionType;
            checkBoxDiameter.KeyTip = "DT";
            checkBoxDiameter.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            checkBoxDiameter.RibbonControlSize = RibbonControlSize.LargeOnly;
            checkBoxDiameter.Handler = application.CommandManager.Commands[cmdDiameter];
            group.Controls.Add(checkBoxDiameter);
            
            return group;
        }

        /// <summary>
        /// Builds a dropdown gallery of arrowhead shapes bound to the annotation edit-arrowhead
        /// command. Returns null when the ShapeService is missing or has no shapes; otherwise it
        /// returns the gallery with one group holding an item for each arrowhead shape that is not
        /// excluded.
        /// </summary>
        internal static RibbonControlGallery CreateArrowheadGallery(ControlDefinitions controlDefinitions, Application application)
        {
            string cmd = AnnotationGlobals.CommandEditArrowhead;
            RibbonControlGallery gallery = controlDefinitions.CreateRibbonControlGallery(cmd);
            gallery.Text = Resources.ArrowHeadNameGlb;
            gallery.KeyTip = "AH";
            gallery.LargeImage = Statics.Terminator;
            gallery.GalleryMode = GalleryMode.Dropdown;
            gallery.NumberOfColumns = 3;
            gallery.Width = 120;
            gallery.ItemWidth = 120;
            // Item height follows the gallery's image size plus 20; for example, a 32-pixel image
            // height gives 52-pixel items.
            gallery.ItemHeight = gallery.ImageSize.Height + 20;
            gallery.DropDownWidth = 420;
            gallery.MaxDropDownHeight = 250;
            gallery.Handler = application.CommandManager.Commands[cmd];

            RibbonControlGalleryGroup group = controlDefinitions.CreateRibbonControlGalleryGroup(Globals.RibbonGroupArrowhead);

            // The as cast gives null when the service returned is not a ShapeService, and that
            // case goes through the same null return as a missing service.
            var shapeService = application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;

            // The gallery and its group are already created at this point, but when this check
            // returns null the group is never added to the gallery.
            if (shapeService == null || shapeService.Shapes == null || shapeService.Shapes.Count <= 0) { return null; }

            IList<Guid> exclusiveArrowheads = GetExclusiveArrowhead();

            foreach (var elem in shapeService.Shapes)
            {
                // A shape is kept only if IsArrowHead is true and its UniqueIdentifier is not in
                // the exclusion list; Contains scans that short list once per shape.
                if (!elem.IsArrowHead || exclusiveArrowheads.Contains(elem.UniqueIdentifier)) continue;

                group.Items.Add(CreateControlForShape(controlDefinitions, elem));
            }

            gallery.Groups.Add(group);

            return gallery;
        }

        /// <summary>
        /// The item id is the shape's GUID as a string, and Tag holds the same GUID as a Guid
        /// value, so each item maps back to exactly one shape.
        /// </summary>
        private static RibbonControlGalleryItem CreateControlForShape(ControlDefinitions controlDefinitions, Shape shape)
        {
            var item = controlDefinitions.CreateRibbonControlGalleryItem(
                shape.UniqueIdentifier.ToString());
            item.Text = shape.Name;
            item.Image = shape.SmallBitmap;
            item.LargeImage = shape.LargeBitmap;
            item.Tag = shape.UniqueIdentifier;
            return item;
        }

        /// <summary>
        /// Builds a new list on every call holding the same five fixed shape GUIDs; shapes with
        /// these identifiers are left out of the arrowhead gallery.
        /// </summary>
        private static IList<Guid> GetExclusiveArrowhead()
        {
            var exclusiveArrowheads = new List<Guid>();

            if (exclusiveArrowheads.Count == 0)
            {
                exclusiveArrowheads.Add(new Guid("{58D9CCBC-2501-4b94-895F-BDC50BA5A11A}"));
                exclusiveArrowheads.Add(new Guid("{7D2CDF61-5C49-4a2b-8385-6D4B6E59617D}"));
                exclusiveArrowheads.Add(new Guid("{479B4F92-4BF2-4a11-8EF6-5F9F81FFB7CC}"));
                exclusiveArrowheads.Add(new Guid("{2FDEAFE4-905F-4319-8E3A-1664155BA4AF}"));
                exclusiveArrowheads.Add(new Guid("{1BD766AC-9AED-4b3e-BC28-7429DBB0A9C9}"));
            }

            return exclusiveArrowheads;
        }

        #endregion
    }
}
