/*
 * Registers the storyboard presenter's commands with the host application's command manager.
 * OnActivate stores the application in a static field that OnCreateCommands reads, so activation
 * must come first. Play is added active and the five other commands are added suspended. The
 * remaining hooks do nothing, and no type factories or settings are supplied.
 */
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.Commands;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Command = Autodesk.Catalyst.Components.Framework.Objects.Command;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn
{
    /// <summary>
    /// The storyboard presenter plug-in: it registers the presenter's commands; those of a running
    /// presentation stay suspended until a presentation starts.
    /// </summary>
    public class PlugIn : IPlugIn
    {
        /// <summary>
        /// Static, so all instances share it; it stays null until OnActivate runs.
        /// </summary>
        static Application mApplication = null;

        string IPlugIn.UniqueIdentifier => Globals.UniqueIdentifier;

        PlugInFlags IPlugIn.Flags => PlugInFlags.AppInit;

        void IPlugIn.OnActivate(IApplication application)
        {
            // The as-cast gives null for any other IApplication type, which would make
            // OnCreateCommands fail on its first line.
            mApplication = application as Application;
        }

        void IPlugIn.OnDeactivate()
        {
        }

        void IPlugIn.OnCreateCommands()
        {
            Autodesk.Catalyst.Components.Framework.Objects.Commands commands = mApplication.CommandManager.Commands;
            // Play is the only command here left unsuspended.
            commands.Add(new PlayCommand(mApplication));
            foreach (Command command in new Command[] { new PlayFromBeginingCommand(mApplication), new PauseCommand(mApplication),
                new ResumeCommand(mApplication), new PauseResumeCommand(mApplication), new ExitCommand(mApplication) })
            {
                // Set before Add, so each command enters the collection already suspended.
                command.Suspended = true;
                commands.Add(command);
            }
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

        RegisteredTypeFactories IPlugIn.RegisteredTypeFactories => null;

        void IPlugIn.OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        IFrameworkSettings IPlugIn.Settings => null;
    }
}
