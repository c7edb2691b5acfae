/*
 * Hooks the model into the application when the plug-in is activated and unhooks it when
 * deactivated. OnActivate keeps the application, creates a new object for each model event group
 * in inherited static fields, adds each one to the application's event manager and registers two
 * action types. OnDeactivate undoes this from the kept application: it unregisters the action
 * types first, then removes the event groups. OnDeactivate therefore depends on OnActivate having
 * run first. The remaining hooks do nothing, and the type factories property supplies the model's
 * stored-type factory.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Actions;
using Autodesk.Catalyst.Components.Model.Events;

namespace Autodesk.Catalyst.Components.Model.PlugInImplementation
{
    /// <summary>
    /// The plug-in of the model assembly: it makes the model's event groups, hands them to the
    /// application's event manager and registers the model's action types and stored types.
    /// </summary>
    public class PlugIn : Autodesk.Catalyst.Components.Model.PlugIn, IPlugIn
    {
        /// <summary>
        /// Set in OnActivate and read in OnDeactivate, so both add and remove go through the same
        /// application's event manager.
        /// </summary>
        private Application mApplication;

        public PlugIn()
        {
        }

        #region IPlugIn implementation

        string IPlugIn.UniqueIdentifier
        {
            get { return Globals.UniqueIdentifier; }
        }

        PlugInFlags IPlugIn.Flags
        {
            // No flags are requested, so the plug-in asks for no special treatment from the host.
            get { return PlugInFlags.None; }
        }

        void IPlugIn.OnActivate(IApplication application)
        {
            // The application must be an Application; any other type makes the cast give null, and
            // the EventManager calls below then have no object to work on.
            mApplication = application as Application;
            Activate(mApplication);

            // These event objects are static so the model objects can raise through them; they
            // are replaced on every activation.
            gAnnotationEvents = new AnnotationEvents(mApplication);
            gDimensionEvents = new DimensionEvents(mApplication);
            gSectionPlaneEvents = new SectionPlaneEvents(mApplication);
            gSectionGroupEvents = new SectionGroupEvents(mApplication);
            gSectionGroupIncludedInstanceEvents = new SectionGroupIncludedInstanceEvents(mApplication);
            gTableViewEvents = new TableViewEvents(mApplication);
            gTableMasterEvents = new TableMasterEvents(mApplication);
            gModelWindowEvents = new ModelWindowEvents(mApplication);
            gCameraEvents = new CameraEvents(mApplication);
            gPartsListEvents = new PartsListEvents(mApplication);
            gImagesEvents = new ImagesEvents(mApplication);
            gComponentInstanceEvents = new ComponentInstanceEvents(mApplication);

            // Each event group is added under the static field that model objects raise through,
            // so the objects added here are the ones OnDeactivate must remove.
            mApplication.EventManager.Add(gAnnotationEvents);
            mApplication.EventManager.Add(gDimensionEvents);
            mApplication.EventManager.Add(gSectionPlaneEvents);
            mApplication.EventManager.Add(gSectionGroupEvents);
            mApplication.EventManager.Add(gSectionGroupIncludedInstanceEvents);
            mApplication.EventManager.Add(gTableViewEvents);
            mApplication.EventManager.Add(gTableMasterEvents);
            mApplication.EventManager.Add(gModelWindowEvents);
            mApplication.EventManager.Add(gCameraEvents);
            mApplication.EventManager.Add(gPartsListEvents);
            mApplication.EventManager.Add(gImagesEvents);
            mApplication.EventManager.Add(gComponentInstanceEvents);

            // The action types are shared singleton instances, so OnDeactivate can unregister the
            // exact objects registered here.
            ActionTypeManager actionTypeManager = Singletons.ActionTypeManager;
            actionTypeManager.RegisterType(CameraChangeViewActionType.Instance);
            actionTypeManager.RegisterType(SectionPlaneChangeVisibilityActionType.Instance);
        }

        void IPlugIn.OnDeactivate()
        {
            ActionTypeManager actionTypeManager = Singletons.ActionTypeManager;
            actionTypeManager.UnregisterType(CameraChangeViewActionType.Instance);
            actionTypeManager.UnregisterType(SectionPlaneChangeVisibilityActionType.Instance);

            // Removal reads the static fields, so it removes whichever event groups the latest
            // activation created.
            mApplication.EventManager.Remove(gAnnotationEvents);
            mApplication.EventManager.Remove(gDimensionEvents);
            mApplication.EventManager.Remove(gSectionPlaneEvents);
            mApplication.EventManager.Remove(gSectionGroupEvents);
            mApplication.EventManager.Remove(gSectionGroupIncludedInstanceEvents);
            mApplication.EventManager.Remove(gTableViewEvents);
            mApplication.EventManager.Remove(gTableMasterEvents);
            mApplication.EventManager.Remove(gModelWindowEvents);
            mApplication.EventManager.Remove(gCameraEvents);
            mApplication.EventManager.Remove(gPartsListEvents);
            mApplication.EventManager.Remove(gImagesEvents);
            mApplication.EventManager.Remove(gComponentInstanceEvents);
        }

        void IPlugIn.OnCreateCommands()
        {
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        /// <summary>
        /// The returned list holds only the model Factory, through which the host creates the
        /// model's stored types.
        /// </summary>
        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                // Each read builds a new collection, so callers never share or change a list the
                // plug-in keeps.
                RegisteredTypeFactories factories = new RegisteredTypeFactories();
                factories.Add(Factory.Instance);
                return factories;
            }
        }

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings
        {
            // Returning null means the plug-in provides no framework settings.
            get { return null; }
        }

        #endregion
    }
}
