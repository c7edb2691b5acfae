/*
 * Defines the string names that identify ribbon groups, toolbox panels and panes, and application
 * menu items, plus one numeric pane order. The classes hold only constants, apart from one static
 * field, and most values follow a 'Catalyst-' prefixed scheme. Code that registers or looks up
 * these items should refer to the constants, so each string is written in one place only.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;

namespace Autodesk.Catalyst.Components.Interfaces.Names
{
    // 
    // Ribbon Groups
    //
    public class RibbonGroups
    {
        // General
        public const string Windows = "Catalyst-Group-Windows";

        // Model Ribbon Groups
        public const string FileForModel = "Catalyst-Group-Model-File";
        /// <summary>
        /// Values are 'Catalyst-Group-Model-' plus a suffix that does not always match the constant
        /// name; for example ShowmotionForModel maps to '...-ANT-ShowMotion' and InspectModel to
        /// '...-Inspect'.
        /// </summary>
        public const string EditForModel = "Catalyst-Group-Model-Edit";
        public const string AnnotateForModel = "Catalyst-Group-Model-Annotate";
        public const string DimensionForModel = "Catalyst-Group-Model-Dimension";
        public const string AnimateForModel = "Catalyst-Group-Model-Animate";
        public const string PlaybackForModel = "Catalyst-Group-Model-Playback";
        public const string ExportForModel = "Catalyst-Group-Model-Export";
        public const string ComponentForModel = "Catalyst-Group-Model-Component";
        public const string CreateForModel = "Catalyst-Group-Model-Create";
        public const string InsertForModel = "Catalyst-Group-Model-Insert";
        public const string StoryboardForModel = "Catalyst-Group-Model-Storyboard";
        public const string PublishForModel = "Catalyst-Group-Model-Publish";
        public const string ClipboardForModel = "Catalyst-Group-Model-Clipboard";
        public const string SelectionforModel = "Catalyst-Group-Model-Selection";
        public const string ModifyForModel = "Catalyst-Group-Model-Modify";
        public const string NavigateForModel = "Catalyst-Group-Model-Navigate";
        public const string ControlsForModel = "Catalyst-Group-Model-Controls";
        public const string AppearanceForModel = "Catalyst-Group-Model-Appearance";
        public const string WindowForModel = "Catalyst-Group-Model-Window";
        public const string RenderForModel = "Catalyst-Group-Model-Render";
        /// <summary>
        /// This one is a static field, not a const: its value is read at run time and can be
        /// reassigned, and it uses the 'Catalyst-Page-' prefix instead of 'Catalyst-Group-'.
        /// </summary>
        public static string MaterialsForModel = "Catalyst-Page-Model-Materials";
        public const string InspectModel = "Catalyst-Group-Model-Inspect";
        public const string ExplodeModel = "Catalyst-Group-Model-Explode";
        public const string ThemesForModel = "Catalyst-Group-Model-Themes";
        public const string RanderingForModel = "Catalyst-Group-Model-Randering";
        public const string BackgroundForModel = "Catalyst-Group-Model-Background";
        public const string ShowmotionForModel = "Catalyst-Group-Model-ANT-ShowMotion";
        public const string WheelControlForModel = "Catalyst-Group-Model-ANT-Wheel";
        public const string CubeControlForModel = "Catalyst-Group-Model-ANT-Cube";

        // Model Ribbon Contextual Page-level Groups
        public const string QuickMove = "Catalyst-Group-Model-Quick-Move";
        /// <summary>
        /// Contextual groups share the 'Catalyst-Group-Model-' prefix with the regular model
        /// groups, so only the full value tells them apart.
        /// </summary>
        public const string ParametersForQuickMove = "Catalyst-Group-Model-Quick-Move-Parameters";
        public const string InteractiveModify = "Catalyst-Group-Model-InteractiveModify";

        // Model Ribbon Contextual Group
        public const string Storage = "Catalyst-Group-Model-Storage";

        // Interactor Ribbon Groups
        public const string GeneralForInteractor = "Catalyst-Group-Interactor-General";

        // Drawing Ribbon Groups
        public const string TwoDViewsForModel = "Catalyst-Group-Model-2DViews";

        // View Ribbon Groups
        public const string PanelsForView = "Catalyst-Group-View-Panels";

        // Others
        public const string ViewFidelity = "Catalyst-Group-ViewFidelity";

        // Application Options
        public const string ApplicationOptions = "Catalyst-Group-ApplicationOptions";

        // Vault Ribbon Groups
        public const string AccessForVault = "Catalyst-Group-Vault-Access";
        public const string FileStatusForVault = "Catalyst-Group-Vault-FileStatus";

        // Sign In
        public const string SignIn = "Catalyst-Group-Signin";

        // Marketing
        public const string MarketingKickOut = "Catalyst-Group-Model-KickOut";

    }

    // 
    // Toolbox Panels
    //
    public class ToolboxPanels
    {
        /// <summary>
        /// Panel names are set apart from group names by the 'Catalyst-ToolboxPanel-' prefix.
        /// </summary>
        public const string Left = "Catalyst-ToolboxPanel-Left";
        public const string Bottom = "Catalyst-ToolboxPanel-Bottom";
    }

    //
    // Toolbox Panes
    //
    public class ToolboxPanes
    {
        // Core
        public const string Diagnostics = "Catalyst-ToolboxPane-Diagnostics";
    }

    /// <summary>
    /// Holds a uint rather than a string, unlike the other name classes.
    /// </summary>
    public class ToolboxPaneOrders
    {
        // Core
        public const uint Diagnostics = 0x10000;
    }

    /// <summary>
    /// These values lack the 'Catalyst-' prefix used elsewhere, and the last two begin
    /// 'AppliationMenu-' while the rest begin 'ApplicationMenu-', so a lookup by prefix would not
    /// match all of them.
    /// </summary>
    public class ApplicationMenuItems
    {
        public const string ApplicationMenuItemInsert = "ApplicationMenu-Insert";
        public const string ApplicationMenuItemPrepare = "ApplicationMenu-Prepare";
        public const string ApplicationMenuItemPrint = "ApplicationMenu-Print";
        public const string ApplicationMenuItemPublish = "ApplicationMenu-Publish";
        public const string ApplicationMenuItemRecover = "ApplicationMenu-Recover";
        public const string ApplicationMenuItemPrintSetup = "ApplicationMenu-PrintSetup";
        public const string ApplicationMenuItemPrintPreview = "ApplicationMenu-PrintPreview";
        public const string ApplicationMenuItemVaultServer = "AppliationMenu-VaultServer";
        public const string ApplicationMenuItemJALRANIXAccounts = "AppliationMenu-JALRANIXAccounts";
    }

}
