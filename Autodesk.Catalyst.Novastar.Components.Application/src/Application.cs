using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.Components.Application
{
    /// <summary>
    /// The running program's parts reached without holding the application: its commands.
    /// </summary>
    public static class Application
    {
        public static CommandManager CommandManager
        {
            get { return Autodesk.Catalyst.Components.Framework.Objects.Application.ApplicationInstance.CommandManager; }
        }
    }
}
