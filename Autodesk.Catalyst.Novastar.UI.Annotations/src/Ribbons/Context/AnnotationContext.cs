/*
 * Builds the contextual ribbon page shown for annotations and the galleries, check boxes and menu
 * buttons on it. Create is the entry point: it calls the group builders in a fixed sequence and
 * adds each returned group to the page. Each control is created through ControlDefinitions with a
 * command tag, and the same tag is used to look up its handler in the application's
 * CommandManager, so the control and its command stay paired by that string. The shape galleries
 * are filled from the ShapeService, while the leader gallery is filled from a fixed list of three
 * leader types.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
using Shape = Autodesk.Catalyst.Components.Shapes.Objects.Shape;


namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context
{
    /// <summary>
    /// Stateless holder of static builders; every method returns freshly created controls, and
    /// nothing is cached between calls.
    /// </summary>
    public class AnnotationContext
    {

        /// <summary>
        /// Assembles the page from six groups added in this sequence: font, callout style,
        /// associate property, size, layer/screen placement and halo gap. Several builders set
        /// their own Text, and the assignments here overwrite or repeat that value, so a group's
        /// label is settled here, after its builder returns.
        /// </summary>
        public static RibbonPage Create(ControlContext context, Autodesk.Catalyst.Components.Framework.Objects.Application application)
        {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;
            RibbonPage annotationPage = controlDefinitions.CreateRibbonPage(Globals.RibbonPageAnnotationContext);
            annotationPage.Text = Properties.Resources.AnnotationContextGlb;
            // The page key tip is a single letter, while the groups below use two-letter tips.
            annotationPage.KeyTip = "A";
            annotationPage.Order = 1179648u;
            // Marked contextual and not merged, so the page is handled separately from the main
            // tabs rather than folded into another contextual page.
            annotationPage.IsContextualPage = true;
            annotationPage.IsMergedContextualPage = false;


            //font group
            RibbonPageGroup fontGrp = Utility.CreateFontGroup(controlDefinitions, application, "font");
            // The font group is created by a shared helper, so its label and key tip are replaced
            // here for this page.
            fontGrp.Text = Properties.Resources.FontGlb;
            fontGrp.KeyTip = "FT";
            annotationPage.Groups.Add(fontGrp);

            // annoation context group
            RibbonPageGroup annotationContextGroup = CreateAnnoationContextGroup(controlDefinitions, application);
            // CreateAnnoationContextGroup leaves Text unset, so this is the only place the callout
            // style group gets its label.
            annotationContextGroup.Text = Properties.Resources.CalloutStyleGlb;
            annotationContextGroup.KeyTip = "CS";
            annotationPage.Groups.Add(annotationContextGroup);

            // associate property
            RibbonPageGroup AssociatePropertyGrp = CreateAssociatePropertyGroup(controlDefinitions, application);
            // No Text or KeyTip is set here because CreateAssociatePropertyGroup already assigns
            // both.
            annotationPage.Groups.Add(AssociatePropertyGrp);

            // size context group
            RibbonPageGroup annotationSizeGroup = CreateSizeContextGroup(controlDefinitions, application);
            annotationSizeGroup.Text = Properties.Resources.SizeGlb;
            annotationSizeGroup.KeyTip = "SZ";
            annotationPage.Groups.Add(annotationSizeGroup);

            // screen placement context group
            RibbonPageGroup annotationScreenPlacementContextGroup = CreateScreenPlacementContextGroup(controlDefinitions, application);
            // The group comes back from the screen placement builder already labelled with the
            // same resource, so only the key tip is new.
            annotationScreenPlacementContextGroup.Text = Properties.Resources.RibbonGroupLayer;
            annotationScreenPlacementContextGroup.KeyTip = "LG";
            annotationPage.Groups.Add(annotationScreenPlacementContextGroup);

            // halo gap context group
            RibbonPageGroup haloGapGroup = CreateHaloGapContextGroup(controlDefinitions, application);
            // Only the key tip is set; the halo gap group keeps the label that
            // CreateHaloContextGroup gave it.
            haloGapGroup.KeyTip = "HG";
            annotationPage.Groups.Add(haloGapGroup);

            return annotationPage;
        }


        /// <summary>
        /// Lists every arrowhead shape from the ShapeService as an image gallery item, bound to the
        /// edit-arrowhead command. Returns null when the service is missing or holds no shapes, so
        /// callers must handle a null gallery.
        /// </summary>
        public static RibbonControlGallery CreateArrowheadGallery(ControlDefinitions controlDefinitions, Application application)
        {
            string galleryTag = Globals.CommandEditArrowhead;
            RibbonControlGallery gallery = controlDefinitions.CreateRibbonControlGallery(galleryTag);
            gallery.Text = Properties.Resources.ArrowHeadNameGlb;
            gallery.KeyTip = "AH";
            gallery.LargeImage = Statics.Terminator;


            // Applies the shared three-column image layout used by all galleries in this class.
            SetCommonGalleryStyle(gallery);


            // The command is found by the same tag the gallery was created with. A null entry
            // becomes a null handler, but a command that does not implement
            // IRibbonControlGalleryHandler makes the cast throw InvalidCastException.
            gallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[galleryTag];

            string groupTag = Globals.RibbonGroupArrowhead;
            RibbonControlGalleryGroup group = controlDefinitions.CreateRibbonControlGalleryGroup(groupTag);

            ShapeService shapeService = application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;

            // Checked after the gallery and group are built, so on this path those objects are
            // discarded and null is returned instead of an empty gallery.
            if (null == shapeService || null == shapeService.Shapes || shapeService.Shapes.Count <= 0)
                return null;

            foreach (Shape shape in shapeService.Shapes)
            {
                // Only shapes flagged as arrowheads are listed; all other shapes in the same
                // service go to the shape galleries.
                if (shape.IsArrowHead)
                {
                    group.Items.Add(CreateControlForShape(controlDefinitions, shape));
                }
            }
            // The group is attached only after it is filled, so the gallery holds exactly one
            // group containing the filtered items.
            gallery.Groups.Add(group);
            return gallery;
        }

        /// <summary>
        /// create RibbonControlGallery for leader
        /// </summary>
        /// <param name="bIsNormalCallout">is  the kind of callout(flag to create gallery items)</param>
        public static RibbonControlGallery CreateLeaderGallery(ControlDefinitions controlDefinitions, Application application, bool bIsNormalCallout)
        {
            // Unlike the shape galleries, this one needs no service: its three items are fixed
            // leader types.
            string galleryTag = Globals.CommandEditLeader;
            RibbonControlGallery gallery = controlDefinitions.CreateRibbonControlGallery(galleryTag);
            gallery.Text = Properties.Resources.LeaderGlb;
            gallery.KeyTip = "LD";
            gallery.LargeImage = Statics.LeadersRibbon;

            SetCommonGalleryStyle(gallery);

            gallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[galleryTag];

            string groupTag = Globals.RibbonGroupLeader;
            RibbonControlGalleryGroup group = controlDefinitions.CreateRibbonControlGalleryGroup(groupTag);

            // Both branches add the same three types, with the same names and tags, in the same
            // order, and differ only in the bitmaps. Because item IDs are built from the command
            // tag and the type name, the IDs are identical in both variants.
            if (bIsNormalCallout)
            {
                // True selects the callout-style images; CreateAnnoationContextGroup passes true.
                group.Items.Add(CreateControlForLeaderType(controlDefinitions, Properties.Resources.LeaderTypeOfSimpleLine, Statics.LeaderCalloutSimple, LeaderType.SimpleLine));
                group.Items.Add(CreateControlForLeaderType(controlDefinitions, Properties.Resources.LeaderTypeOfElbow, Statics.LeaderCalloutElbow, LeaderType.Elbow));
                group.Items.Add(CreateControlForLeaderType(controlDefinitions, Properties.Resources.LeaderTypeOfCone, Statics.LeaderCalloutComic, LeaderType.Cone));
            }
            else
            {
                group.Items.Add(CreateControlForLeaderType(controlDefinitions, Properties.Resources.LeaderTypeOfSimpleLine, Statics.LeaderImageSimple, LeaderType.SimpleLine));
                group.Items.Add(CreateControlForLeaderType(controlDefinitions, Properties.Resources.LeaderTypeOfElbow, Statics.LeaderImageElbow, LeaderType.Elbow));
                group.Items.Add(CreateControlForLeaderType(controlDefinitions, Properties.Resources.LeaderTypeOfCone, Statics.LeaderImageComic, LeaderType.Cone));
            }

            gallery.Groups.Add(group);
            return gallery;
        }
        /// <summary>
        /// create RibbonControlGallery for shape
        /// </summary>
        public static RibbonControlGallery CreateShapeGallery(ControlDefinitions controlDefinitions, Application application)
        {
            // Shares its gallery tag, group tag and handler with CreateImageShapeGallery, so both
            // galleries drive the same edit-head-shape command.
            string galleryTag = Globals.CommandEditHeadShape;
            RibbonControlGallery gallery = controlDefinitions.CreateRibbonControlGallery(galleryTag);


            gallery.Text = Properties.Resources.ShapeGld;
            gallery.KeyTip = "SP";
            gallery.LargeImage = Statics.ShapesRibbon;




            SetCommonGalleryStyle(gallery);

            gallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[galleryTag];

            string groupTag = Globals.RibbonGroupHeadShape;
            RibbonControlGalleryGroup group = controlDefinitions.CreateRibbonControlGalleryGroup(groupTag);

            // Same lookup and empty check as the arrowhead gallery: with no service or no shapes
            // the method returns null.
            ShapeService shapeService = application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;

            if (null == shapeService || null == shapeService.Shapes || shapeService.Shapes.Count <= 0)
                return null;

            foreach (Shape shape in shapeService.Shapes)
            {
                // Selects general shapes by IsShape, which includes NoneShape, so a "no shape"
                // choice can appear in this gallery.
                if (shape.IsShape)
                {
                    group.Items.Add(CreateControlForShape(controlDefinitions, shape));
                }
            }
            gallery.Groups.Add(group);
            return gallery;
        }
        /// <summary>
        ///  create RibbonControlGallery for the graphics of shape
        /// </summary>
        public static RibbonControlGallery CreateImageShapeGallery(ControlDefinitions controlDefinitions, Application application)
        {
            // Same tags, text and layout as CreateShapeGallery; the only difference is the item
            // filter below.
            string galleryTag = Globals.CommandEditHeadShape;
            RibbonControlGallery gallery = controlDefinitions.CreateRibbonControlGallery(galleryTag);
            gallery.Text = Properties.Resources.ShapeGld;
            gallery.KeyTip = "SP";
            gallery.LargeImage = Statics.ShapesRibbon;

            SetCommonGalleryStyle(gallery);

            gallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[galleryTag];

            string groupTag = Globals.RibbonGroupHeadShape;
            RibbonControlGalleryGroup group = controlDefinitions.CreateRibbonControlGalleryGroup(groupTag);

            ShapeService shapeService = application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;

            if (null == shapeService || null == shapeService.Shapes || shapeService.Shapes.Count <= 0)
                return null;

            foreach (Shape shape in shapeService.Shapes)
            {
                // Excludes NoneShape, so this gallery offers only shapes that have a drawn head
                // and no empty choice.
                if (shape.IsShape && !(shape is NoneShape))
                {
                    group.Items.Add(CreateControlForShape(controlDefinitions, shape));
                }
            }
            gallery.Groups.Add(group);
            return gallery;
        }
        /// <summary>
        ///  create size context
        /// </summary>
        public static RibbonPageGroup CreateSizeContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // This group is for the look specific control
            RibbonPageGroup sizePanel = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupSize);
            sizePanel.Text = Properties.Resources.SizeGlb;

            // this new row, for the look contrl set
            sizePanel.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

            string commandTag = Globals.CommandAutoFit;

            // Auto fit
            RibbonControlCheckBox autoFit = controlDefinitions.CreateRibbonControlCheckBox(commandTag);
            autoFit.Text = Properties.Resources.AutoFitName;
            autoFit.KeyTip = "AS";
            autoFit.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            autoFit.RibbonControlSize = RibbonControlSize.Large;

            // The handler is cast to the button handler interface even though the control is a
            // check box, so the auto-fit command must implement IRibbonControlButtonHandler or the
            // cast throws.
            autoFit.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandTag];

            autoFit.Icon = Properties.Resources.SizeGroup;

            sizePanel.Controls.Add(autoFit);

            // this new row, for the look contrl set
            sizePanel.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

            return sizePanel;
        }
        /// <summary>
        /// create lock aspect ratio button
        /// </summary>
        public static RibbonControlCheckBox CreateKeepRatioButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandTag = Globals.CommandLockAspectRatio;

            RibbonControlCheckBox keepRatio = controlDefinitions.CreateRibbonControlCheckBox(commandTag);
            keepRatio.Text = Properties.Resources.KeepRatioName;
            keepRatio.KeyTip = "LA";
            keepRatio.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            keepRatio.RibbonControlSize = RibbonControlSize.Large;

            keepRatio.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandTag];

            return keepRatio;
        }
        /// <summary>
        /// cretate screen placement context group
        /// </summary>
        public static RibbonPageGroup CreateScreenPlacementContextGroup(ControlDefinitions controlDefinitions, Application application)
        {

            // The returned group already ends with a row break, so the lock-position box is
            // appended after that break.
            RibbonPageGroup screenPlacement = CreateLayerContextGroup(controlDefinitions, application);

            string commandTag = Globals.CommandLockPosition;

            // Lock position
            RibbonControlCheckBox lockPositonButton = controlDefinitions.CreateRibbonControlCheckBox(commandTag);
            lockPositonButton.Text = Properties.Resources.LockPositionName;
            lockPositonButton.KeyTip = "PS";
            lockPositonButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            lockPositonButton.RibbonControlSize = RibbonControlSize.Large;

            lockPositonButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandTag];

            // Uses the same icon as the keep-on-top box in CreateLayerContextGroup.
            lockPositonButton.Icon = Properties.Resources.ScreenPlacementGroup;

            screenPlacement.Controls.Add(lockPositonButton);

            return screenPlacement;
        }
        /// <summary>
        /// create layer context group
        /// </summary>
        public static RibbonPageGroup CreateLayerContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // This group is for the look specific control
            RibbonPageGroup screenPlacement = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupLayer);
            screenPlacement.Text = Properties.Resources.RibbonGroupLayer;

            // this new row, for the look contrl set
            screenPlacement.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

            string commandTag = Globals.CommandKeepOnTop;

            // Keep on top
            RibbonControlCheckBox keepOnTopButton = controlDefinitions.CreateRibbonControlCheckBox(commandTag);
            keepOnTopButton.Text = Properties.Resources.KeepOnTopName;
            keepOnTopButton.KeyTip = "KT";
            keepOnTopButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            keepOnTopButton.RibbonControlSize = RibbonControlSize.Large;

            // Handler lookup and cast follow the same tag-pairing rule as the other check boxes; a
            // mismatched command type throws on the cast.
            keepOnTopButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandTag];

            keepOnTopButton.Icon = Properties.Resources.ScreenPlacementGroup;

            screenPlacement.Controls.Add(keepOnTopButton);

            // this new row, for the look contrl set
            screenPlacement.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

            return screenPlacement;
        }


        /// <summary>
        /// Create halo context group
        /// </summary>
        public static RibbonPageGroup CreateHaloContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // This group is for the look specific control
            RibbonPageGroup screenPlacement = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupLayer);
            // The label comes from the halo resource while the group tag is passed in above;
            // Create keeps this label for the halo gap group.
            screenPlacement.Text = Properties.Resources.RibbonGroupHalo;

            string commandTag = Globals.CommandHalo;

            // Halo
            RibbonControlCheckBox keepOnTopButton = controlDefinitions.CreateRibbonControlCheckBox(commandTag);
            keepOnTopButton.Text = Properties.Resources.Halo;
            keepOnTopButton.KeyTip = "HL";
            keepOnTopButton.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            keepOnTopButton.RibbonControlSize = RibbonControlSize.Large;

            keepOnTopButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[commandTag];

            keepOnTopButton.Icon = Properties.Resources.HaloGroup;

            screenPlacement.Controls.Add(keepOnTopButton);
            return screenPlacement;
        }

        /// <summary>
        /// create halo gap group
        /// </summary>
        public static RibbonPageGroup CreateHaloGapContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup haloGroup = CreateHaloContextGroup(controlDefinitions, application);
            // The row break places the gap button after the halo check box instead of beside it.
            haloGroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            string commandTag = Globals.CommandHaloGap;

            // The gap type is passed to the shared line-weight menu builder, which is also used
            // for ordinary line weights.
            Novastar.UI.Commands.Ribbons.Utility.LineWeightType type = Novastar.UI.Commands.Ribbons.Utility.LineWeightType.LINEWEIGHT_TYPE_GAP;
            RibbonControlMenuButton haloGapBtn = Novastar.UI.Commands.Ribbons.Utility.CreateLineWeightMenuBtn(controlDefinitions, application, commandTag, type);

            // Synchronisation is turned off and the text and image are set explicitly below, so
            // the button uses this label and icon.
            haloGapBtn.IsSynchronizedWithCurrentItem = false;
            haloGapBtn.ShowText = true;
            haloGapBtn.ShowImage = true;

            haloGapBtn.Text = Properties.Resources.HaloGap;
            haloGapBtn.KeyTip = "HG";

            haloGapBtn.Icon = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.Halo_Gap;
            haloGapBtn.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            haloGapBtn.RibbonControlSize = RibbonControlSize.Large;

            haloGroup.Controls.Add(haloGapBtn);


            return haloGroup;
        }


        /// <summary>
        /// Collects the callout editing controls in a fixed sequence: arrowhead gallery, fill menu,
        /// line style menu, head shape gallery, leader gallery and style gallery. If the shape
        /// service yields nothing, the two shape galleries come back null and are still passed to
        /// Controls.Add.
        /// </summary>
        private static RibbonPageGroup CreateAnnoationContextGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup annotationContextGroup = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAnnotationContext);

            // arrowheads
            RibbonControlGallery arrowheadGrp = CreateArrowheadGallery(controlDefinitions, application);
            annotationContextGroup.Controls.Add(arrowheadGrp);

            // fill
            RibbonControlMenuButton fillMenu = Ribbons.Utility.CreateFillMenuBtn(controlDefinitions, application, Globals.CommandFillColor);
            annotationContextGroup.Controls.Add(fillMenu);

            // line style
            RibbonControlMenuButton lineStyleMenu = Ribbons.Utility.CreateLineMenuBtn(controlDefinitions, application, Globals.LineStyle, true);
            annotationContextGroup.Controls.Add(lineStyleMenu);

            // head shape
            RibbonControlGallery shape = CreateShapeGallery(controlDefinitions, application);
            annotationContextGroup.Controls.Add(shape);

            // leader
            RibbonControlGallery leader = CreateLeaderGallery(controlDefinitions, application, true);
            annotationContextGroup.Controls.Add(leader);

            // Style group
            annotationContextGroup.Controls.Add(Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));

            return annotationContextGroup;
        }

        /// <summary>
        /// Builds a labelled group with one fixed-width combo box bound to the associate-property
        /// command. Its Text and KeyTip are set here, so Create adds it unchanged.
        /// </summary>
        internal static RibbonPageGroup CreateAssociatePropertyGroup(ControlDefinitions controlDefinitions, Application application)
        {
            RibbonPageGroup associatePorpertyGrp = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAssociateProperty);
            associatePorpertyGrp.Text = Properties.Resources.AssociatePropertyGlb;
            associatePorpertyGrp.KeyTip = "AP";

            RibbonControlComboBox propertyCombo = controlDefinitions.CreateRibbonControlComboBox(Globals.CommandForAssociateProperty);
            propertyCombo.KeyTip = "P";
            // Width and MinWidth are both 120, so the combo keeps a fixed width of 120 when the
            // ribbon is resized.
            propertyCombo.Width = 120;
            propertyCombo.MinWidth = 120;
            propertyCombo.IsGrouping = true;

            // The same tag creates the combo and looks up its handler, which must implement
            // IRibbonControlComboBoxHandler.
            propertyCombo.Handler = (IRibbonControlComboBoxHandler)application.CommandManager.Commands[Globals.CommandForAssociateProperty];

            propertyCombo.Icon = Properties.Resources.AssociatePropertiesgroup;

            associatePorpertyGrp.Controls.Add(propertyCombo);

            return associatePorpertyGrp;
        }

        /// <summary>
        /// Turns one shape into a gallery item. The item ID is the string form of the shape's
        /// UniqueIdentifier, and Tag holds the identifier value itself, so the handler can match a
        /// selected item back to its shape.
        /// </summary>
        private static RibbonControlGalleryItem CreateControlForShape(ControlDefinitions controlDefinitions, Shape shape)
        {
            RibbonControlGalleryItem reg = controlDefinitions.CreateRibbonControlGalleryItem(shape.UniqueIdentifier.ToString());
            reg.Text = shape.Name;
            reg.Image = shape.SmallBitmap;
            // Both bitmap sizes come from the shape, while leader items reuse a single bitmap for
            // both sizes.
            reg.LargeImage = shape.LargeBitmap;
            reg.Tag = shape.UniqueIdentifier;

            return reg;
        }


        /// <summary>
        /// Builds one leader item whose ID is the edit-leader tag followed by the type name; for
        /// example, a type name "Elbow" is appended directly, with no separator. Tag carries the
        /// LeaderType value that the handler acts on.
        /// </summary>
        internal static RibbonControlGalleryItem CreateControlForLeaderType(ControlDefinitions controlDefinitions, string typeName, System.Drawing.Bitmap bitmap, LeaderType leaderType)
        {
            // The type name comes from localized resources, so item IDs vary with the UI language,
            // and two types with the same localized name would produce the same ID.
            RibbonControlGalleryItem reg = controlDefinitions.CreateRibbonControlGalleryItem(Globals.CommandEditLeader + typeName);
            reg.Text = typeName;
            reg.Image = bitmap;
            reg.LargeImage = bitmap;
            reg.Tag = leaderType;

            return reg;
        }


        /// <summary>
        /// Applies one image layout to every gallery: three columns of 120-pixel items, which take
        /// 360 of the 420-pixel drop-down width.
        /// </summary>
        internal static void SetCommonGalleryStyle(RibbonControlGallery gallery)
        {
            gallery.GalleryMode = GalleryMode.Image;
            gallery.NumberOfColumns = 3;
            gallery.Width = 120;
            gallery.ItemWidth = 120;
            // Item height is read from ImageSize when the method runs; for example, a 32-pixel
            // image gives 52, leaving 20 pixels for the caption. Later changes to ImageSize do not
            // update this value.
            gallery.ItemHeight = gallery.ImageSize.Height + 20;
            gallery.DropDownWidth = 420;
            // Drop-down height is capped at 250, so long shape lists scroll rather than growing
            // the drop-down.
            gallery.MaxDropDownHeight = 250;
        }
    }
}
