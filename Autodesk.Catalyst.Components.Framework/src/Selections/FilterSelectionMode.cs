using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Framework.Selections
{
    /// <summary>
    /// A selection mode that lets only some objects be picked: a pick whose object the mode
    /// does not allow is made empty.
    /// </summary>
    public abstract class FilterSelectionMode : SelectionMode
    {
        /// <summary>
        /// Whether an object on the picked path may be selected.
        /// </summary>
        public virtual bool IsAllowed(object pathEntry)
        {
            return true;
        }

        /// <summary>
        /// The types of object this mode selects.
        /// </summary>
        public virtual List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            return new List<Type>();
        }

        /// <summary>
        /// Whether the picked path may be selected; by default its object must be allowed.
        /// </summary>
        public virtual bool IsPathedObjectAllowed(PathedObject pathedObject)
        {
            return pathedObject != null && IsAllowed(pathedObject.Object);
        }

        /// <summary>
        /// Changes the selections of an area pick before they are reported; by default they
        /// stay as they are.
        /// </summary>
        public virtual List<Selection> PostProcessSelections(List<Selection> selections)
        {
            return selections;
        }

        protected override Selection OnSelect(Window window, MouseEventContext context)
        {
            Selection selection = base.OnSelect(window, context);
            if (selection == null)
            {
                return new Selection(null, null);
            }
            // The items of heads-up displays select for themselves, whatever the filter.
            if (selection is HeadsUpDisplaySelection)
            {
                return selection;
            }
            // Every filter picks a modifier's handle as itself, the path its modifier permits to drag:
            // a modifier drawn as its own handle before the trim, a component of one after it.
            if (!selection.Empty && selection.PathedObject.Object is Modifier)
            {
                return new Selection(selection.SelectionContext, new PathedObject(selection.PathedObject.Object));
            }
            if (!selection.Empty && !Trim(selection))
            {
                return new Selection(selection.SelectionContext, null);
            }
            ModifierComponent component = selection.Empty ? null : selection.PathedObject.Object as ModifierComponent;
            return component == null ? selection : new Selection(selection.SelectionContext, new PathedObject(component));
        }

        /// <summary>
        /// The objects in the area that the mode allows, each once, as PostProcessSelections leaves them.
        /// </summary>
        protected override List<Selection> OnSelectArea(Window window, AreaSelectionContext context)
        {
            List<Selection> selections = new List<Selection>();
            foreach (Selection selection in base.OnSelectArea(window, context))
            {
                if (!selection.Empty && Trim(selection) && !selections.Exists(s => s.PathedObject.Equals(selection.PathedObject)))
                {
                    selections.Add(selection);
                }
            }
            return PostProcessSelections(selections);
        }

        /// <summary>
        /// Makes the pick stand for the deepest object on its path that the mode allows (the part
        /// a mesh belongs to, for instance); false when there is none. The modes are asked with a
        /// typed path, as the selections of the program hold them.
        /// </summary>
        private bool Trim(Selection selection)
        {
            PathedObject allowed = new TypedPathedObject<object, object>(selection.PathedObject);
            while (allowed.Length > 0 && !IsPathedObjectAllowed(allowed))
            {
                allowed.Pop();
            }
            if (allowed.Length > 0 && allowed.Length < selection.PathedObject.Length)
            {
                selection.SetPathedObject(allowed);
            }
            return allowed.Length > 0;
        }
    }

    /// <summary>
    /// Several filter modes side by side: an object is allowed when any of them allows it.
    /// </summary>
    public class SiblingFilterSelectionMode : FilterSelectionMode
    {
        private List<FilterSelectionMode> mModes = new List<FilterSelectionMode>();

        public SiblingFilterSelectionMode()
        {
        }

        public SiblingFilterSelectionMode(params FilterSelectionMode[] modes)
            : this((IEnumerable<FilterSelectionMode>)modes)
        {
        }

        public SiblingFilterSelectionMode(IEnumerable<FilterSelectionMode> modes)
        {
            foreach (FilterSelectionMode mode in modes)
            {
                Add(mode);
            }
        }

        public void Add(FilterSelectionMode mode)
        {
            if (mode != null && !mModes.Contains(mode))
            {
                mModes.Add(mode);
            }
        }

        public void Remove(FilterSelectionMode mode)
        {
            mModes.Remove(mode);
        }

        public IEnumerable<FilterSelectionMode> Modes
        {
            get { return mModes; }
        }

        public override bool IsAllowed(object pathEntry)
        {
            foreach (FilterSelectionMode mode in mModes)
            {
                if (mode.IsAllowed(pathEntry))
                {
                    return true;
                }
            }
            return false;
        }

        public override bool IsPathedObjectAllowed(PathedObject pathedObject)
        {
            foreach (FilterSelectionMode mode in mModes)
            {
                if (mode.IsPathedObjectAllowed(pathedObject))
                {
                    return true;
                }
            }
            return false;
        }

        public override List<Type> GetSupportedTypes(SelectionFilter contextSelFilter)
        {
            List<Type> types = new List<Type>();
            foreach (FilterSelectionMode mode in mModes)
            {
                foreach (Type type in mode.GetSupportedTypes(contextSelFilter))
                {
                    if (!types.Contains(type))
                    {
                        types.Add(type);
                    }
                }
            }
            return types;
        }

        public override List<Selection> PostProcessSelections(List<Selection> selections)
        {
            foreach (FilterSelectionMode mode in mModes)
            {
                selections = mode.PostProcessSelections(selections);
            }
            return selections;
        }
    }

    /// <summary>
    /// The kinds of object a selection filter lets through, as the user set them.
    /// </summary>
    public class SelectionFilter
    {
        private List<Type> mTypes = new List<Type>();

        public List<Type> Types
        {
            get { return mTypes; }
        }

        public bool Allows(Type type)
        {
            return mTypes.Count == 0 || mTypes.Exists(t => t.IsAssignableFrom(type));
        }
    }
}
