/*
 * Configures viewport highlighting on top of the base highlight adorner. When the newer highlight
 * mode is active, it writes highlight properties into the shader attribute, and only the Preview
 * style adds a translucent white fill with black outlines. It also picks one of two fixed
 * attribute group ids by style, which keeps preview highlights apart from regular ones.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Services;
using Color=System.Drawing.Color;
using System;

namespace Autodesk.Catalyst.Components.Model.Adorners
{
    public class ViewportAdorner : HighlightAdorner
    {
        public ViewportAdorner(PathedObject adornedObject, HighlightAdornerStyles style)
            : base(adornedObject, style)
        {
        }

        protected override void _ConfigureHighlight(ShaderAttribute shaderAtt)
        {
            // When OldHighlight is set, no properties are added, so the attribute is left as it
            // was received.
            if(!ApplicationService.OldHighlight)
            {
                shaderAtt.Properties.Add("Highlight.UseBase", false);

                if(HighlightStyle == HighlightAdornerStyles.Preview)
                {
                    // Alpha values of 26 and 2 out of 255 make the front fill faint and the back
                    // faces nearly invisible.
                    shaderAtt.Properties.Add("Highlight.BaseColor", Color.FromArgb(26, Color.White));
                    shaderAtt.Properties.Add("Highlight.BackFaceColor", Color.FromArgb(2, System.Drawing.Color.White));

                    shaderAtt.Properties.Add("Highlight.LineColor", Color.Black);
                    shaderAtt.Properties.Add("Highlight.LineWidth", 2);
                    shaderAtt.Properties.Add("Highlight.HaloWidth", 3);
                    shaderAtt.Properties.Add("Highlight.UseLines", true);
                    shaderAtt.Properties.Add("Highlight.UseGlow", false);
                    shaderAtt.Properties.Add("Highlight.BurnVisibleLines", true);
                    shaderAtt.DynamicComposite = true;
                }

                // This is added for every style in the newer mode, not just Preview.
                shaderAtt.Properties.Add("Highlight.ObjectIdClass", ObjectIdClass);
            }
        }

        protected override Guid AttributeGroupId
        {
            get
            {
                // All styles other than Preview share the same group id.
                if(HighlightStyle != HighlightAdornerStyles.Preview)
                {
                    return _kViewportHighlightGroupId;
                }

                return _kViewportHighlightPreviewGroupId;
            }
        }

        private static Guid _kViewportHighlightGroupId = new Guid("AD9F3FEB-4086-4A5D-B957-2598F1F51C83");
        private static Guid _kViewportHighlightPreviewGroupId = new Guid("0697FD86-4E52-4A24-B100-3B4DB4A3C002");
    }
}
