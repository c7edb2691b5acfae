using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Services;

namespace Autodesk.Catalyst.Components.Model
{
    /// <summary>
    /// What the model's objects share while the model plug-in is active: its event groups, through
    /// which they raise their events, and the application's services. The plug-in itself is
    /// PlugInImplementation.PlugIn.
    /// </summary>
    public partial class PlugIn
    {
        internal static AnnotationEvents gAnnotationEvents;
        internal static DimensionEvents gDimensionEvents;
        internal static SectionPlaneEvents gSectionPlaneEvents;
        internal static SectionGroupEvents gSectionGroupEvents;
        internal static SectionGroupIncludedInstanceEvents gSectionGroupIncludedInstanceEvents;
        internal static TableViewEvents gTableViewEvents;
        internal static TableMasterEvents gTableMasterEvents;
        internal static ModelWindowEvents gModelWindowEvents;
        internal static CameraEvents gCameraEvents;
        internal static PartsListEvents gPartsListEvents;
        internal static ImagesEvents gImagesEvents;
        internal static ComponentInstanceEvents gComponentInstanceEvents;

        /// <summary>
        /// The model plug-in that was activated last.
        /// </summary>
        public static PlugIn Instance;

        private Application mActiveApplication;

        protected void Activate(Application application)
        {
            mActiveApplication = application;
            Instance = this;
            // The model's paths and their transforms, for the commands that move or measure what is picked.
            if (Autodesk.Catalyst.Components.Interfaces.Core.Singletons.PathedObjectUtility == null)
                Autodesk.Catalyst.Components.Interfaces.Core.Singletons.PathedObjectUtility = new Utils.PathedObjectUtility();
        }

        /// <summary>
        /// The service a translator registers to tell which definitions need resiliency keys, or
        /// null when none is registered.
        /// </summary>
        public Service ClippingPlaneResiliencyService
        {
            get
            {
                if (mActiveApplication == null || mActiveApplication.ServiceManager == null)
                    return null;
                return mActiveApplication.ServiceManager.GetService(ClippingPlaneResiliencyServiceBase.ClippingPlaneResiliencyServiceType);
            }
        }
    }
}
