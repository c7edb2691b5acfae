using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR {
    /// <summary>
    /// adds support for ribbon control buttons
    /// </summary>
    internal class SupportForRibbonControlButton : ISupportForRibbonControlButton {
        /// <summary>
        /// Every adapter method maps a logical control to the RibbonButton instances in its
        /// UnderlyingControls list, and other entries in that list are skipped.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;

        /// <summary>
        /// Initializes a new instance of the <see cref="SupportForRibbonControlButton"/> class.
        /// </summary>
        /// <param name="supportForRibbon">The support for ribbon.</param>
        internal SupportForRibbonControlButton(SupportForRibbon supportForRibbon) {
            mSupportForRibbon = supportForRibbon;
        }

        /// <summary>
        /// Gets the support for ribbon.
        /// </summary>
        /// <value>The support for ribbon.</value>
        internal SupportForRibbon SupportForRibbon {
            get {
                return mSupportForRibbon;
            }
        }
        
        #region ISupportForControl

        /// <summary>
        /// Updates the specified <paramref name="logicalButton"/>.
        /// </summary>
        /// <param name="logicalButton">The logical button.</param>
        /// <param name="actualButton">The actual button.</param>
        internal void Update(RibbonControlButton logicalButton, RibbonButton actualButton) {
            // Update can run again on an existing button. It overwrites every property from the
            // logical button, so the actual button never keeps stale values.
            actualButton.Id = logicalButton.UniqueIdentifier;
            actualButton.Text = logicalButton.Text;
            actualButton.ShowImage = logicalButton.ShowImage;
            actualButton.ShowText = logicalButton.ShowText;
            actualButton.IsChecked = logicalButton.IsChecked;
            actualButton.Width = logicalButton.Width;
            // Tag holds the logical button, so code that has only the actual button can get back
            // to its logical owner.
            actualButton.Tag = logicalButton;

			actualButton.Orientation = logicalButton.Orientation;
            actualButton.Description = logicalButton.Description;
            actualButton.KeyTip = logicalButton.KeyTip;
            UpdateActualToolTips(logicalButton, actualButton);

            actualButton.Size = logicalButton.RibbonControlSize;
            actualButton.ResizeStyle = logicalButton.ResizeStyle;

            // This runs after Size and ResizeStyle are copied, so the icon is resolved against the
            // final size settings.
            SupportForRibbon.ResolveIconForRibbonControl(logicalButton, actualButton);

            // this abstracts us from directly handling implmenetation specific events
            actualButton.CommandHandler = SupportForRibbonControlButtonEvents.Instance;
            // One handler instance is shared by all buttons. The logical button passed here is the
            // only thing that tells it which button was invoked.
            actualButton.CommandParameter = logicalButton;
        }

        /// <summary>
        /// Only the first FullToolTip in the list is shown, and other ToolTip kinds are skipped. If
        /// there is no FullToolTip, the existing ToolTip of the actual button is left as it was.
        /// </summary>
        internal void UpdateActualToolTips(RibbonControlButton logicalButton, RibbonButton actualButton) {
            if (logicalButton.ToolTips != null) {
                FullToolTip fullToolTip = null;
                foreach (ToolTip ttp in logicalButton.ToolTips) {
                    fullToolTip = ttp as FullToolTip;
                    if (fullToolTip != null) {
                        break;
                    }
                }

                if (fullToolTip != null) {
                    actualButton.ToolTip = SupportForToolTip.BuildActualTooltip(fullToolTip);
                }
            }
            // Tooltips are enabled whenever the list has any entries, even when none of them is a
            // FullToolTip.
            actualButton.IsToolTipEnabled = ((logicalButton.ToolTips == null) || (logicalButton.ToolTips.Count == 0)) ? false : true;

        }

        /// <summary>
        /// Creates the actual ribbon control from the logical ribbon control.
        /// </summary>
        /// <param name="logicalButton">The logical ribbon control.</param>
        /// <returns></returns>
        internal RibbonButton CreateActualFromLogical(RibbonControlButton logicalButton) {
            RibbonButton actualButton = new RibbonButton();
            // The button is registered before Update, so the Get/Set methods can find it through
            // UnderlyingControls. One logical button may own several actual buttons.
            logicalButton.UnderlyingControls.Add(actualButton);

            Update(logicalButton, actualButton);

            return actualButton;
        }

        /// <summary>
        /// Gets the state of the enable property of the  <paramref name="control"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        bool ISupportForControl.GetEnabled(IControl control) {
            // Reads only the first RibbonButton found. Returns false when the logical control has
            // no RibbonButton.
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    return actualControl.IsEnabled;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the state of the enable property of the  <paramref name="control"/> to the given <paramref name="bEnabled"/> value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="bEnabled">if set to <c>true</c> [b enabled].</param>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled) {
            // Setters apply to every RibbonButton owned by the control, while getters read only
            // the first.
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    actualControl.IsEnabled = bEnabled;
                }
            }
        }
        #endregion
        #region ISupportForControlVisibility
        /// <summary>
        /// Determines whether the specified <paramref name="control"/> is visible.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns>
        ///   <c>true</c> if the specified <paramref name="control"/> is visible; otherwise, <c>false</c>.
        /// </returns>
        public bool GetVisible(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    return actualControl.IsVisible;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the visibility of the specified <paramref name="control"/> to the given value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="bVisibled">if set to <c>true</c> [b visibled].</param>
        public void SetVisible(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control, bool bVisibled) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    actualControl.IsVisible = bVisibled;
                }
            }
        }
        #endregion

        /// <summary>
        /// Gets the text of the <see cref="control"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        public String GetText(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    // Returns String.Empty, not null, when no RibbonButton is present.
                    return actualControl.Text;
                }
            }

            return String.Empty;
        }

        /// <summary>
        /// Sets the text property of the <see cref="control"/> to the given <see cref="text"/> value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="text">The text.</param>
        public void SetText(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control, String text) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    actualControl.Text = text;
                }
            }
        }

        /// <summary>
        /// Sets the icon property of the <paramref name="control"/> to the given <see cref="icon"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="icon">The icon.</param>
        public void SetIcon(Autodesk.Catalyst.Components.Interfaces.Controls.Objects.IControl control, Icon icon) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    // Image and LargeImage are both built from the same icon and differ only in
                    // the flag passed.
                    actualControl.Image = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualControl.LargeImage = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #region ISupportForRibbonControlButton
        /// <summary>
        /// Gets the state of the <see cref="RibbonControlButton.IsPressed"/> property of the <see cref="control"/>.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <returns></returns>
        bool ISupportForRibbonControlButton.GetPressed(IRibbonControlButton control) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    return actualControl.IsChecked;
                }
            }

            return false;
        }

        /// <summary>
        /// Sets the state of the <see cref="RibbonControlButton.IsPressed"/> property of the <see cref="control"/> to the given <see cref="bPressed"/> value.
        /// </summary>
        /// <param name="control">The control.</param>
        /// <param name="bPressed">if set to <c>true</c> [b pressed].</param>
        void ISupportForRibbonControlButton.SetPressed(IRibbonControlButton control, bool bPressed) {
            foreach (object underlyingControl in control.UnderlyingControls) {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                if (actualControl != null) {
                    // Pressed sets both IsActive and IsChecked, but GetPressed reads only
                    // IsChecked.
                    actualControl.IsActive = bPressed;
                    actualControl.IsChecked = bPressed;
                }
            }
        }
        #endregion

        void ISupportForRibbonControlButton.UpdateToolTips(Catalyst.Components.Interfaces.Controls.Objects.IControl control)
        {
            foreach (object underlyingControl in control.UnderlyingControls)
            {
                RibbonButton actualControl = underlyingControl as RibbonButton;
                // Nothing is updated unless the control is a RibbonControlButton, because the
                // tooltip data is read from the logical button.
                RibbonControlButton logical = control as RibbonControlButton;

                if (actualControl != null && logical != null)
                {
                    UpdateActualToolTips(logical, actualControl);
                }
            }
        }

    }
}
