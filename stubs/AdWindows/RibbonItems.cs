// Stand-in for the ribbon control library: the items of a panel, list or menu. Each keeps what it is
// given; a command item runs its CommandHandler when the host executes it; lists, spinners and
// sliders report the changes of their current item or value. Nothing is drawn.

using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;

namespace Autodesk.Windows
{
    public class RibbonItemCollection : Collection<RibbonItem>
    {
    }

    public enum RibbonItemSize
    {
        Standard,
        Large
    }

    public enum RibbonSeparatorStyle
    {
        Line,
        Etched,
        Spacer
    }

    public enum RibbonTextBoxImageLocation
    {
        InTextField,
        BesideTextField,
        AboveTextField
    }

    public enum GalleryDisplayMode
    {
        Gallery,
        Combo,
        Menu,
        List
    }

    /// <summary>
    /// The arguments of a change of a property: its value before and after.
    /// </summary>
    public class RibbonPropertyChangedEventArgs : EventArgs
    {
        public RibbonPropertyChangedEventArgs(object oldValue, object newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public object OldValue { get; private set; }

        public object NewValue { get; private set; }
    }

    /// <summary>
    /// An item of the ribbon. Images, sizes and layout values are kept as they are given.
    /// </summary>
    public class RibbonItem
    {
        public RibbonItem()
        {
            IsEnabled = true;
            IsVisible = true;
            ShowImage = true;
            ShowText = true;
        }

        public string Id { get; set; }

        public string UID { get; set; }

        public string Cookie { get; set; }

        public string Text { get; set; }

        public string Description { get; set; }

        public string KeyTip { get; set; }

        public string GroupName { get; set; }

        public object Tag { get; set; }

        public object Image { get; set; }

        public object LargeImage { get; set; }

        public bool ShowImage { get; set; }

        public bool ShowText { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }

        public double Width { get; set; }

        public double MinWidth { get; set; }

        public object Size { get; set; }

        public object ResizeStyle { get; set; }

        public object ToolTip { get; set; }

        public bool IsToolTipEnabled { get; set; }
    }

    /// <summary>
    /// An item that runs a command: the host executes CommandHandler with CommandParameter.
    /// </summary>
    public class RibbonCommandItem : RibbonItem
    {
        public ICommand CommandHandler { get; set; }

        public object CommandParameter { get; set; }

        public bool IsCheckable { get; set; }

        public bool IsChecked { get; set; }

        public bool IsActive { get; set; }
    }

    public class RibbonButton : RibbonCommandItem
    {
        public object Orientation { get; set; }
    }

    public class RibbonToggleButton : RibbonButton
    {
    }

    public class RibbonCheckBox : RibbonToggleButton
    {
    }

    public class RibbonMenuItem : RibbonCommandItem
    {
        private RibbonItemCollection mItems = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }
    }

    public class RibbonSeparator : RibbonItem
    {
        public RibbonSeparatorStyle SeparatorStyle { get; set; }
    }

    public class RibbonRowBreak : RibbonItem
    {
    }

    /// <summary>
    /// A panel of rows inside a panel.
    /// </summary>
    public class RibbonRowPanel : RibbonItem
    {
        private RibbonItemCollection mItems = new RibbonItemCollection();

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }

        public int ResizePriority { get; set; }

