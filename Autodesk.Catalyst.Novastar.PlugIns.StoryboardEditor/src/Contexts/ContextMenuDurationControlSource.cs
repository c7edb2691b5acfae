namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Contexts
{
    using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls;

    /// <summary>
    /// ContextMenuDurationControlSource class
    /// </summary>
    public class ContextMenuDurationControlSource : Autodesk.Catalyst.Components.Framework.Contexts.ContextMenuHeadsUpDisplayItemSource
    {
        /// <summary> Initializes a new instance of the <see cref="ContextMenuDurationControlSource"/> class.</summary>
        /// <param name="duration">The duration.</param>
        public ContextMenuDurationControlSource(DurationControl duration)
            : base(duration)
        {
            // The base gets the same control; the property keeps it typed so handlers need no
            // cast.
            this.DurationControl = duration;
        }

        /// <summary> Gets or sets the duration control.</summary>
        public DurationControl DurationControl { get; set; }
    }
}
