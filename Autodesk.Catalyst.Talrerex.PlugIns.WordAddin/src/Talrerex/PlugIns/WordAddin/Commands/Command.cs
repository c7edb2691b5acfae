/*
 * Abstract base for add-in commands: each keeps the add-in given to its constructor and runs
 * through Execute with a context object.
 */
namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    public abstract class Command
    {
        public abstract void Execute(CommandContext args);

        protected PublisherAddIn mAddin = null;

        public Command(PublisherAddIn addin)
        {
            mAddin = addin;
        }
    }
}
