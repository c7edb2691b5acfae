namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;

    /// <summary>
    /// Class for the command Exclude All.
    /// </summary>
    public class CommandSectionGroupExcludeAll :
            CommandSectionGroupIncludeAll
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandSectionGroupExcludeAll"/> class.
        /// </summary>
        /// <param name="app">Application.</param>
        public CommandSectionGroupExcludeAll(Components.Framework.Objects.Application app)
            : base(app)
        {
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                // Reuses the include-all command's behaviour and differs only in its identifier
                // and in committing with false.
                return Globals.CommandSectionGroupExcludeAll;
            }
        }

        /// <summary>
        /// Called on execute.
        /// </summary>
        protected override void OnExecute()
        {
            // perform the action
            CommitTransaction(false);
        }
    }
}
