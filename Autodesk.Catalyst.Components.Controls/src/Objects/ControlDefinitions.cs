using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// Makes the controls of a control context and keeps every page and ribbon control it made,
    /// so they can be looked up by identifier later.
    /// </summary>
    public class ControlDefinitions
    {
        private RibbonPages mRibbonPages = new RibbonPages();
        private RibbonControls mRibbonControls = new RibbonControls();

        /// <summary>
        /// The pages made here, by Order.
        /// </summary>
        public RibbonPages RibbonPages
        {
            get { return mRibbonPages; }
        }

        /// <summary>
        /// The ribbon controls made here, in the order they were made.
        /// </summary>
        public RibbonControls RibbonControls
        {
            get { return mRibbonControls; }
        }

        /// <summary>
        /// Makes a page; it goes onto the application's ribbon too, where a contextual page shows
        /// only while a category holding it is shown.
        /// </summary>
        public RibbonPage CreateRibbonPage(string uniqueIdentifier)
        {
            RibbonPage page = new RibbonPage(uniqueIdentifier);
            mRibbonPages.Add(page);
            if (Ribbon.Current != null)
            {
                Ribbon.Current.Pages.Add(page);
            }
            return page;
        }

        public RibbonPageGroup CreateRibbonPageGroup(string uniqueIdentifier)
        {
            return new RibbonPageGroup(uniqueIdentifier);
        }

        public RibbonPageCategory CreateRibbonPageCategory(string uniqueIdentifier)
        {
            return new RibbonPageCategory(uniqueIdentifier);
        }

        public RibbonPageSubGroup CreateRibbonPageSubGroup(string uniqueIdentifier)
        {
            return Define(new RibbonPageSubGroup(uniqueIdentifier));
        }

        public RibbonControlButton CreateRibbonControlButton(string uniqueIdentifier)
        {
            return Define(new RibbonControlButton(uniqueIdentifier));
        }

        public RibbonControlCheckBox CreateRibbonControlCheckBox(string uniqueIdentifier)
        {
            return Define(new RibbonControlCheckBox(uniqueIdentifier));
        }

        public RibbonControlSplitButton CreateRibbonControlSplitButton(string uniqueIdentifier)
        {
            return Define(new RibbonControlSplitButton(uniqueIdentifier));
        }

        /// <summary>
        /// Makes a RibbonControlCheckListButton for the check-list styles and a
        /// RibbonControlSplitButton for the others.
        /// </summary>
        public RibbonControlListButton CreateRibbonControlSplitButton(string uniqueIdentifier, RibbonListButtonStyle listButtonStyle)
        {
            if (listButtonStyle == RibbonListButtonStyle.CheckListButton || listButtonStyle == RibbonListButtonStyle.SplitDropDownList)
            {
                return Define(new RibbonControlCheckListButton(uniqueIdentifier, listButtonStyle));
            }
            return Define(new RibbonControlSplitButton(uniqueIdentifier, listButtonStyle));
        }

        public RibbonControlMenuButton CreateRibbonControlMenuButton(string uniqueIdentifier)
        {
            return Define(new RibbonControlMenuButton(uniqueIdentifier));
        }

        public RibbonControlMenuItem CreateRibbonControlMenuItem(string uniqueIdentifier)
        {
            return Define(new RibbonControlMenuItem(uniqueIdentifier));
        }

        public ApplicationMenuItem CreateApplicationMenuItem(string uniqueIdentifier)
        {
            return Define(new ApplicationMenuItem(uniqueIdentifier));
        }

        public RibbonControlSeperator CreateRibbonControlSeparator()
        {
            return Define(new RibbonControlSeperator(string.Empty));
        }

        public RibbonControlRowBreak CreateRibbonControlRowBreak()
        {
            return Define(new RibbonControlRowBreak(string.Empty));
        }

        public RibbonControlComboBox CreateRibbonControlComboBox(string uniqueIdentifier)
        {
            return Define(new RibbonControlComboBox(uniqueIdentifier));
        }

        public RibbonControlComboBoxItem CreateRibbonControlComboBoxItem(string uniqueIdentifier)
        {
            return Define(new RibbonControlComboBoxItem(uniqueIdentifier));
        }

        public RibbonControlGallery CreateRibbonControlGallery(string uniqueIdentifier)
        {
            return Define(new RibbonControlGallery(uniqueIdentifier));
        }

        public RibbonControlGalleryGroup CreateRibbonControlGalleryGroup(string uniqueIdentifier)
        {
            return Define(new RibbonControlGalleryGroup(uniqueIdentifier));
        }

        public RibbonControlGalleryItem CreateRibbonControlGalleryItem(string uniqueIdentifier)
        {
            return Define(new RibbonControlGalleryItem(uniqueIdentifier));
        }

        public RibbonControlSlider CreateRibbonControlSlider(string uniqueIdentifier)
        {
            return Define(new RibbonControlSlider(uniqueIdentifier));
        }

        public RibbonControlRadioButtonGroup CreateRibbonControlRadioButtonGroup(string uniqueIdentifier)
        {
            return Define(new RibbonControlRadioButtonGroup(uniqueIdentifier));
        }

        /// <summary>
        /// Forgets a control made here, e.g. one of a list that is built anew.
        /// </summary>
        public void DeleteRibbonControl(RibbonControl control)
        {
            mRibbonControls.Remove(control);
        }

        private T Define<T>(T control) where T : RibbonControl
        {
            mRibbonControls.Add(control);
            return control;
        }
    }

    /// <summary>
    /// The controls one plug-in defines, under the plug-in's identifier.
    /// </summary>
    public class ControlContext
    {
        private ControlDefinitions mControlDefinitions = new ControlDefinitions();

        public ControlContext(string uniqueIdentifier)
        {
            UniqueIdentifier = uniqueIdentifier;
        }

        public string UniqueIdentifier { get; private set; }

        public ControlDefinitions ControlDefinitions
        {
            get { return mControlDefinitions; }
        }
    }

    /// <summary>
    /// The control contexts of the application, one per identifier, in the order made.
    /// </summary>
    public class ControlContexts : IEnumerable<ControlContext>
    {
        private List<ControlContext> mContexts = new List<ControlContext>();

        /// <summary>
        /// The context with this identifier, or null.
        /// </summary>
        public ControlContext this[string uniqueIdentifier]
        {
            get { return mContexts.Find(context => context.UniqueIdentifier == uniqueIdentifier); }
        }

        public bool Contains(string uniqueIdentifier)
        {
            return this[uniqueIdentifier] != null;
        }

        /// <summary>
        /// Makes the context with this identifier; when it exists already, that one is returned.
        /// </summary>
        public ControlContext Create(string uniqueIdentifier)
        {
            ControlContext context = this[uniqueIdentifier];
            if (context == null)
            {
                context = new ControlContext(uniqueIdentifier);
                mContexts.Add(context);
            }
            return context;
        }

        public IEnumerator<ControlContext> GetEnumerator()
        {
            return mContexts.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
