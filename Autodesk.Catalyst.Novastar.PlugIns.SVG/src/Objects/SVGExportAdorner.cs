/*
 * Adorner that attaches a visibility attribute built with false while it is active, and removes it
 * again when it ends; GeometryExporter wraps its scene pass with one of these on the annotations
 * path.
 */
using Autodesk.Catalyst.Components.Adorners;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
    class SVGExportAdorner : Autodesk.Catalyst.Components.Adorners.Adorners.GraphicalAdorner
    {
        /// <summary>
        /// Set in OnBegin; OnEnd removes this same instance, so OnBegin has to run before OnEnd.
        /// </summary>
        VisibilityAttribute mAttribute;
        public SVGExportAdorner(Autodesk.Catalyst.Components.Core.Utility.PathedObject adornedObject)
            : base(adornedObject)
        {
        }

        protected override void OnBegin(Adorners adorners)
        {
            mAttribute = new VisibilityAttribute(false);
            mAttribute.Priority = 255;
            mAttribute.ClientId = 186;
            AddAttribute(mAttribute);
        }

        protected override void OnEnd(Adorners adorners)
        {            
            RemoveAttribute(mAttribute);
        }
    }
}