        public object SubPanelResizeStyle { get; set; }
    }

    /// <summary>
    /// A button with a drop-down list. Setting Current raises CurrentChanged when it changes.
    /// </summary>
    public class RibbonListButton : RibbonButton
    {
        private RibbonItemCollection mItems = new RibbonItemCollection();
        private RibbonItem mCurrent;

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }

        public RibbonItem Current
        {
            get { return mCurrent; }
            set
            {
                RibbonItem old = mCurrent;
                mCurrent = value;
                if (old != value && CurrentChanged != null)
                {
                    CurrentChanged(this, new RibbonPropertyChangedEventArgs(old, value));
                }
            }
        }

        public bool IsSynchronizedWithCurrentItem { get; set; }

        public bool IsSplit { get; set; }

        public bool IsGrouping { get; set; }

        public object ListStyle { get; set; }

        public object ListImageSize { get; set; }

        public event EventHandler<RibbonPropertyChangedEventArgs> CurrentChanged;

        public event EventHandler<EventArgs> DropDownOpened;

        public event EventHandler<EventArgs> DropDownClosed;
    }

    public class RibbonSplitButton : RibbonListButton
    {
    }

    public class RibbonMenuButton : RibbonListButton
    {
    }

    public class RibbonChecklistButton : RibbonListButton
    {
    }

    public class RibbonRadioButtonGroup : RibbonListButton
    {
    }

    /// <summary>
    /// A drop-down list of items. Setting Current raises CurrentChanged when it changes.
    /// </summary>
    public class RibbonCombo : RibbonItem
    {
        private RibbonItemCollection mItems = new RibbonItemCollection();
        private object mCurrent;

        public RibbonItemCollection Items
        {
            get { return mItems; }
        }

        public object Current
        {
            get { return mCurrent; }
            set
            {
                object old = mCurrent;
                mCurrent = value;
                if (old != value && CurrentChanged != null)
                {
                    CurrentChanged(this, new RibbonPropertyChangedEventArgs(old, value));
                }
            }
        }

        public bool IsEditable { get; set; }

        public bool IsTextSearchEnabled { get; set; }

        public bool IsGrouping { get; set; }

        public double DropDownWidth { get; set; }

        public double ResizableBoxWidth { get; set; }

        public event EventHandler<RibbonPropertyChangedEventArgs> CurrentChanged;

        public event EventHandler<EventArgs> DropDownOpened;

        public event EventHandler<EventArgs> DropDownClosed;
    }

    /// <summary>
    /// A gallery: a list of items shown as pictures, with menu items under them.
    /// </summary>
    public class RibbonGallery : RibbonCombo
    {
        private RibbonItemCollection mMenuItems = new RibbonItemCollection();

        public RibbonItemCollection MenuItems
        {
            get { return mMenuItems; }
        }

        public GalleryDisplayMode DisplayMode { get; set; }

        public double ItemWidth { get; set; }

        public double ItemHeight { get; set; }

        public double MaxDropDownHeight { get; set; }

        public ICommand CommandHandler { get; set; }
    }

    public class RibbonTextBox : RibbonItem
    {
        /// <summary>
        /// The value entered; TextValue is it as text.
        /// </summary>
        public object Value { get; set; }

        public string TextValue
        {
            get { return (Value == null) ? string.Empty : Value.ToString(); }
        }

        public string Prompt { get; set; }

        public bool SelectTextOnFocus { get; set; }

        public RibbonTextBoxImageLocation ImageLocation { get; set; }
    }

    /// <summary>
    /// A spinner. A value set is validated first, then kept, and ValueChanged is raised.
    /// </summary>
    public class RibbonSpinner : RibbonItem
    {
        private object mValue;

        public object Value
        {
            get { return mValue; }
            set
            {
                mValue = ValidateValue(value);
                OnValueChanged();
            }
        }

        public object Change { get; set; }

        public object Minimum { get; set; }

        public object Maximum { get; set; }

        public bool IsEditable { get; set; }

        public event PropertyChangedEventHandler ValueChanged;

        /// <summary>
        /// Reads a value from typed text.
        /// </summary>
        protected virtual object ConvertFromString(string source, CultureInfo info)
        {
            return Convert.ToDouble(source, info);
        }

        protected virtual string ConvertToString(object value, CultureInfo info)
        {
            return Convert.ToString(value, info);
        }

        /// <summary>
        /// The value one step up or down from the given one.
        /// </summary>
        protected virtual object Spin(object value, bool up)
        {
            double change = (Change == null) ? 1.0 : Convert.ToDouble(Change);
            return Convert.ToDouble(value) + (up ? change : -change);
        }

        protected virtual object ValidateValue(object value)
        {
            return value;
        }

        protected virtual void OnValueChanged()
        {
            if (ValueChanged != null)
            {
                ValueChanged(this, new PropertyChangedEventArgs("Value"));
            }
        }
    }

    /// <summary>
    /// A slider with a text box beside it; a change of either raises PropertyChanged.
    /// </summary>
    public class RibbonSlider : RibbonItem, INotifyPropertyChanged
    {
        private double mValue;
        private string mTextBox1Text;

        public double Value
        {
            get { return mValue; }
            set
            {
                mValue = value;
                OnPropertyChanged("Value");
            }
        }

        public string TextBox1Text
        {
            get { return mTextBox1Text; }
            set
            {
                mTextBox1Text = value;
                OnPropertyChanged("TextBox1Text");
            }
        }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
