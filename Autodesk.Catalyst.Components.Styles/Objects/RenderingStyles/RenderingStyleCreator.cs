using System.Drawing;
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
    /// Objects drawn shaded with their own materials, or in one colour or opacity where a copy of
    /// the style overrides them.
    /// </summary>
    public class ShadedRenderingStyle : RenderingStyle, ISupportOverrideColor, ISupportOverrideOpacity
    {
        private Color mColor = Color.Empty;
        private float mOpacity = 1.0f;

        public ShadedRenderingStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ShadedRenderingStyle(Document document)
            : base(document)
        {
        }

        /// <summary>
        /// The colour objects are drawn in; empty while their materials give it.
        /// </summary>
        public Color Color
        {
            get { return mColor; }
        }

        public float Opacity
        {
            get { return mOpacity; }
        }

        /// <summary>
        /// A copy of the style that draws objects in the colour.
        /// </summary>
        public RenderingStyle ColorOverride(Color color)
        {
            ShadedRenderingStyle style = (ShadedRenderingStyle)Clone();
            style.mColor = color;
            style.SetOverride(OverrideMask.Color);
            return style;
        }

        /// <summary>
        /// A copy of the style that draws objects with the opacity.
        /// </summary>
        public RenderingStyle OpacityOverride(float opacity)
        {
            ShadedRenderingStyle style = (ShadedRenderingStyle)Clone();
            style.mOpacity = opacity;
            style.SetOverride(OverrideMask.Opacity);
            return style;
        }

        public override RenderingStyle Clone()
        {
            ShadedRenderingStyle clone = new ShadedRenderingStyle(Document);
            CopyTo(clone);
            clone.mColor = mColor;
            clone.mOpacity = mOpacity;
            return clone;
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("RenderingStyle");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveColor("Color", mColor);
            context.CurrentStream.SaveFloat("Opacity", mOpacity);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("RenderingStyle");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadColor("Color", out mColor);
            context.CurrentStream.LoadFloat("Opacity", out mOpacity);
        }
    }
}
