/*
 * A toggle command in the explode context that switches the inherited pull interactor to the
 * default pull explode type. It only changes PullInteractor.ExplodeType, which comes from
 * CommandPullSub.
 */
using Autodesk.Catalyst.Components.Model.Attributes;
using Autodesk.Catalyst.Novastar.UI.Explode.PlugIn;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    using Components = Autodesk.Catalyst.Components;

    /// <summary>
    /// Category places this command under the explode commands grouping.
    /// </summary>
    [Command(Globals.CommandPullDefault, Category = "Explode Commands")]
    [IsContextComponentCommand]
    [OrderedContext(Globals.CommandContextExplodeName, Globals.CommandContextOrdinal, true)]
    [Images(SmallImage = Globals.PullByGeneralSmallImage)]
    [ToggleState]
    public class CommandPullDefault : CommandPullSub
    {
        public CommandPullDefault(Components.Framework.Objects.Application application)
            : base(application)
        {
        }
        public override string UniqueIdentifier
        {
            // Matches the identifier in the Command attribute above.
            get { return Globals.CommandPullDefault; }
        }
        protected override void OnExecute()
        {
            // Only switches the pull interactor's explode type and does nothing when there is no
            // interactor.
            if (PullInteractor != null)
                PullInteractor.ExplodeType = Strategies.ExplodeType.PullDefault;
        }
    }
}
