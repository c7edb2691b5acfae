#pragma warning disable 1591

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accelerate.
        /// </summary>
        internal static string AccelerationAccelerationButtonText {
            get {
                return ResourceManager.GetString("AccelerationAccelerationButtonText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Acceleration_Accelerating {
            get {
                object obj = ResourceManager.GetObject("Acceleration_Accelerating", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Acceleration_Decelerating {
            get {
                object obj = ResourceManager.GetObject("Acceleration_Decelerating", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Acceleration_Linear {
            get {
                object obj = ResourceManager.GetObject("Acceleration_Linear", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Acceleration_Smooth {
            get {
                object obj = ResourceManager.GetObject("Acceleration_Smooth", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionDropIndicator {
            get {
                object obj = ResourceManager.GetObject("ActionDropIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionHeaderImageNormal {
            get {
                object obj = ResourceManager.GetObject("ActionHeaderImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionHeaderImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("ActionHeaderImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionHeaderImageSelected {
            get {
                object obj = ResourceManager.GetObject("ActionHeaderImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionHeaderImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("ActionHeaderImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionNameImageNormal {
            get {
                object obj = ResourceManager.GetObject("ActionNameImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionNameImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("ActionNameImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionNameImageSelected {
            get {
                object obj = ResourceManager.GetObject("ActionNameImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionNameImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("ActionNameImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ActionView {
            get {
                object obj = ResourceManager.GetObject("ActionView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate Snapshot.
        /// </summary>
        internal static string ActivateSnapshotUserName {
            get {
                return ResourceManager.GetString("ActivateSnapshotUserName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap BubbleKnockout {
            get {
                object obj = ResourceManager.GetObject("BubbleKnockout", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BubbleNormal {
            get {
                object obj = ResourceManager.GetObject("BubbleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap BubbleSelected {
            get {
                object obj = ResourceManager.GetObject("BubbleSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CreateSnapshot {
            get {
                object obj = ResourceManager.GetObject("CreateSnapshot", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap CreateStoryboard {
            get {
                object obj = ResourceManager.GetObject("CreateStoryboard", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decelerate.
        /// </summary>
        internal static string DecelerationAccelerationButtonText {
            get {
                return ResourceManager.GetString("DecelerationAccelerationButtonText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionActive {
            get {
                object obj = ResourceManager.GetObject("DescriptionActive", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionEdit {
            get {
                object obj = ResourceManager.GetObject("DescriptionEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionHighlighted {
            get {
                object obj = ResourceManager.GetObject("DescriptionHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftEdit {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorLeftEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftHighlighted {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorLeftHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftNormal {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorLeftSelected {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorRightEdit {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorRightEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorRightHighlighted {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorRightHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorRightNormal {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorRightSelected {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorTopEdit {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorTopEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorTopHighlighted {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorTopHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorTopNormal {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorTopNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionIndicatorTopSelected {
            get {
                object obj = ResourceManager.GetObject("DescriptionIndicatorTopSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap DescriptionNormal {
            get {
                object obj = ResourceManager.GetObject("DescriptionNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to *Varies*.
        /// </summary>
        internal static string DescriptionVary {
            get {
                return ResourceManager.GetString("DescriptionVary", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap DetailViewDropIndicator {
            get {
                object obj = ResourceManager.GetObject("DetailViewDropIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Action.
        /// </summary>
        internal static string DragAndDropActionTransactionName {
            get {
                return ResourceManager.GetString("DragAndDropActionTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Sequence Entries.
        /// </summary>
        internal static string DragAndDropTranscationName {
            get {
                return ResourceManager.GetString("DragAndDropTranscationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5 s.
        /// </summary>
        internal static string DurationFiveButtonText {
            get {
                return ResourceManager.GetString("DurationFiveButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1 s.
        /// </summary>
        internal static string DurationOneButtonText {
            get {
                return ResourceManager.GetString("DurationOneButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 10 s.
        /// </summary>
        internal static string DurationTenButtonText {
            get {
                return ResourceManager.GetString("DurationTenButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2 s.
        /// </summary>
        internal static string DurationTwoButtonText {
            get {
                return ResourceManager.GetString("DurationTwoButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.5 s.
        /// </summary>
        internal static string DurationZeroPointFiveButtonText {
            get {
                return ResourceManager.GetString("DurationZeroPointFiveButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.1 s.
        /// </summary>
        internal static string DurationZeroPointOneButtonText {
            get {
                return ResourceManager.GetString("DurationZeroPointOneButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 0.2 s.
        /// </summary>
        internal static string DurationZeroPointTwoButtonText {
            get {
                return ResourceManager.GetString("DurationZeroPointTwoButtonText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Duration_Normal {
            get {
                object obj = ResourceManager.GetObject("Duration_Normal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Duration_Overridden {
            get {
                object obj = ResourceManager.GetObject("Duration_Overridden", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The value entered is not valid..
        /// </summary>
        internal static string FailMessegeInvalidInputMainInstruction {
            get {
                return ResourceManager.GetString("FailMessegeInvalidInputMainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Invalid Input.
        /// </summary>
        internal static string FailMessegeInvalidInputTitle {
            get {
                return ResourceManager.GetString("FailMessegeInvalidInputTitle", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap KeyFrameForActionDetailView {
            get {
                object obj = ResourceManager.GetObject("KeyFrameForActionDetailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap KeyFrameForActionView {
            get {
                object obj = ResourceManager.GetObject("KeyFrameForActionView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap KeyframeForDetailView {
            get {
                object obj = ResourceManager.GetObject("KeyframeForDetailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap KeyframeForThumbnailView {
            get {
                object obj = ResourceManager.GetObject("KeyframeForThumbnailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        internal static string LinearAccelerationButtonText {
            get {
                return ResourceManager.GetString("LinearAccelerationButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activate Snapshot.
        /// </summary>
        internal static string MenuActivateSnapshot {
            get {
                return ResourceManager.GetString("MenuActivateSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Storyboard.
        /// </summary>
        internal static string MenuActivateStoryboard {
            get {
                return ResourceManager.GetString("MenuActivateStoryboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Apply Duration.
        /// </summary>
        internal static string MenuApplyDurationOverride {
            get {
                return ResourceManager.GetString("MenuApplyDurationOverride", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Extract Camera.
        /// </summary>
        internal static string MenuExtractCamera {
            get {
                return ResourceManager.GetString("MenuExtractCamera", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Duration Override.
        /// </summary>
        internal static string MenuRemoveDurationOverride {
            get {
                return ResourceManager.GetString("MenuRemoveDurationOverride", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reverse.
        /// </summary>
        internal static string MenuReverse {
            get {
                return ResourceManager.GetString("MenuReverse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set as Default.
        /// </summary>
        internal static string MenuSetAsDefault {
            get {
                return ResourceManager.GetString("MenuSetAsDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some of the selected entries are hidden. Modify their durations too, or make them visible?.
        /// </summary>
        internal static string ModifyDurationPromptMessageMainInstruction {
            get {
                return ResourceManager.GetString("ModifyDurationPromptMessageMainInstruction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Duration.
        /// </summary>
        internal static string ModifyDurationPromptMessageTitle {
            get {
                return ResourceManager.GetString("ModifyDurationPromptMessageTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Duration.
        /// </summary>
        internal static string ModifyDurationUserName {
            get {
                return ResourceManager.GetString("ModifyDurationUserName", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap NotifierForPin {
            get {
                object obj = ResourceManager.GetObject("NotifierForPin", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap NotifierForRefresh {
            get {
                object obj = ResourceManager.GetObject("NotifierForRefresh", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Play {
            get {
                object obj = ResourceManager.GetObject("Play", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify the durations.
        /// </summary>
        internal static string ProcesModifyOption {
            get {
                return ResourceManager.GetString("ProcesModifyOption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeline View.
        /// </summary>
        internal static string RibbonButtonActionView {
            get {
                return ResourceManager.GetString("RibbonButtonActionView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Snapshot.
        /// </summary>
        internal static string RibbonButtonCreateSnapshot {
            get {
                return ResourceManager.GetString("RibbonButtonCreateSnapshot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Storyboard.
        /// </summary>
        internal static string RibbonButtonCreateStoryboard {
            get {
                return ResourceManager.GetString("RibbonButtonCreateStoryboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Play.
        /// </summary>
        internal static string RibbonButtonPlay {
            get {
                return ResourceManager.GetString("RibbonButtonPlay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scope of Edits.
        /// </summary>
        internal static string RibbonButtonScopeEdit {
            get {
                return ResourceManager.GetString("RibbonButtonScopeEdit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Thumbnail View.
        /// </summary>
        internal static string RibbonButtonThumbnailView {
            get {
                return ResourceManager.GetString("RibbonButtonThumbnailView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to View.
        /// </summary>
        internal static string RibbonButtonViewMode {
            get {
                return ResourceManager.GetString("RibbonButtonViewMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storyboard.
        /// </summary>
        internal static string RibbonGroupStoryboard {
            get {
                return ResourceManager.GetString("RibbonGroupStoryboard", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ScopeEdit {
            get {
                object obj = ResourceManager.GetObject("ScopeEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ScopeEditKeyframeForDetailView {
            get {
                object obj = ResourceManager.GetObject("ScopeEditKeyframeForDetailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ScopeEditKeyframeForThumbnailView {
            get {
                object obj = ResourceManager.GetObject("ScopeEditKeyframeForThumbnailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected snapshots.
        /// </summary>
        internal static string ScopeEditSelected {
            get {
                return ResourceManager.GetString("ScopeEditSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This snapshot only.
        /// </summary>
        internal static string ScopeEditSnapshotOnly {
            get {
                return ResourceManager.GetString("ScopeEditSnapshotOnly", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap ScopeEditStoryboardKeyframeForDetailView {
            get {
                object obj = ResourceManager.GetObject("ScopeEditStoryboardKeyframeForDetailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ScopeEditStoryboardKeyframeForThumbnailView {
            get {
                object obj = ResourceManager.GetObject("ScopeEditStoryboardKeyframeForThumbnailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All snapshots in the document.
        /// </summary>
        internal static string ScopeEditWithinDocumentAll {
            get {
                return ResourceManager.GetString("ScopeEditWithinDocumentAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Following snapshots in the document.
        /// </summary>
        internal static string ScopeEditWithinDocumentFollowing {
            get {
                return ResourceManager.GetString("ScopeEditWithinDocumentFollowing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preceding snapshots in the document.
        /// </summary>
        internal static string ScopeEditWithinDocumentPreceding {
            get {
                return ResourceManager.GetString("ScopeEditWithinDocumentPreceding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All snapshots in the storyboard.
        /// </summary>
        internal static string ScopeEditWithinStoryboardAll {
            get {
                return ResourceManager.GetString("ScopeEditWithinStoryboardAll", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Following snapshots in the storyboard.
        /// </summary>
        internal static string ScopeEditWithinStoryboardFollowing {
            get {
                return ResourceManager.GetString("ScopeEditWithinStoryboardFollowing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Preceding snapshots in the storyboard.
        /// </summary>
        internal static string ScopeEditWithinStoryboardPreceding {
            get {
                return ResourceManager.GetString("ScopeEditWithinStoryboardPreceding", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Smooth.
        /// </summary>
        internal static string SmoothAccelerationButtonText {
            get {
                return ResourceManager.GetString("SmoothAccelerationButtonText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVImageNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVImageSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopLeftNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopLeftNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopLeftNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopLeftSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopLeftSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopLeftSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopMiddleHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopMiddleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopMiddleSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopMiddleSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopMiddleSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopMiddleSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopRightNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopRightNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopRightNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopRightSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotADVTopRightSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotADVTopRightSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVImageNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVImageSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVNameNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVNameNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVNameNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVNameNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVNameSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVNameSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVNameSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVNameSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotAVNameSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotAVNameSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotActivate {
            get {
                object obj = ResourceManager.GetObject("SnapshotActivate", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotCopy {
            get {
                object obj = ResourceManager.GetObject("SnapshotCopy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVImageNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVImageSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVNameNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVNameNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVNameNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVNameNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVNameSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVNameSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVNameSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVNameSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVNameSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVNameSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopLeftNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopLeftNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopLeftNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopLeftSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopLeftSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopLeftSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopMiddleHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopMiddleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopMiddleSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopMiddleSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopMiddleSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopMiddleSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopRightNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopRightNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopRightNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopRightSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotDVTopRightSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotDVTopRightSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVImageNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVImageSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVNameNormal {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVNameNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVNameNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVNameNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVNameSelected {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVNameSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVNameSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVNameSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap SnapshotTVNameSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("SnapshotTVNameSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Updating thumbnails....
        /// </summary>
        internal static string StatusBarTextForUpdateThumbnails {
            get {
                return ResourceManager.GetString("StatusBarTextForUpdateThumbnails", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVImageNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVImageSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVLeftNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVLeftSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVRightNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVRightSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVTopMiddleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVTopMiddleNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVTopMiddleSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVTopMiddleSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardADVTopMiddleSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardADVTopMiddleSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVImageNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVImageSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVLeftNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVLeftSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVNameNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVNameNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVNameNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVNameNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVNameSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVNameSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVNameSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVNameSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVNameSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVNameSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVRightNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardAVRightSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardAVRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Storyboards.
        /// </summary>
        internal static string StoryboardBreadScrumbText {
            get {
                return ResourceManager.GetString("StoryboardBreadScrumbText", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardCopy {
            get {
                object obj = ResourceManager.GetObject("StoryboardCopy", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVImageNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVImageSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVLeftNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVLeftSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVNameNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVNameNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVNameNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVNameNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVNameSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVNameSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVNameSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVNameSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVNameSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVNameSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVRightNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVRightSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopLeftNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopLeftNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopLeftNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopLeftSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopLeftSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopLeftSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopMiddleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopMiddleNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopMiddleSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopMiddleSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopMiddleSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopMiddleSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopRightNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopRightNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopRightNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopRightSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardDVTopRightSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardDVTopRightSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardKeyframeForActionDetailView {
            get {
                object obj = ResourceManager.GetObject("StoryboardKeyframeForActionDetailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardKeyframeForActionView {
            get {
                object obj = ResourceManager.GetObject("StoryboardKeyframeForActionView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardKeyframeForDetailView {
            get {
                object obj = ResourceManager.GetObject("StoryboardKeyframeForDetailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardKeyframeForThumbnailView {
            get {
                object obj = ResourceManager.GetObject("StoryboardKeyframeForThumbnailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVImageNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVImageNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVImageNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVImageNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVImageSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVImageSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVImageSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVImageSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVLeftNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVLeftSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVNameNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVNameNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVNameNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVNameNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVNameSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVNameSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVNameSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVNameSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVNameSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVNameSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVRightNormal {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap StoryboardTVRightSelected {
            get {
                object obj = ResourceManager.GetObject("StoryboardTVRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Storyboards {
            get {
                object obj = ResourceManager.GetObject("Storyboards", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ThumbnailView {
            get {
                object obj = ResourceManager.GetObject("ThumbnailView", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap ThumbnailViewDropIndicator {
            get {
                object obj = ResourceManager.GetObject("ThumbnailViewDropIndicator", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Make the hidden entries visible.
        /// </summary>
        internal static string ToggleVisibilityOption {
            get {
                return ResourceManager.GetString("ToggleVisibilityOption", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap TransitionLeftNormal {
            get {
                object obj = ResourceManager.GetObject("TransitionLeftNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionLeftNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("TransitionLeftNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionLeftSelected {
            get {
                object obj = ResourceManager.GetObject("TransitionLeftSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionLeftSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("TransitionLeftSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionMiddleNormal {
            get {
                object obj = ResourceManager.GetObject("TransitionMiddleNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionMiddleNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("TransitionMiddleNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionMiddleSelected {
            get {
                object obj = ResourceManager.GetObject("TransitionMiddleSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionMiddleSelectedEdit {
            get {
                object obj = ResourceManager.GetObject("TransitionMiddleSelectedEdit", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionMiddleSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("TransitionMiddleSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionRightNormal {
            get {
                object obj = ResourceManager.GetObject("TransitionRightNormal", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionRightNormalHighlighted {
            get {
                object obj = ResourceManager.GetObject("TransitionRightNormalHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionRightSelected {
            get {
                object obj = ResourceManager.GetObject("TransitionRightSelected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap TransitionRightSelectedHighlighted {
            get {
                object obj = ResourceManager.GetObject("TransitionRightSelectedHighlighted", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Camera Change.
        /// </summary>
        internal static string TxnCameraChange {
            get {
                return ResourceManager.GetString("TxnCameraChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Acceleration.
        /// </summary>
        internal static string TxnModifyAcceleration {
            get {
                return ResourceManager.GetString("TxnModifyAcceleration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Description.
        /// </summary>
        internal static string TxnModifyDescription {
            get {
                return ResourceManager.GetString("TxnModifyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Entries.
        /// </summary>
        internal static string TxnModifyMultiNames {
            get {
                return ResourceManager.GetString("TxnModifyMultiNames", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Snapshot.
        /// </summary>
        internal static string TxnModifySnapshotName {
            get {
                return ResourceManager.GetString("TxnModifySnapshotName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Modify Visibility.
        /// </summary>
        internal static string TxnModifyStatus {
            get {
                return ResourceManager.GetString("TxnModifyStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rename Storyboard.
        /// </summary>
        internal static string TxnModifyStoryboardName {
            get {
                return ResourceManager.GetString("TxnModifyStoryboardName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Caption.
        /// </summary>
        internal static string ViewOptionShowCaption {
            get {
                return ResourceManager.GetString("ViewOptionShowCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Show Timing.
        /// </summary>
        internal static string ViewOptionShowTiming {
            get {
                return ResourceManager.GetString("ViewOptionShowTiming", resourceCulture);
            }
        }
        
        internal static System.Drawing.Bitmap Visibility_Disabled {
            get {
                object obj = ResourceManager.GetObject("Visibility_Disabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        internal static System.Drawing.Bitmap Visibility_Enabled {
            get {
                object obj = ResourceManager.GetObject("Visibility_Enabled", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
    }
}
