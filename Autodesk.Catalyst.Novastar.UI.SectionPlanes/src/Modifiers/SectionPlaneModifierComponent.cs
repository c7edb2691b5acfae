/*
 * Base class for the section-plane handle components: it sets a shared tooltip identifier, exposes
 * the owner as CrossSectionPlaneModifier, defines the plane and side enums, and offers empty
 * CreateNode and Draw hooks for subclasses.
 */
using Autodesk.Catalyst.Components.Model.Objects;

using Display = Autodesk.Catalyst.Components.Display;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers
{
    public class SectionPlaneModifierComponent : ModelModifierComponent
    {

        public SectionPlaneModifierComponent(ModelModifier modelModifier) : base(modelModifier)
        {
            ToolTipIdentifier = Novastar.UI.SectionPlanes.PlugIn.Globals.UniqueIdentifier + ".SectionPlaneModifier";
        }

        /// <summary>
        /// The "as" cast yields null when the owning modifier is not a CrossSectionPlaneModifier;
        /// subclasses dereference it directly.
        /// </summary>
        public CrossSectionPlaneModifier ParentModifier
        {
            get
            {
                return ModelModifier as CrossSectionPlaneModifier;
            }
        }

        public enum PlaneIdentify
        {
            Primary,
            Secondary
        }

        public enum FlipSide
        {
            Positive,
            Negative
        }

        public virtual Display.Scene.Node CreateNode()
        {
            return null;
        }

        public virtual void Draw(Display.Scene.Node node)
        {
        }
    }
}
