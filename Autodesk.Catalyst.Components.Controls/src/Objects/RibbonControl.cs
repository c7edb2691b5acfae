using System.Drawing;

using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.Components.Controls.Objects
{
    /// <summary>
    /// A control that lives on a ribbon page group, a sub group, a list or a menu.
    /// </summary>
    public abstract class RibbonControl : Control, IRibbonControl
    {
        protected RibbonControl(string uniqueIdentifier)
            : base(uniqueIdentifier)
        {
            ShowImage = true;
            ShowText = true;
        }

        /// <summary>
        /// The small image; Icon is used when there is none.
        /// </summary>
        public Bitmap Image { get; set; }

        public Bitmap LargeImage { get; set; }

        /// <summary>
        /// The single-line text used where Text is too long, e.g. in marking menus.
        /// </summary>
        public string ShortText { get; set; }

        public string Description { get; set; }

        public bool ShowImage { get; set; }

        public bool ShowText { get; set; }

        public double Width { get; set; }

        public RibbonControlSize RibbonControlSize { get; set; }

        public RibbonResizeStyles ResizeStyle { get; set; }

        /// <summary>
        /// Returns the new handler after telling the old one that it no longer handles this
        /// control (UnAdvise) and the new one that it does (Advise).
        /// </summary>
        protected T ChangeHandler<T>(T oldHandler, T newHandler) where T : class, IControlHandler
        {
            if (oldHandler != null && oldHandler != newHandler)
            {
                oldHandler.UnAdvise(this);
            }
            if (newHandler != null && oldHandler != newHandler)
            {
                newHandler.Advise(this);
            }
            return newHandler;
        }

        /// <summary>
        /// Hands the current ToolTips on to the framework controls that show this control.
        /// </summary>
        public void UpdateTooTip()
        {
            ISupportForControl support = Support;
            if (support is ISupportForRibbonControlButton)
            {
                ((ISupportForRibbonControlButton)support).UpdateToolTips(this);
            }
            else if (support is ISupportForRibbonControlCheckBox)
            {
                ((ISupportForRibbonControlCheckBox)support).UpdateToolTips(this);
            }
            else if (support is ISupportForRibbonControlListButton)
            {
                ((ISupportForRibbonControlListButton)support).UpdateToolTips(this);
            }
            else if (support is ISupportForRibbonControlComboBox)
            {
                ((ISupportForRibbonControlComboBox)support).UpdateToolTips(this);
            }
            else if (support is ISupportForRibbonControlSpinner)
            {
                ((ISupportForRibbonControlSpinner)support).UpdateToolTips(this);
            }
            else if (support is ISupportForRibbonControlSlider)
            {
                ((ISupportForRibbonControlSlider)support).UpdateToolTips(this);
            }
            else if (support is ISupportForApplicationMenuItem)
            {
                ((ISupportForApplicationMenuItem)support).UpdateToolTips(this);
            }
        }
    }
}
