/*
 * Builds one instance of each of four commands, all sharing the given add-in, and runs a command
 * by its identifier.
 */
using System.Collections.Generic;

namespace Autodesk.Catalyst.Talrerex.PlugIns.WordAddin.Commands
{
    /// <summary>
    /// The add-in's commands by their unique identifiers.
    /// </summary>
    public class CommandManager
    {
        private Dictionary<string, Command> mCommands = new Dictionary<string, Command>();

        public CommandManager(PublisherAddIn addin)
        {
            mCommands.Add(CommandUpdatePartslist.UniqueIdentifier, new CommandUpdatePartslist(addin));
            mCommands.Add(CommandRelocationFile.UniqueIdentifier, new CommandRelocationFile(addin));
            mCommands.Add(CommandCloseFile.UniqueIdentifier, new CommandCloseFile(addin));
            // Dictionary.Add throws on a duplicate key, so two commands with the same identifier
            // make construction fail.
            mCommands.Add(CommandCloseUnusedFiles.UniqueIdentifier, new CommandCloseUnusedFiles(addin));
        }

        /// <summary>
        /// An unknown identifier runs nothing.
        /// </summary>
        public void ExecuteCommand(string uniqueIdentifier, CommandContext context)
        {
            Command command;
            // TryGetValue throws on a null identifier. The context is passed on as given;
            // CommandCloseFile, for one, does nothing with a context of the wrong type.
            if (mCommands.TryGetValue(uniqueIdentifier, out command))
                command.Execute(context);
        }
    }
}
