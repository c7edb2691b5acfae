namespace Autodesk.Catalyst.Components.Framework.Utilities
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Win32;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Properties;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
    using System;
    using System.Diagnostics;
    using System.Text;

    /// <summary>
    /// Warns before a memory-heavy operation when the memory pressure rate exceeds a threshold, and
    /// lets the user cancel.
    /// </summary>
    public class LowMemoryWarning
    {
        #region Private Constants
        /// <summary>
        /// Rates above this fraction trigger the warning when no threshold is passed.
        /// </summary>
        static readonly private double MemoryWarningThreshold = 0.8;
        #endregion

        #region Static Check Method

        /// <summary>
        /// Checks if the memory pressure is high and ask the user to confirm if the operation shall continue
        /// </summary>
        /// <param name="threshold">Memory pressure threshold</param>
        /// <param name="helpTopicID">help ID</param>
        /// <returns>True if memory pressure is LOW or user selected "Proceed AnyWay", false otherwise.</returns>
        static public bool CheckMemoryPressure(double threshold, string helpTopicID)
        {
            // When the rate is at or below the threshold, no dialog is shown and the operation
            // goes ahead.
            if (!IsMemoryPressueHit(threshold))
            {
                return true; //no memroy pressure
            }

            LowMemoryWarning lmw = new LowMemoryWarning(threshold, helpTopicID);
            return lmw.ShowDialog() == LowMemoryWarningUserAction.ProceedAnyWay;
        }

        /// <summary>
        /// Checks if the memory pressure is high and ask the user to confirm if the operation shall continue
        /// </summary>
        /// <param name="threshold">Memory pressure threshold</param>
        /// <returns>True if memory pressure is LOW or user selected "Proceed AnyWay", false otherwise.</returns>
        static public bool CheckMemoryPressure(double threshold)
        {
            return CheckMemoryPressure(threshold, string.Empty);
        }

        /// <summary>
        /// Checks if the memory pressure is high and ask the user to confirm if the operation shall continue
        /// </summary>
        /// <param name="helpTopicID">help ID</param>
        /// <returns>True if memory pressure is LOW or user selected "Proceed AnyWay", false otherwise.</returns>
        static public bool CheckMemoryPressure(string helpTopicID)
        {
            return CheckMemoryPressure(MemoryWarningThreshold, helpTopicID);
        }

        /// <summary>
        /// Checks if the memory pressure is high and ask the user to confirm if the operation shall continue
        /// </summary>
        /// <returns>True if memory pressure is LOW or user selected "Proceed AnyWay", false otherwise.</returns>
        static public bool CheckMemoryPressure()
        {
            return CheckMemoryPressure(MemoryWarningThreshold, string.Empty);
        }
        #endregion

        #region Helper Fields and Methods
        double m_threshold = MemoryWarningThreshold;
        /// <summary>
        /// help ID for the help topic. Empty if no help to provide.
        /// </summary>
        string m_helpTopic = string.Empty;

        /// <summary>
        /// Cached memory pressure rate.
        /// </summary>
        static private double m_memoryPressureRate = double.NaN;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="threshold">Threshold for memory pressure rate</param>
        /// <param name="helpID">help ID</param>
        private LowMemoryWarning(double threshold, String helpID)
        {
            m_threshold = threshold;
            m_helpTopic = helpID;
        }

        /// <summary>
        /// Show low memory warning dialog.
        /// </summary>
        /// <returns>Cancel command or proceed as usual.</returns>
        private LowMemoryWarningUserAction ShowDialog()
        {
            Application application = Application.ApplicationInstance;

            StringBuilder mainInstruction = new StringBuilder();

            // The dialog cannot be dismissed without choosing a button. Cancel is the default, so
            // only an explicit choice of proceed returns ProceedAnyWay.
            TaskDialog taskDialog = new TaskDialog("Catalyst_Low_Memory_Warning");
            taskDialog.MainIcon = TaskDialogIcon.Warning;
            taskDialog.WindowTitle = Resources.LowMemoryWarningTitle;
            // The rate is shown as a whole percentage: 0.8734 appears as 87.
            mainInstruction.AppendFormat(Resources.LowMemoryWarningMessage, application.ApplicationInformation.ShortName, (int)(MemoryPressureRate * 100.0));
            taskDialog.MainInstruction = mainInstruction.ToString();
            taskDialog.UseCommandLinks = true;
            taskDialog.AllowDialogCancellation = false;
            TaskDialogButton cancelButton = new TaskDialogButton(1001, Resources.LowMemoryWarningCancelCommand);
            taskDialog.Buttons.Add(cancelButton);
            TaskDialogButton proceedButton = new TaskDialogButton(1002, Resources.LowMemoryWarningProceedAnyway);
            taskDialog.Buttons.Add(proceedButton);
            taskDialog.FooterText = Resources.LowMemoryWarningHelpTopic;
            taskDialog.EnableHyperlinks = true;
            taskDialog.DefaultButton = cancelButton.ButtonId;
            taskDialog.HelpTopic = m_helpTopic;

            // Owned by the MDI parent window, so the dialog stays modal to the main window.
            IntPtr ownerWindowHandle = application.MDIParent.Window.Handle;

            int buttonPressedID = taskDialog.Show(ownerWindowHandle);

            if (buttonPressedID == proceedButton.ButtonId)
            {
                return LowMemoryWarningUserAction.ProceedAnyWay;
            }
            else
            {
                return LowMemoryWarningUserAction.CancelCommand;
            }
        }

        /// <summary>
        /// Determine if the memory pressure is higher than the threshold.
        /// </summary>
        /// <returns>True if memory pressure rate is higher than the threshould.</returns>
        static private bool IsMemoryPressueHit(double threshold)
        {
            return (MemoryPressureRate > threshold);
        }

        /// <summary>
        /// Memory pressure rate. 
        /// (process-private-memory + min(256MB, available-virtual-memory + process-private-memory)) / (process-private-memory + available-virtual-memory)
        /// </summary>
        static public double MemoryPressureRate
        {
            get
            {
                // The rate is computed afresh on each read while the cached value is NaN or not
                // positive. The setter can override the cached value or reset it.
                if (double.IsNaN(m_memoryPressureRate) || (m_memoryPressureRate <= 0))
                {
                    return GetMemoryPressureRate();
                }

                return m_memoryPressureRate;
            }
            set
            {
                m_memoryPressureRate = value;
            }
        }
        /// <summary>
        /// Get pressure rate from system settings.
        /// </summary>
        /// <returns>Memory pressure rate</returns>
        static private double GetMemoryPressureRate()
        {
            //query the memory status using Windows OS API
            MEMORYSTATUSEX msex = new MEMORYSTATUSEX();
            Kernel32.GlobalMemoryStatusEx(msex);
            //calculate private memory consumed by current process
            Process p = Process.GetCurrentProcess();
            //calculate available additional virtual memory
            const ulong MemoryPadding = (1024 * 1024 * 256);    // 256 MB

            // The padding is the smaller of 256 MB and the available virtual memory plus private
            // memory. It is never more than 256 MB, so the int cast below cannot overflow.
            ulong availableVirtualMemory = MemoryPadding;
            if (availableVirtualMemory > (msex.ullAvailVirtual + (ulong)p.PrivateMemorySize64))
            {
                availableVirtualMemory = (msex.ullAvailVirtual + (ulong)p.PrivateMemorySize64);
            }
            //calculate the memory pressure rate as: (process_privatememory + availableVirtualMemory) / (process_privatememory + availVirtual)
            double memoryPressureRate = ((long)p.PrivateMemorySize64 + (int)(availableVirtualMemory)) / (double)((long)p.PrivateMemorySize64 + (long)msex.ullAvailVirtual);
            return memoryPressureRate;
        }
        #endregion
    }
}
