/*
 * Builds the contextual ribbon page for detail views from three groups: a detail-view style group
 * built here, followed by a screen-placement group and a halo group reused from AnnotationContext.
 * The style group combines shared galleries and menu buttons with detail-view controls: a leader
 * gallery, a scale menu, a sync button, and checkboxes for keep-ratio, focal-point lock and
 * association. Each control's handler is the command fetched from
 * application.CommandManager.Commands under the control's own ID and cast to a handler interface.
 * Those commands must therefore be registered before Create runs.
 */
namespace Autodesk.Catalyst.Novastar.UI.Annotations.Ribbons.Context {
    #region Using Directives

    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
    using Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Properties;
    using Autodesk.Catalyst.Novastar.UI.Commands.Ribbons;
    using PlugIn = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn;

    #endregion

    internal class DetailViewContext {

        /// <summary>
        /// Groups are added in the order they appear on the page: style, then layer (screen
        /// placement), then halo. Each gets its caption and key tip here.
        /// </summary>
        internal static RibbonPage Create(ControlContext context, Application application) {
            ControlDefinitions controlDefinitions = context.ControlDefinitions;

            RibbonPage page = controlDefinitions.CreateRibbonPage(Globals.RibbonPageDetailViewContext);
            page.Text = Resources.AnnotationContextGlb;
            page.KeyTip = "A";
            page.Order = 1179648;

            page.IsContextualPage = true;
            page.IsMergedContextualPage = false;

            RibbonPageGroup group = CreateDetailViewContextGroup(controlDefinitions, application);
            group.Text = Resources.RibbonGroupDetailViewStyle;
            group.KeyTip = "MC";
            page.Groups.Add(group);

            // The shared builder's group is given the layer caption and the "LG" key tip on this
            // page, replacing whatever text the builder set.
            RibbonPageGroup screenPlacementGroup = AnnotationContext.CreateScreenPlacementContextGroup(controlDefinitions, application);

            screenPlacementGroup.Text = Resources.RibbonGroupLayer;
            screenPlacementGroup.KeyTip = "LG";
            page.Groups.Add(screenPlacementGroup);

            RibbonPageGroup haloGapGroup = AnnotationContext.CreateHaloGapContextGroup(controlDefinitions, application);
            haloGapGroup.Text = Resources.Halo;
            haloGapGroup.KeyTip = "HG";
            page.Groups.Add(haloGapGroup);

            return page;
        }

