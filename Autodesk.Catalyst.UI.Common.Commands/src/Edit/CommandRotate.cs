using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

namespace Autodesk.Catalyst.UI.Common.Commands.Edit
    {
    /// <summary>
    /// The rotate command.
    /// </summary>
    class CommandRotate : Command
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">the application</param>
        public CommandRotate(Application application)
            : base(application)
            {
            }

        /// <summary>
        /// Gets the unique identifier of the command.
        /// </summary>
        public override string UniqueIdentifier
            {
            get
            {
                // Comes from the shared Names.Commands table, so every lookup of this command by
                // identifier reads the same string.
                return Names.Commands.CommandRotate;
            }
            }

        /// <summary>
        /// The command has been executed.
        /// </summary>
        protected override void OnExecute()
            {
            }
        }
    }
