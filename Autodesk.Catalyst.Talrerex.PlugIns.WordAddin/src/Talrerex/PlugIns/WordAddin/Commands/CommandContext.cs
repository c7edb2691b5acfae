/*
 * Empty base type for the argument objects that Command.Execute receives.
 */
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    public class CommandContext
    {
        public CommandContext()
        {

        }
    }
}
