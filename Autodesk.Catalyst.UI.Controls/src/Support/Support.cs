/*
 * Builds and hands out the objects that show logical controls on the main window. The constructor
 * makes one support object per control kind and shares it among every control of that kind, and
 * GetSupport picks among them by the control's runtime type. The ribbon kinds exist only when a
 * ribbon control is passed. The task dialog, tooltip and toolbox supports always exist. Supports
 * built with this object reach the others through the Raw properties, and the two image helpers
 * turn GDI icons and bitmaps into WPF images for the ribbon.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Catalyst.UI.Controls.Support.External.AIR;
using Autodesk.Catalyst.UI.Controls.Support.Internal;

using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using RibbonControl = Autodesk.Windows.RibbonControl;

namespace Autodesk.Catalyst.UI.Controls.Support
{
    /// <summary>
    /// The main window's support for the logical controls: it shows the ribbon model on the ribbon
    /// control of the window, the toolbox panels and the task dialogs on its form, and hands each
    /// logical control the support object of its kind. The support objects are made once and shared
    /// by every control of their kind.
    /// </summary>
    public class Support : ISupport
    {
        #region Members

        /// <summary>
        /// Set once by the constructor and read by internal callers through the Application
        /// property.
        /// </summary>
        private Application mApplication;
        /// <summary>
        /// Stays null when no ribbon control is passed. Then every ribbon-kind field below also
        /// stays null, GetSupport returns null for ribbon controls, and SupportForRibbon and
        /// SupportForRibbonPage return null.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;
        private SupportForRibbonPage mSupportForRibbonPage;
        private SupportForRibbonPageGroup mSupportForRibbonPageGroup;
        private SupportForRibbonPageCategory mSupportForRibbonPageCategory;
        private SupportForRibbonPageSubGroup mSupportForRibbonPageSubGroup;
        private SupportForRibbonControlButton mSupportForRibbonControlButton;
        private SupportForRibbonControlCheckBox mSupportForRibbonControlCheckBox;
        private SupportForRibbonControlSplitButton mSupportForRibbonControlSplitButton;
        private SupportForRibbonControlMenuButton mSupportForRibbonControlMenuButton;
        private SupportForRibbonControlCheckListButton mSupportForRibbonControlCheckListButton;
        /// <summary>
        /// Not set by the constructor. The RawSupportForRibbonControlMenuItem getter creates it the
        /// first time it is read.
        /// </summary>
        private SupportForRibbonControlMenuItem mSupportForRibbonControlMenuItem;
        private SupportForApplicationMenuDocumentItem mSupportForApplicationMenuDocumentItem;
        private SupportForRibbonControlSeparator mSupportForRibbonControlSeparator;
        private SupportForRibbonControlComboBox mSupportForRibbonControlComboBox;
        private SupportForRibbonControlGallery mSupportForRibbonControlGallery;
        private SupportForRibbonControlSpinner mSupportForRibbonControlSpinner;
        private SupportForRibbonControlSlider mSupportForRibbonControlSlider;
        private SupportForRibbonControlTextBox mSupportForRibbonControlTextBox;
        private SupportForRibbonControlRadioButtonGroup mSupportForRibbonControlRadioButtonGroup;
        private SupportForToolTip mSupportForToolTip;
        private SupportForToolboxPanels mSupportForToolboxPanels;
        private SupportForToolboxPanel mSupportForToolboxPanel;
        private SupportForToolboxPane mSupportForToolboxPane;
        /// <summary>
        /// Created with the object rather than in the ribbon branch, so task dialogs can be shown
        /// whether or not a ribbon control exists.
        /// </summary>
        private SupportForTaskDialog mSupportForTaskDialog = new SupportForTaskDialog();

        #endregion

        #region Constructor

        /// <summary>
        /// Creates the support for the main window: the ribbon control shows the ribbon model (no
        /// ribbon control: the model is not shown), the form docks the toolbox panels.
        /// </summary>
        public Support(Application application, RibbonControl ribbon, Form form)
        {
            mApplication = application;
            if (ribbon != null)
            {
                // Must come before the lines that follow, because each per-kind support takes this
                // object in its constructor. Moving it later would hand them null.
                mSupportForRibbon = new SupportForRibbon(this, ribbon);
                mSupportForRibbonPage = new SupportForRibbonPage(mSupportForRibbon);
                mSupportForRibbonPageGroup = new SupportForRibbonPageGroup(mSupportForRibbon);
                mSupportForRibbonPageCategory = new SupportForRibbonPageCategory(mSupportForRibbon);
                mSupportForRibbonPageSubGroup = new SupportForRibbonPageSubGroup(mSupportForRibbon);
                mSupportForRibbonControlButton = new SupportForRibbonControlButton(mSupportForRibbon);
                mSupportForRibbonControlCheckBox = new SupportForRibbonControlCheckBox(mSupportForRibbon);
                mSupportForRibbonControlSplitButton = new SupportForRibbonControlSplitButton(mSupportForRibbon);
                mSupportForRibbonControlMenuButton = new SupportForRibbonControlMenuButton(mSupportForRibbon);
                mSupportForRibbonControlCheckListButton = new SupportForRibbonControlCheckListButton(mSupportForRibbon);
                mSupportForApplicationMenuDocumentItem = new SupportForApplicationMenuDocumentItem(mSupportForRibbon);
                mSupportForRibbonControlSeparator = new SupportForRibbonControlSeparator(mSupportForRibbon);
                mSupportForRibbonControlComboBox = new SupportForRibbonControlComboBox(mSupportForRibbon);
                mSupportForRibbonControlGallery = new SupportForRibbonControlGallery(mSupportForRibbon);
                mSupportForRibbonControlSpinner = new SupportForRibbonControlSpinner(mSupportForRibbon);
                mSupportForRibbonControlSlider = new SupportForRibbonControlSlider(mSupportForRibbon);
                mSupportForRibbonControlTextBox = new SupportForRibbonControlTextBox(mSupportForRibbon);
                mSupportForRibbonControlRadioButtonGroup = new SupportForRibbonControlRadioButtonGroup(mSupportForRibbon);
            }
            // Made whether or not there is a ribbon. The toolbox panel support is created before
            // the pane support, which is fine: it reads RawSupportForToolboxPane only when it
            // builds tabs, not here.
            mSupportForToolTip = new SupportForToolTip(this);
            // The only support given the application and the form.
            mSupportForToolboxPanels = new SupportForToolboxPanels(this, application, form);
            mSupportForToolboxPanel = new SupportForToolboxPanel(this);
            mSupportForToolboxPane = new SupportForToolboxPane(this);
        }

        #endregion

        #region Internal Properties

        internal Application Application
        {
            get { return mApplication; }
        }

        /// <summary>
        /// The Raw properties expose the concrete types to internal callers. Every ribbon-kind
        /// property here returns null when no ribbon control was passed.
        /// </summary>
        internal SupportForRibbon RawSupportForRibbon
        {
            get { return mSupportForRibbon; }
        }

        internal SupportForRibbonPage RawSupportForRibbonPage
        {
            get { return mSupportForRibbonPage; }
        }

        internal SupportForRibbonPageGroup RawSupportForRibbonPageGroup
        {
            get { return mSupportForRibbonPageGroup; }
        }

        internal SupportForRibbonPageCategory RawSupportForRibbonPageCategory
        {
            get { return mSupportForRibbonPageCategory; }
        }

        internal SupportForRibbonPageSubGroup RawSupportForRibbonPageSubGroup
        {
            get { return mSupportForRibbonPageSubGroup; }
        }

        internal SupportForRibbonControlButton RawSupportForRibbonControlButton
        {
            get { return mSupportForRibbonControlButton; }
        }

        internal SupportForRibbonControlCheckBox RawSupportForRibbonControlCheckBox
        {
            get { return mSupportForRibbonControlCheckBox; }
        }

        internal SupportForRibbonControlSplitButton RawSupportForRibbonControlSplitButton
        {
            get { return mSupportForRibbonControlSplitButton; }
        }

        internal SupportForRibbonControlMenuButton RawSupportForRibbonControlMenuButton
        {
            get { return mSupportForRibbonControlMenuButton; }
        }

        internal SupportForRibbonControlCheckListButton RawSupportForRibbonControlCheckListButton
        {
            get { return mSupportForRibbonControlCheckListButton; }
        }

        /// <summary>
        /// Made on first use: it builds its check mark images then.
        /// </summary>
        internal SupportForRibbonControlMenuItem RawSupportForRibbonControlMenuItem
        {
            get
            {
                // The null check runs on every read, so the support is created at most once and
                // later reads return the same instance. GetSupport reaches this getter only after
                // its own ribbon null check.
                if (mSupportForRibbonControlMenuItem == null)
                {
                    mSupportForRibbonControlMenuItem = new SupportForRibbonControlMenuItem(mSupportForRibbon);
                }
                return mSupportForRibbonControlMenuItem;
            }
        }

        internal SupportForApplicationMenuDocumentItem RawSupportForApplicationMenuDocumentItem
        {
            get { return mSupportForApplicationMenuDocumentItem; }
        }

        internal SupportForRibbonControlSeparator RawSupportForRibbonControlSeparator
        {
            get { return mSupportForRibbonControlSeparator; }
        }

        internal SupportForRibbonControlComboBox RawSupportForRibbonControlComboBox
        {
            get { return mSupportForRibbonControlComboBox; }
        }

        internal SupportForRibbonControlGallery RawSupportForRibbonControlGallery
        {
            get { return mSupportForRibbonControlGallery; }
        }

        internal SupportForRibbonControlSpinner RawSupportForRibbonControlSpinner
        {
            get { return mSupportForRibbonControlSpinner; }
        }

        internal SupportForRibbonControlSlider RawSupportForRibbonControlSlider
        {
            get { return mSupportForRibbonControlSlider; }
        }

        internal SupportForRibbonControlTextBox RawSupportForRibbonControlTextBox
        {
            get { return mSupportForRibbonControlTextBox; }
        }

        internal SupportForRibbonControlRadioButtonGroup RawSupportForRibbonControlRadioButtonGroup
        {
            get { return mSupportForRibbonControlRadioButtonGroup; }
        }

        internal SupportForToolboxPanel RawSupportForToolboxPanel
        {
            get { return mSupportForToolboxPanel; }
        }

        internal SupportForToolboxPane RawSupportForToolboxPane
        {
            get { return mSupportForToolboxPane; }
        }

        #endregion

        #region Internal Methods

        /// <summary>
        /// The image of the icon for the ribbon: 32 pixels square when large, else 16; null for no
        /// icon.
        /// </summary>
        internal BitmapSource GetBitmapSourceFromIcon(Icon icon, bool large)
        {
            // Lets callers pass an optional icon straight through. The ribbon gets null and shows
            // no image.
            if (icon == null)
            {
                return null;
            }

            // Large gives 32 and otherwise 16. For example, a large button asks for a 32 by 32
            // icon.
            int size = large ? 32 : 16;
            // Builds a new icon of the requested size from the given one. The using block disposes
            // this copy after the conversion, while the caller's icon is left as it is.
            using (Icon sizedIcon = new Icon(icon, size, size))
            {
                // Int32Rect.Empty takes the whole icon, and the empty size options keep its pixel
                // size, so the image is 16 or 32 pixels square.
                return Imaging.CreateBitmapSourceFromHIcon(sizedIcon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
        }

        /// <summary>
        /// The image of the bitmap for the ribbon; null for no bitmap.
        /// </summary>
        internal BitmapSource GetBitmapSourceFromBitmap(Bitmap bitmap)
        {
            // A null bitmap gives a null image, just as a null icon does above.
            if (bitmap == null)
            {
                return null;
            }

            // GetHbitmap creates a new GDI bitmap handle that this method owns. The finally block
            // deletes it after the conversion, even if the conversion throws, so each call frees
            // the one handle it made.
            IntPtr imageHandle = bitmap.GetHbitmap();
            try
            {
                // IntPtr.Zero passes no palette, and Int32Rect.Empty converts the whole bitmap.
                return Imaging.CreateBitmapSourceFromHBitmap(imageHandle, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                Gdi32.DeleteObject(imageHandle);
            }
        }

        #endregion

        #region ISupport Members

        /// <summary>
        /// The support of the control's kind; null for kinds that are not shown here. The more
        /// derived kinds are looked at first.
        /// </summary>
        public ISupportForControl GetSupport(IControl control)
        {
            // Checked before the ribbon test, so a task dialog gets its support even when there is
            // no ribbon control.
            if (control is TaskDialog) return mSupportForTaskDialog;
            // Without a ribbon control none of the ribbon kinds below have a support object, so
            // any other control gets null here.
            if (mSupportForRibbon == null) return null;
            if (control is Ribbon) return mSupportForRibbon;
            if (control is RibbonPage) return mSupportForRibbonPage;
            if (control is RibbonPageGroup) return mSupportForRibbonPageGroup;
            if (control is RibbonPageCategory) return mSupportForRibbonPageCategory;
            if (control is RibbonPageSubGroup) return mSupportForRibbonPageSubGroup;
            // Checks run in order and the first match wins. The four button kinds here are tested
            // before RibbonControlButton. If one of them derives from it, moving the
            // RibbonControlButton line up would send that kind to the plain button support.
            if (control is RibbonControlCheckBox) return mSupportForRibbonControlCheckBox;
            if (control is RibbonControlSplitButton) return mSupportForRibbonControlSplitButton;
            if (control is RibbonControlMenuButton) return mSupportForRibbonControlMenuButton;
            if (control is RibbonControlCheckListButton) return mSupportForRibbonControlCheckListButton;
            if (control is RibbonControlButton) return mSupportForRibbonControlButton;
            // Tested before RibbonControlMenuItem for the same first-match reason.
            if (control is ApplicationMenuDocuemntItem) return mSupportForApplicationMenuDocumentItem;
            // Reads the property, not the field, so the menu item support is created on first
            // lookup instead of returning null.
            if (control is RibbonControlMenuItem) return RawSupportForRibbonControlMenuItem;
            if (control is RibbonControlComboBox) return mSupportForRibbonControlComboBox;
            if (control is RibbonControlGallery) return mSupportForRibbonControlGallery;
            if (control is RibbonControlSpinner) return mSupportForRibbonControlSpinner;
            if (control is RibbonControlSlider) return mSupportForRibbonControlSlider;
            if (control is RibbonControlTextBox) return mSupportForRibbonControlTextBox;
            if (control is RibbonControlRadioButtonGroup) return mSupportForRibbonControlRadioButtonGroup;
            // Any kind not listed above, including a null control, gets no support.
            return null;
        }

        /// <summary>
        /// No status bar support is provided, so callers get null.
        /// </summary>
        public ISupportForStatusBar SupportForStatusBar
        {
            get { return null; }
        }

        /// <summary>
        /// No progress bar support either, so callers get null.
        /// </summary>
        public ISupportForProgressBar SupportForProgressBar
        {
            get { return null; }
        }

        /// <summary>
        /// Always set, because the constructor creates it whether or not a ribbon control was
        /// passed.
        /// </summary>
        public ISupportForToolboxPanels SupportForToolboxPanels
        {
            get { return mSupportForToolboxPanels; }
        }

        /// <summary>
        /// Null when the object was made without a ribbon control.
        /// </summary>
        public ISupportForRibbon SupportForRibbon
        {
            get { return mSupportForRibbon; }
        }

        /// <summary>
        /// Null in the same case as SupportForRibbon.
        /// </summary>
        public ISupportForRibbonPage SupportForRibbonPage
        {
            get { return mSupportForRibbonPage; }
        }

        /// <summary>
        /// Always set, because the constructor creates it whether or not a ribbon control was
        /// passed.
        /// </summary>
        public ISupportForToolTip SupportForToolTip
        {
            get { return mSupportForToolTip; }
        }

        #endregion
    }
}
