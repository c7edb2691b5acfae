using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
    /// <summary>
    /// The modifier that displays the pull set direction origin graphics.
    /// </summary>
    internal class PullSetDirectionOrigin : PullModifierComponent
    {
        
        /// <summary>
        /// The identifier is the full type name of this class, written out as a string.
        /// </summary>
        public PullSetDirectionOrigin(ExplodeModifier modifier) : base(modifier) => ToolTipIdentifier = "Autodesk.Catalyst.Novastar.UI.Explode.Modifiers.PullSetDirectionOrigin";

        /// <summary>
        /// The default color of the origin selection graphics.
        /// </summary>
        public Color ColorOriginDefault => Color.White;

        /// <summary>
        /// Builds a sphere at Position with radius sphereRadius, giving the marker one flat color
        /// that has the current Opacity.
        /// </summary>
        public override void CreateNode(Group topNode, Group wholeNode)
        {
            StdMaterial matOrigin = new StdMaterial(topNode._StorageProvider);
            matOrigin.AmbientColor = ColorOriginDefault;
            // Diffuse copies ambient, so the sphere shows a single color whatever the lighting.
            matOrigin.DiffuseColor = matOrigin.AmbientColor;
            matOrigin.Opacity = Opacity;

            Geometry origin = Geometry.CreateSphere(wholeNode._StorageProvider, Position, sphereRadius);
            Instance originInst = new Instance(origin);
            // Links the drawn instance back to this modifier object.
            originInst.UserData = this;
            originInst.Attributes.Add(new AppearanceAttribute(matOrigin));
            wholeNode.AddNode(originInst);
        }

        public override void UpdateNode(Group topNode, Group wholeNode)
        {
            // The sphere is built once in CreateNode, and color and opacity changes do not rebuild
            // it.
            return; // no need to update if the geometry does not change. Only material, color and opacity. Which are set from the pull tool.
        }

        public override void DeleteNode(Group topNode, Group wholeNode)
        {
        }
    }
}
