/*
 * Central string identifiers for the plug-in's commands, ribbon group, scope-edit and view
 * options, and text and icon resources. Most are built by appending a dotted suffix to the
 * assembly's short name, which keeps them distinct from ids built the same way in other
 * assemblies. Scope-edit and view-option ids nest one level deeper under their parent command id.
 * Static initializers run in textual order, so UniqueIdentifier and each parent id must be
 * declared before the fields that concatenate them. The nested classes hold the registered-type
 * data.
 */
using System;
using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn
{
    public class Globals
    {
        /// <summary>
        /// The short name of the executing assembly. For an assembly named "Plug",
        /// ActivateSnapshotCommand would be "Plug.ActivateSnapshotCommand".
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
        /// <summary>
        /// The only plain value here, with no assembly prefix.
        /// </summary>
        public static readonly string RibbonGroupStoryboard = "Storyboard";
        /// <summary>
        /// Each command id from here on is the assembly prefix plus the command's own suffix.
        /// </summary>
        public static readonly string CommandForStoryboardEditor = string.Concat(UniqueIdentifier, ".CommandForStoryboardEditor");
        public static readonly string ActivateSnapshotCommand = string.Concat(UniqueIdentifier, ".ActivateSnapshotCommand");
        public static readonly string SnapshotCopyCommand = string.Concat(UniqueIdentifier, ".SnapshotCopyCommand");
        public static readonly string SnapshotSetAsDefaultSettingCommand = string.Concat(UniqueIdentifier, ".SnapshotSetAsDefaultSettingCommand");
        public static readonly string SnapshotSetScopeEditCommand = string.Concat(UniqueIdentifier, ".SnapshotSetScopeEditCommand");
        /// <summary>
        /// Scope-edit ids extend SnapshotSetScopeEditCommand, for example
        /// "Plug.SnapshotSetScopeEditCommand.SnapshotOnly" for an assembly named "Plug".
        /// </summary>
        public static readonly string UniqueIdScopeEditSnapshotOnly = string.Concat(SnapshotSetScopeEditCommand, ".SnapshotOnly");
        public static readonly string UniqueIdScopeEditSelected = string.Concat(SnapshotSetScopeEditCommand, ".SelectedSnapshots");
        /// <summary>
        /// Within-storyboard and within-document variants each come in all, preceding and following
        /// forms. Matching is by the exact string built here.
        /// </summary>
        public static readonly string UniqueIdWithinStoryboardAll = string.Concat(SnapshotSetScopeEditCommand, ".WithinStoryboardAllSnapshots");
        public static readonly string UniqueIdWithinStoryboardPreceding = string.Concat(SnapshotSetScopeEditCommand, ".WithinStoryboardPreceding");
        public static readonly string UniqueIdWithinStoryboardFollowing = string.Concat(SnapshotSetScopeEditCommand, ".WithinSToryboardFollowing");
        public static readonly string UniqueIdWithinDocumentAll = string.Concat(SnapshotSetScopeEditCommand, ".WithinDocumentAllSnapshots");
        public static readonly string UniqueIdWithinDocumentPreceding = string.Concat(SnapshotSetScopeEditCommand, ".WithinDocumentPreceding");
        public static readonly string UniqueIdWithinDocumentFollowing = string.Concat(SnapshotSetScopeEditCommand, ".WithinDocumentFollowing");
        public static readonly string SetViewOptionCommand = string.Concat(UniqueIdentifier, ".SetViewOptionCommand");
        /// <summary>
        /// View-option ids nest under SetViewOptionCommand, one for timing and one for captions.
        /// </summary>
        public static readonly string UniqueIdViewOptionShowTiming = string.Concat(SetViewOptionCommand, ".ShowTiming");
        public static readonly string UniqueIdViewOptionShowCaption = string.Concat(SetViewOptionCommand, ".ShowCaption");
        public static readonly string CreateStoryboardCommand = string.Concat(UniqueIdentifier, ".CreateStoryboardCommand");
        public static readonly string ActivateStoryboardCommand = string.Concat(UniqueIdentifier, ".ActivateStoryboardCommand");
        /// <summary>
        /// The field name and the suffix are spelled differently. The value ends in
        /// ".NavigateToStoryboardCommand".
        /// </summary>
        public static readonly string NaviageToStoryboardCommand = string.Concat(UniqueIdentifier, ".NavigateToStoryboardCommand");
        public static readonly string UpdateThumbnailCommand = string.Concat(UniqueIdentifier, ".UpdateThumbnailCommand");
        public static readonly string DetailViewCommand = string.Concat(UniqueIdentifier, ".DetailViewCommand");
        public static readonly string ThumbnailViewCommand = string.Concat(UniqueIdentifier, ".ThumbnailViewCommand");
        public static readonly string ActionViewCommand = string.Concat(UniqueIdentifier, ".ActionViewCommand");
        /// <summary>
        /// StoryboardEditor.InitialFrame looks this id up in the command manager to handle the view
        /// selector bread crumb.
        /// </summary>
        public static readonly string ToggleViewsCommand = string.Concat(UniqueIdentifier, ".ToggleViewsCommand");
        /// <summary>
        /// Internal, so these two ids are visible only inside this assembly.
        /// </summary>
        internal static readonly string SwitchToThumbnailView = string.Concat(UniqueIdentifier, ".SwitchToThumbnailView");
        internal static readonly string SwitchToTimeLineView = string.Concat(UniqueIdentifier, ".SwitchToTimeLineView");
        public static readonly string CreateSnapshotCommand = string.Concat(UniqueIdentifier, ".CreateSnapshotCommand");
        public static readonly string StoryboardCopyCommand = string.Concat(UniqueIdentifier, ".StoryboardCopyCommand");
        public static readonly string StoryboardReverseCommand = string.Concat(UniqueIdentifier, ".StoryboardReverseCommand");
        public static readonly string AccelerationCommand = string.Concat(UniqueIdentifier, ".AccelerationCommand");
        /// <summary>
        /// Used as the UniqueIdentifier of TransitionSetAsDefaultSettingCommand.
        /// </summary>
        public static readonly string TransitionSetAsDefaultSettingCommand = string.Concat(UniqueIdentifier, ".TransitionSetAsDefaultSettingCommand");
        public static readonly string DurationCommand = string.Concat(UniqueIdentifier, ".DurationCommand");
        public static readonly string ApplyDurationOverrideCommand = string.Concat(UniqueIdentifier, ".ApplyDurationOverrideCommand");
        public static readonly string RemoveDurationOverrideCommand = string.Concat(UniqueIdentifier, ".RemoveDurationOverrideCommand");
        /// <summary>
        /// From here on the ids name text, icon and visibility items rather than commands, and
        /// follow the same prefix scheme.
        /// </summary>
        public static readonly string SnapshotThumbnailText = string.Concat(UniqueIdentifier, ".SnapshotThumbnailText");
        public static readonly string StoryboardThumbnailText = string.Concat(UniqueIdentifier, ".StoryboardThumbnailText");
        public static readonly string StoryboardDurationText = string.Concat(UniqueIdentifier, ".StoryboardDurationText");
        public static readonly string StoryboardDurationIcon = string.Concat(UniqueIdentifier, ".StoryboardDurationIcon");
        public static readonly string StoryboardVisbility = string.Concat(UniqueIdentifier, ".StoryboardVisbility");
        public static readonly string SnapshotDurationText = string.Concat(UniqueIdentifier, ".SnapshotDurationText");
        public static readonly string SnapshotDurationIcon = string.Concat(UniqueIdentifier, ".SnapshotDurationIcon");
        public static readonly string SnapshotVisbility = string.Concat(UniqueIdentifier, ".SnapshotVisbility");
        public static readonly string TransitionAcceleration = string.Concat(UniqueIdentifier, ".TransitionAcceleration");
        public static readonly string TransitionDurationIcon = string.Concat(UniqueIdentifier, ".TransitionDurationIcon");
        public static readonly string TransitionDurationText = string.Concat(UniqueIdentifier, ".TransitionDurationText");
        /// <summary>
        /// Ids for the duration button texts. The values the buttons apply are not held in this
        /// class.
        /// </summary>
        public static readonly string DurationZeroPointOneButtonText = string.Concat(UniqueIdentifier, ".DurationZeroPointOneButtonText");
        public static readonly string DurationZeroPointTwoButtonText = string.Concat(UniqueIdentifier, ".DurationZeroPointTwoButtonText");
        public static readonly string DurationZeroPointFiveButtonText = string.Concat(UniqueIdentifier, ".DurationZeroPointFiveButtonText");
        public static readonly string DurationOneButtonText = string.Concat(UniqueIdentifier, ".DurationOneButtonText");
        public static readonly string DurationTwoButtonText = string.Concat(UniqueIdentifier, ".DurationTwoButtonText");
        public static readonly string DurationFiveButtonText = string.Concat(UniqueIdentifier, ".DurationFiveButtonText");
        public static readonly string DurationTenButtonText = string.Concat(UniqueIdentifier, ".DurationTenButtonText");
        /// <summary>
        /// Ids for the texts of the four acceleration buttons.
        /// </summary>
        public static readonly string LinearAccelerationButtonText = string.Concat(UniqueIdentifier, ".LinearAccelerationButtonText");
        public static readonly string AccelerationAccelerationButtonText = string.Concat(UniqueIdentifier, ".AccelerationAccelerationButtonText");
        public static readonly string DecelerationAccelerationButtonText = string.Concat(UniqueIdentifier, ".DecelerationAccelerationButtonText");
        public static readonly string SmoothAccelerationButtonText = string.Concat(UniqueIdentifier, ".SmoothAccelerationButtonText");
        /// <summary>
        /// Two more command ids follow the resource ids, built the same way.
        /// </summary>
        public static readonly string ExtractCameraCommand = string.Concat(UniqueIdentifier, ".ExtractCameraCommand");
        public static readonly string MergeSnapshotsCommand = string.Concat(UniqueIdentifier, ".MergeSnapshotsCommand");

        public class RegisteredTypeFactories
        {
            /// <summary>
            /// Parsed from a constant literal, so the factory id is the same on every run and in
            /// every process.
            /// </summary>
            public static Guid Default = new Guid("32149464-F266-45BF-8667-BCF9B4C825C8");
        }

        /// <summary>
        /// Holds no members.
        /// </summary>
        public class RegisteredTypes
        {
        }

        /// <summary>
        /// Holds no members.
        /// </summary>
        public class RegisteredTypeVersions
        {
        }
    }
}
