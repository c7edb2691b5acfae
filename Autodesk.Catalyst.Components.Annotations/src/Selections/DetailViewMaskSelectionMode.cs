/*
 * Restricts selection to detail view visible windows. IsAllowed accepts a path entry only when it
 * is a DetailViewVisibleWindow, and GetSupportedTypes reports that same single type.
 */
using System;
using System.Collections.Generic;

using Autodesk.Catalyst.Components.Annotations.Objects;

using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Selections;

namespace Autodesk.Catalyst.Components.Annotations.Selections
{
    /// <summary>
    /// Creates a selection mode for detail view mask
    /// </summary>
    public class DetailViewMaskSelectionMode : FilterSelectionMode
    {
        /// <summary>
        /// Shared instance for callers that need no separate mode object.
        /// </summary>
        public static DetailViewMaskSelectionMode Instance = new DetailViewMaskSelectionMode();

        public DetailViewMaskSelectionMode() 
        {
        }

        public override bool IsAllowed(object pathEntry)
        {
            DetailViewVisibleWindow detailViewVisibleWindow = pathEntry as DetailViewVisibleWindow;

            // A null entry, or an entry of any other type, fails the cast and yields false.
            return null != detailViewVisibleWindow;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            // The filter argument is ignored, and a new list is built on each call.
            return new List<Type>()
            {
                typeof(DetailViewVisibleWindow)
            };
        }
    }
}
