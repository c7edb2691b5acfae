using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Framework.Utilities;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Components.Framework.Services
{
    /// <summary>
    /// Base set of application-wide switches. Every member is virtual or abstract, and the bodies
    /// here are the defaults that a subclass gets when it does not override them.
    /// </summary>
    public abstract class ApplicationService : Service
    {
        /// <summary>
        /// Every subclass reports this same service type unless it overrides ServiceType.
        /// </summary>
        public static Guid ApplicationServiceType = new Guid("{12B83885-0708-4189-97A8-492D65A93467}");

        public ApplicationService()
        {
// IF __USE_OLD_HIGHLIGHT IS PRESENT USE OLD HIGHLIGHT
            string highLightStr = Environment.GetEnvironmentVariable("__USE_OLD_HIGHLIGHT");
            // Only the presence of the variable is tested, and its value is ignored. This writes a
            // static field, so constructing any ApplicationService resets the process-wide flag.
            UseOldHighlight = (highLightStr != null);
            IsRunAutomation = false;
        }

        public override Guid ServiceType
        {
            get { return ApplicationServiceType; }
        }

        public abstract SelectionMode DefaultSelectionMode { get; }

        public virtual string TimeoutRegistryKey
        {
            get { return TimeoutRegistryKeyGuid; }
        }

        /// <summary>
        /// Public, static and writable. Any assignment here changes what TimeoutRegistryKey returns
        /// for every instance that does not override it.
        /// </summary>
        public static string TimeoutRegistryKeyGuid = @"{4F657BED-41A0-43d6-8CAC-99A1D2883ACB}";
        /// <summary>
        /// These flags are process-wide statics. OldHighlight and IsUseHighOrderPrimitiers only
        /// read them.
        /// </summary>
        public static bool UseOldHighlight = false;
        public static bool UseHighOrderPrimitiers = false;

        /// <summary>
        /// The values combine bitwise; for example, AntiAlias | RealTimeRayTracing = 3.
        /// </summary>
        [Flags]
        public enum IdleRenderEffects
        {
            None = 0,
            AntiAlias = 1,
            RealTimeRayTracing = 2
        }

        public static bool OldHighlight
        {
            get { return UseOldHighlight; }
        }

        public static bool IsUseHighOrderPrimitiers
        {
            get { return UseHighOrderPrimitiers; }
        }
        /// <summary>
        /// the build expiration date
        /// </summary>
        public virtual int[] TimeoutDate
        {
            // A new array is built on each read, so changing the returned array has no effect on
            // later reads.
            get { return new int [] { 2010, 1, 1};}
        }

        /// <summary>
        /// Tells the infrastructure if it should go to a server for a timeout registry key
        /// or use what's in the local registry
        /// </summary>
        public virtual bool UsesTimeoutLicensing
        {
            get { return false; }
        }

        /// <summary>
        /// Tells if this application service supports and uses the ADLM license
        /// </summary>
        public virtual bool UsesAdlmLicensing
        {
            get { return false; }
        }

        /// <summary>
        /// Tells if this application service supports and uses the dynamic localization.
        /// </summary>
        public virtual bool UsesDynamicLocalization
        {
            get { return false; }
        }

        /// <summary>
        /// Tests if the ADLM license is valid.
        /// </summary>
        /// <returns>True if the license is valid, otherwise false</returns>
        public virtual bool AdlmLicenseValid(Action<bool> onLicenseLostNotification, Action<bool> onLicenseDialogNotification)
        {
            // By default the license always reports as invalid, and neither callback is invoked.
            return false;
        }

        /// <summary>
        /// Tests if a companion product is licenses.
        /// </summary>
        /// <returns>True if a certified companion product is to be used, otherwise false</returns>
        public virtual bool CompanionProductLicenseValid()
        {
            return false;
        }

        /// <summary>
        /// Tells if this application service supports and uses the NavigationBar feature
        /// </summary>
        public virtual object CreateNavigationBarObserver(Document doc, object interactor)
        {
            // A null return means that no observer is created.
            return null;
        }

        /// <summary>
        /// Provide global up and front, provide <0, 0, 1> <0, 1, 0> by default
        /// </summary>
        public virtual void ProvideGlobalFrontUp(out Vector3d up, out Vector3d front, CommandLineManager oCommandLineManager)
        {
            // By default Z is up and Y is front. The command line manager is not used.
            up = Vector3d.kAxisZ;
            front = Vector3d.kAxisY;
        }

        /// <summary>
        /// Tells if maya / 3ds max style zooming is turned on
        /// </summary>
        public virtual bool AlternateZoomDirection
        {
            get { return false; }
        }

        /// <summary>
        /// Tells the app to use the higher performance truncated ribbon.
        /// </summary>
        public virtual bool EnableTruncatedRibbon()
        {
            return true;
        }

        /// <summary>
        /// Tells the app to use the higher performance truncated ribbon.
        /// </summary>
        public virtual bool EnableTransparentTruncatedRibbon()
        {
            // Only Win32NT with major version 5 and a minor version other than 0 is forced to
            // false. For example, 5.1 returns false, while 5.0 and 6.1 fall through to the setting
            // below.
            OperatingSystem os = System.Environment.OSVersion;
            Version ver = os.Version;

            if (os.Platform == PlatformID.Win32NT &&
                ver.Major == 5 && ver.Minor != 0)
            {
                return false;
            }
            // Overriding DisableTransparency affects the result only outside the version case
            // above.
            return !DisableTransparency();  // Determine based on setting
        }

        /// <summary>
        /// Tells the app to use non-transparent docks.
        /// </summary>
        public virtual bool DisableTransparency()
        {
            return false;
        }

        /// <summary>
        /// Hide the tree and the spreadsheets.
        /// </summary>
        public virtual bool EnableDocumentNavigation()
        {
            return true;
        }

        public virtual bool EnableAutoHideRibbon()
        {
            return false;
        }

        /// <summary>
        /// Hide the ability to drop a document on the applicaiton.
        /// </summary>
        public virtual bool EnableDocumentDrop()
        {
            return true;
        }

        public virtual bool EnableHelpOnlyInfoCenter()
        {
            return false;
        }

        public virtual bool EnableExchangeInfoCenter()
        {
            return false;
        }

        public virtual void ShowExchangeInfo()
        {
        }

        public virtual void UpdateExchangeButtonInfo()
        {
        }

        public virtual string GetExchangeURL()
        {
            // An empty string, not null, means that there is no URL.
            return String.Empty;
        }

        /// <summary>
        /// Gets whether a new default document should be created or loads the user's preferences from last session.
        /// </summary>
        public virtual bool EnableDefaultDocumentOnInvoke()
        {
            return true;
        }

        /// <summary>
        /// Enable/disable Reporting Performance Counters 
        /// </summary>
        public virtual bool EnablePerformanceCounters()
        {
            return true;
        }

        /// <summary>
        /// Enable first CIP run and CIP Section Designer under tools
        /// </summary>
        public virtual bool EnableCIPFirstRun()
        {
            return false;
        }

        /// <summary>
        /// Allow the same command to be 'invoked' twice in a row in a way that temrinates the active command.
        /// </summary>
        public virtual bool SameCommandInvokeCausesCancel()
        {
            return true;
        }

        /// <summary>
        /// Disable area hit testing acceleration for better performance
        /// </summary>
        public virtual bool EnableAreaPickAcceleration()
        {
            return false;
        }

        /// <summary>
        /// Enable contextual context menu like max or maya
        /// </summary>
        public virtual bool EnableContextMenuStyleScroll()
        {
            return false;
        }

        /// <summary>
        /// Release the Adlm license.  Handles when the license fis checked out by another app.
        /// </summary>
        public virtual void AdmlLicenseRelease()
        {
        }

        /// <summary>
        /// Enable or disable Capacity meter
        /// </summary>
        public virtual bool EnableCapacityMeter()
        {
            return true;
        }

        public virtual PathedObject EnsureScenePath(PathedObject pathedObject)
        {
            return pathedObject;
        }

        /// <summary>
        /// Get director velocity based selection threshold
        /// </summary>
        /// <param name="limitingVelocity">The velocity above which center only selection will be used</param>
        public virtual bool UseVelocityBasedSelection(ref double limitingVelocity)
        {
            // The caller's threshold is overwritten with 0 even though the feature is reported as
            // off.
            limitingVelocity = 0;
            return false;
        }

        /// <summary>
        /// Gets or sets what effects (antialias, rayTracing,  etc) are desired when the app is idle
        /// </summary>
        public virtual IdleRenderEffects DesiredIdleRenderEffects
        {
            // AntiAlias only; ray tracing is not requested by default.
            get { return IdleRenderEffects.AntiAlias; }
        }

        public virtual bool UseMeshAndLineAdorner
        {
            get { return false; }
        }

        /// <summary>
        /// Determines if the application service allows the enduser to change the homeview.
        /// </summary>
        public virtual bool EnableChangeHomeViewSetting
        {
            get { return true; }
        }

        /// <summary>
        /// Gets the default appearance priority for various appearance attributes.
        /// Mesh at one time was always 100, now that we are mixing it with CI, we need to tune the defaults.
        /// </summary>
        public virtual byte DefaultMeshAppearanceAttributePriority
        {
            // This default of 100 is well above the color-index default of 3. Both values are
            // bytes, so they are limited to 0–255.
            get { return 100; }
        }

        /// <summary>
        /// Gets the default appearance priority of for colorIndex appearance attributes.
        /// Overide this default to affect priority of all CI attributes, inluding persistant.
        /// </summary>
        public virtual byte DefaultCIAppearanceAttributePriority
        {
            get { return 3; }
        }

        public virtual bool UseDepthBasedCIApearanceAttributePriority
        {
            get { return true; }
        }

        /// <summary>
        ///  When true, create lineList that combine multiple colorIndexs and lights and gain performance 
        ///  by enabling multi-pass rendering.
        /// </summary>
        public virtual bool EnableDynamicCoalescedLineLists
        {
            get { return false; }
        }

        /// <summary>
        /// Get the switch whether the app will change model size range(mSite.Model.Scale) on window resizing
        /// </summary>
        public virtual bool ShouldChangeModelSizeOnWindowResize
        {
            get { return true; }
        }

        /// <summary>
        /// Get whether while app is resizing, snapshot will redraw immediately.
        /// </summary>
        public virtual bool ImmediateDrawOnWindowResize
        {
            get { return true;}
        }

        /// <summary>
        /// Auto-property; the constructor starts it at false.
        /// </summary>
        public virtual bool IsRunAutomation
        {
            get; set;
        }

        public virtual bool SimpleTooltipInCanvas
        {
            get { return false; }
        }

        /// <summary>
        /// Only load the plugins that start with the RegularPlugInsPrefix. This is for ESD special build to only load certain regular plugins
        /// </summary>
        public virtual bool OnlyLoadRegularPlugIns
        {
            get { return false; }
        }

        public virtual List<string> RegularPlugInsPrefix
        {
            // Returns null by default, not an empty list.
            get { return null; }
        }

        /// <summary>
        /// This sets whether click on the glyph under cursor acts like hover
        /// normal hover does not stick even after the event is over, in the drag and click
        /// on glyph is treated like hover does but stays in effect even after event is over.
        /// Used in the PaperViewPicker to enable a drag and click on the glyph over a paperview  behavior 
        /// that is sustained until you switch to a different paperview. 
        /// </summary>

        public virtual bool ClickOnGlyphAsHover
        {
            get { return false; }
        }
    }

    /// <summary>
    /// Concrete fallback service. It supplies only the abstract selection mode and an identifier,
    /// and inherits every other default.
    /// </summary>
    public class DefaultApplicationService : ApplicationService
    {
        public DefaultApplicationService()
        {
        }

        public override SelectionMode DefaultSelectionMode
        {
            get { return ActivationSelectionMode.Instance; }
        }

        public override Guid UniqueIdentifier
        {
            get { return gUniqueIdentifier; }
        }

        /// <summary>
        /// A fixed identifier. Changing it gives this service a different identity.
        /// </summary>
        private static Guid gUniqueIdentifier = new Guid(@"{17477E85-4886-4aba-837A-0CA9E213D919}");
    }
}
