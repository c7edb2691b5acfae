using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The selection in the storyboard editor: paths to sequence entries and actions. It is in
    /// the document's SelectionSets under "Catalyst-SelectionSet-Storyboard". What comes into it
    /// or leaves it is told by the selection events (select, unselect), sent by the document,
    /// with this set as theirs: the editor's views mark their entries from them.
    /// </summary>
    public class StoryboardSelectionSet : SelectionSet
    {
        public const string Identifier = "Catalyst-SelectionSet-Storyboard";

        public StoryboardSelectionSet(Application application, Document document)
            : base(application, document)
        {
        }

        public override string UniqueIdentifier
        {
            get { return Identifier; }
        }

        public override bool Add(PathedObject item)
        {
            if (!base.Add(item))
            {
                return false;
            }
            Fire(item, true);
            return true;
        }

        public new bool Remove(PathedObject item)
        {
            if (!base.Remove(item))
            {
                return false;
            }
            Fire(item, false);
            return true;
        }

        public new void Clear()
        {
            PathedObject[] items = ToArray();
            base.Clear();
            foreach (PathedObject item in items)
            {
                Fire(item, false);
            }
        }

        private void Fire(PathedObject item, bool selected)
        {
            if (Application == null)
            {
                return;
            }
            SelectionEventContext context = new SelectionEventContext(Application, mDocument, new Selection(null, item));
            context.SelectionSet = this;
            context.Timing = EventContextTiming.After;
            if (selected)
            {
                Application.EventManager.SelectionEvents.FireSelect(context);
            }
            else
            {
                Application.EventManager.SelectionEvents.FireUnSelect(context);
            }
        }
    }
}
