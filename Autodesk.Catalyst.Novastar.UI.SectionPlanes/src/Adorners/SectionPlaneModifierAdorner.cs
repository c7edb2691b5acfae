/*
 * Highlights a section-plane modifier object and, while the highlight is active, puts its model
 * modifier into the owning document's modifier list for the time being. OnBegin adds the modifier
 * only when the document does not already hold it, and records that in a flag. OnEnd runs the base
 * teardown first and then removes the modifier only if that flag shows this adorner added it.
 * Shader settings for the highlight and selected styles are added in _ConfigureHighlight unless
 * the old highlight path is in use.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Modifiers;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Novastar.UI.SectionPlanes.Commands;

namespace Autodesk.Catalyst.Novastar.UI.SectionPlanes.Adorners
{
    public class SectionPlaneModifierAdorner : HighlightAdorner
    {
        /// <summary>
        /// Set only when OnBegin added the modifier itself, so OnEnd leaves alone a modifier that
        /// was already in the document's list.
        /// </summary>
        bool mSetModifier;
        public SectionPlaneModifierAdorner(
            PathedObject adornedObject,
            HighlightAdornerStyles hightlightStyle)
            : base(adornedObject, hightlightStyle)
        {

        }

        protected override void _ConfigureHighlight(ShaderAttribute shaderAtt)
        {
            // When ApplicationService.OldHighlight is true, no shader properties are added at all.
            if (!ApplicationService.OldHighlight)
            {
                if (HighlightStyle == HighlightAdornerStyles.Highlight)
                {
                    // Semi-transparent blue fill, with the back-face alpha one step lower than the
                    // front.
                    shaderAtt.Properties.Add("Highlight.BaseColor", Color.FromArgb(128, Color.Blue));
                    shaderAtt.Properties.Add("Highlight.BackFaceColor", Color.FromArgb(127, Color.Blue));
                }
                else if (HighlightStyle == HighlightAdornerStyles.Selected)
                {
                    // Faint white fill plus black lines of width 2, with glow turned off.
                    shaderAtt.Properties.Add("Highlight.BaseColor", Color.FromArgb(26, Color.White));
                    shaderAtt.Properties.Add("Highlight.BackFaceColor", Color.FromArgb(25, Color.White));
                    shaderAtt.Properties.Add("Highlight.LineColor", Color.Black);
                    shaderAtt.Properties.Add("Highlight.LineWidth", 2);
                    shaderAtt.Properties.Add("Highlight.HaloWidth", 3);
                    shaderAtt.Properties.Add("Highlight.UseLines", true);
                    shaderAtt.Properties.Add("Highlight.UseGlow", false);
                    shaderAtt.Properties.Add("Highlight.BurnVisibleLines", true);
                }
                // Added for every style, including any style other than the two above, whenever
                // the new highlight path is used.
                shaderAtt.Properties.Add("Highlight.ObjectIdClass", ObjectIdClass);
            }
        }

        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            SectionPlaneModifierComponent modifierComponent = AdornedObject.Object as SectionPlaneModifierComponent;
            // If the adorned object is not a SectionPlaneModifierComponent, or it has no
            // ModelModifier, the method goes straight to base.OnBegin.
            if (modifierComponent != null && modifierComponent.ModelModifier != null)
            {
                var modifier = modifierComponent.ModelModifier;
                var document = modifier.Document;
                
                // The Contains check keeps the document's list free of a duplicate entry.
                if (document != null && !document.Modifiers.Contains(modifier))
                {
                    document.Modifiers.Add(modifier);
                    mSetModifier = true;
                }
            }

            base.OnBegin(adorners);
        }

        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            // The base teardown runs before the removal, the reverse of OnBegin, which adds the
            // modifier before calling the base.
            base.OnEnd(adorners);

            SectionPlaneModifierComponent modifierComponent = AdornedObject.Object as SectionPlaneModifierComponent;
            if(mSetModifier && modifierComponent != null && modifierComponent.ModelModifier != null)
            {
                var modifier = modifierComponent.ModelModifier;
                var document = modifier.Document;

                // Checked again because the modifier may have left the list since OnBegin.
                if(document != null && document.Modifiers.Contains(modifier))
                {
                    document.Modifiers.Remove(modifier);
                }
            }
        }

    }
}
