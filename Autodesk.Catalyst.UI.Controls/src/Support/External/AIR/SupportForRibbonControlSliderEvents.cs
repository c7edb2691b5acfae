using System;
using System.ComponentModel;
using System.Windows.Controls.Primitives;

using Autodesk.Windows;

using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR {
    /// <summary>
    /// One instance serves every advised slider, so mLastValue holds the last value from whichever
    /// slider fired most recently.
    /// </summary>
    internal class SupportForRibbonControlSliderEvents {
        internal static SupportForRibbonControlSliderEvents mInstance = null;
        private double mLastValue = 0;

        /// <summary>
        /// Gets the instance.
        /// </summary>
        /// <value>The instance.</value>
        internal static SupportForRibbonControlSliderEvents Instance {
            get {
                if (mInstance == null) {
                    mInstance = new SupportForRibbonControlSliderEvents();
                }
                return mInstance;
            }
        }


        /// <summary>
        /// Advises the specified <see cref="actualSlider"/>.
        /// </summary>
        /// <param name="actualSlider">The actual slider.</param>
        internal void Advise(RibbonSlider actualSlider) {
            // Unadvise can remove this with a new delegate, because delegates for the same
            // instance and method compare equal.
            actualSlider.PropertyChanged += new PropertyChangedEventHandler(actualSlider_ValuePropertyChanged);
        }

        /// <summary>
        /// Unadvises the specified <see cref="actualSlider"/>.
        /// </summary>
        /// <param name="actualSlider">The actual slider.</param>
        internal void Unadvise(RibbonSlider actualSlider) {
            actualSlider.PropertyChanged -= new PropertyChangedEventHandler(actualSlider_ValuePropertyChanged);
        }

        /// <summary>
        /// Handles the PropertyChanged event of the actual slider.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
        private void actualSlider_ValuePropertyChanged(Object sender, PropertyChangedEventArgs e) {
            RibbonSlider actualSlider = sender as RibbonSlider;
            if (actualSlider == null)
            {
                return;
            }

            // Sliders whose Tag is not a RibbonControlSlider are ignored.
            RibbonControlSlider logicalSlider = actualSlider.Tag as RibbonControlSlider;
            if (logicalSlider == null) {
                return;
            }

            if (e.PropertyName.Equals("Value")) {
                // The equality checks stop Value and TextBox1Text from setting each other back and
                // forth. After the text is set from the value, its own change finds the value
                // already equal.
                if (!mLastValue.Equals(actualSlider.Value)) {
                    mLastValue = actualSlider.Value;
                    actualSlider.TextBox1Text = mLastValue.ToString();
                }
            } else if (e.PropertyName.Equals("TextBox1Text")) {
                double parsedValue = 0;
                if (actualSlider.TextBox1Text != null && !Double.TryParse(actualSlider.TextBox1Text, out parsedValue)) {
                    // Text that is not a number is ignored until it can be read as a value.
                    return;
                }
                mLastValue = parsedValue;
                if (!mLastValue.Equals(actualSlider.Value)) {
                    actualSlider.Value = mLastValue;
                }
            } else {
                // Other property changes are not forwarded to the logical slider or its handler.
                return;
            }

            // Set the logical slider value with this new value
            logicalSlider.Value = actualSlider.Value;

            // Pass this call to the handler (if specified)
            IRibbonControlSliderHandler logicalSliderHander = logicalSlider.Handler;
            // The logical slider already holds the new value when the handler is called.
            if (logicalSliderHander != null) {
                logicalSliderHander.OnValueChanged(logicalSlider);
            }
        }
    }
}
