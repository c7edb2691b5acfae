/*
 * Builds a ribbon slider from a logical slider and serves the logical slider's value, enabled
 * state, visibility, text, icon and tool tips from the ribbon sliders listed in its
 * UnderlyingControls. Creation copies the logical values and then subscribes the shared slider
 * events object, which reports later value changes back. SetValue briefly unsubscribes it, so a
 * value set from code is not reported as a change. Getters read the first linked ribbon slider and
 * fall back to 0.0, false or an empty string when none is linked; setters apply to every linked
 * slider.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    /// <summary>
    /// The AIR-interface for ISupportForRibbonControlSlider: a logical slider becomes a ribbon
    /// slider whose value changes go back to the logical slider and its handler.
    /// </summary>
    internal class SupportForRibbonControlSlider : ISupportForRibbonControlSlider
    {
        /// <summary>
        /// Gives access to Support for the icon conversion in SetIcon.
        /// </summary>
        private SupportForRibbon mSupportForRibbon;

        internal SupportForRibbonControlSlider(SupportForRibbon supportForRibbon)
        {
            mSupportForRibbon = supportForRibbon;
        }

        internal SupportForRibbon SupportForRibbon
        {
            get { return mSupportForRibbon; }
        }

        internal RibbonSlider CreateActualFromLogical(RibbonControlSlider logicalSlider)
        {
            RibbonSlider actualSlider = new RibbonSlider();
            logicalSlider.UnderlyingControls.Add(actualSlider);

            // OnPreCreate runs before any property is copied, so values the handler sets on the
            // logical slider during the call are the ones the ribbon slider starts with.
            if (logicalSlider.Handler != null)
            {
                logicalSlider.Handler.OnPreCreate(logicalSlider);
            }

            actualSlider.Id = logicalSlider.UniqueIdentifier;
            actualSlider.Text = logicalSlider.Text;
            actualSlider.ShowText = logicalSlider.ShowText;
            actualSlider.Width = logicalSlider.Width;
            // The logical slider goes into Tag, so code that starts from the ribbon slider can get
            // back to it.
            actualSlider.Tag = logicalSlider;
            actualSlider.Minimum = logicalSlider.Minimum;
            actualSlider.Maximum = logicalSlider.Maximum;
            actualSlider.Value = logicalSlider.Value;
            // The text box shows the value as double.ToString gives it in the current culture, so
            // the decimal separator follows that culture.
            actualSlider.TextBox1Text = logicalSlider.Value.ToString();
            SupportForToolTip.UpdateActualToolTips(logicalSlider, actualSlider);

            // Listening starts after the value is set, so only later changes reach the handler.
            SupportForRibbonControlSliderEvents.Instance.Advise(actualSlider);

            return actualSlider;
        }

        #region ISupportForRibbonControlSlider Members

        /// <summary>
        /// A logical slider with no linked ribbon slider reads as 0.0, whatever its own Minimum.
        /// </summary>
        public double GetValue(IRibbonControlSlider slider)
        {
            foreach (object obj in slider.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    return actualSlider.Value;
                }
            }
            return 0.0;
        }

        public void SetValue(IRibbonControlSlider slider, double value)
        {
            foreach (object obj in slider.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                // Sliders already at the value are skipped. For the others, the events object is
                // detached around the change, so setting 4.0 on a slider at 3.0 updates both Value
                // and TextBox1Text without the change being reported as one made on the ribbon.
                if (actualSlider != null && actualSlider.Value != value)
                {
                    SupportForRibbonControlSliderEvents.Instance.Unadvise(actualSlider);
                    actualSlider.Value = value;
                    actualSlider.TextBox1Text = value.ToString();
                    SupportForRibbonControlSliderEvents.Instance.Advise(actualSlider);
                }
            }
        }

        /// <summary>
        /// Does nothing unless the control is a RibbonControlSlider.
        /// </summary>
        public void UpdateToolTips(IControl control)
        {
            RibbonControlSlider logicalSlider = control as RibbonControlSlider;
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null && logicalSlider != null)
                {
                    SupportForToolTip.UpdateActualToolTips(logicalSlider, actualSlider);
                }
            }
        }

        #endregion

        #region ISupportForControl Members

        public bool GetEnabled(IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    return actualSlider.IsEnabled;
                }
            }
            return false;
        }

        public void SetEnabled(IControl control, bool bEnabled)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    actualSlider.IsEnabled = bEnabled;
                }
            }
        }

        public bool GetVisible(IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    return actualSlider.IsVisible;
                }
            }
            return false;
        }

        public void SetVisible(IControl control, bool bVisibled)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    actualSlider.IsVisible = bVisibled;
                }
            }
        }

        public string GetText(IControl control)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    return actualSlider.Text;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Changes only the ribbon slider's label; the logical slider's Text is not written here.
        /// </summary>
        public void SetText(IControl control, string text)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    actualSlider.Text = text;
                }
            }
        }

        public void SetIcon(IControl control, Icon icon)
        {
            foreach (object obj in control.UnderlyingControls)
            {
                RibbonSlider actualSlider = obj as RibbonSlider;
                if (actualSlider != null)
                {
                    // Both image slots come from the one icon, at small size for Image and large
                    // size for LargeImage.
                    actualSlider.Image = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, false);
                    actualSlider.LargeImage = SupportForRibbon.Support.GetBitmapSourceFromIcon(icon, true);
                }
            }
        }

        #endregion
    }
}
