/*
 * Provides a selection mode that permits nothing: every path entry is refused and no types are
 * supported. Mouse moves, presses and releases each clear the active document's highlight set if
 * it holds anything.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Core.Utility;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    public class NoSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Shared instance for callers that need no selection.
        /// </summary>
        public static NoSelectionMode Instance = new NoSelectionMode();

        public NoSelectionMode()
        {               
         
        }
        public override bool IsAllowed(object pathEntry)
        {
            return false;
        }
        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type>();
        }
        /// <summary>
        /// Clears only when the set is non-empty; the active document must be non-null here and in
        /// the two handlers below.
        /// </summary>
        protected override void OnMouseEventMove(MouseEventContext eventContext)
        {
            Document document = Application.ActiveDocument;
            if (document.HighlightSet.Count > 0)
            {
                document.HighlightSet.Clear();
            }
        }
        protected override void OnMouseEventDown(MouseEventContext eventContext)
        {
            Document document = Application.ActiveDocument;
            if (document.HighlightSet.Count > 0)
            {
                document.HighlightSet.Clear();
            }
        }
        protected override void OnMouseEventUp(MouseEventContext eventContext)
        {
            Document document = Application.ActiveDocument;
            if (document.HighlightSet.Count > 0)
            {
                document.HighlightSet.Clear();
            }
        }
    }
}
