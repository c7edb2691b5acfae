namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    using System.ComponentModel;
    using Autodesk.Windows;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;

    /// <summary>
    /// One shared listener, created on first access, that forwards value changes of actual spinners
    /// to the handler of their logical spinner.
    /// </summary>
    internal class SupportForRibbonControlSpinnerEvents
    {
        private object mLastValue = null;
        private RibbonSpinner mLastSpinner = null;

        internal static SupportForRibbonControlSpinnerEvents mInstance = null;
        internal static SupportForRibbonControlSpinnerEvents Instance
        {
            get
            {
                if (null == mInstance)
                {
                    mInstance = new SupportForRibbonControlSpinnerEvents();
                }

                return mInstance;
            }
        }

        internal void Advise(RibbonSpinner actualSpinner)
        {
            actualSpinner.ValueChanged += new PropertyChangedEventHandler(actualSpinner_ValueChanged);
        }

        internal void Unadvise(RibbonSpinner actualSpinner)
        {
            // The handler can be removed with a new delegate because delegates for the same method
            // on the same target compare equal.
            actualSpinner.ValueChanged -= new PropertyChangedEventHandler(actualSpinner_ValueChanged);
        }

        private void actualSpinner_ValueChanged(object sender, PropertyChangedEventArgs e)
        {
            RibbonSpinner actualSpinner = sender as RibbonSpinner;
            if (null == actualSpinner)
            {
                return;
            }

            // Tag is the back-reference set in SupportForRibbonControlSpinner.Update. Spinners
            // without it are ignored.
            RibbonControlSpinner logicalSpinner = actualSpinner.Tag as RibbonControlSpinner;
            if (null == logicalSpinner)
            {
                return;
            }

            // For spinners other than CatalystRibbonSpinner, a change to the value last reported
            // is dropped, so the handler is not called twice for one value. mLastValue is a single
            // field on the shared instance, so the comparison is only made when the change comes
            // from the same spinner that reported it (mLastSpinner).
            if (!(actualSpinner is Autodesk.Windows.CatalystRibbonSpinner))
            {
                if (ReferenceEquals(mLastSpinner, actualSpinner) && null != mLastValue && mLastValue.Equals(actualSpinner.Value))
                {
                    return;
                }
                mLastValue = actualSpinner.Value;
                mLastSpinner = actualSpinner;
            }
            IRibbonControlSpinnerHandler spinnerHandler = logicalSpinner.Handler;
            if (null == spinnerHandler)
            {
                return;
            }

            spinnerHandler.OnValueChanged(logicalSpinner);
        }
    }
}
