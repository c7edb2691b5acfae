/*
 * Hooks the storyboard editor into the host application. OnActivate keeps the application in a
 * static field and subscribes to the context-menu and application-ready events. OnCreateCommands
 * and OnCreateUI both read that field, so the host must call OnActivate first. OnCreateCommands
 * registers the editor's commands, and OnCreateUI builds a control context, the Storyboard ribbon
 * group and the context-menu controls. The group reaches the home page only once the application
 * reports ready, and each context-menu request is answered with a menu and entries chosen by the
 * kind of source clicked.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.Controls.SnapShot;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Menus;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn
{
    /// <summary>
    /// The storyboard editor plug-in: it registers the editor's commands, adds the Storyboard group
    /// to the ribbon and shows the editor's context menus. The editor's panel itself is made for
    /// each document by the panel manager.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Static, so every instance shares the application, the control context and the ribbon
        /// group; the last two stay null until OnCreateUI runs.
        /// </summary>
        static Application mApplication = null;
        static ControlContext mControlContext = null;
        static RibbonPageGroup mStoryboardGroup = null;

        /// <summary>
        /// Serves both as the plug-in's identifier and as the name of the control context created
        /// in OnCreateUI.
        /// </summary>
        string IPlugIn.UniqueIdentifier => Globals.UniqueIdentifier;

        PlugInFlags IPlugIn.Flags => PlugInFlags.AppInit;

        void IPlugIn.OnActivate(IApplication application)
        {
            // The host's application must be the framework Application type, since its
            // EventManager and ApplicationEvents are used on the next lines.
            mApplication = application as Application;
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow += contextMenuEvents_OnContextMenuEventShow;
            mApplication.ApplicationEvents.OnApplicationEventReady += applicationEvents_OnApplicationEventReady;
        }

        void IPlugIn.OnDeactivate()
        {
            // Removes exactly the handlers OnActivate added, so a plug-in activated again does not
            // receive each event twice.
            mApplication.EventManager.ContextMenuEvents.OnContextMenuEventShow -= contextMenuEvents_OnContextMenuEventShow;
            mApplication.ApplicationEvents.OnApplicationEventReady -= applicationEvents_OnApplicationEventReady;
        }

        void IPlugIn.OnCreateCommands()
        {
            // Every command is built with the same application that OnActivate stored.
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            commands.Add(new CreateSnapshotCommand(mApplication));
            commands.Add(new CreateStoryboardCommand(mApplication));
            commands.Add(new ActivateSnapshotCommand(mApplication));
            commands.Add(new ActivateStoryboardCommand(mApplication));
            commands.Add(new NavigateToStoryboardCommand(mApplication));
            commands.Add(new SnapshotCopyCommand(mApplication));
            commands.Add(new StoryboardCopyCommand(mApplication));
            commands.Add(new SnapshotSetAsDefaultSettingCommand(mApplication));
            commands.Add(new TransitionSetAsDefaultSettingCommand(mApplication));
            commands.Add(new ScopeEditCommand(mApplication));
            commands.Add(new SetViewOptionCommand(mApplication));
            commands.Add(new ThumbnailViewCommand(mApplication));
            commands.Add(new DetailViewCommand(mApplication));
            commands.Add(new ActionViewCommand(mApplication));
            commands.Add(new ToggleViewsCommand(mApplication));
            commands.Add(new DurationCommand(mApplication));
            commands.Add(new AccelerationCommand(mApplication));
            commands.Add(new ApplyDurationOverrideCommand(mApplication));
            commands.Add(new RemoveDurationOverrideCommand(mApplication));
            commands.Add(new StoryboardReverseCommand(mApplication));
            commands.Add(new ExtractCameraCommand(mApplication));
            commands.Add(new UpdateThumbnailCommand(mApplication));
        }

        void IPlugIn.OnDestroyCommands()
        {
        }

        void IPlugIn.OnCreateUI()
        {
            // The control context holds the controls created on the next two lines; the
            // context-menu handler passes it to GetControls to find the entries it shows.
            mControlContext = mApplication.ControlManager.ControlContexts.Create(Globals.UniqueIdentifier);
            // Kept so the ready handler can add the group to the home page later.
            mStoryboardGroup = Ribbons.Storyboard.CreateRibbonGroup(mControlContext, mApplication);
            Ribbons.Storyboard.CreateContextMenuControls(mControlContext, mApplication);
        }

        void IPlugIn.OnDestroyUI()
        {
        }

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories => null;

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings => null;

        /// <summary>
        /// Adds the group only if OnCreateUI has already created it; otherwise the ready event
        /// leaves the ribbon unchanged.
        /// </summary>
        private void applicationEvents_OnApplicationEventReady(ApplicationEventContext context)
        {
            if (mStoryboardGroup != null)
            {
                Ribbons.Storyboard.AddToHomePage(mStoryboardGroup, mApplication);
            }
        }

        /// <summary>
        /// Shows the menu of what the editor's item was clicked on, with its entries.
        /// </summary>
        private void contextMenuEvents_OnContextMenuEventShow(ContextMenuEventShowContext context)
        {
            // Both stay null unless a branch below matches, and then no menu is shown.
            MenuWindow menu = null;
            RibbonControls entries = null;
            // Null when the menu was not triggered from a heads-up display; only the
            // multi-selection branch uses it.
            ContextMenuHeadsUpDisplayTrigger trigger = context.Trigger as ContextMenuHeadsUpDisplayTrigger;
            // Tested first because ContextMenuActionSource derives from ContextMenuSnapshotSource
            // and would otherwise get the snapshot menu; action sources get no menu here.
            if (context.Source is ContextMenuActionSource)
            {
                return;
            }
            else if (context.Source is ContextMenuSnapshotSource)
            {
                menu = new SnapshotContextMenu(context);
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.ActivateSnapshotCommand, Globals.SnapshotSetAsDefaultSettingCommand, Globals.ExtractCameraCommand);
            }
            else if (context.Source is ContextMenuStoryboardSource)
            {
                menu = new StoryboardContextMenu(context);
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.ActivateStoryboardCommand, Globals.StoryboardReverseCommand,
                    Globals.ApplyDurationOverrideCommand, Globals.RemoveDurationOverrideCommand);
            }
            else if (context.Source is ContextMenuMultiSelectionSource && trigger != null && trigger.HeadsUpDisplay is HUDs.StoryboardEditor)
            {
                menu = new StoryboardMultiSelectionContextMenu(context);
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.ExtractCameraCommand, Globals.ApplyDurationOverrideCommand, Globals.RemoveDurationOverrideCommand);
            }
            else if (context.Source is ContextMenuTransitionSource)
            {
                menu = new TransitionControlContextMenu(context);
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.TransitionSetAsDefaultSettingCommand);
            }
            else if (context.Source is ContextMenuDurationControlSource)
            {
                menu = new DurationContextMenu(context);
                // The duration and acceleration menus list controls looked up by button-text
                // globals, one per preset value, rather than by commands.
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.DurationZeroPointOneButtonText, Globals.DurationZeroPointTwoButtonText,
                    Globals.DurationZeroPointFiveButtonText, Globals.DurationOneButtonText, Globals.DurationTwoButtonText, Globals.DurationFiveButtonText, Globals.DurationTenButtonText);
            }
            else if (context.Source is ContextMenuAccelerationControlSource)
            {
                menu = new AccelerationControlContextMenu(context);
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.LinearAccelerationButtonText, Globals.AccelerationAccelerationButtonText,
                    Globals.DecelerationAccelerationButtonText, Globals.SmoothAccelerationButtonText);
            }
            else if (context.Source is ContextMenuStoryboardBreadCrumbSource)
            {
                menu = new StoryboardBreadCrumbContextMenu(context);
                // Both bread-crumb menus offer only the reverse command.
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.StoryboardReverseCommand);
            }
            else if (context.Source is ContextMenuStoryboardsBreadCrumbSource)
            {
                menu = new StoryboardsContextMenu(context);
                entries = Ribbons.Storyboard.GetControls(mControlContext, Globals.StoryboardReverseCommand);
            }

            if (menu != null)
            {
                // Entries are attached before Show, so the menu opens with them in place.
                menu.SetRibbonControls(entries);
                menu.Show();
            }
        }
    }
}
