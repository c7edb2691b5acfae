using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.Ribbons;
using Autodesk.Catalyst.Novastar.PlugIns.Manager.Objects;
using Document = Autodesk.Catalyst.Components.Framework.Objects.Document;
using CommandCollection = Autodesk.Catalyst.Components.Framework.Objects.Commands;

namespace Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn
{
    /// <summary>
    /// Implementation of the IPlugIn interface.  This object is
    /// created by the Plug-In manager and will receive all support
    /// interface calls with relation to the plug-in.
    /// </summary>
    public class PlugIn: IPlugIn
    {
        
        /// <summary>
        /// Unique identifier of the plugin from the interface IPlugIn
        /// </summary>
        string IPlugIn.UniqueIdentifier
        {
            get
            {
                return Globals.UniqueIdentifier;
            }
        }
        

        /// <summary>
        /// Flags for the capabilities and operation settings of the plugin from the interface IPlugIn
        /// </summary>
        PlugInFlags IPlugIn.Flags
        {
            get
            {
                return PlugInFlags.Standard;
            }
        }
        
        
        /// <summary>
        /// This method is called immediately after all plugins have 
        /// been loaded from the support interface IPlugIn
        /// </summary>
        /// <param name="application"></param>
        void IPlugIn.OnActivate(IApplication application)
        {
            // Store off references
            mApplication = application as Application;
            // These four handlers must match the four removed in OnDeactivate; a handler left
            // attached keeps receiving document events after deactivation.
            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened += this.DocumentEvents_OnDocumentEventOpened;
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed += this.DocumentEvents_OnDocumentEventClosed;
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated += this.DocumentEvents_OnDocumentEventActivated;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += this.DocumentEvents_OnDocumentEventDeactivated;
            
            // The context is keyed by the plug-in identifier and is handed to the ribbon setup
            // below.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            
            // initialize the ribbon objects
            Panels.CreateRibbonGroup(mControlContext, mApplication);
            // initialize the marking menu objects
            var markingMenu = new XmlDocument();
            // Only XmlException is caught: a malformed file leaves mMarkingMenuManager null and
            // activation carries on, while other exceptions, such as I/O errors, propagate.
            try
            {
                // The file is looked up only under the current UI culture folder, with no
                // fallback. For culture "fr-FR" the path is
                // <ApplicationLocation>\fr-FR\Configuration\MarkingMenu\MarkingMenuStructConfig.xml;
                // if it is absent, no marking menu is set up.
                var configurationPath = Autodesk.Catalyst.Components.Core.Utility.Configuration.ApplicationLocation.FullName;
                var lang = Autodesk.Catalyst.Components.Core.Localization.LocalizationUtils.CurrentUICulture.Name;
                configurationPath = Path.Combine(configurationPath, lang, "Configuration", "MarkingMenu", "MarkingMenuStructConfig.xml");
                var file = new FileInfo(configurationPath);
                if (file.Exists)
                {
                    markingMenu.Load(file.FullName);
                    // The manager receives the loaded XML text, not the file path, and is advised
                    // only after the load succeeded.
                    mMarkingMenuManager = new MMCtrlManagerEx(mApplication, markingMenu.InnerXml);
                    mMarkingMenuManager.Advise();
                }
            }
            catch (XmlException)
            {
                // Ignore any problem with reading the marking menu configuration file.
            }
        }
        
        /// <summary>
        /// This method is called immediately before all plug-ins are
        /// unloaded from the support interface IPlugIn
        /// </summary>
        void IPlugIn.OnDeactivate()
        {
            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened -= this.DocumentEvents_OnDocumentEventOpened;
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed -= this.DocumentEvents_OnDocumentEventClosed;
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated -= this.DocumentEvents_OnDocumentEventActivated;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= this.DocumentEvents_OnDocumentEventDeactivated;

            // Null when the culture file was missing or malformed, so UnAdvise runs only for a
            // manager that was advised.
            if (mMarkingMenuManager != null)
                mMarkingMenuManager.UnAdvise();
        }

        /// <summary>
        /// Called during application initialization to create plug-in specific user interface items like ribbon or workpane.
        /// </summary>
        void IPlugIn.OnCreateUI() {}

