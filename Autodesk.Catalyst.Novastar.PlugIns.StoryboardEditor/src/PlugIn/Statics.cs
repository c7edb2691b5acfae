// Use a simple alias for catalyst
using ComponentsModel = Autodesk.Catalyst.Components.Model;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn
{
    #region Statics
    /// <summary>
    /// Holds the bitmaps the storyboard editor draws. Each one is read once from the assembly's
    /// Properties.Resources and kept in a static field, so later reads return that same object
    /// instead of going back to the resource. The class is abstract and has only static members, so
    /// it is never instantiated and callers read its members as Statics.Name. It declares no static
    /// constructor, so the runtime runs all these initializers together at some point before the
    /// first static field is read.
    /// </summary>
    internal abstract class Statics
    {
        /// <summary>
        /// If any resource below cannot be loaded, the exception from that initializer becomes a
        /// TypeInitializationException. It is thrown on the first read of any field in this class,
        /// and again on every later read, so one bad image makes every image here unavailable. This
        /// field's name says KeyFrame and drops For, but it reads the KeyframeForThumbnailView
        /// resource.
        /// </summary>
        internal static System.Drawing.Bitmap KeyFrameThumbnailView = Properties.Resources.KeyframeForThumbnailView;

        /// <summary>
        /// The snapshot thumbnail image has four variants: Normal, NormalHighlighted, Selected and
        /// SelectedHighlighted. The same four-way split repeats through most groups below, and the
        /// fields themselves hold no logic for choosing between them. A new variant needs a new
        /// field in each group and a matching resource. A resource name that does not exist stops
        /// the build, because each initializer is a plain property access on Properties.Resources.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotTVImageNormal = Properties.Resources.SnapshotTVImageNormal;
        internal static System.Drawing.Bitmap SnapshotTVImageNormalHighlighted = Properties.Resources.SnapshotTVImageNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotTVImageSelected = Properties.Resources.SnapshotTVImageSelected;
        internal static System.Drawing.Bitmap SnapshotTVImageSelectedHighlighted = Properties.Resources.SnapshotTVImageSelectedHighlighted;

        /// <summary>
        /// The snapshot thumbnail name piece has the same four variants plus SelectedEdit. No group
        /// in this class has a NormalEdit variant.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotTVNameNormal = Properties.Resources.SnapshotTVNameNormal;
        internal static System.Drawing.Bitmap SnapshotTVNameNormalHighlighted = Properties.Resources.SnapshotTVNameNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotTVNameSelected = Properties.Resources.SnapshotTVNameSelected;
        internal static System.Drawing.Bitmap SnapshotTVNameSelectedHighlighted = Properties.Resources.SnapshotTVNameSelectedHighlighted;
        /// <summary>
        /// None of these fields is readonly, and each holds one shared Bitmap for the whole
        /// process. Assigning a new bitmap to a field changes what every later reader gets.
        /// Disposing a bitmap obtained here leaves every other holder of it with a disposed image.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotTVNameSelectedEdit = Properties.Resources.SnapshotTVNameSelectedEdit;

        /// <summary>
        /// The storyboard thumbnail image uses the same four variants as the snapshot thumbnail
        /// image above.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardTVImageNormal = Properties.Resources.StoryboardTVImageNormal;
        internal static System.Drawing.Bitmap StoryboardTVImageNormalHighlighted = Properties.Resources.StoryboardTVImageNormalHighlighted;
        /// <summary>
        /// The field name is spelled StoryboadTVImageSelected, while the resource it reads is
        /// StoryboardTVImageSelected. Code that uses this field must use the field's spelling
        /// exactly.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboadTVImageSelected = Properties.Resources.StoryboardTVImageSelected;
        internal static System.Drawing.Bitmap StoryboardTVImageSelectedHighlighted = Properties.Resources.StoryboardTVImageSelectedHighlighted;

        /// <summary>
        /// The left and right edge pieces of the storyboard thumbnail have only Normal and
        /// Selected. There is no highlighted image for them.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardTVLeftNormal = Properties.Resources.StoryboardTVLeftNormal;
        internal static System.Drawing.Bitmap StoryboardTVLeftSelected = Properties.Resources.StoryboardTVLeftSelected;

        internal static System.Drawing.Bitmap StoryboardTVRightNormal = Properties.Resources.StoryboardTVRightNormal;
        internal static System.Drawing.Bitmap StoryboardTVRightSelected = Properties.Resources.StoryboardTVRightSelected;

        internal static System.Drawing.Bitmap StoryboardTVNameNormal = Properties.Resources.StoryboardTVNameNormal;
        internal static System.Drawing.Bitmap StoryboardTVNameNormalHighlighted = Properties.Resources.StoryboardTVNameNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardTVNameSelected = Properties.Resources.StoryboardTVNameSelected;
        /// <summary>
        /// The field is spelled StoryboardTVNameSelectedHiglighted, while the resource it reads is
        /// StoryboardTVNameSelectedHighlighted. References go by the field spelling.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardTVNameSelectedHiglighted = Properties.Resources.StoryboardTVNameSelectedHighlighted;
        internal static System.Drawing.Bitmap StoryboardTVNameSelectedEdit = Properties.Resources.StoryboardTVNameSelectedEdit;
        /// <summary>
        /// The description images use a different set of states: Normal, Highlighted and Active
        /// here, and Edit declared further down after the indicators. They do not use the
        /// Normal/Selected split of the groups above.
        /// </summary>
        internal static System.Drawing.Bitmap DescriptionNormal = Properties.Resources.DescriptionNormal;
        internal static System.Drawing.Bitmap DescriptionHighlighted = Properties.Resources.DescriptionHighlighted;
        internal static System.Drawing.Bitmap DescriptionActive = Properties.Resources.DescriptionActive;

        /// <summary>
        /// The top, left and right description indicators each have Normal, Highlighted, Edit and
        /// Selected, though the order differs between groups. Declaration order does not matter,
        /// because no initializer here reads another field of this class, so moving lines changes
        /// nothing at run time.
        /// </summary>
        internal static System.Drawing.Bitmap DescriptionIndicatorTopNormal = Properties.Resources.DescriptionIndicatorTopNormal;
        internal static System.Drawing.Bitmap DescriptionIndicatorTopHighlighted = Properties.Resources.DescriptionIndicatorTopHighlighted;
        internal static System.Drawing.Bitmap DescriptionIndicatorTopEdit = Properties.Resources.DescriptionIndicatorTopEdit;
        internal static System.Drawing.Bitmap DescriptionIndicatorTopSelected = Properties.Resources.DescriptionIndicatorTopSelected;

        internal static System.Drawing.Bitmap DescriptionIndicatorLeftSelected = Properties.Resources.DescriptionIndicatorLeftSelected;
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftNormal = Properties.Resources.DescriptionIndicatorLeftNormal;
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftHighlighted = Properties.Resources.DescriptionIndicatorLeftHighlighted;
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftEdit = Properties.Resources.DescriptionIndicatorLeftEdit;

        internal static System.Drawing.Bitmap DescriptionIndicatorRightSelected = Properties.Resources.DescriptionIndicatorRightSelected;
        internal static System.Drawing.Bitmap DescriptionIndicatorRightNormal = Properties.Resources.DescriptionIndicatorRightNormal;
        internal static System.Drawing.Bitmap DescriptionIndicatorRightHighlighted = Properties.Resources.DescriptionIndicatorRightHighlighted;
        internal static System.Drawing.Bitmap DescriptionIndicatorRightEdit = Properties.Resources.DescriptionIndicatorRightEdit;

        /// <summary>
        /// This is the fourth description state. It sits apart from its three siblings, but it
        /// reads its own DescriptionEdit resource like them.
        /// </summary>
        internal static System.Drawing.Bitmap DescriptionEdit = Properties.Resources.DescriptionEdit;


        /// <summary>
        /// The field names drop the underscore that the resource names use, so AccelerationLinear
        /// reads Acceleration_Linear. Search for the resource by its underscored name.
        /// </summary>
        internal static System.Drawing.Bitmap AccelerationLinear = Properties.Resources.Acceleration_Linear;
        internal static System.Drawing.Bitmap AccelerationAccelerating = Properties.Resources.Acceleration_Accelerating;
        internal static System.Drawing.Bitmap AccelerationDecelerating = Properties.Resources.Acceleration_Decelerating;
        internal static System.Drawing.Bitmap AccelerationSmooth = Properties.Resources.Acceleration_Smooth;


        /// <summary>
        /// Two duration images, Normal and Overridden. Like the acceleration fields, the names drop
        /// the resource's underscore.
        /// </summary>
        internal static System.Drawing.Bitmap DurationNormal = Properties.Resources.Duration_Normal;
        internal static System.Drawing.Bitmap DurationOverridden = Properties.Resources.Duration_Overridden;

        /// <summary>
        /// The storyboard list image and the storyboard copy image are single images with no state
        /// variants.
        /// </summary>
        internal static System.Drawing.Bitmap Storyboards = Properties.Resources.Storyboards;
        internal static System.Drawing.Bitmap StoryboardCopy = Properties.Resources.StoryboardCopy;

        /// <summary>
        /// The snapshot activate and copy images are single images, parallel to the storyboard pair
        /// above.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotActivate = Properties.Resources.SnapshotActivate;
        internal static System.Drawing.Bitmap SnapshotCopy = Properties.Resources.SnapshotCopy;

        /// <summary>
        /// Unlike the acceleration and duration fields, these field names keep the underscore from
        /// the resource names.
        /// </summary>
        internal static System.Drawing.Bitmap Visibility_Enabled = Properties.Resources.Visibility_Enabled;
        internal static System.Drawing.Bitmap Visibility_Disabled = Properties.Resources.Visibility_Disabled;

        /// <summary>
        /// The detail-view keyframe image, counterpart of KeyFrameThumbnailView at the top of the
        /// class.
        /// </summary>
        internal static System.Drawing.Bitmap KeyframeForDetailView = Properties.Resources.KeyframeForDetailView;

        // snapshot
        internal static System.Drawing.Bitmap SnapshotDVImageNormal = Properties.Resources.SnapshotDVImageNormal;
        /// <summary>
        /// The Normal member of this snapshot detail image set is declared directly above, under
        /// the snapshot comment. The three fields here complete the usual four variants.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotDVImageNormalHighlighted = Properties.Resources.SnapshotDVImageNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotDVImageSelected = Properties.Resources.SnapshotDVImageSelected;
        internal static System.Drawing.Bitmap SnapshotDVImageSelectedHighlighted = Properties.Resources.SnapshotDVImageSelectedHighlighted;

        /// <summary>
        /// The snapshot detail name piece uses the four usual variants. Its SelectedEdit image is
        /// declared further down, together with the top-middle edit image.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotDVNameNormal = Properties.Resources.SnapshotDVNameNormal;
        internal static System.Drawing.Bitmap SnapshotDVNameNormalHighlighted = Properties.Resources.SnapshotDVNameNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotDVNameSelected = Properties.Resources.SnapshotDVNameSelected;
        internal static System.Drawing.Bitmap SnapshotDVNameSelectedHighlighted = Properties.Resources.SnapshotDVNameSelectedHighlighted;

        /// <summary>
        /// The top of the snapshot detail view is split into left, middle and right pieces, each
        /// with its own set of four variants.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotDVTopLeftNormal = Properties.Resources.SnapshotDVTopLeftNormal;
        internal static System.Drawing.Bitmap SnapshotDVTopLeftNormalHighlighted = Properties.Resources.SnapshotDVTopLeftNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotDVTopLeftSelected = Properties.Resources.SnapshotDVTopLeftSelected;
        internal static System.Drawing.Bitmap SnapshotDVTopLeftSelectedHighlighted = Properties.Resources.SnapshotDVTopLeftSelectedHighlighted;

        /// <summary>
        /// The first top-middle field is named SnapshotDVTopMiddleHighlighted, without Normal,
        /// matching its resource. The top-left and top-right fields say NormalHighlighted for the
        /// same state.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleHighlighted = Properties.Resources.SnapshotDVTopMiddleHighlighted;
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleNormal = Properties.Resources.SnapshotDVTopMiddleNormal;
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleSelected = Properties.Resources.SnapshotDVTopMiddleSelected;
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleSelectedHighlighted = Properties.Resources.SnapshotDVTopMiddleSelectedHighlighted;

        internal static System.Drawing.Bitmap SnapshotDVTopRightNormal = Properties.Resources.SnapshotDVTopRightNormal;
        internal static System.Drawing.Bitmap SnapshotDVTopRightNormalHighlighted = Properties.Resources.SnapshotDVTopRightNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotDVTopRightSelected = Properties.Resources.SnapshotDVTopRightSelected;
        internal static System.Drawing.Bitmap SnapshotDVTopRightSelectedHighlighted = Properties.Resources.SnapshotDVTopRightSelectedHighlighted;

        /// <summary>
        /// Only the name piece and the top-middle piece have a SelectedEdit image in the snapshot
        /// detail set. The left and right top pieces do not.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotDVNameSelectedEdit = Properties.Resources.SnapshotDVNameSelectedEdit;
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleSelectedEdit = Properties.Resources.SnapshotDVTopMiddleSelectedEdit;


        // storyboard
        internal static System.Drawing.Bitmap StoryboardDVImageNormal = Properties.Resources.StoryboardDVImageNormal;
        /// <summary>
        /// The Normal member of the storyboard detail image set is declared directly above, under
        /// the storyboard comment. These three complete its four variants.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVImageNormalHighlighted = Properties.Resources.StoryboardDVImageNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardDVImageSelected = Properties.Resources.StoryboardDVImageSelected;
        internal static System.Drawing.Bitmap StoryboardDVImageSelectedHighlighted = Properties.Resources.StoryboardDVImageSelectedHighlighted;

        /// <summary>
        /// The storyboard detail name piece has four variants, and its SelectedEdit image comes
        /// after the side pieces.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVNameNormal = Properties.Resources.StoryboardDVNameNormal;
        internal static System.Drawing.Bitmap StoryboardDVNameNormalHighlighted = Properties.Resources.StoryboardDVNameNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardDVNameSelected = Properties.Resources.StoryboardDVNameSelected;
        internal static System.Drawing.Bitmap StoryboardDVNameSelectedHighlighted = Properties.Resources.StoryboardDVNameSelectedHighlighted;

        /// <summary>
        /// The storyboard detail top-left piece has four variants and reads resources of the same
        /// names.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVTopLeftNormal = Properties.Resources.StoryboardDVTopLeftNormal;
        internal static System.Drawing.Bitmap StoryboardDVTopLeftNormalHighlighted = Properties.Resources.StoryboardDVTopLeftNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardDVTopLeftSelected = Properties.Resources.StoryboardDVTopLeftSelected;
        internal static System.Drawing.Bitmap StoryboardDVTopLeftSelectedHighlighted = Properties.Resources.StoryboardDVTopLeftSelectedHighlighted;

        /// <summary>
        /// Here the top-middle highlighted field keeps Normal in its name,
        /// StoryboardDVTopMiddleNormalHighlighted, unlike the snapshot top-middle field.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleNormalHighlighted = Properties.Resources.StoryboardDVTopMiddleNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleNormal = Properties.Resources.StoryboardDVTopMiddleNormal;
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleSelected = Properties.Resources.StoryboardDVTopMiddleSelected;
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleSelectedHighlighted = Properties.Resources.StoryboardDVTopMiddleSelectedHighlighted;

        /// <summary>
        /// The storyboard detail top-right piece has four variants.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVTopRightNormal = Properties.Resources.StoryboardDVTopRightNormal;
        internal static System.Drawing.Bitmap StoryboardDVTopRightNormalHighlighted = Properties.Resources.StoryboardDVTopRightNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardDVTopRightSelected = Properties.Resources.StoryboardDVTopRightSelected;
        internal static System.Drawing.Bitmap StoryboardDVTopRightSelectedHighlighted = Properties.Resources.StoryboardDVTopRightSelectedHighlighted;

        /// <summary>
        /// The storyboard detail side pieces have only Normal and Selected, like the thumbnail side
        /// pieces.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVLeftNormal = Properties.Resources.StoryboardDVLeftNormal;
        internal static System.Drawing.Bitmap StoryboardDVLeftSelected = Properties.Resources.StoryboardDVLeftSelected;

        internal static System.Drawing.Bitmap StoryboardDVRightNormal = Properties.Resources.StoryboardDVRightNormal;
        internal static System.Drawing.Bitmap StoryboardDVRightSelected = Properties.Resources.StoryboardDVRightSelected;

        /// <summary>
        /// These are the edit images for the storyboard detail name and top-middle pieces, in
        /// parallel with the snapshot detail edit pair.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardDVNameSelectedEdit = Properties.Resources.StoryboardDVNameSelectedEdit;
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleSelectedEdit = Properties.Resources.StoryboardDVTopMiddleSelectedEdit;

        /// <summary>
        /// Transition images are split into left, middle and right pieces. The left piece has the
        /// four usual variants.
        /// </summary>
        internal static System.Drawing.Bitmap TransitionLeftNormal = Properties.Resources.TransitionLeftNormal;
        internal static System.Drawing.Bitmap TransitionLeftNormalHighlighted = Properties.Resources.TransitionLeftNormalHighlighted;
        internal static System.Drawing.Bitmap TransitionLeftSelected = Properties.Resources.TransitionLeftSelected;
        internal static System.Drawing.Bitmap TransitionLeftSelectedHighlighted = Properties.Resources.TransitionLeftSelectedHighlighted;

        /// <summary>
        /// The middle transition piece is the only transition piece with a SelectedEdit image,
        /// declared between Selected and SelectedHighlighted.
        /// </summary>
        internal static System.Drawing.Bitmap TransitionMiddleNormal = Properties.Resources.TransitionMiddleNormal;
        internal static System.Drawing.Bitmap TransitionMiddleNormalHighlighted = Properties.Resources.TransitionMiddleNormalHighlighted;
        internal static System.Drawing.Bitmap TransitionMiddleSelected = Properties.Resources.TransitionMiddleSelected;
        internal static System.Drawing.Bitmap TransitionMiddleSelectedEdit = Properties.Resources.TransitionMiddleSelectedEdit;
        internal static System.Drawing.Bitmap TransitionMiddleSelectedHighlighted = Properties.Resources.TransitionMiddleSelectedHighlighted;

        /// <summary>
        /// The right transition piece has the four usual variants and no edit image.
        /// </summary>
        internal static System.Drawing.Bitmap TransitionRightNormal = Properties.Resources.TransitionRightNormal;
        internal static System.Drawing.Bitmap TransitionRightNormalHighlighted = Properties.Resources.TransitionRightNormalHighlighted;
        internal static System.Drawing.Bitmap TransitionRightSelected = Properties.Resources.TransitionRightSelected;
        internal static System.Drawing.Bitmap TransitionRightSelectedHighlighted = Properties.Resources.TransitionRightSelectedHighlighted;

        /// <summary>
        /// Keyframe images for storyboard items and for scope editing, each in a detail-view and a
        /// thumbnail-view version. The scope-edit ones come in a plain form and a storyboard form.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardKeyframeForDetailView = Properties.Resources.StoryboardKeyframeForDetailView;
        internal static System.Drawing.Bitmap StoryboardKeyframeForThumbnailView = Properties.Resources.StoryboardKeyframeForThumbnailView;
        internal static System.Drawing.Bitmap ScopeEditKeyframeForDetailView = Properties.Resources.ScopeEditKeyframeForDetailView;
        internal static System.Drawing.Bitmap ScopeEditKeyframeForThumbnailView = Properties.Resources.ScopeEditKeyframeForThumbnailView;
        internal static System.Drawing.Bitmap ScopeEditStoryboardKeyframeForDetailView = Properties.Resources.ScopeEditStoryboardKeyframeForDetailView;
        internal static System.Drawing.Bitmap ScopeEditStoryboardKeyframeForThumbnailView = Properties.Resources.ScopeEditStoryboardKeyframeForThumbnailView;

        /// <summary>
        /// These field names add a ForBubbleNotify suffix that the resources do not have, so
        /// BubbleNormalForBubbleNotify reads BubbleNormal.
        /// </summary>
        internal static System.Drawing.Bitmap BubbleNormalForBubbleNotify = Properties.Resources.BubbleNormal;
        internal static System.Drawing.Bitmap BubbleSelectedForBubbleNotify = Properties.Resources.BubbleSelected;
        internal static System.Drawing.Bitmap BubbleKnockoutForBubbleNotify = Properties.Resources.BubbleKnockout;
        internal static System.Drawing.Bitmap NotifierForRefreshForBubbleNotify = Properties.Resources.NotifierForRefresh;
        internal static System.Drawing.Bitmap NotifierForPinForBubbleNotify = Properties.Resources.NotifierForPin;

        /// <summary>
        /// The field names put the view after the indicator, but the resource names put it first.
        /// For example, DropIndicatorForThumbnailView reads ThumbnailViewDropIndicator.
        /// </summary>
        internal static System.Drawing.Bitmap DropIndicatorForThumbnailView = Properties.Resources.ThumbnailViewDropIndicator;
        internal static System.Drawing.Bitmap DropIndicatorForDetailView = Properties.Resources.DetailViewDropIndicator;

        // snapshot
        internal static System.Drawing.Bitmap SnapshotAVImageNormal = Properties.Resources.SnapshotAVImageNormal;
        /// <summary>
        /// The Normal member of the snapshot action-view image set is declared directly above,
        /// under the snapshot comment. These three complete its four variants.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotAVImageNormalHighlighted = Properties.Resources.SnapshotAVImageNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotAVImageSelected = Properties.Resources.SnapshotAVImageSelected;
        internal static System.Drawing.Bitmap SnapshotAVImageSelectedHighlighted = Properties.Resources.SnapshotAVImageSelectedHighlighted;

        /// <summary>
        /// The field uses lowercase Keyframe, but the resource it reads is KeyFrameForActionView
        /// with a capital F.
        /// </summary>
        internal static System.Drawing.Bitmap KeyframeForActionView = Properties.Resources.KeyFrameForActionView;

        /// <summary>
        /// The snapshot action-view name piece has four variants, and its SelectedEdit image
        /// follows on its own.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotAVNameNormal = Properties.Resources.SnapshotAVNameNormal;
        internal static System.Drawing.Bitmap SnapshotAVNameNormalHighlighted = Properties.Resources.SnapshotAVNameNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotAVNameSelected = Properties.Resources.SnapshotAVNameSelected;
        internal static System.Drawing.Bitmap SnapshotAVNameSelectedHighlighted = Properties.Resources.SnapshotAVNameSelectedHighlighted;

        internal static System.Drawing.Bitmap SnapshotAVNameSelectedEdit = Properties.Resources.SnapshotAVNameSelectedEdit;

        /// <summary>
        /// The snapshot image set for the action detail view has the four usual variants.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotADVImageNormal = Properties.Resources.SnapshotADVImageNormal;
        internal static System.Drawing.Bitmap SnapshotADVImageNormalHighlighted = Properties.Resources.SnapshotADVImageNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotADVImageSelected = Properties.Resources.SnapshotADVImageSelected;
        internal static System.Drawing.Bitmap SnapshotADVImageSelectedHighlighted = Properties.Resources.SnapshotADVImageSelectedHighlighted;

        /// <summary>
        /// The field uses lowercase Keyframe, but it reads the KeyFrameForActionDetailView resource
        /// with a capital F.
        /// </summary>
        internal static System.Drawing.Bitmap KeyframeForActionDetailView = Properties.Resources.KeyFrameForActionDetailView;

        /// <summary>
        /// The snapshot action detail top-left piece has four variants read from matching snapshot
        /// resources.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotADVTopLeftNormal = Properties.Resources.SnapshotADVTopLeftNormal;
        internal static System.Drawing.Bitmap SnapshotADVTopLeftNormalHighlighted = Properties.Resources.SnapshotADVTopLeftNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotADVTopLeftSelected = Properties.Resources.SnapshotADVTopLeftSelected;
        internal static System.Drawing.Bitmap SnapshotADVTopLeftSelectedHighlighted = Properties.Resources.SnapshotADVTopLeftSelectedHighlighted;

        /// <summary>
        /// As with the snapshot detail view, the first top-middle field is named Highlighted
        /// without Normal, and so is its resource.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleHighlighted = Properties.Resources.SnapshotADVTopMiddleHighlighted;
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleNormal = Properties.Resources.SnapshotADVTopMiddleNormal;
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleSelected = Properties.Resources.SnapshotADVTopMiddleSelected;
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleSelectedHighlighted = Properties.Resources.SnapshotADVTopMiddleSelectedHighlighted;

        /// <summary>
        /// The snapshot action detail top-right piece has four variants.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotADVTopRightNormal = Properties.Resources.SnapshotADVTopRightNormal;
        internal static System.Drawing.Bitmap SnapshotADVTopRightNormalHighlighted = Properties.Resources.SnapshotADVTopRightNormalHighlighted;
        internal static System.Drawing.Bitmap SnapshotADVTopRightSelected = Properties.Resources.SnapshotADVTopRightSelected;
        internal static System.Drawing.Bitmap SnapshotADVTopRightSelectedHighlighted = Properties.Resources.SnapshotADVTopRightSelectedHighlighted;

        /// <summary>
        /// Only the top-middle piece has an edit image in the snapshot action detail set.
        /// </summary>
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleSelectedEdit = Properties.Resources.SnapshotADVTopMiddleSelectedEdit;

        // storyboard
        internal static System.Drawing.Bitmap StoryboardAVImageNormal = Properties.Resources.StoryboardAVImageNormal;
        /// <summary>
        /// The Normal member of the storyboard action-view image set is declared directly above,
        /// under the storyboard comment. These three complete its four variants.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardAVImageNormalHighlighted = Properties.Resources.StoryboardAVImageNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardAVImageSelected = Properties.Resources.StoryboardAVImageSelected;
        internal static System.Drawing.Bitmap StoryboardAVImageSelectedHighlighted = Properties.Resources.StoryboardAVImageSelectedHighlighted;

        /// <summary>
        /// The keyframe image for storyboards in the action view. Its resource name matches the
        /// field exactly.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardKeyframeForActionView = Properties.Resources.StoryboardKeyframeForActionView;

        /// <summary>
        /// The storyboard action-view name piece has four variants, with SelectedEdit declared just
        /// after them.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardAVNameNormal = Properties.Resources.StoryboardAVNameNormal;
        internal static System.Drawing.Bitmap StoryboardAVNameNormalHighlighted = Properties.Resources.StoryboardAVNameNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardAVNameSelected = Properties.Resources.StoryboardAVNameSelected;
        internal static System.Drawing.Bitmap StoryboardAVNameSelectedHighlighted = Properties.Resources.StoryboardAVNameSelectedHighlighted;

        internal static System.Drawing.Bitmap StoryboardAVNameSelectedEdit = Properties.Resources.StoryboardAVNameSelectedEdit;

        /// <summary>
        /// The storyboard action-view side pieces have only Normal and Selected.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardAVLeftNormal = Properties.Resources.StoryboardAVLeftNormal;
        internal static System.Drawing.Bitmap StoryboardAVLeftSelected = Properties.Resources.StoryboardAVLeftSelected;

        internal static System.Drawing.Bitmap StoryboardAVRightNormal = Properties.Resources.StoryboardAVRightNormal;
        internal static System.Drawing.Bitmap StoryboardAVRightSelected = Properties.Resources.StoryboardAVRightSelected;

        /// <summary>
        /// The storyboard image set for the action detail view has four variants.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardADVImageNormal = Properties.Resources.StoryboardADVImageNormal;
        internal static System.Drawing.Bitmap StoryboardADVImageNormalHighlighted = Properties.Resources.StoryboardADVImageNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardADVImageSelected = Properties.Resources.StoryboardADVImageSelected;
        internal static System.Drawing.Bitmap StoryboardADVImageSelectedHighlighted = Properties.Resources.StoryboardADVImageSelectedHighlighted;

        /// <summary>
        /// The storyboard keyframe for the action detail view. Its field and resource names match.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardKeyframeForActionDetailView = Properties.Resources.StoryboardKeyframeForActionDetailView;

        /// <summary>
        /// These top-left fields read the StoryboardDVTopLeft resources, not resources named with
        /// ADV. They therefore show the same pictures as the StoryboardDVTopLeft fields, and
        /// changing those resource images changes both sets.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardADVTopLeftNormal = Properties.Resources.StoryboardDVTopLeftNormal;
        internal static System.Drawing.Bitmap StoryboardADVTopLeftNormalHighlighted = Properties.Resources.StoryboardDVTopLeftNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardADVTopLeftSelected = Properties.Resources.StoryboardDVTopLeftSelected;
        internal static System.Drawing.Bitmap StoryboardADVTopLeftSelectedHighlighted = Properties.Resources.StoryboardDVTopLeftSelectedHighlighted;

        /// <summary>
        /// The field is StoryboardADVTopMiddleHighlighted, but it reads
        /// StoryboardADVTopMiddleNormalHighlighted. Unlike the top-left and top-right pieces, the
        /// top-middle fields read resources with ADV in their names.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleHighlighted = Properties.Resources.StoryboardADVTopMiddleNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleNormal = Properties.Resources.StoryboardADVTopMiddleNormal;
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleSelected = Properties.Resources.StoryboardADVTopMiddleSelected;
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleSelectedHighlighted = Properties.Resources.StoryboardADVTopMiddleSelectedHighlighted;

        /// <summary>
        /// As with top-left, these top-right fields read the StoryboardDVTopRight resources, so
        /// they share their pictures with the storyboard detail view.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardADVTopRightNormal = Properties.Resources.StoryboardDVTopRightNormal;
        internal static System.Drawing.Bitmap StoryboardADVTopRightNormalHighlighted = Properties.Resources.StoryboardDVTopRightNormalHighlighted;
        internal static System.Drawing.Bitmap StoryboardADVTopRightSelected = Properties.Resources.StoryboardDVTopRightSelected;
        internal static System.Drawing.Bitmap StoryboardADVTopRightSelectedHighlighted = Properties.Resources.StoryboardDVTopRightSelectedHighlighted;

        /// <summary>
        /// The only edit image in the storyboard action detail set.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleSelectedEdit = Properties.Resources.StoryboardADVTopMiddleSelectedEdit;

        /// <summary>
        /// The storyboard action detail side pieces have only Normal and Selected, read from
        /// resources with ADV in their names.
        /// </summary>
        internal static System.Drawing.Bitmap StoryboardADVLeftNormal = Properties.Resources.StoryboardADVLeftNormal;
        internal static System.Drawing.Bitmap StoryboardADVLeftSelected = Properties.Resources.StoryboardADVLeftSelected;

        internal static System.Drawing.Bitmap StoryboardADVRightNormal = Properties.Resources.StoryboardADVRightNormal;
        internal static System.Drawing.Bitmap StoryboardADVRightSelected = Properties.Resources.StoryboardADVRightSelected;


        /// <summary>
        /// These fields are named ActionAV but read the ActionHeader resources, so searching by
        /// resource name finds ActionHeaderImageNormal and its siblings, not ActionAV.
        /// </summary>
        internal static System.Drawing.Bitmap ActionAVImageNormal = Properties.Resources.ActionHeaderImageNormal;
        internal static System.Drawing.Bitmap ActionAVImageNormalHighlighted = Properties.Resources.ActionHeaderImageNormalHighlighted;
        internal static System.Drawing.Bitmap ActionAVImageSelected = Properties.Resources.ActionHeaderImageSelected;
        internal static System.Drawing.Bitmap ActionAVImageSelectedHighlighted = Properties.Resources.ActionHeaderImageSelectedHighlighted;

        /// <summary>
        /// The action name image has the four usual variants, and its field names match its
        /// resources.
        /// </summary>
        internal static System.Drawing.Bitmap ActionNameImageNormal = Properties.Resources.ActionNameImageNormal;
        internal static System.Drawing.Bitmap ActionNameImageNormalHighlighted = Properties.Resources.ActionNameImageNormalHighlighted;
        internal static System.Drawing.Bitmap ActionNameImageSelected = Properties.Resources.ActionNameImageSelected;
        internal static System.Drawing.Bitmap ActionNameImageSelectedHighlighted = Properties.Resources.ActionNameImageSelectedHighlighted;

        /// <summary>
        /// A third drop indicator, used for actions, next to the thumbnail and detail ones. The
        /// resource name again puts Action first.
        /// </summary>
        internal static System.Drawing.Bitmap DropIndicatorForAction = Properties.Resources.ActionDropIndicator;
    }
    #endregion

}
