/*
 * Selection controller for whole sequence entries. It keeps the base behaviour and overrides only
 * single selection to act on the storyboard selection set.
 */
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
    class ActionSequenceEntrySelectionController : SequenceEntrySelectionController
    {
        protected override void SingleSelect(SequenceEntry willSelectedEntry)
        {
            var selectionSet = (StoryboardSelectionSet)willSelectedEntry.Document.SelectionSets["Catalyst-SelectionSet-Storyboard"];
            if (selectionSet != null)
            {
                // The entry alone replaces the storyboard selection and becomes the inherited
                // Shift anchor. The document selection set is left untouched.
                selectionSet.Clear();
                selectionSet.Add(new PathedObject(willSelectedEntry));
                mShiftStart = willSelectedEntry;
            }
        }
    }
}
