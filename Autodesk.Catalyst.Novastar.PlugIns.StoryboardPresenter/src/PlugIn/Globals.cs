using System.Reflection;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn
{
    /// <summary>
    /// Identifiers of the presenter's commands, each the assembly name followed by the command's,
    /// as other plug-ins name them (for example "P.PlayCommand" for an assembly named P).
    /// </summary>
    public class Globals
    {
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;
        public static readonly string PlayCommand = string.Concat(UniqueIdentifier, ".PlayCommand");
        public static readonly string PlayFromBeginingCommand = string.Concat(UniqueIdentifier, ".PlayFromBeginingCommand");
        public static readonly string PauseCommand = string.Concat(UniqueIdentifier, ".PauseCommand");
        public static readonly string ResumeCommand = string.Concat(UniqueIdentifier, ".ResumeCommand");
        public static readonly string PauseResumeCommand = string.Concat(UniqueIdentifier, ".PauseResumeCommand");
        public static readonly string ExitCommand = string.Concat(UniqueIdentifier, ".ExitCommand");
    }
}