        /// <summary>
        /// The group is created under the annotation context group ID, not a detail-view-specific
        /// one. Its controls are added in display order.
        /// </summary>
        private static RibbonPageGroup CreateDetailViewContextGroup(ControlDefinitions controlDefinitions, Application application) {
            RibbonPageGroup group = controlDefinitions.CreateRibbonPageGroup(Globals.RibbonGroupAnnotationContext);
            group.Text = Resources.RibbonGroupDetailViewStyle;


            RibbonControlGallery arrowheadGallery = AnnotationContext.CreateArrowheadGallery(controlDefinitions, application);
            group.Controls.Add(arrowheadGallery);

            // Fill and line buttons come from the shared ribbon Utility and are bound to the
            // fill-color command and the line style command IDs.
            RibbonControlMenuButton fillMenuButton = Ribbons.Utility.CreateFillMenuBtn(controlDefinitions, application, PlugIn.Globals.CommandFillColor);
            group.Controls.Add(fillMenuButton);

            RibbonControlMenuButton lineMenuButton = Ribbons.Utility.CreateLineMenuBtn(controlDefinitions, application, PlugIn.Globals.LineStyle, true);
            group.Controls.Add(lineMenuButton);

            group.Controls.Add(AnnotationContext.CreateImageShapeGallery(controlDefinitions, application));

            RibbonControlGallery leaderGallery = CreateLeaderGallery(controlDefinitions, application);
            group.Controls.Add(leaderGallery);

            group.Controls.Add(CreateScaleFactorSplitButton(controlDefinitions, application));

            string syncDetailViewCmdId = PlugIn.Globals.CommandSyncDetailView;
            RibbonControlButton syncBtn = controlDefinitions.CreateRibbonControlButton(syncDetailViewCmdId);
            syncBtn.Text = Autodesk.Catalyst.Novastar.UI.Annotations.Properties.Resources.SyncDetailViewName;
            syncBtn.Icon = PlugIn.Statics.SyncDetailView;
            syncBtn.KeyTip = "SY";
            // The explicit cast requires the registered command to implement
            // IRibbonControlButtonHandler; otherwise it throws InvalidCastException while the
            // ribbon is being built.
            syncBtn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[syncDetailViewCmdId];
            group.Controls.Add(syncBtn);

            // An untitled sub-group stacks the three small checkboxes, with a row break inserted
            // between each pair.
            RibbonPageSubGroup detailViewCheckBoxGroup = controlDefinitions.CreateRibbonPageSubGroup(string.Empty);

            RibbonControlCheckBox keepRatioBtn = AnnotationContext.CreateKeepRatioButton(controlDefinitions, application);
            detailViewCheckBoxGroup.Controls.Add(keepRatioBtn);

            detailViewCheckBoxGroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

            string lockFocalCmdId = PlugIn.Globals.CommandLockDetailViewFocalPoint;
            // The checkbox takes two images, one for the checked state and one for the unchecked
            // state, and it is wired to the focal-point lock command.
            RibbonControlCheckBox lockFocalPointBtn = controlDefinitions.CreateRibbonControlCheckBox(lockFocalCmdId);
            lockFocalPointBtn.Image = PlugIn.Statics.DetailViewLocalFocal;
            lockFocalPointBtn.UnCheckedImage = PlugIn.Statics.DetailViewLocalFocalDisabled;
            lockFocalPointBtn.Text = Resources.LockDetailViewFocalPointName;
            lockFocalPointBtn.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            lockFocalPointBtn.RibbonControlSize = RibbonControlSize.Small;
            lockFocalPointBtn.KeyTip = "LF";
            // Checkboxes are wired through IRibbonControlButtonHandler, the same interface as the
            // sync button, so these commands must implement it.
            lockFocalPointBtn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[lockFocalCmdId];
            detailViewCheckBoxGroup.Controls.Add(lockFocalPointBtn);

            detailViewCheckBoxGroup.Controls.Add(controlDefinitions.CreateRibbonControlRowBreak());

            string associateCmdId = PlugIn.Globals.CommandAssociateDetailView;
            RibbonControlCheckBox associateBtn = controlDefinitions.CreateRibbonControlCheckBox(associateCmdId);
            associateBtn.Image = PlugIn.Statics.AssociativeDetailView;
            associateBtn.UnCheckedImage = PlugIn.Statics.NonAssociativeDetailView;
            associateBtn.Text = Resources.AssociateDetailViewName;
            associateBtn.Orientation = RibbonControlButton.LayOutOrientation.Horizontal;
            associateBtn.RibbonControlSize = RibbonControlSize.Small;
            associateBtn.KeyTip = "AS";
            associateBtn.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[associateCmdId];
            detailViewCheckBoxGroup.Controls.Add(associateBtn);

            group.Controls.Add(detailViewCheckBoxGroup);

            // The style gallery comes from the commands assembly's Utility, which is a different
            // class from the Ribbons.Utility used for the fill and line buttons.
            group.Controls.Add(Novastar.UI.Commands.Ribbons.Utility.CreateStyleGallery(controlDefinitions, application));

            return group;
        }

