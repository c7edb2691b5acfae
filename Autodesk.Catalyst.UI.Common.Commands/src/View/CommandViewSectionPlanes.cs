/*
 * Command registered under the section-planes identifier. Its OnExecute does no work of its own,
 * and it is not exclusive.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Names;

    #region class CommandViewSectionPlanes
    /// <summary>
    /// The command for viewing the Section Planes.
    /// </summary>
    internal class CommandViewSectionPlanes : Command
    {
        public CommandViewSectionPlanes(Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                // The identifier through which the command manager and UI find this command.
                return Names.Commands.CommandViewSectionPlanes;
            }
        }

        protected override void OnExecute()
        {            
        }

        public override bool IsExclusive()
        {
            // Not exclusive, so it does not claim exclusive use over other commands.
            return false;
        }

    }
    #endregion
}
