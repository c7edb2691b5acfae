/*
 * Holds the navigation settings kept between sessions as plain properties in four groups: view
 * cube, navigation bar, steering wheels and general navigation tools. Each group fills in its
 * defaults when constructed, mostly from a freshly made parameter object, so a new Settings
 * already carries usable values. The view cube group can write its stored values back into a
 * ViewCubeParameters. The steering wheel and application groups only read from their parameter
 * objects.
 */
using Autodesk.Catalyst.Components.AutoCamLink;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Objects
{
    /// <summary>
    /// The user's settings of the view cube, the navigation bar, the steering wheels and the
    /// navigation tools, kept between sessions.
    /// </summary>
    public class Settings : Autodesk.Catalyst.Components.Framework.Objects.FrameworkSettings
    {
        /// <summary>
        /// Each group starts filled with defaults, so a Settings created without loading anything
        /// is already complete.
        /// </summary>
        public ViewCubeAppSettings Cube { get; set; } = new ViewCubeAppSettings();

        public NavigationBarAppSettings NavBarSettings { get; set; } = new NavigationBarAppSettings();

        public SteeringWheelAppSettings SteeringWheel { get; set; } = new SteeringWheelAppSettings();

        public ApplicationSettings Application { get; set; } = new ApplicationSettings();

        public override string UniqueIdentifier
        {
            // The key these settings are stored under comes from the shared Names table, not from
            // this class.
            get { return Names.Settings.NavigationToolSettings.UniqueIdentifier; }
        }
    }

    public class NavigationBarAppSettings
    {
        /// <summary>
        /// Defaults to shown.
        /// </summary>
        public bool IsNavBarVisible { get; set; } = true;
    }

    public class ViewCubeAppSettings
    {
        /// <summary>Whether a new 3D window shows the cube, or only the current one.</summary>
        public enum ShowVCOnWindowCreated
        {
            All3DViews,
            OnlyInCurrentView,
        }

        public ViewCubeAppSettings()
        {
            // The same values as a later RestoreDefaults call, so a new object and a reset one
            // agree.
            RestoreDefaults();
        }

        public bool Visible { get; set; }
        public ShowVCOnWindowCreated ShowVCType { get; set; }
        public ViewCubeParameters.eLocation_t Location { get; set; }
        public int InactiveOpacity { get; set; }
        public ViewCubeParameters.eSize_t Size { get; set; }
        public bool Snap { get; set; }
        public bool FitScene { get; set; }
        public bool AnimateTransition { get; set; }
        public bool KeepSceneUp { get; set; }

        /// <summary>
        /// Visibility, location, inactive opacity and size come from a new ViewCubeParameters. The
        /// window-creation choice and the four behaviour flags are fixed here: all 3D views, with
        /// Snap, FitScene, AnimateTransition and KeepSceneUp on.
        /// </summary>
        public void RestoreDefaults()
        {
            ViewCubeParameters defaults = new ViewCubeParameters();
            Visible = defaults.visible;
            ShowVCType = ShowVCOnWindowCreated.All3DViews;
            Location = defaults.location;
            InactiveOpacity = defaults.inactiveOpacity;
            Size = defaults.size;
            Snap = true;
            FitScene = true;
            AnimateTransition = true;
            KeepSceneUp = true;
        }

        /// <summary>Gives a cube these settings.</summary>
        public void CopyTo(ViewCubeParameters parameters)
        {
            parameters.visible = Visible;
            parameters.location = Location;
            parameters.size = Size;
            parameters.inactiveOpacity = InactiveOpacity;
        }
    }

    public class SteeringWheelAppSettings
    {
        public SteeringWheelAppSettings()
        {
            // The defaults are whatever a new SteeringWheelParameters holds.
            CopyFrom(new SteeringWheelParameters());
        }

        public bool ShowHUDMessages { get; set; }
        public bool ShowToolTips { get; set; }
        public bool ShowToolCursorText { get; set; }
        public int MiniWheelSize { get; set; }
        public int MiniWheelOpacityFactor { get; set; }
        public int LargeWheelSize { get; set; }
        public int LargeWheelOpacityFactor { get; set; }
        public bool InvertVerticalAxis { get; set; }
        public bool IncrementalZoom { get; set; }
        public double SpeedFactor { get; set; }
        public bool PreserveSceneUp { get; set; }

        public void CopyFrom(SteeringWheelParameters parameters)
        {
            ShowHUDMessages = parameters.showHUDMessages;
            ShowToolTips = parameters.showToolTips;
            ShowToolCursorText = parameters.showToolCursorText;
            MiniWheelSize = parameters.miniWheelSize;
            // The opacity factors are read from the parameters' miniWheelOpacity and
            // largeWheelOpacity fields.
            MiniWheelOpacityFactor = parameters.miniWheelOpacity;
            LargeWheelSize = parameters.largeWheelSize;
            LargeWheelOpacityFactor = parameters.largeWheelOpacity;
            InvertVerticalAxis = parameters.invertVerticalAxis;
            IncrementalZoom = parameters.incrementalZoom;
            SpeedFactor = parameters.speedFactor;
            PreserveSceneUp = parameters.preserveSceneUp;
        }
    }

    public class ApplicationSettings
    {
        public ApplicationSettings()
        {
            // The defaults come from a new ApplicationParameters.
            CopyFrom(new ApplicationParameters());
        }

        public bool FlyPlanarMotion { get; set; }
        public bool ToolSelectionSensitivity { get; set; }

        public void CopyFrom(ApplicationParameters parameters)
        {
            FlyPlanarMotion = parameters.flyPlanarMotion;
            ToolSelectionSensitivity = parameters.toolSelectionSensitivity;
        }
    }
}
