/*
 * Makes the top scene node of an adorned object unselectable for as long as the adorner runs.
 * OnBegin takes the first node of the adorned object's path and attaches its own Unselectable
 * attribute; OnEnd removes that same attribute instance and clears both fields, so OnEnd has to
 * follow OnBegin.
 */
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Body;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Adorners
{
    public class PullAdorner : GraphicalAdorner
    {
        Node mTopNode;
        SelectabilityAttribute mSelectabilityAttribute;

        public PullAdorner(PathedObject adornedObject)
            : base(adornedObject)
        {
        }

        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            NodePath path;
            GetNodeAndPathForAdornedObject(out path);

            // PopFirst yields the first node of the path, and the attribute goes on that node
            // alone.
            mTopNode = path.PopFirst();
            mSelectabilityAttribute = new SelectabilityAttribute(Selectability.Unselectable);
            mTopNode.Attributes.Add(mSelectabilityAttribute);
        }

        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            // This returns early when OnBegin never ran or OnEnd already ran, because the fields
            // are cleared below.
            if (mTopNode == null || mSelectabilityAttribute == null)
                return;
            // Removing this exact instance leaves any other attributes on the node in place.
            mTopNode.Attributes.Remove(mSelectabilityAttribute);
            mSelectabilityAttribute = null;
            mTopNode = null;
        }
    }
}
