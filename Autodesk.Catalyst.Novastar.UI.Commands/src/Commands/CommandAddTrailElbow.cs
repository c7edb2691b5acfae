namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
    using Autodesk.Catalyst.Components.Framework.Objects;

	/// <summary>
	/// Represents an add trail elbow command.
	/// </summary>
	public class CommandAddTrailElbow : CommandForTrailElbow
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="CommandAddTrailElbow"/> class.
		/// </summary>
		/// <param name="application">Associated application.</param>
		public CommandAddTrailElbow(Application application) : base(application) { }

        /// <summary>
        /// Gets the unique name identifier, consisting of only letters and digits.
        /// </summary>
        public override string UniqueIdentifier => Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandAddTrailElbow;

        /// <summary>
        /// Adds a trail point at the current position.
        /// </summary>
        /// <param name="trail">The trail to which to add a trail point.</param>
        protected override void DoActionForTrail(TrailAnnotation trail)
        {
            // The trail point is taken from the trail's current position; the base class picks
            // which trail to use.
            trail.AddCurrentPositionAsTrailPoint();
        }
	}
}
