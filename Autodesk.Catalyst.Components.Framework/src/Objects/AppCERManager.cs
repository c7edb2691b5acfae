using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Properties;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Core.Localization;


namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// The Application specific CERManager
    /// </summary>
    public class AppCERManager : CERManager
    {
        /////ctor///////////////////////////////////////////////////////////////
        public AppCERManager(ApplicationInformation appInfo)
            : base(appInfo)
        {
        }


        #region CER Processing

        /// <summary>
        /// Gathers the exception info.
        /// </summary>
        /// <returns>
        /// Returns a string representing exception info from the last unhandled exception.
        /// </returns>
        protected virtual string GetExceptionInfo()
        {
            // Built up piecewise so that whatever was appended before a failure is still returned
            // by the outer catch.
            StringBuilder info = new StringBuilder();
            try
            {
                List<string> callStack = new List<string>();
                List<Exception> ex = new List<Exception>();
                Exception exception = Exception;
                // Ends up as the innermost exception in the chain, whose message and type head the
                // report.
                Exception correctException = exception;

                // Scroll up to the root exception, keeping a running 'callstack'.
                while (exception != null)
                {
                    // Inserting at the front leaves the list ordered innermost first, outermost
                    // last.
                    ex.Insert(0, exception);
                    correctException = exception;
                    if (exception.StackTrace != null)
                    {
                        // Each deeper exception's frames are inserted ahead of the earlier ones,
                        // so the innermost exception's frames lead the callstack.
                        var splitStackTrace = exception.StackTrace.Split('\n');
                        for (int i = 0; i < splitStackTrace.Length; i++)
                        {
                            callStack.Insert(i, splitStackTrace[i]);
                        }
                    }
                    exception = exception.InnerException;
                }

                // The exception with the real message...
                info.Append("<ExceptionMessage>");
                // If the root Exception is null this throws, and the outer catch returns an empty
                // string.
                info.Append(StripChars(correctException.Message.ToString()));
                info.Append("</ExceptionMessage>");

                // The exception type
                info.Append("<Exception>");
                info.Append(StripChars(correctException.GetType().ToString()));
                info.Append("</Exception>");

                // Write out the callstack
                info.Append("<Callstack>");
                try
                {
                    string signature = string.Empty;
                    foreach (string s in callStack)
                    {
                        // A frame line reads like "   at Ns.Type.Method() in C:\file.cs:line 12";
                        // index > 0 needs at least one leading character before " at ".
                        int index = s.IndexOf(" at ");
                        if (index > 0)
                        {
                            int indexLoc = s.IndexOf(" in ", index);
                            if (indexLoc > 0)
                            {
                                // Skips the 4 characters of " at " and stops before " in ",
                                // leaving only the method signature.
                                signature = s.Substring(index + 4, indexLoc - index - 4);
                                string loc = s.Substring(indexLoc + 4);
                                info.Append("<Method>");
                                info.Append(StripChars(signature));
                                info.Append("</Method>");
                                info.Append("<Location>");
                                info.Append(StripChars(loc));
                                info.Append("</Location>");
                                continue;
                            }
                            // A frame with no source location is written whole, including its
                            // leading whitespace and "at".
                            signature = s;
                            info.Append("<Method>");
                            info.Append(StripChars(signature));
                            info.Append("</Method>");
                            continue;
                        }
                        signature = s;
                        info.Append("<Method>");
                        info.Append(StripChars(signature));
                        info.Append("</Method>");
                    }
                }
                finally
                {
                    // Closes the element even if frame parsing throws, so the tags written so far
                    // stay balanced.
                    info.Append("</Callstack>");
                }

                // Write out the exceptionstack
                info.Append("<Exceptionstack>");
                foreach (Exception exception1 in ex)
                {
                    info.Append("<ExceptionMessage>");
                    info.Append(StripChars(exception1.Message));
                    info.Append("</ExceptionMessage>");

                    info.Append("<Exception>");
                    info.Append(StripChars(exception1.GetType().ToString()));
                    info.Append("</Exception>");

                    // ErrorCode is written only for ExternalException and its subclasses, such as
                    // COMException and Win32Exception.
                    if (exception1 is ExternalException)
                    {
                        ExternalException exE = exception1 as ExternalException;
                        if (exE != null)
                        {
                            info.Append("<ErrorCode>");
                            info.Append(StripChars(exE.ErrorCode.ToString()));
                            info.Append("</ErrorCode>");
                        }
                    }

                    if (exception1 is IOException)
                    {
                        IOException ioEx = exception1 as IOException;
                        if (ioEx != null)
                        {
                            info.Append("<IOExceptionSource>");
                            info.Append(StripChars(ioEx.Source));
                            info.Append("</IOExceptionSource>");
                        }
                    }

                    if (exception1 is ReflectionTypeLoadException)
                    {
                        // A reflection error has occurred, these are huge. Not as impactful now that we have raw log entries
                        ReflectionTypeLoadException xcep = exception1 as ReflectionTypeLoadException;
                        // The loader exceptions name the assemblies or types that failed to load.
                        foreach (Exception e in xcep.LoaderExceptions)
                        {
                            // If we get here it's a bad thing.  We
                            // need the user to report these files...
                            info.Append("<LoaderExceptionMessage>");
                            info.Append(StripChars(e.Message));
                            info.Append("</LoaderExceptionMessage>");

                            info.Append("<LoaderExceptionType>");
                            info.Append(StripChars(e.GetType().ToString()));
                            info.Append("</LoaderExceptionType>");
                        }

                        info.Append("<TypeList>");
                        // Types holds null for each type that failed to load, so every slot is
                        // written as "Null" or the type name to keep positions aligned.
                        for (int i = 0; i < xcep.Types.Length; i++)
                        {
                            // If some of the types in the DLL do not load
                            // Then ignore these exceptions.  We are most
                            // interested in the LoaderExceptions only...
                            info.Append("<Type>");

                            Type t = xcep.Types[i];
                            if (t != null)
                            {
                                info.Append(StripChars(t.ToString()));
                            }
                            else
                            {
                                info.Append(StripChars("Null"));
                            }
                            info.Append("</Type>");
                        }
                        info.Append("</TypeList>");
                    }
                }
                info.Append("</Exceptionstack>");
            }
            catch
            {
                // If there is an error in processing the exceptions eg. null exception
                // Then just catch this and return what has been gathered so far
            }
            // An empty string is returned when nothing could be gathered.
            return info.ToString();
        }


        /// <summary>
        /// Generates the environment info.
        /// </summary>
        /// <returns>A string containing configuration info for the machine</returns>
        public string GetEnvironmentInfo()
        {
            StringBuilder info = new StringBuilder();

            info.Append("<Environment>");

            info.Append("<OSVersion>");
            info.Append(StripChars(System.Environment.OSVersion.VersionString));
            info.Append("</OSVersion>");

            info.Append("<ProcessorCount>");
            info.Append(StripChars(System.Environment.ProcessorCount.ToString()));
            info.Append("</ProcessorCount>");

            info.Append("<CLRVersion>");
            info.Append(StripChars(System.Environment.Version.ToString()));
            info.Append("</CLRVersion>");

            info.Append("<CommandLine>");
            info.Append(StripChars(System.Environment.CommandLine));
            info.Append("</CommandLine>");

            info.Append("<WorkingSet>");
            info.Append(StripChars(System.Environment.WorkingSet.ToString()));
            info.Append("</WorkingSet>");

            info.Append("<ProcessType>");
            // The pointer size tells the process bitness: 4 bytes means a 32-bit process, anything
            // else is reported as 64-bit.
            info.Append(StripChars(Marshal.SizeOf(typeof(System.IntPtr)) == 4 ? "32bit" : "64bit"));
            info.Append("</ProcessType>");

            info.Append("<ClientDateTime>");
            // Uses the current culture's format, so the text depends on the client's locale.
            info.Append(StripChars(System.DateTime.Now.ToString()));
            info.Append("</ClientDateTime>");

            info.Append("</Environment>");

            return info.ToString();
        }


        /// <summary>
        /// Retrieves form info for the current environment
        /// </summary>
        /// <returns>
        /// A string containing the form information
        /// </returns>
        private string GetFormInfo()
        {
            StringBuilder info = new StringBuilder();

            // For now, this is intended only to supported the form focus
            // information.
            if (String.Compare(System.Threading.Thread.CurrentThread.Name, "Main Thread", false, CultureInfo.InvariantCulture) == 0)
            {

                info.Append("<Windows>");

                try
                {
                    string controlString;
                    // Form names and titles are written without StripChars, unlike the other
                    // fields.
                    foreach (Form x in System.Windows.Forms.Application.OpenForms)
                    {
                        controlString = "Form: " + x.Name + ", Text: " + x.Text + ", Class: " + x.GetType();
                        info.AppendFormat("<Window>{0}</Window>", controlString);
                    }

                    Control c;
                    if (Form.ActiveForm != null)
                    {
                        info.AppendFormat("<Window>{0}</Window>",
                        "ActiveForm: " + Form.ActiveForm.Name + ", Text: " + Form.ActiveForm.Text + ", Class: " + Form.ActiveForm.GetType());
                        if (Form.ActiveForm.ActiveControl != null)
                        {
                            c = Form.ActiveForm.ActiveControl;
                            info.AppendFormat("<Control>{0}</Control>", "ActiveControl: " + c.Name + ", Text: " + c.Text + ", Class: " + c.GetType());
                        }
                    }

                }
                finally
                {
                    // Closes the Windows element even when enumerating the forms throws; the
                    // exception still propagates to the caller.
                    info.Append("</Windows>");
                }
            }

            return info.ToString();
        }


        /// <summary>
        /// Generates a string of all runtime information that is required.
        /// </summary>
        /// <returns>A string containing all the information about the last unhandled exception</returns>
        private string GenerateRuntimeInfo()
        {
            StringBuilder info = new StringBuilder();

            try
            {
                info.Append("<RuntimeInformation>");

                // If we are building the loc version then don't report the exceptions
                if (!IsLOCbuild)
                {
                    info.Append(GetExceptionInfo());
                }
                info.Append(GetEnvironmentInfo());
                info.Append(GetFormInfo());
                // If any part above throws, the closing tag is skipped and the partial text is
                // still returned.
                info.Append("</RuntimeInformation>");
            }
            catch
            {
                // If there is an error in processing the runtime info
                // Then just catch this and do not attempt to append this info to the CER file, within our app this will e.g. be
                // missing loader exceptions.
            }

            // Raw, multi-line exceptions may come in cer command entries. Remove all '\r\n' here.
            info.Replace('\r', ' ');
            // Flattening line breaks keeps the runtime info on a single line.
            info.Replace('\n', ' ');

            return info.ToString();
        }


        /// <summary>
        /// Gets the application specific info contained in the CER file
        /// </summary>
        /// <returns>Application specific info contained in the CER file</returns>
        public override string GetApplicationInfo()
        {
            return GenerateRuntimeInfo();
        }


        /// <summary>
        /// Writes the CDATA for the CER file
        /// </summary>
        /// Note Writes a CDATA containing the run-time info into the CER. 
        public override void WriteCData()
        {
            string cdataFilePath = AppCDATAPath;
            // An empty path turns off CDATA output completely.
            if (cdataFilePath == string.Empty) return;

            // Opened before the try block, so a failure to create the file reaches the caller
            // uncaught.
            StreamWriter cdataFile = new StreamWriter(cdataFilePath, false, UTF8Encoding.UTF8);

            try
            {
                Application application = Singletons.Application as Application;

                // close command history file, sync that we are not writing to the file
                application.AppCERManager.CloseCommandHistory();

                // invoked commands
                cdataFile.WriteLine("<CommandLog>");
                // The command history log is copied line by line, and each line becomes one
                // Command element.
                using (StreamReader reader = new StreamReader(mCommandHistoryLogger.LogFilePathName))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        cdataFile.Write("<Command>");
                        cdataFile.Write(CERManager.StripChars(line));
                        cdataFile.WriteLine("</Command>");
                    }
                }
                cdataFile.WriteLine("</CommandLog>");


                // invoked translators
                cdataFile.WriteLine("<InvokedTranslators>");
                IEnumerable<Translator> translators = application.Translators;
                foreach (Translator translator in translators)
                {
                    cdataFile.Write("<Translator>");
                    cdataFile.Write(CERManager.StripChars(translator.UniqueIdentifier));
                    cdataFile.WriteLine("</Translator>");
                }
                cdataFile.WriteLine("</InvokedTranslators>");

                // write cer info
                if (IsLOCbuild)
                {
                    // In localized builds this is the only place where the exception details are
                    // written.
                    cdataFile.Write(GetExceptionInfo());
                }

            }
            catch (Exception)
            {
                // Cleanup if we get an error here
                if (cdataFile != null)
                {
                    // A partly written file is closed and deleted so that no truncated CDATA file
                    // is left behind; the finally block then calls Close a second time.
                    cdataFile.Close();
                    File.Delete(cdataFilePath);
                }
            }
            finally
            {
                cdataFile.Close();
            }
        }

        #endregion


        /// <summary>
        /// Overrides and provides unhandled exception handling for subclasses of Application.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnException(Exception e)
        {
            try
            {
                // Mark the license as used if we detect a crash in release mode...
                Application app = Singletons.Application as Application;

                // Since it is possible to crash out before we even start the service manager...
                if (app != null && app.ServiceManager != null)
                {
                    // Marks the license as used when a crash is detected.
                    LicenseService license = app.ServiceManager.GetService(LicenseService.LicenseServiceType) as LicenseService;
                    // ...and since it's possible here not to have a license service when running CER's in winforms
                    if (license != null)
                    {
                        // Errors thrown here are swallowed so that the base crash handling below
                        // always runs.
                        license.OnCrash();
                    }
                }
            }
            catch (Exception)
            {
                // In case we crash in OnCrash()...
            }
            // Fire off the exception now.
            base.OnException(e);
        }

        /// <summary>
        /// Gets value indicating if this build is a Loc Build
        /// </summary>
        public bool IsLOCbuild
        {
            // A Loc build is any build that does not have English Culture
            get
            {
                // 1033 is the LCID of en-US, so any other UI culture, including other English
                // cultures, counts as a loc build.
                return ( LocalizationUtils.CurrentUICulture.LCID  != 1033);
            }
        }
    }
}
