/*
 * Static licensing helper that holds one license object, a buffered log, two notification events
 * and the timing state behind a repeated license-server error. InitializeLicenseManager must run
 * first: it stores the license object, subscribes the host's close and dialog handlers, and reads
 * the logging switch. Log calls only append to an in-memory buffer, and nothing reaches disk until
 * FlushLog appends the buffer to a log file chosen once per process. FireApplicationCloseRequest
 * tracks how long calls have kept arriving and raises a blocking error box, bracketed by dialog
 * notifications, once that run passes forty minutes.
 */
using System;
using System.Reflection;
using System.IO;
using System.Text;
using System.Resources;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using Autodesk.Catalyst.Components.Core.Utility;

namespace AdlmModule
{
    public class LicenseManager
    {
        static IAdmlLicense instance = null;
        static string _internalLogFilePath = null;
        static StringBuilder LogString = new StringBuilder();
        static ResourceManager resources = new ResourceManager("AdlmModule.Resources", Assembly.GetExecutingAssembly());
        /// <summary>
        /// Both times start at DateTime.MinValue, so the first FireApplicationCloseRequest always
        /// sees a huge gap and opens a new error window.
        /// </summary>
        static DateTime LicenseServerErrorStartTime = new DateTime();
        static DateTime LicenseServerErrorLastNotification = new DateTime();

        static bool writeLog = false;

        /// <summary>
        /// Each InitializeLicenseManager call adds its handlers again, so initializing twice makes
        /// every notification reach each handler twice.
        /// </summary>
        static event Action<bool> OnDialogNotification, OnApplicationCloseRequest;

        public static void InitializeLicenseManager(IAdmlLicense licenseUtility, Action<bool> closeAppDelegate, Action<bool> dialogDelegate)
        {
            instance = licenseUtility;
            OnApplicationCloseRequest += closeAppDelegate;
            OnDialogNotification += dialogDelegate;

            // CATALYST_LICENSE_LOG is an environment variable
            // enable this for Autodesk license behavior logging.
            // set CATALYST_LICENSE_LOG=1 for enabling the logging
            const string logFlag = "%CATALYST_LICENSE_LOG%";
            // When the variable is unset the "%...%" text comes back unexpanded, so only an exact
            // "1" turns logging on.
            string expandedVariable = Environment.ExpandEnvironmentVariables(logFlag);
            writeLog = expandedVariable.Equals("1");
        }
 
        public static IAdmlLicense GetManager()
        {
            return instance;
        }

        public static void SetLoggin  (bool doLogging)
        {
            writeLog = doLogging;
        }

        /// <summary>
        /// Returns value unchanged so a call can wrap an expression and log it in passing.
        /// </summary>
        public static string Log(string message, string value)
        {
            if (writeLog == false)
                return value;

            string newMessagevalue = message + " " + value;
            if (writeLog)
            {
                DateTime now = DateTime.Now;
                // "hh" is a 12-hour clock with no AM/PM marker, so 14:05:09 on 2 March is written
                // as "03-02 02:05:09 ".
                LogString.AppendLine(now.ToString("MM-dd hh:mm:ss ")+ newMessagevalue);
            }

            return value;
        }
        /// <summary>
        /// Logs a status code and returns it unchanged.
        /// </summary>
        public static int Log(string message, int value)
        {
            // Goes through the string overload, so the same writeLog check applies.
            Log(message, value.ToString());
            return value;
        }

        public static void Log(string message)
        {
            if (writeLog)
            {
                DateTime now = DateTime.Now;
                LogString.AppendLine(now.ToString("MM-dd hh:mm:ss ") + message);
            }
        }

        public static void FlushLog()
        {
                // The buffer is replaced only after the append succeeds, so a failed write throws
                // and keeps the entries for the next flush.
                File.AppendAllText(InternalLogFilePath(), LogString.ToString());
                LogString = new StringBuilder();
        }

        public static string GetResourse(string resourceName)
        {
            // Returns null when no resource has that name.
            return resources.GetString(resourceName);
        }

        public static void FireDialogNotification(bool isClosing)
        {
            Action<bool> dialogNotification = LicenseManager.OnDialogNotification;
            if (dialogNotification != null)
                dialogNotification(isClosing);
        }

        public static void FireApplicationCloseRequest()
        {
  
            DateTime now = DateTime.Now;
            TimeSpan tElapsedSinceNotification = now - LicenseServerErrorLastNotification;
            TimeSpan tSinceLicenseServerError = now - LicenseServerErrorStartTime;
            TimeSpan fiveMinutes = new TimeSpan(0, 5, 0);
            TimeSpan fourtyMinutes = new TimeSpan(0, 40, 0);
            // A gap of more than five minutes ends the old run and starts a new one. Example:
            // calls at minutes 0, 4, 8, and so on up to 44 all fall within five minutes of the
            // previous call. The start stays at 0, so the call at 44 exceeds forty minutes and
            // shows the box. Every later call inside the run shows it again.
            if (tElapsedSinceNotification > fiveMinutes)
            {
                LicenseServerErrorStartTime = now;
                LicenseServerErrorLastNotification = now;
            }
            else
            {
                LicenseServerErrorLastNotification = now;
                if (tSinceLicenseServerError > fourtyMinutes)
                {
                    Action<bool> dialogNotification = LicenseManager.OnDialogNotification;
                    if (dialogNotification != null)
                        dialogNotification(false);
                    string str = "SERVER_MISSING_CAPTION";
                    string messageCaption = resources.GetString(str);
                    str = "SERVER_MISSING_MESSAGE";
                    string messageText = resources.GetString(str);
                    // The box is modal and blocks this thread until OK is pressed; only then are
                    // handlers told the dialog closed.
                    MessageBox.Show(messageText, messageCaption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    Action<bool> onClosing = LicenseManager.OnDialogNotification;
                    if (onClosing != null)
                        onClosing(true);
                }
            }
        }

        static string InternalLogFilePath()
        {
            // The value is cached in a static field, so every flush in the process appends to the
            // same file.
            if (_internalLogFilePath == null)
                _internalLogFilePath = (string)TemporaryFile.Acquire("Adlm.Internal.Licensing.", ".log");
            return _internalLogFilePath;
        }
    }
}