        /// <summary>
        /// CommandEditLeader serves as both the gallery ID and the handler lookup key, so every
        /// item picked in this gallery is routed to that one command.
        /// </summary>
        private static RibbonControlGallery CreateLeaderGallery(ControlDefinitions controlDefinitions, Application application) {
            string cmdId = PlugIn.Globals.CommandEditLeader;
            RibbonControlGallery leaderGallery = controlDefinitions.CreateRibbonControlGallery(cmdId);
            leaderGallery.Text = Resources.LeaderGlb;
            leaderGallery.KeyTip = "LD";
            leaderGallery.LargeImage = PlugIn.Statics.LeadersRibbon;
            AnnotationContext.SetCommonGalleryStyle(leaderGallery);

            leaderGallery.Handler = (IRibbonControlGalleryHandler)application.CommandManager.Commands[cmdId];

            // Holds four items, one per leader type. The "none" entry passes a null image, while
            // the other three get their own pictures.
            RibbonControlGalleryGroup leaderTypeGroup = controlDefinitions.CreateRibbonControlGalleryGroup(Globals.RibbonGroupLeader);

            leaderTypeGroup.Items.Add(AnnotationContext.CreateControlForLeaderType(controlDefinitions, Resources.LeaderTypeOfNone,
                null, Catalyst.Components.Annotations.Objects.LeaderType.LeaderTypeNone));

            leaderTypeGroup.Items.Add(AnnotationContext.CreateControlForLeaderType(controlDefinitions, Resources.LeaderTypeOfSimpleLine,
                PlugIn.Statics.LeaderImageSimple, Catalyst.Components.Annotations.Objects.LeaderType.LeaderTypeSimpleLine));

            leaderTypeGroup.Items.Add(AnnotationContext.CreateControlForLeaderType(controlDefinitions, Resources.LeaderTypeOfElbow,
                PlugIn.Statics.LeaderImageElbow, Catalyst.Components.Annotations.Objects.LeaderType.LeaderTypeElbowLine));

            leaderTypeGroup.Items.Add(AnnotationContext.CreateControlForLeaderType(controlDefinitions, Resources.LeaderTypeOfCone,
                PlugIn.Statics.LeaderImageComic, Catalyst.Components.Annotations.Objects.LeaderType.LeaderTypeCone));

            leaderGallery.Groups.Add(leaderTypeGroup);

            return leaderGallery;
        }

        /// <summary>
        /// Builds a plain, non-split menu button bound to the scale command, with five fixed
        /// entries from 1x to 5x.
        /// </summary>
        private static RibbonControlMenuButton CreateScaleFactorSplitButton(ControlDefinitions controlDefinitions, Application application) {
            string cmdId = PlugIn.Globals.CommandScaleDetailView;
            RibbonControlMenuButton scaleFactor = controlDefinitions.CreateRibbonControlMenuButton(cmdId);
            scaleFactor.IsSynchronizedWithCurrentItem = false;
            scaleFactor.IsSplit = false;
            scaleFactor.ShowText = true;
            scaleFactor.ShowImage = true;
            scaleFactor.Text = Properties.Resources.ScaleDetailViewName;
            scaleFactor.Icon = PlugIn.Statics.ScaleDetailView;
            scaleFactor.RibbonControlSize = RibbonControlSize.Middle;
            scaleFactor.Orientation = RibbonControlButton.LayOutOrientation.Vertical;
            scaleFactor.KeyTip = "SC";

            // Each value becomes one menu item. For example, 2 gives the text "2x" and a Tag of
            // 2f.
            float[] factorValues = new float[] { 1, 2, 3, 4, 5 };
            int idx = 0;
            foreach (var val in factorValues) {
                float factor = val;
                // Each item gets a fresh GUID as its ID, so the IDs differ on every build. Because
                // all items share one handler, the Tag is what carries the chosen factor to the
                // command.
                RibbonControlMenuItem item = controlDefinitions.CreateRibbonControlMenuItem(System.Guid.NewGuid().ToString());
                item.Text = string.Format("{0}x", factor);
                item.IsCheckable = false;
                item.IsChecked = false;
                item.Tag = factor;
                // Every item casts the same scale command to IRibbonControlMenuItemHandler, so
                // that command must implement this interface in addition to being looked up by
                // cmdId.
                item.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[cmdId];
                scaleFactor.Items.Add(item);

                idx++;
            }

            return scaleFactor;
        }
    }
}
