using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A button; a click goes to its Handler, which also learns of the button (Advise) when it
    /// is set, so a command knows the buttons it drives.
    /// </summary>
    public class RibbonControlButton : RibbonControl, IRibbonControlButton
    {
        /// <summary>
        /// How the image and the text of the button are laid out.
        /// </summary>
        public enum LayOutOrientation
        {
            Vertical = 0,
            LayoutVertical = Vertical,
            Horizontal,
        }

        private IRibbonControlButtonHandler mHandler;
        private bool mIsChecked;

        public RibbonControlButton(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public IRibbonControlButtonHandler Handler
        {
            get { return mHandler; }
            set { mHandler = ChangeHandler(mHandler, value); }
        }

        /// <summary>
        /// Whether the button shows pressed (checked).
        /// </summary>
        public virtual bool IsChecked
        {
            get { return mIsChecked; }
            set
            {
                mIsChecked = value;
                ISupportForRibbonControlButton support = Support as ISupportForRibbonControlButton;
                if (support != null)
                {
                    support.SetPressed(this, value);
                }
            }
        }

        public bool Pressed
        {
            get { return IsChecked; }
            set { IsChecked = value; }
        }

        public LayOutOrientation Orientation { get; set; }

        /// <summary>
        /// The image shown on dark menus; the icon is used when there is none.
        /// </summary>
        public Bitmap DarkBackgroundImage { get; set; }

        /// <summary>
        /// When set, menus take the enabled state from the handling command, not the button.
        /// </summary>
        public bool CommandControlEnableState { get; set; }
    }

    /// <summary>
    /// A button with a check state; null is the indeterminate state.
    /// </summary>
    public class RibbonControlCheckBox : RibbonControlButton, IRibbonControlCheckBox
    {
        private bool? mCheckState = false;

        public RibbonControlCheckBox(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
        }

        public bool? CheckState
        {
            get { return mCheckState; }
            set
            {
                mCheckState = value;
                ISupportForRibbonControlCheckBox support = Support as ISupportForRibbonControlCheckBox;
                if (support != null)
                {
                    support.SetCheckState(this, value);
                }
            }
        }

        /// <summary>
        /// True when CheckState is true; setting it sets CheckState.
        /// </summary>
        public override bool IsChecked
        {
            get { return CheckState == true; }
            set { CheckState = value; }
        }

        /// <summary>
        /// The image shown while unchecked.
        /// </summary>
        public Bitmap UnCheckedImage { get; set; }
    }

    /// <summary>
    /// A button with a drop-down list of controls; CurrentIndex is the item last chosen.
    /// </summary>
    public abstract class RibbonControlListButton : RibbonControlButton, IRibbonControlListButton
    {
        private RibbonControls mItems = new RibbonControls();
        private int mCurrentIndex;

        protected RibbonControlListButton(string uniqueIdentifier, RibbonListButtonStyle listButtonStyle)
            : base(uniqueIdentifier)
        {
            ListButtonStyle = listButtonStyle;
        }

        public RibbonControls Items
        {
            get { return mItems; }
            set { mItems = value ?? new RibbonControls(); }
        }

        public int CurrentIndex
        {
            get { return mCurrentIndex; }
            set
            {
                mCurrentIndex = value;
                ISupportForRibbonControlListButton support = Support as ISupportForRibbonControlListButton;
                if (support != null)
                {
                    support.SetCurrentValue(this, value);
                }
            }
        }

        public RibbonListButtonStyle ListButtonStyle { get; private set; }

        public RibbonSplitButtonListStyle ListStyle { get; set; }

        public RibbonImageSize ListImageSize { get; set; }

        /// <summary>
        /// When set, the face of the button shows the item last chosen.
        /// </summary>
        public bool IsSynchronizedWithCurrentItem { get; set; }

        /// <summary>
        /// When set, the face runs the button's own handler and only the arrow opens the list.
        /// </summary>
        public bool IsSplit { get; set; }

        public bool IsGrouping { get; set; }
    }

    public class RibbonControlSplitButton : RibbonControlListButton
    {
        public RibbonControlSplitButton(string uniqueIdentifier)
            : this(uniqueIdentifier, RibbonListButtonStyle.SplitButton)
        {
        }

        public RibbonControlSplitButton(string uniqueIdentifier, RibbonListButtonStyle listButtonStyle)
            : base(uniqueIdentifier, listButtonStyle)
        {
        }
    }

    public class RibbonControlMenuButton : RibbonControlListButton
    {
        public RibbonControlMenuButton(string uniqueIdentifier)
            : base(uniqueIdentifier, RibbonListButtonStyle.Normal)
        {
        }
    }

    /// <summary>
    /// A list button whose items are check boxes.
    /// </summary>
    public class RibbonControlCheckListButton : RibbonControlListButton
    {
        public RibbonControlCheckListButton(string uniqueIdentifier, RibbonListButtonStyle listButtonStyle)
            : base(uniqueIdentifier, listButtonStyle)
        {
        }
    }
}
