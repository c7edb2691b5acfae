namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    using System;

    using Autodesk.Windows;

    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
    using System.Drawing;
    using System.ComponentModel;
    /// <summary>
    /// Represents support for 
    /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> objects.
    /// </summary>
    internal class SupportForRibbonControlSpinner : ISupportForRibbonControlSpinner, ISupportForControl
    {
        /// <summary>
        /// Used for icon resolution and for converting icons and bitmaps to images.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;

        /// <summary>
        /// Initializes a new instance of the 
        /// <see cref="SupportForRibbonControlSpinner"/> class.
        /// </summary>
        /// <param name="supportForRibbon"></param>
        internal SupportForRibbonControlSpinner(
            SupportForRibbon supportForRibbon)
        {
            this.mSupportForRibbon = supportForRibbon;
        }

        /// <summary>
        /// Gets the 
        /// <see cref="SupportForRibbon"/> object.
        /// </summary>
        internal SupportForRibbon SupportForRibbon
        {
            get
            {
                return this.mSupportForRibbon;
            }
        }

        /// <summary>
        /// Creates a 
        /// <see cref="RibbonSpinner"/> 
        /// based on the 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> 
        /// that was specified.
        /// </summary>
        /// <param name="logicalSpinner">
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> 
        /// to create the 
        /// <see cref="RibbonSpinner"/> from.
        /// </param>
        /// <returns>
        /// Created 
        /// <see cref="RibbonSpinner"/>.
        /// </returns>
        internal RibbonSpinner CreateActualFromLogical(
            RibbonControlSpinner logicalSpinner)
        {
            RibbonSpinner actualSpinner = null;

            string spinnerType;
            // The type string must not be null, since CompareTo is called on it.
            spinnerType = logicalSpinner.GetSpinnerType();

            // Only the two named spinner types get a CatalystRibbonSpinner. Their earlier actual
            // spinners are unsubscribed and removed first, so the logical spinner ends up with
            // only the new one. Other types append the new spinner to whatever is already
            // registered.
            if (spinnerType.CompareTo("FreewayRibbonControlSpinner") == 0 ||
                spinnerType.CompareTo("HatchingRibbonControlSpinner") == 0)
            {
                foreach (Object underlyingControl in logicalSpinner.UnderlyingControls)
                {
                    if (underlyingControl is RibbonSpinner)
                    {
                        SupportForRibbonControlSpinnerEvents.Instance.Unadvise(underlyingControl as RibbonSpinner);
                    }
                }

                logicalSpinner.UnderlyingControls.Clear();
                actualSpinner = new CatalystRibbonSpinner();
            }
            else
            {
                actualSpinner = new RibbonSpinner();
            }

            // Perform the pre-create processing for this control
            if (null != logicalSpinner.Handler)
            {
                // The pre-create hook runs before Update copies the properties, so anything the
                // handler sets on the logical spinner reaches the actual one.
                logicalSpinner.Handler.OnPreCreate(logicalSpinner);
            }

            // Update the properties of the actual control
            Update(logicalSpinner, actualSpinner);

            // register as underlying control
            logicalSpinner.UnderlyingControls.Add(actualSpinner);

            return actualSpinner;
        }

        internal void UpdateActualToolTips(RibbonControlSpinner logicalSpinner, RibbonSpinner actualSpinner)
        {
            // Get first logical tool-tip, since RibbonItems only has support for one...
            // Need to check logicalControl.ToolTips.Count to make sure we don't show the 
            // default system tooltips, since the RibbonItems have actual tooltips themselves

            if (logicalSpinner.ToolTips != null)
            {
                FullToolTip logicalToolTip = null;
                // Only the first FullToolTip is used, and any others are ignored.
                foreach (ToolTip toolTip in logicalSpinner.ToolTips)
                {
                    logicalToolTip = toolTip as FullToolTip;

                    if (logicalToolTip != null)
                    {
                        break;
                    }
                }

                if (logicalToolTip != null)
                {
                    actualSpinner.ToolTip = SupportForToolTip.BuildActualTooltip(logicalToolTip);
                }
            }

            // Tool-tips are enabled whenever the collection is non-null and non-empty, even when
            // it holds no FullToolTip. In that case the actual ToolTip keeps whatever it had
            // before.
            actualSpinner.IsToolTipEnabled = logicalSpinner.ToolTips == null ? false : logicalSpinner.ToolTips.Count <= 0 ? false : true;
        }

        /// <summary>
        /// Updates the specified 
        /// <see cref="RibbonSpinner"/> with the properties of the specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/>.
        /// </summary>
        /// <param name="logicalSpinner">
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> to update the 
        /// <see cref="RibbonSpinner"/> with.
        /// </param>
        /// <param name="actualSpinner">
        /// <see cref="RibbonSpinner"/> to update.
        /// </param>
        internal void Update(RibbonControlSpinner logicalSpinner, RibbonSpinner actualSpinner)
        {
            // Update the relevant properties
            actualSpinner.Id = logicalSpinner.UniqueIdentifier;
            actualSpinner.Text = logicalSpinner.Text;
            
            // The value-change listener finds the logical spinner through this Tag, so it must be
            // set before Advise.
            actualSpinner.Tag = logicalSpinner;
            this.SupportForRibbon.ResolveIconForRibbonControl(logicalSpinner, actualSpinner);
            actualSpinner.ShowImage = logicalSpinner.ShowImage;
            actualSpinner.ShowText = logicalSpinner.ShowText;
            actualSpinner.Width = logicalSpinner.Width;
            actualSpinner.Description = logicalSpinner.Description;
            actualSpinner.Size = logicalSpinner.RibbonControlSize;
            actualSpinner.ResizeStyle = logicalSpinner.ResizeStyle;

            
            // spinner specific
            actualSpinner.Change = logicalSpinner.Change;
            // Minimum and Maximum are copied before Value, so the value is written only after the
            // new range is in place.
            actualSpinner.Minimum = logicalSpinner.Minimum;
            actualSpinner.Maximum = logicalSpinner.Maximum;
            actualSpinner.Value = logicalSpinner.Value;
            actualSpinner.IsEditable = logicalSpinner.IsEditable;
            actualSpinner.Value = logicalSpinner.Value;

            UpdateActualToolTips(logicalSpinner, actualSpinner);

            // For a new spinner, subscribing after the property copy keeps the Value assignments
            // above from reaching the handler as a user change.
            SupportForRibbonControlSpinnerEvents.Instance.Advise(actualSpinner);

        }

        #region ISupportForControl Members

        /// <summary>
        /// Gets a value indicating whether the specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control is enabled.
        /// </summary>
        /// <param name="control">
        /// Specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control.
        /// </param>
        /// <returns>
        ///     <see langword="true"/> if the 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> is enabled; otherwise, 
        ///     <see langword="false"/>.
        /// </returns>
        bool ISupportForControl.GetEnabled(IControl control)
        {
            // Find the actual spinner for the specified logical spinner
            foreach (Object obj in control.UnderlyingControls)
            {
                // Getters read the first RibbonSpinner among the underlying controls. When there
                // is none they return a default: false, an empty string or null.
                RibbonSpinner actualSplitButton = obj as RibbonSpinner;
                if (actualSplitButton != null)
                {
                    return actualSplitButton.IsEnabled;
                }
            }

            // No actual spinner found for control
            return false;
        }
        /// <summary>
        /// Sets a value indicating whether the specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control is enabled.
        /// </summary>
        /// <param name="control">
        /// Specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control.
        /// </param>
        /// <param name="bEnabled">
        ///     <see langword="true"/> if the 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> is enabled; otherwise, 
        ///     <see langword="false"/>.
        /// </param>
        void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
        {
            // Update each of the actual spinners for the control
            foreach (Object obj in control.UnderlyingControls)
            {
                // Setters apply to every RibbonSpinner registered for the control.
                RibbonSpinner actualSplitButton = obj as RibbonSpinner;
                if (actualSplitButton != null)
                {
                    actualSplitButton.IsEnabled = bEnabled;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control is visible.
        /// </summary>
        /// <param name="control">
        /// Specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control.
        /// </param>
        /// <returns>
        ///     <see langword="true"/> if the 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> is visible; otherwise, 
        ///     <see langword="false"/>.
        /// </returns>
        public bool GetVisible(IControl control)
        {
            // Find the actual spinner for the specified logical spinner
            foreach (Object obj in control.UnderlyingControls)
            {
                RibbonSpinner actualSplitButton = obj as RibbonSpinner;
                if (actualSplitButton != null)
                {
                    return actualSplitButton.IsVisible;
                }
            }

            // No actual spinner found for control
            return false;
        }

        /// <summary>
        /// Sets a value indicating whether the specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control is visible.
        /// </summary>
        /// <param name="control">
        /// Specified 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> control.
        /// </param>
        /// <param name="bVisibled">
        ///     <see langword="true"/> if the 
        /// <see cref="Autodesk.Catalyst.Components.Controls.RibbonControlSpinner"/> is visibled; otherwise, 
        ///     <see langword="false"/>.
        /// </param>
        public void SetVisible(IControl control, bool bVisibled)
        {
            // Update each of the actual spinners for the control
            foreach (Object obj in control.UnderlyingControls)
            {
                RibbonSpinner actualSplitButton = obj as RibbonSpinner;
                if (actualSplitButton != null)
                {
                    actualSplitButton.IsVisible = bVisibled;
                }
            }

        }

        /// <summary>
        /// Gets the text for the spinner.
        /// </summary>
        /// <param name="control">The 
        /// <see cref="IControl"/> whose text should be retrieved.
        /// </param>
        /// <returns>
        /// The text for the spinner.
        /// </returns>
        public string GetText(
            IControl control)
        {
            // Find the actual spinner for the logical spinner
            foreach (Object obj in control.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    return actualSpinner.Text;
                }
            }

            // No actual spinner found for logical spinner
            return string.Empty;
        }

        /// <summary>
        /// Sets the text for the spinner.
        /// </summary>
        /// <param name="control">The 
        /// <see cref="IControl"/> whose text should be set.
        /// </param>
        /// <param name="text">The text for the spinner.</param>
        public void SetText(
            IControl control,
            string text)
        {
            // Update each of the actual spinners for the logical spinner
            foreach (Object obj in control.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    actualSpinner.Text = text;
                }
            }
        }

        public void SetIcon(IControl control, Icon icon)
        {
            // Update each of the actual spinners for the logical spinner
            foreach (Object obj in control.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    // One icon supplies both images, and the flag selects the large rendering.
                    actualSpinner.Image = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualSpinner.LargeImage = this.SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #endregion

        #region ISupportForRibbonControlSpinner Members


        /// <summary>
        /// Returns the value of the 
        /// <see cref="RibbonSpinner"/>.
        /// </summary>
        /// <param name="spinner">The 
        /// <see cref="IRibbonControlSpinner"/> whose value should be retrieved from the 
        /// <see cref="RibbonSpinner"/>.
        /// </param>
        /// <returns>The value of the 
        /// <see cref="RibbonSpinner"/>.
        /// </returns>
        public object GetValue(
            IRibbonControlSpinner spinner)
        {
            // Find the actual spinner for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    return actualSpinner.Value;
                }
            }

            // No actual spinner found for logical spinner
            return null;
        }

        /// <summary>
        /// Sets the value of the 
        /// <see cref="RibbonSpinner"/>.
        /// </summary>
        /// <param name="spinner">
        /// The 
        /// <see cref="IRibbonControlSpinner"/> whose value should be set to the 
        /// <see cref="RibbonSpinner"/>.
        /// </param>
        /// <param name="value">The value of the 
        /// <see cref="RibbonSpinner"/>.</param>
        public void SetValue(
            IRibbonControlSpinner spinner,
            object value)
        {
            // Update each of the actual spinners for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    // The value is written only when it differs from the current one, which avoids
                    // a needless write. Equals follows the current value's type, so a boxed 5 and
                    // 5.0 count as different and the value is written.
                    if (actualSpinner.Value == null || 
                        !actualSpinner.Value.Equals(value))
                    {
                        actualSpinner.Value = value;
                    }
                }
            }
        }

        public bool GetIsEditable(IRibbonControlSpinner spinner)
        {
            // Find the actual spinner for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    return actualSpinner.IsEditable;
                }
            }

            // No actual spinner found for logical spinner
            return false;
        }

        public void SetIsEditable(IRibbonControlSpinner spinner, bool editable)
        {
            // Update each of the actual spinners for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    actualSpinner.IsEditable = editable;
                }
            }
        }

        /// <summary>
        /// Returns the Change of the spinner
        /// <see cref="RibbonSpinner"/>.
        /// </summary>
        /// <param name="spinner">The 
        /// <see cref="IRibbonControlSpinner"/> whose Change should be retrieved from the 
        /// <see cref="RibbonSpinner"/>.
        /// </param>
        /// <returns>The Change of the 
        /// <see cref="RibbonSpinner"/>.
        /// </returns>
        public object GetChange(
            IRibbonControlSpinner spinner)
        {
            // Find the actual spinner for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    return actualSpinner.Change;
                }
            }

            // No actual spinner found for logical spinner
            return null;
        }

        /// <summary>
        /// Sets the Change of the 
        /// <see cref="RibbonSpinner"/>.
        /// </summary>
        /// <param name="spinner">
        /// The 
        /// <see cref="IRibbonControlSpinner"/> whose Change should be set to the 
        /// <see cref="RibbonSpinner"/>.
        /// </param>
        /// <param name="change">The Change of the 
        /// <see cref="RibbonSpinner"/>.</param>
        public void SetChange(
            IRibbonControlSpinner spinner,
            object change)
        {
            // Update each of the actual spinners for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    actualSpinner.Change = change;
                }
            }
        }

        /// <summary>
        /// Sets the image of the <see cref="RibbonSpinner"/>
        /// </summary>
        /// <param name="spinner">
        /// The <see cref="IRibbonControlSpinner"/> whose image should be set to the <see cref="RibbonSpinner"/>
        /// </param>
        /// <param name="image">
        /// Image of ribbon spinner
        /// </param>
        public void SetImage(
            IRibbonControlSpinner spinner,
            Bitmap image)
        {
            // Update each of the actual spinners for the logical spinner
            foreach (Object obj in spinner.UnderlyingControls)
            {
                RibbonSpinner actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null)
                {
                    // Only the small Image is replaced here, and LargeImage is left as it was.
                    actualSpinner.Image = this.SupportForRibbon.Support.GetBitmapSourceFromBitmap(image);
                }
            }
        }

        /// <summary>
        /// Updates the actual tool-tips for the specified 
        /// <see cref="IControl"/>.
        /// </summary>
        /// <param name="control">
        /// The <see cref="IControl"/> to update the tool-tips for.
        /// </param>
        public void UpdateToolTips(
            IControl control)
        {
            RibbonControlSpinner logicalSpinner;
            RibbonSpinner actualSpinner;

            // Ensure the control is a RibbonControlSpinner for us to update
            foreach (Object obj in control.UnderlyingControls)
            {
                // Controls that are not a RibbonControlSpinner are skipped entirely, whatever
                // their underlying controls are.
                logicalSpinner = control as RibbonControlSpinner;
                actualSpinner = obj as RibbonSpinner;
                if (actualSpinner != null &&
                    logicalSpinner != null)
                {
                    UpdateActualToolTips(logicalSpinner, actualSpinner);
                }
            }
        }

        #endregion
    }
}
