using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Styles.Objects.RenderingStyles
{
    /// <summary>
    /// Makes the rendering styles a document starts with.
    /// </summary>
    public class RenderingStyleCreator
    {
        public static readonly RenderingStyleCreator Instance = new RenderingStyleCreator();

        /// <summary>
        /// A new copy of the style objects are drawn in when nothing else is asked for: shaded, a
        /// built-in (preset) style.
        /// </summary>
        public RenderingStyle GetDefaultRenderingStyle(Document document)
        {
            return new ShadedRenderingStyle(document)
            {
                Name = "Default",
                StyleClassification = StyleClassification.Preset
            };
        }
    }

    /// <summary>
    /// Objects drawn shaded with their own materials.
    /// </summary>
    public class ShadedRenderingStyle : RenderingStyle
    {
        public ShadedRenderingStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ShadedRenderingStyle(Document document)
            : base(document)
        {
        }

        public override RenderingStyle Clone()
        {
            ShadedRenderingStyle clone = new ShadedRenderingStyle(Document);
            CopyTo(clone);
            return clone;
        }
    }
}
