/*
 * Makes a dimension unselectable for as long as this graphical adorner is active. The constructor
 * builds the adorned path from the scene's top node, through the active 3D model sheet, its
 * component instance, that instance's definition and the definition's dimension collection, down
 * to the dimension. If the document, the 3D sheet or the component instance is missing, the path
 * holds only the dimension. OnBegin adds an Unselectable attribute, and OnEnd removes that same
 * attribute.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Adorners.Adorners;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Adorners
{
    public class NotSelectableAdorner : GraphicalAdorner
    {
        /// <summary>
        /// Holds the attribute added in OnBegin so OnEnd can remove that exact instance; it is null
        /// whenever the adorner is not active.
        /// </summary>
        private SelectabilityAttribute mNotSelectableAdnore;
        public NotSelectableAdorner(Dimension dimension) :
            base(BuildDimensionPath(dimension))
        {
        }

        protected override void OnBegin(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            mNotSelectableAdnore = new SelectabilityAttribute(Selectability.Unselectable);
            AddAttribute(mNotSelectableAdnore);
        }

        protected override void OnEnd(Autodesk.Catalyst.Components.Framework.Objects.Adorners adorners)
        {
            // Covers OnEnd being called without a prior OnBegin, or being called twice; the second
            // call finds null and does nothing.
            if (mNotSelectableAdnore == null)
            {
                return;
            }
            RemoveAttribute(mNotSelectableAdnore);
            mNotSelectableAdnore = null;
        }

        private static PathedObject BuildDimensionPath(Dimension dimension)
        {
            List<object> objectList = new List<object>();
            ModelDocument document = dimension.Document;
            ModelSheet3D modelSheet3D = document != null ? document.ActiveModelSheet as ModelSheet3D : null;
            if (document == null || modelSheet3D == null || modelSheet3D.Model.ComponentInstance == null)
            {
                return new PathedObject(dimension);
            }
            // The path is ordered from outermost to innermost, so the dimension is always the last
            // element.
            objectList.Add(document.ActiveModelSheet.Scene.TopNode);
            objectList.Add(modelSheet3D);
            ComponentInstance componentInstance = modelSheet3D.Model.ComponentInstance;
            ComponentDefinition child = componentInstance.Child;
            var _ = child.ReferencedComponentInstances;
            objectList.Add(componentInstance);
            objectList.Add(child);
            objectList.Add(child.Dimensions);
            objectList.Add(dimension);
            return new PathedObject(objectList.ToArray());
        }
    }
}
