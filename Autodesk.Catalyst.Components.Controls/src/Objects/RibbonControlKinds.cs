/*
 * Plain data objects that describe ribbon controls, each built on RibbonControl with a unique
 * identifier. Containers hold their children in lists that are created with the object and have no
 * setters, so callers fill them in place. Properties the user can change while the control is
 * shown (selections, values, steps, editability) first store the new value. They then pass it to
 * Support, but only when Support implements that control kind's support interface; all other
 * properties are only stored. Handlers are swapped through the base ChangeHandler, and the field
 * keeps whatever it returns.
 */
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A separator between controls; the title styles show its Text.
    /// </summary>
    public class RibbonControlSeperator : RibbonControl
    {
        public RibbonControlSeperator(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        /// <summary>
        /// Only stored; unlike the selection and value setters, this setter never calls Support.
        /// </summary>
        public RibbonControlSeparatorStyle SeparatorStyle { get; set; }
    }

    /// <summary>
    /// Ends a row of small controls: the controls after it start a new row.
    /// </summary>
    public class RibbonControlRowBreak : RibbonControl
    {
        /// <summary>
        /// Has no state besides the base's, so its only meaning is the place where it sits in a
        /// Controls list.
        /// </summary>
        public RibbonControlRowBreak(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }
    }

    /// <summary>
    /// A group of controls inside a page group, laid out in rows.
    /// </summary>
    public class RibbonPageSubGroup : RibbonControl
    {
        /// <summary>
        /// Created with the object and never replaced, so code that holds the Controls reference
        /// keeps seeing the current children.
        /// </summary>
        private RibbonControls mControls = new RibbonControls();

        public RibbonPageSubGroup(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public RibbonControls Controls
        {
            get { return mControls; }
        }

        /// <summary>
        /// ResizePriority and SubPanelResizeStyle are only stored; nothing here reads them or tells
        /// Support of a change.
        /// </summary>
        public int ResizePriority { get; set; }

        public RibbonResizeStyles SubPanelResizeStyle { get; set; }
    }

    /// <summary>
    /// Has no handler or Support call of its own; the choice of an item is set on the owning
    /// RibbonControlComboBox.
    /// </summary>
    public class RibbonControlComboBoxItem : RibbonControl, IRibbonControlComboBoxItem
    {
        public RibbonControlComboBoxItem(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        /// <summary>
        /// The heading the item is listed under when its combo box groups its items.
        /// </summary>
        public string GroupName { get; set; }
    }

    public class RibbonControlComboBox : RibbonControl, IRibbonControlComboBox
    {
        private IRibbonControlComboBoxHandler mHandler;
        /// <summary>
        /// Fixed list: Items has no setter, so callers add and remove items in place.
        /// </summary>
        private List<RibbonControlComboBoxItem> mItems = new List<RibbonControlComboBoxItem>();
        private RibbonControlComboBoxItem mSelectedItem;

        public RibbonControlComboBox(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public IRibbonControlComboBoxHandler Handler
        {
            get { return mHandler; }
            // The field takes what ChangeHandler returns for the old and new handler, not the
            // assigned value directly; every handler property in these classes follows the same
            // pattern.
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        public List<RibbonControlComboBoxItem> Items
        {
            get { return mItems; }
        }

        /// <summary>
        /// The item shown as chosen, or null for none.
        /// </summary>
        public RibbonControlComboBoxItem SelectedItem
        {
            get { return mSelectedItem; }
            set
            {
                // The field is set before Support is called, so SelectedItem already reads the new
                // item while the host handles SetSelectedItem. Without a combo box support only
                // the field changes. The value is not checked against Items, and setting the same
                // item again still calls Support.
                mSelectedItem = value;
                ISupportForRibbonControlComboBox support = Support as ISupportForRibbonControlComboBox;
                if (support != null)
                {
                    support.SetSelectedItem(this, value);
                }
            }
        }

        public bool IsEditable { get; set; }

        /// <summary>
        /// Like the flags around it and the widths below, only stored; changes are not sent to
        /// Support.
        /// </summary>
        public bool IsGrouping { get; set; }

        public bool IsTextSearchEnabled { get; set; }

        /// <summary>
        /// Whether the drop-down takes the height of its items.
        /// </summary>
        public bool AutoHeight { get; set; }

        /// <summary>
        /// Nullable, so null is a value distinct from 0, while the other widths default to 0.
        /// </summary>
        public double? MinWidth { get; set; }

        public double DropDownWidth { get; set; }

        public double ResizableBoxWidth { get; set; }
    }

    public class RibbonControlGalleryItem : RibbonControl, IRibbonControlGalleryItem
    {
        public RibbonControlGalleryItem(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }
    }

    /// <summary>
    /// A titled group of gallery items, with menu items listed under it.
    /// </summary>
    public class RibbonControlGalleryGroup : RibbonControl
    {
        private List<RibbonControlGalleryItem> mItems = new List<RibbonControlGalleryItem>();
        private List<RibbonControlMenuItem> mMenuItems = new List<RibbonControlMenuItem>();

        public RibbonControlGalleryGroup(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public List<RibbonControlGalleryItem> Items
        {
            get { return mItems; }
        }

        public List<RibbonControlMenuItem> MenuItems
        {
            get { return mMenuItems; }
        }
    }

    public class RibbonControlGallery : RibbonControl, IRibbonControlGallery
    {
        private IRibbonControlGalleryHandler mHandler;
        /// <summary>
        /// The items live inside the groups, since the gallery has no flat item list; the
        /// SelectedItem setter does not check that its item belongs to any group.
        /// </summary>
        private RibbonControlList<RibbonControlGalleryGroup> mGroups = new RibbonControlList<RibbonControlGalleryGroup>();
        private RibbonControlGalleryItem mSelectedItem;

        public RibbonControlGallery(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
            // Default item image size; NumberOfColumns and the other sizes start at 0 until they
            // are set.
            ImageSize = new Size(32, 32);
        }

        public IRibbonControlGalleryHandler Handler
        {
            get { return mHandler; }
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        public RibbonControlList<RibbonControlGalleryGroup> Groups
        {
            get { return mGroups; }
        }

        public RibbonControlGalleryItem SelectedItem
        {
            get { return mSelectedItem; }
            set
            {
                // As in the combo box: the field is set first, then SetSelectedItem is called when
                // Support is a gallery support; null is passed on as it is.
                mSelectedItem = value;
                ISupportForRibbonControlGallery support = Support as ISupportForRibbonControlGallery;
                if (support != null)
                {
                    support.SetSelectedItem(this, value);
                }
            }
        }

        public GalleryMode GalleryMode { get; set; }

        /// <summary>
        /// Only stored, as are the sizes below; after changing them or Groups, call Update so that
        /// Support is handed the gallery again.
        /// </summary>
        public int NumberOfColumns { get; set; }

        /// <summary>
        /// The size of the item images.
        /// </summary>
        public Size ImageSize { get; set; }

        public double ItemWidth { get; set; }

        public double ItemHeight { get; set; }

        public double DropDownWidth { get; set; }

        public double MaxDropDownHeight { get; set; }

        /// <summary>
        /// Shows the groups and items as they are now, after they were changed.
        /// </summary>
        public void Update()
        {
            // Without a gallery support this does nothing, so changes made before the control has
            // one are only held in the object.
            ISupportForRibbonControlGallery support = Support as ISupportForRibbonControlGallery;
            if (support != null)
            {
                support.Update(this);
            }
        }
    }

    public class RibbonControlSlider : RibbonControl, IRibbonControlSlider
    {
        private IRibbonControlSliderHandler mHandler;
        /// <summary>
        /// Starts at 0, which need not lie between Minimum and Maximum; nothing here clamps the
        /// value or checks the range.
        /// </summary>
        private double mValue;

        public RibbonControlSlider(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public IRibbonControlSliderHandler Handler
        {
            get { return mHandler; }
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        public double Value
        {
            get { return mValue; }
            set
            {
                // Stored unclamped, then sent to Support: with Minimum 0 and Maximum 10, setting
                // 15 stores 15 and passes 15 on.
                mValue = value;
                ISupportForRibbonControlSlider support = Support as ISupportForRibbonControlSlider;
                if (support != null)
                {
                    support.SetValue(this, value);
                }
            }
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public bool IsSnapToTickEnabled { get; set; }

        public TickPlacement TickPlacement { get; set; }

        /// <summary>
        /// Null until set. The array is kept by reference, so changing its elements later changes
        /// what the slider holds without any call to Support.
        /// </summary>
        public double[] Ticks { get; set; }
    }

    /// <summary>
    /// A numeric field with up and down arrows; the value type is left to the caller.
    /// </summary>
    public class RibbonControlSpinner : RibbonControl, IRibbonControlSpinner
    {
        private IRibbonControlSpinnerHandler mHandler;
        /// <summary>
        /// Value, Change, Minimum and Maximum are objects, so their runtime types must agree with
        /// each other and with what the host expects; nothing here checks them.
        /// </summary>
        private object mValue;
        private object mChange;
        /// <summary>
        /// Starts true, unlike the other flags in these classes, so a spinner is editable unless
        /// told otherwise.
        /// </summary>
        private bool mIsEditable = true;

        public RibbonControlSpinner(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public IRibbonControlSpinnerHandler Handler
        {
            get { return mHandler; }
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        public object Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                ISupportForRibbonControlSpinner support = Support as ISupportForRibbonControlSpinner;
                if (support != null)
                {
                    support.SetValue(this, value);
                }
            }
        }

        /// <summary>
        /// The step of one arrow click.
        /// </summary>
        public object Change
        {
            get { return mChange; }
            set
            {
                // Sent to Support as given, the same way as Value.
                mChange = value;
                ISupportForRibbonControlSpinner support = Support as ISupportForRibbonControlSpinner;
                if (support != null)
                {
                    support.SetChange(this, value);
                }
            }
        }

        /// <summary>
        /// Only stored: unlike Value and Change, Minimum and Maximum are not sent to Support when
        /// set.
        /// </summary>
        public object Minimum { get; set; }

        public object Maximum { get; set; }

        public bool IsEditable
        {
            get { return mIsEditable; }
            set
            {
                mIsEditable = value;
                ISupportForRibbonControlSpinner support = Support as ISupportForRibbonControlSpinner;
                if (support != null)
                {
                    support.SetIsEditable(this, value);
                }
            }
        }

        /// <summary>
        /// The kind of spinner, by which the host picks the control that shows it.
        /// </summary>
        public virtual string GetSpinnerType()
        {
            // Returns the runtime class name, so a subclass reports its own name without
            // overriding; this class gives RibbonControlSpinner. Override it to report another
            // kind.
            return GetType().Name;
        }
    }

    public class RibbonControlTextBox : RibbonControl, IRibbonControlTextBox
    {
        public RibbonControlTextBox(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        /// <summary>
        /// The hint shown while the box is empty.
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// Prompt, SelectTextOnFocus and ImageLocation are only stored; this class has no handler
        /// and no Support calls.
        /// </summary>
        public bool SelectTextOnFocus { get; set; }

        public RibbonTextBoxImageLocation ImageLocation { get; set; }
    }

    /// <summary>
    /// Buttons of which one is chosen at a time; the handler learns of each change.
    /// </summary>
    public class RibbonControlRadioButtonGroup : RibbonControl, IRibbonControlRadioButtonGroup
    {
        private IRibbonControlRadioButtonGroupHandler mHandler;
        /// <summary>
        /// Holds the buttons; which one is chosen is not kept here, and the list has no setter, so
        /// it is filled in place.
        /// </summary>
        private RibbonControls mControls = new RibbonControls();

        public RibbonControlRadioButtonGroup(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public IRibbonControlRadioButtonGroupHandler Handler
        {
            get { return mHandler; }
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        public RibbonControls Controls
        {
            get { return mControls; }
        }
    }
}
