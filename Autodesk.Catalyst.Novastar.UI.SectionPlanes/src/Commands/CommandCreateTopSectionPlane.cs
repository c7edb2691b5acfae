namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using PlugIn = Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;
    using Components = Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Utils;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

    /// <summary>
    /// Command class for creating a new top section plane on rectilinear axes.
    /// </summary>
    class CommandCreateTopSectionPlane : CommandCreateSectionPlane
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommandCreateTopSectionPlane"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandCreateTopSectionPlane(Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        /// <value>
        /// The unique identifier.
        /// </value>
        public override string UniqueIdentifier
        {
            // Shares all creation logic with the base command and overrides only the plane
            // geometry and name.
            get { return Globals.CommandCreateTopSectionPlane; }
        }

        /// <summary>
        /// Creates the section plane.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <returns>New instance of the section plane.</returns>
        protected override SectionPlane CreateSectionPlane(ComponentDefinition owner)
        {
            // Bounds are taken over the whole active scene, so the plane passes through the centre
            // of everything shown, not of the selection.
            Scene scene = base.ModelDocument.ActiveModelSheet.Scene;
            Autodesk.Catalyst.Components.Display.Common.Bounds bounds = scene.ComputeBounds(true);
            // The normal is the scene's up direction reversed, so the plane is horizontal and
            // faces down through the centre.
            return new SectionPlane(owner, bounds.Center, -1d * scene.OrientationUp, CreateDefaultCapMaterial(ModelDocument._StorageProvider))
            {
                DisplayName = SectionPlaneUtility.GetDefaultName(owner.SectionPlanes, PlugIn.Statics.RibbonGroupSectionTop)
            };
        }
    }
}
