/*
 * Plugs a command and event layer into the host application through the IPlugIn contract.
 * OnActivate stores the host in a static field, attaches handlers to document, application, menu,
 * ribbon and context-menu events, and maps the dashes settings to this plug-in's identifier.
 * OnCreateCommands then fills the host's command collection and binds four Ctrl hot keys, so it
 * depends on OnActivate having run first. OnDeactivate detaches the same handlers and writes the
 * dashes user settings to disk when an instance exists.
 */
using System;
using Autodesk.Catalyst.Components.Controls.Events;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Events;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.Novastar.Components.Application;
using Autodesk.Catalyst.Novastar.UI.Commands.Commands;
using Autodesk.Catalyst.Novastar.UI.Commands.Menus;
using Autodesk.Catalyst.UI.Common.Commands.Context;
using Autodesk.Catalyst.UI.Common.Commands.View;
using Autodesk.Catalyst.Novastar.Components.Documents;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations;
using System.Windows;
using System.IO;
using Autodesk.Catalyst.UI.Common;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn {
    public partial class PlugIn : IPlugIn {
        private const int KFavoriteStylesCount = 5;
        private const int kRecentlyUsedDashes = 4;

        Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mAssignMaterial;
        Autodesk.Catalyst.Components.Controls.Objects.RibbonControlButton mFilterProperties;

        private MoveToolMenu mMoveToolMenu;

        /// <summary>
        /// Static accessor so code outside this instance can reach the host; it returns null until
        /// OnActivate has stored a value.
        /// </summary>
        public static Autodesk.Catalyst.Components.Framework.Objects.Application Application {
            get {
                return mApplication;
            }
        }

        /// <summary>
        /// Shared by every PlugIn instance because it is static; the last OnActivate call decides
        /// its value, and it is never cleared on deactivation.
        /// </summary>
        static Autodesk.Catalyst.Components.Framework.Objects.Application mApplication;

        /// <summary>
        /// Explicit interface member, so it is reached only through an IPlugIn reference, as
        /// OnActivate does when it maps the settings. Its value comes from Globals and must be the
        /// same string the settings map uses.
        /// </summary>
        string IPlugIn.UniqueIdentifier {
            get {
                return Globals.UniqueIdentifier;
            }
        }

        /// <summary>
        /// Always reports the Options flag and no other flag.
        /// </summary>
        PlugInFlags IPlugIn.Flags {
            get {
                return PlugInFlags.Options;
            }
        }

        /// <summary>
        /// Precondition: the host passed in must be the concrete Framework Application type. The
        /// 'as' cast yields null for any other IApplication, and the first subscription below would
        /// then throw a NullReferenceException before any handler is attached.
        /// </summary>
        void IPlugIn.OnActivate(IApplication application) {
            // The concrete type is kept, not the interface, because EventManager, CommandManager
            // and HotKeyManager are reached through it here and in OnCreateCommands.
            mApplication = application as Autodesk.Catalyst.Components.Framework.Objects.Application;

            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened += DocumentEvents_OnDocumentEventOpened;
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated += DocumentEvents_OnDocumentEventActivated;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated += DocumentEvents_OnDocumentEventDeactivated;
            mApplication.EventManager.DocumentEvents.OnDocumentEventQueryClose += DocumentEvents_OnDocumentEventQueryClose;
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed += DocumentEvents_OnDocumentEventClosed;
            mApplication.EventManager.DocumentEvents.OnDocumenteEventNewReady += DocumentEvents_OnDocumentEventNewReady;
            mApplication.ApplicationEvents.OnApplicationEventReady += ApplicationEvents_OnApplicationEventReady;
            mApplication.ApplicationEvents.OnApplicationEventProcessCommandLine += ApplicationEvents_OnApplicationEventProcessCommandLine;
            mApplication.ApplicationEvents.OnApplicationEventDelete += ApplicationEvents_OnApplicationEventDelete;
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted += ApplicationEvents_OnApplicationEventDeletePermitted;

            // Event groups are looked up by string key, and the 'as' cast yields null when the key
            // is absent or has another type. The null check lets activation go on without menu
            // handlers in that case.
            var applicationMenuEvents = mApplication.EventManager["Catalyst-Events-ApplicationMenu"] as ApplicationMenuEvents;

            if (applicationMenuEvents != null) {
                applicationMenuEvents.OnApplicationMenuOpening += applicationMenuEvents_OnApplicationMenuOpening;
                applicationMenuEvents.OnApplicationMenuClosing += applicationMenuEvents_OnApplicationMenuClosing;
            }

            // Same keyed lookup as the menu events; when no RibbonEvents object exists, the
            // truncation handler is simply not attached.
            var mRibbonEvent = mApplication.EventManager["Catalyst-Events-Ribbon"] as RibbonEvents;
            if (mRibbonEvent != null) {
                mRibbonEvent.OnRibbonTruncatedChanged += ribbonEvents_OnRibbonTruncatedChanged;
            }

            // The populate handler is attached to the QueryContents event, so a context menu's
            // contents are gathered before the separate Show event fires.
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents += ContextMenuEvents_OnContextMenuEventPopulate;
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow += ContextMenuEvents_OnContextMenuEventShow;

            //Tells the Application which PlugIn owns the settings with 'UniqueId'.  'UniqueId' must match exactly.
            application.Settings.Map(DashesSettings.UniqueId, ((IPlugIn)this).UniqueIdentifier);
        }

        /// <summary>
        /// Detaches exactly the fifteen handlers attached in OnActivate: six document, four
        /// application, two menu, one ribbon and two context-menu handlers. If a handler is added
        /// to OnActivate without a matching removal here, the host keeps calling it after the
        /// plug-in is deactivated.
        /// </summary>
        void IPlugIn.OnDeactivate() {
            mApplication.EventManager.DocumentEvents.OnDocumentEventOpened -= DocumentEvents_OnDocumentEventOpened;
            mApplication.EventManager.DocumentEvents.OnDocumentEventActivated -= DocumentEvents_OnDocumentEventActivated;
            mApplication.EventManager.DocumentEvents.OnDocumentEventDeactivated -= DocumentEvents_OnDocumentEventDeactivated;
            mApplication.EventManager.DocumentEvents.OnDocumentEventQueryClose -= DocumentEvents_OnDocumentEventQueryClose;
            mApplication.EventManager.DocumentEvents.OnDocumentEventClosed -= DocumentEvents_OnDocumentEventClosed;
            mApplication.EventManager.DocumentEvents.OnDocumenteEventNewReady -= DocumentEvents_OnDocumentEventNewReady;

            // The keyed groups are looked up again, not cached, so the null checks still hold if
            // the key is missing at deactivation.
            var applicationMenuEvents = mApplication.EventManager["Catalyst-Events-ApplicationMenu"] as ApplicationMenuEvents;
            if (applicationMenuEvents != null) {
                applicationMenuEvents.OnApplicationMenuOpening -= applicationMenuEvents_OnApplicationMenuOpening;
                applicationMenuEvents.OnApplicationMenuClosing -= applicationMenuEvents_OnApplicationMenuClosing;
            }

            mApplication.ApplicationEvents.OnApplicationEventReady -= ApplicationEvents_OnApplicationEventReady;
            mApplication.ApplicationEvents.OnApplicationEventProcessCommandLine -= ApplicationEvents_OnApplicationEventProcessCommandLine;
            mApplication.ApplicationEvents.OnApplicationEventDelete -= ApplicationEvents_OnApplicationEventDelete;
            mApplication.ApplicationEvents.OnApplicationEventDeletePermitted -= ApplicationEvents_OnApplicationEventDeletePermitted;

            var mRibbonEvent = mApplication.EventManager["Catalyst-Events-Ribbon"] as RibbonEvents;
            if (mRibbonEvent != null) {
                mRibbonEvent.OnRibbonTruncatedChanged -= ribbonEvents_OnRibbonTruncatedChanged;
            }

            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventQueryContents -= ContextMenuEvents_OnContextMenuEventPopulate;
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow -= ContextMenuEvents_OnContextMenuEventShow;

            // Serialize the user settings on deactivation so that the settings file exists
            // even if the plug-in is unloaded before the application shuts down.
            if (DashesSettings.Instance != null) {
                // Runs after every handler is detached, so no event can change the settings while
                // they are written. When DashesSettings.Instance is null, nothing is written and
                // no file is created by this call.
                Autodesk.Catalyst.Components.Core.Utility.Settings.SerializeUserSettings(DashesSettings.UniqueId, DashesSettings.Instance);
            }
        }
       
        /// <summary>
        /// Uses mApplication, so OnActivate must have run first or the CommandManager access
        /// throws. Each command gets the host through its constructor. The order of Add calls is
        /// the registration order in the collection.
        /// </summary>
        void IPlugIn.OnCreateCommands() {
            // Holds one reference to the host's command collection for the many Add calls that
            // follow.
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            
            commands.Add(new CommandSelectFilter(mApplication));
            commands.Add(new CommandFileOpen(mApplication));
            commands.Add(new CommandFileOpenFromMRU(mApplication));
            commands.Add(new CommandFileActiveFromMRU(mApplication));
            commands.Add(new CommandFileSave(mApplication));
            commands.Add(new CommandFileSaveAs(mApplication));        
            commands.Add(new CommandMove(mApplication));
            commands.Add(new CommandToggleTooltips(mApplication));
            commands.Add(new CommandToggleVisibility(mApplication));
            commands.Add(new CommandToggleTrailVisibility(mApplication));
            commands.Add(new CommandToggleSuppressAssemblyFeatures(mApplication));
            commands.Add(new CommandToggleTrailAutoElbow(mApplication));
            commands.Add(new CommandAddTrailElbow(mApplication));
            commands.Add(new CommandRemoveTrailElbow(mApplication));
            commands.Add(new CommandChangeTrailElbowColor(mApplication));
            commands.Add(new CommandChangeTrailElbowDashes(mApplication));
            commands.Add(new CommandChangeTrailElbowWeight(mApplication));
            commands.Add(new CommandTrailElbowSolid(mApplication));
            commands.Add(new CommandBackground(mApplication));
            commands.Add(new CommandLighting(mApplication));
            commands.Add(new CommandRestoreHome(mApplication));
            commands.Add(new CommandFilterProperties(mApplication));
            commands.Add(new CommandInvertSelection(mApplication));
            commands.Add(new CommandIsolate(mApplication));          
            commands.Add(new CommandAddSavedSelection(mApplication));            
            commands.Add(new CommandActiveSavedSelection(mApplication));
            commands.Add(new CommandDeleteSavedSelection(mApplication));
            commands.Add(new CommandRemoveSavedSelectionItem(mApplication));
            commands.Add(new CommandRedefineSavedSelection(mApplication));
            commands.Add(new CommandFileInsert(mApplication));
            commands.Add(new CommandGroundShadowForRibbon(mApplication));
            commands.Add(new CommandNoGroundShadowForRibbon(mApplication));
            commands.Add(new CommandGroundShadowForContextMenu(mApplication));
            commands.Add(new CommandFloorReflectionForRibbon(mApplication));
            commands.Add(new CommandNoFloorReflectionForRibbon(mApplication));
            commands.Add(new CommandFloorReflectionForContextMenu(mApplication));
            commands.Add(new CommandEditColor(mApplication));
            commands.Add(new CommandEditOpacity(mApplication));
            commands.Add(new CommandReorientTriad(mApplication));
            commands.Add(new CommandResetTriad(mApplication));
            commands.Add(new CommandToggleTriad(mApplication));      
            commands.Add(new CommandSnap(mApplication));                 
            commands.Add(new CommandWelcomeScreen(mApplication));
            commands.Add(new CommandDeleteComponent(mApplication));                        
            commands.Add(new CommandWhatIsNew(mApplication));            
            commands.Add(new CommandEditTable(mApplication));          
            commands.Add(new CommandMarketingKickOut(mApplication));
            commands.Add(new CommandViewFidelity(mApplication));          
            commands.Add(new CommandIgnoreSickObjects(mApplication));
            commands.Add(new CommandDeleteSickObjects(mApplication));
            commands.Add(new CommandIgnoreSickDetailViews(mApplication));
            commands.Add(new CommandIgnoreSickDimensions(mApplication));
            commands.Add(new CommandDeleteSickDetailViews(mApplication));
            commands.Add(new CommandDeleteSickDimensions(mApplication));
            commands.Add(new CommandHaloForTrailElbow(mApplication));
            commands.Add(new CommandHaloGapForTrailElbow(mApplication));
            commands.Add(new Commands.CommandToggleMoveEditor(mApplication));
            commands.Add(new CommandMeasureFromHome(mApplication));
            commands.Add(new CommandMeasureFromFace(mApplication));
            commands.Add(new CommandMeasureFromHere(mApplication));
            commands.Add(new CommandMeasureChangePrecision(mApplication));
            commands.Add(new CommandMeasureChangeUnit(mApplication));
            // Application and mApplication are the same static value, so the style commands built
            // with the property get the same host as the others.
            commands.Add(new Commands.AnnotationStyleManager.CommandSetStyle(Application));
            commands.Add(new Commands.AnnotationStyleManager.CommandSetStyleFromGalleryItem(mApplication));
            commands.Add(new Commands.AnnotationStyleManager.CommandUpdateStyle(Application));
            commands.Add(new Commands.AnnotationStyleManager.CommandSaveAsNewStyle(Application));
            commands.Add(new Commands.AnnotationStyleManager.CommandSetAsDefaultStyle(Application));
            commands.Add(new Commands.AnnotationStyleManager.CommandRenameStyle(Application));
            commands.Add(new Commands.AnnotationStyleManager.CommandDuplicateStyle(Application));
            commands.Add(new Commands.AnnotationStyleManager.CommandDeleteStyle(Application));
            commands.Add(new CommandAppManager(Application));

            Application.HotKeyManager.Add(Globals.CommandFileOpen, Keys.O | Keys.Control, HotKeyMode.File);
            Application.HotKeyManager.Add(Globals.CommandFileSave, Keys.S | Keys.Control, HotKeyMode.File);
            mApplication.HotKeyManager.Add(Globals.CommandFileInsert, Keys.I | Keys.Control, HotKeyMode.File);
            mApplication.HotKeyManager.Add(Globals.CommandAddSavedSelection, Keys.L | Keys.Control, HotKeyMode.File);
        }

        /// <summary>
        /// Has no body, so the commands and hot keys added in OnCreateCommands are not removed by
        /// this method.
        /// </summary>
        void IPlugIn.OnDestroyCommands() {
        }
        
    }
}
