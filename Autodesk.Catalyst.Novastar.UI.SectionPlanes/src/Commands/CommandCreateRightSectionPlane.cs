namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands
{
    using Components = Autodesk.Catalyst.Components;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Model.Utils;
    using Autodesk.Catalyst.Components.Display.Scene;
    using Autodesk.Catalyst.Novastar.UI.SectionPlanes.PlugIn;

    /// <summary>
    /// Creates a section plane facing the scene's right side, through the centre of the scene's
    /// bounds.
    /// </summary>
    class CommandCreateRightSectionPlane : CommandCreateSectionPlane
    {
        public CommandCreateRightSectionPlane(Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateRightSectionPlane; }
        }

        protected override SectionPlane CreateSectionPlane(ComponentDefinition owner)
        {
            Scene scene = ModelDocument.ActiveModelSheet.Scene;
            Components.Display.Common.Bounds bounds = scene.ComputeBounds(true);
            // Right is the up direction turned a quarter about the front one.
            return new SectionPlane(owner, bounds.Center, scene.OrientationUp.crossProduct(scene.OrientationFront), CreateDefaultCapMaterial(ModelDocument._StorageProvider))
            {
                DisplayName = SectionPlaneUtility.GetDefaultName(owner.SectionPlanes, Statics.RibbonGroupSectionRight)
            };
        }
    }
}
