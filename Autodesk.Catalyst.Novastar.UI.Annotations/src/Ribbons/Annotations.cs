/*
 * Builds the ribbon's annotation group from helper factories. Each helper creates a button or
 * split button, labels it from resources, and binds its handler by casting the command that the
 * application's command manager holds under the matching id. CreateAnnotationGroup is the entry
 * point. It adds the callout and label buttons directly, then stacks larger buttons into two
 * subgroups separated by row breaks. The helpers leave size and orientation at their defaults, so
 * the entry point sets both after each call that needs them.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using AnnotationPlugIn = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
using CommandPlugIn = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons
{
    using Interfaces = Autodesk.Catalyst.Components.Interfaces;
    /// <summary>
    /// Holds only static factories, so nothing is shared between calls. Every control comes from
    /// the passed ControlDefinitions and every handler from the passed Application's command
    /// manager.
    /// </summary>
    internal class Annotations
    {
        /// <summary>
        /// Returns the finished group and registers nothing itself; the caller places it on a
        /// ribbon page. Controls enter the group in Add order: callout, label, the first subgroup,
        /// then the second. The helpers for commands that are not yet registered will fail, so the
        /// commands must exist in application.CommandManager before this runs.
        /// </summary>
        internal static RibbonPageGroup CreateAnnotationGroup(ControlDefinitions controlDefinitions, Application application)
        {
            var annotationGroup = controlDefinitions.CreateRibbonPageGroup(AnnotationPlugIn.Globals.AnnotateForAnnotation);
            // The order value comes from the commands plug-in's group ordering, which positions
            // this group relative to groups defined outside this plug-in.
            annotationGroup.Order = CommandPlugIn.Globals.RibbonPageGroupOrder.HomeAnnotation;
            annotationGroup.Text = Properties.Resources.RibbonGroupAnnotation;
            annotationGroup.KeyTip = "AN";
            // Callout
            annotationGroup.Controls.Add(CreateCalloutButton(controlDefinitions, application));
            annotationGroup.Controls.Add(CreateLabelButton(controlDefinitions, application));

            // The helper returns a button with default size, so this method sets Large and
            // horizontal orientation right after creation, before the button is added to a
            // subgroup.
            var detailViewButton = CreateDetailViewButton(controlDefinitions, application);
            detailViewButton.RibbonControlSize = RibbonControlSize.Large;
            detailViewButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;

            // The table annotation helper binds the parts-list command, which is why the local is
            // named for a parts list.
            var partslistButton = CreateTableAnnotationButton(controlDefinitions, application);
            partslistButton.RibbonControlSize = RibbonControlSize.Large;
            partslistButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            var arrowButtonGroup = CreateArrowButtonGroup(controlDefinitions, application);
            arrowButtonGroup.RibbonControlSize = RibbonControlSize.Large;
            arrowButtonGroup.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;

            // This subgroup has an empty id. Row breaks between the detail view, parts list and
            // arrow buttons put each on its own row, giving a column of three.
            var subgroup1 = controlDefinitions.CreateRibbonPageSubGroup(string.Empty);
            subgroup1.Controls.Add(detailViewButton);
            subgroup1.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subgroup1.Controls.Add(partslistButton);
            subgroup1.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subgroup1.Controls.Add(arrowButtonGroup);
            annotationGroup.Controls.Add(subgroup1);

            var autoAnnotateButtonGroup = CreateAutoAnnotateButtonGroup(controlDefinitions, application);
            autoAnnotateButtonGroup.RibbonControlSize = RibbonControlSize.Large;
            autoAnnotateButtonGroup.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            var autoAlignButton = CreateAutoLayoutButtonGroup(controlDefinitions, application);
            autoAlignButton.RibbonControlSize = RibbonControlSize.Large;
            autoAlignButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            var imageSplitButton = CreateImageSplitButton(controlDefinitions, application);
            imageSplitButton.RibbonControlSize = RibbonControlSize.Large;
            imageSplitButton.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;

            // This subgroup starts with a row break before the auto layout button. A second break
            // separates that button from the image split button.
            var subgroup2 = controlDefinitions.CreateRibbonPageSubGroup(AnnotationPlugIn.Globals.RibbonSubGroupMixed);
            subgroup2.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subgroup2.Controls.Add(autoAlignButton);
            subgroup2.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());
            subgroup2.Controls.Add(imageSplitButton);
            annotationGroup.Controls.Add(subgroup2);

            return annotationGroup;
        }


        #region Private helpers

        /// <summary>
        /// Uses a single plain button whose command id, text and icon all refer to the callout
        /// command.
        /// </summary>
        internal static RibbonControlButton CreateCalloutButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandCallout;
            var button = controlDefinitions.CreateRibbonControlButton(commandId);
            button.Text = Properties.Resources.CommandCalloutText;
            button.Icon = Statics.Callout;
            // The explicit cast throws InvalidCastException if the registered command does not
            // implement IRibbonControlButtonHandler. The same holds for every handler cast in this
            // class.
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            button.KeyTip = "C";
            return button;
        }

        internal static RibbonControlButton CreateLabelButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandForCreateLabel;
            var button = controlDefinitions.CreateRibbonControlButton(commandId);
            // The label text comes from the group-label resource, not a command-specific one.
            button.Text = Properties.Resources.RibbonGroupLabel;
            button.Icon = Statics.Label;
            button.KeyTip = "L";
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            return button;
        }

        /// <summary>
        /// The image split button has five items in this order: image without leader line, image
        /// callout, new canvas, place canvas and show assets. The canvas buttons are the common
        /// commands' own; the last comes from CreateShowAssetsButton.
        /// </summary>
        internal static RibbonControlButton CreateImageSplitButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandImageLableSpiltBtn;
            // If the created control is not a RibbonControlSplitButton, the as-cast yields null
            // and the next assignment throws NullReferenceException. Every split-button helper
            // here depends on this.
            var button = controlDefinitions.CreateRibbonControlSplitButton(commandId, RibbonListButtonStyle.Normal) as RibbonControlSplitButton;
            button.Text = Properties.Resources.CommandCalloutText;
            button.Icon = Statics.ImageIcon;
            button.KeyTip = "G";
            // This button sets both IsSynchronizedWithCurrentItem and IsSplit to true. The
            // auto-annotate button sets both to false, and the auto layout button uses true and
            // false.
            button.IsSynchronizedWithCurrentItem = true;
            button.IsSplit = true;
            button.ListStyle = RibbonSplitButtonListStyle.LargeListButton;
            button.ListImageSize = RibbonImageSize.Large;
            // The face is bound to the empty command from the shared command names, not to any
            // item's command. Only the items carry this plug-in's image commands.
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[Interfaces.Names.Commands.CommandEmptyForModel];


            // Image without leader line button
            string buttonCommandID = AnnotationPlugIn.Globals.CommandImageLabel;
            var imagePlaceholder = controlDefinitions.CreateRibbonControlButton(buttonCommandID);
            string text = Properties.Resources.ImageButtonText;
            // Text breaks onto one line per word for the large list, while ShortText keeps the
            // single line. For example, a resource "Image Label" gives Text "Image\nLabel" and
            // ShortText "Image Label".
            imagePlaceholder.Text = text.Replace(" ", "\n");
            imagePlaceholder.ShortText = text;
            imagePlaceholder.Description = Properties.Resources.CommandImageLabelTooltip;
            imagePlaceholder.Icon = Statics.ImageIcon;
            imagePlaceholder.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID];
            button.Items.Add(imagePlaceholder);

            string buttonCommandID2 = AnnotationPlugIn.Globals.CommandImageCallout;
            var imageCallout = controlDefinitions.CreateRibbonControlButton(buttonCommandID2);
            string text2 = Properties.Resources.ImageCalloutText;
            imageCallout.Text = text2.Replace(" ", "\n");
            imageCallout.ShortText = text2;
            imageCallout.Description = Properties.Resources.CommandImageCalloutTooltip;
            imageCallout.Icon = Statics.ImageCallout;
            imageCallout.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID2];
            button.Items.Add(imageCallout);
            // The canvas items are looked up in the control manager by id rather than created, so
            // this method needs those controls registered under these ids before it runs. They
            // stay the shared instances.
            button.Items.Add(application.ControlManager.LookUpRibbonControlById(Interfaces.Names.Commands.CommandNewCanvas));
            button.Items.Add(application.ControlManager.LookUpRibbonControlById(Interfaces.Names.Commands.CommandPlaceCanvas));
            // The last item is built by the helper below, which uses the same space-to-newline
            // convention.
            button.Items.Add(CreateShowAssetsButton(controlDefinitions, application));

            return button;
        }

        /// <summary>
        /// Used only as the final item of the image split button. It has no key tip of its own.
        /// </summary>
        internal static RibbonControlButton CreateShowAssetsButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandShowAssetForm;
            var button = controlDefinitions.CreateRibbonControlButton(commandId);
            var temp = Properties.Resources.GalleryTitle;
            // Replacing each space with a newline splits a multi-word title such as "Show Assets"
            // into one word per line, while ShortText keeps the original.
            button.Text = temp.Replace(" ", "\n");
            button.ShortText = temp;
            button.Description = Properties.Resources.GalleryShowDescription;
            button.Icon = Statics.ShowGallery;
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            return button;
        }

        /// <summary>
        /// The caller sets this button's size to Large and its orientation to horizontal, because
        /// the helper leaves both at their defaults.
        /// </summary>
        internal static RibbonControlButton CreateDetailViewButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandCreateDetailView;
            var button = controlDefinitions.CreateRibbonControlButton(commandId);
            var temp = Properties.Resources.DetailViewText;
            button.Text = temp.Replace(" ", "\n");
            button.ShortText = temp;
            button.Description = Properties.Resources.CommandCreateDetailViewTooltip;
            button.Icon = Statics.DetailView;
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            button.KeyTip = "DV";
            return button;
        }

        /// <summary>
        /// Builds a non-split menu with horizontal, vertical and square auto-annotate items in that
        /// order, each bound to its own command id.
        /// </summary>
        internal static RibbonControlButton CreateAutoAnnotateButtonGroup(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandAutoAnnotate;
            var button = controlDefinitions.CreateRibbonControlSplitButton(commandId, RibbonListButtonStyle.Normal) as RibbonControlSplitButton;
            var temp = Properties.Resources.AutoAnnotateSpliteButtonText;
            button.Text = temp.Replace(" ", "\n");
            button.ShortText = temp;
            button.KeyTip = "AA";
            // Both flags are false here, whereas the auto layout and image split buttons
            // synchronize with their current item.
            button.IsSynchronizedWithCurrentItem = false;
            button.IsSplit = false;
            button.ListStyle = RibbonSplitButtonListStyle.LargeListButton;
            button.ListImageSize = RibbonImageSize.Large;
            button.Icon = Statics.AutoAnnotate;
            // The face handler uses the horizontal command id, so the face and the first item
            // resolve to the same command object.
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[AnnotationPlugIn.Globals.CommandAutoAnnotateHorizontal];


            // Horizontal auto annotate button
            string buttonCommandID = AnnotationPlugIn.Globals.CommandAutoAnnotateHorizontal;
            var autoAnnotateHorButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID);
            autoAnnotateHorButton.Text = Properties.Resources.AutoAnnotateButtonHorizontalButtonText;
            autoAnnotateHorButton.Description = Properties.Resources.AutoAnnotateButtonHorizontalButtonDescription;
            autoAnnotateHorButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID];

            // The three item icons are the same layout icons the auto layout group uses for its
            // matching items.
            autoAnnotateHorButton.Icon = Statics.HorizontalLayout;
            button.Items.Add(autoAnnotateHorButton);

            // Vertical auto annotate button
            string buttonCommandID2 = AnnotationPlugIn.Globals.CommandAutoAnnotateVertical;
            var autoAnnotateVerButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID2);
            autoAnnotateVerButton.Text = Properties.Resources.AutoAnnotateButtonVerticalButtonText;
            autoAnnotateVerButton.Description = Properties.Resources.AutoAnnotateButtonVerticalButtonDescription;
            autoAnnotateVerButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID2];

            autoAnnotateVerButton.Icon = Statics.VerticalLayout;
            button.Items.Add(autoAnnotateVerButton);

            // Square auto annotate button
            string buttonCommandID3 = AnnotationPlugIn.Globals.CommandAutoAnnotateSquare;
            // The square item pairs the square command with the rectangular layout icon.
            var autoAnnotateSqrButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID3);
            autoAnnotateSqrButton.Text = Properties.Resources.AutoAnnotateButtonSquareButtonText;
            autoAnnotateSqrButton.Description = Properties.Resources.AutoAnnotateButtonSquareButtonDescription;
            autoAnnotateSqrButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID3];

            autoAnnotateSqrButton.Icon = Statics.RectangularLayout;
            button.Items.Add(autoAnnotateSqrButton);

            return button;
        }

        /// <summary>
        /// Builds a menu with horizontal, vertical and square layout items in that order. Unlike
        /// the auto-annotate items, each item also gets its own ShortText resource.
        /// </summary>
        internal static RibbonControlButton CreateAutoLayoutButtonGroup(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandAutoLayout;
            var button = controlDefinitions.CreateRibbonControlSplitButton(commandId, RibbonListButtonStyle.Normal) as RibbonControlSplitButton;
            string temp = Properties.Resources.AutoLayoutButtonText;
            button.Text = temp.Replace(" ", "\n");
            button.ShortText = temp;
            button.KeyTip = "AL";
            // This button synchronizes with its current item but is not split, which differs from
            // both the image and arrow split buttons.
            button.IsSynchronizedWithCurrentItem = true;
            button.IsSplit = false;
            button.ListStyle = RibbonSplitButtonListStyle.LargeListButton;
            button.ListImageSize = RibbonImageSize.Large;
            button.Icon = Statics.Align;
            // The face starts bound to the horizontal layout command, matching the first item
            // added below.
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[AnnotationPlugIn.Globals.CommandAutoLayoutHorizontal];


            // Horizontal layout button
            string buttonCommandID = AnnotationPlugIn.Globals.CommandAutoLayoutHorizontal;
            var autoAlignHorButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID);
            autoAlignHorButton.Text = Properties.Resources.AutoLayoutHorizontalButtonText;
            autoAlignHorButton.ShortText = Properties.Resources.AutoLayoutHorizontalShortText;
            autoAlignHorButton.Description = Properties.Resources.AutoLayoutHorizontalButtonDescription;
            autoAlignHorButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID];
            autoAlignHorButton.Icon = Statics.HorizontalLayout;
            button.Items.Add(autoAlignHorButton);

            // Vertical layout button
            string buttonCommandID2 = AnnotationPlugIn.Globals.CommandAutoLayoutVertical;
            var autoAlignVerButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID2);
            autoAlignVerButton.Text = Properties.Resources.AutoLayoutVerticalButtonText;
            autoAlignVerButton.ShortText = Properties.Resources.AutoLayoutVerticalShortText;
            autoAlignVerButton.Description = Properties.Resources.AutoLayoutVerticalButtonDescription;
            autoAlignVerButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID2];
            autoAlignVerButton.Icon = Statics.VerticalLayout;
            button.Items.Add(autoAlignVerButton);

            // The square item follows the same pattern as the two above and reuses the rectangular
            // layout icon.
            string buttonCommandID3 = AnnotationPlugIn.Globals.CommandAutoLayoutSquare;
            var autoAlignSqrButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID3);
            autoAlignSqrButton.Text = Properties.Resources.AutoLayoutSquareButtonText;
            autoAlignSqrButton.ShortText = Properties.Resources.AutoLayoutSquareShortText;
            autoAlignSqrButton.Description = Properties.Resources.AutoLayoutSquarelButtonDescription;
            autoAlignSqrButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID3];
            autoAlignSqrButton.Icon = Statics.RectangularLayout;
            button.Items.Add(autoAlignSqrButton);

            return button;
        }

        /// <summary>
        /// Builds a split button whose face and first item share the linear arrow command id and
        /// command object, followed by a circular arrow item.
        /// </summary>
        internal static RibbonControlButton CreateArrowButtonGroup(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandCreateLinearArrow;
            // The command is fetched once and cast twice, so the face and the linear item hold the
            // same handler instance.
            var command = application.CommandManager.Commands[commandId];
            var button = controlDefinitions
                .CreateRibbonControlSplitButton(commandId, RibbonListButtonStyle.Normal) as RibbonControlSplitButton;
            // This text is read now but used only by the linear item below. The face shows the
            // context-menu arrow text instead.
            string text = Properties.Resources.LinearArrowButtonText;
            button.Text = Properties.Resources.ContextMenuArrowButtonText;
            button.KeyTip = "LA";
            button.IsSynchronizedWithCurrentItem = true;
            button.IsSplit = true;
            button.ListStyle = RibbonSplitButtonListStyle.LargeListButton;
            button.ListImageSize = RibbonImageSize.Large;
            // ListStyle is assigned twice. The later SmallListButton value is the one that
            // remains, while ListImageSize stays Large.
            button.ListStyle = RibbonSplitButtonListStyle.SmallListButton;
            button.Icon = Statics.Linear_Arrow;
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)command;

            // Linear arrow button
            var linearArrowButton = controlDefinitions.CreateRibbonControlButton(commandId);
             // The linear item is created with the same command id as the face, then labeled with
             // the linear arrow text split into one word per line.
             linearArrowButton.Text = text.Replace(" ", "\n");
             linearArrowButton.ShortText = text;
             linearArrowButton.KeyTip = "LA";
             linearArrowButton.Description = Properties.Resources.LinearArrowButtonDescription;
             linearArrowButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)command;
             linearArrowButton.Icon = Statics.Linear_Arrow;
             button.Items.Add(linearArrowButton);

             // Circular arrow button
            string buttonCommandID2 = AnnotationPlugIn.Globals.CommandCreateCircularArrow;
            // The circular item looks up its own command separately, unlike the linear item, which
            // reuses the fetched command.
            var circularArrowButton = controlDefinitions.CreateRibbonControlButton(buttonCommandID2);
            string text1 = Properties.Resources.CircularArrowButtonText;
            circularArrowButton.Text = text1.Replace(" ", "\n");
            circularArrowButton.ShortText = text1;
            circularArrowButton.KeyTip = "CA";
            circularArrowButton.Description = Properties.Resources.CircularArrowButtonDescription;
            circularArrowButton.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[buttonCommandID2];

            circularArrowButton.Icon = Statics.Circular_Arrow;
            button.Items.Add(circularArrowButton);

            return button;
        }

        /// <summary>
        /// The method name refers to table annotation, but the button binds the parts-list ribbon
        /// command and uses the "PL" key tip.
        /// </summary>
        internal static RibbonControlButton CreateTableAnnotationButton(ControlDefinitions controlDefinitions, Application application)
        {
            string commandId = AnnotationPlugIn.Globals.CommandCreatePartsListForRibbon;
            var button = controlDefinitions.CreateRibbonControlButton(commandId);
            button.Icon = Statics.TableAnnotationIcon;
            var text = Properties.Resources.RibbonTableAnnotationText;
            // The caller resizes this button to Large, and the newline-split text lets a
            // multi-word label wrap beneath the icon.
            button.Text = text.Replace(" ", "\n");
            button.ShortText = text;
            button.KeyTip = "PL";
            button.Handler = (Interfaces.Controls.Handlers.IRibbonControlButtonHandler)application.CommandManager.Commands[commandId];
            return button;
        }

        #endregion
    }
}