        /// <summary>
        /// This is called when the application is being shut down and its resources are being cleaned up.
        /// </summary>
        void IPlugIn.OnDestroyUI() {}

        /// <summary>
        /// Called during application initialization to create plug-in specific commands that can be used for events like buttons in ui and marking menus.
        /// </summary>
        void IPlugIn.OnCreateCommands()
        {
            // Relies on mApplication, which only OnActivate assigns.
            CommandCollection commands = mApplication.CommandManager.Commands;

            commands.Add(new Commands.CommandClosePartsList(mApplication));
            commands.Add(new Commands.CommandBrowserVisibility(mApplication));
            commands.Add(new Commands.CommandStoryboardEditorVisibility(mApplication));
        }

        /// <summary>
        /// This is the counterpart to OnCreateCommands().  This is called when the application is being 
        /// shut down and its resources age being cleaned up.
        /// </summary>
        void IPlugIn.OnDestroyCommands()
        {
        }        
        
        /// <summary>
        /// Called during properties startup to create plug-in specific user interface items on the properties work pane.
        /// </summary>
        /// <param name="propUI">The context to use for setting up the properties UI.</param>
        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {}
        
        /// <summary>
        /// Register any new type factories that are created by your plug-in.
        /// </summary>
        Autodesk.Catalyst.Components.Interfaces.Types.RegisteredTypeFactories IPlugIn.RegisteredTypeFactories
        {
            get
            {
                return null;
            }
        }
        
        /// <summary>
        /// Gets a reference to an object that defines settings for the framework.
        /// </summary>
        IFrameworkSettings IPlugIn.Settings
        {
            get
            {
                return null;
            }
        }

        private static Application mApplication;

        /// <summary>
        /// Static, but every PlugIn constructor replaces it, so it holds only documents opened
        /// after the latest instance was created. Entries are removed only on close.
        /// </summary>
        internal static Dictionary<Document, Objects.Manager> mDocumentManagers;
        
        private static ControlContext mControlContext;

        /// <summary>
        /// Stays null unless the marking menu file for the current culture loaded.
        /// </summary>
        private MMCtrlManagerEx mMarkingMenuManager;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PlugIn() { mDocumentManagers = new Dictionary<Document, Objects.Manager>(); }

        #region Events

        private void DocumentEvents_OnDocumentEventOpened(DocumentOpenEventContext context)
        {
            // Managers are created only after the open completes and only for visible documents;
            // hidden documents are never tracked, so the other handlers skip them. Dictionary.Add
            // throws ArgumentException if the same document arrives here twice without a close in
            // between.
            if (context.Timing == EventContextTiming.After && context.Visible == true)
            {
                Document document = context.Document;
                if (document != null)
                {
                    Objects.Manager manager = new Objects.Manager(mApplication, document);
                    mDocumentManagers.Add(document, manager);
                }
            }
        }

        private void DocumentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
            // The manager is ended in the Before phase, while the document is still active.
            if (context.Timing == EventContextTiming.Before)
            {
                Document document = context.Document;
                if (document != null)
                {
                    Objects.Manager manager = null;
                    if (mDocumentManagers.TryGetValue(document, out manager))
                        manager.End();
                }
            }
        }

        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            // Begin runs only after activation completes, pairing with End before deactivation.
            // The UpdateUI call below runs for both timings and for untracked documents.
            if (context.Timing == EventContextTiming.After)
            {
                Document document = context.Document;
                if (document != null)
                {
                    Objects.Manager manager = null;
                    if (mDocumentManagers.TryGetValue(document, out manager))
                        manager.Begin();
                }
            }

            // changing documents should update the ui
            context.Application.CommandManager.UpdateUI();
        }

        private void DocumentEvents_OnDocumentEventClosed(DocumentEventContext context)
        {
            // Ends the manager and then removes it, both before the document closes; an untracked
            // document is left alone.
            if (context.Timing == EventContextTiming.Before)
            {
                Document document = context.Document;
                if (document != null)
                {
                    Objects.Manager manager = null;
                    if (mDocumentManagers.TryGetValue(document, out manager))
                    {
                        manager.End();

                        mDocumentManagers.Remove(document);
                    }
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Abstract with a protected constructor, so it can only serve as a base class.
    /// </summary>
    internal abstract class Statics
    {
        protected Statics() {}
    }
}
