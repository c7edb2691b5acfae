/*
 * Runs the application's startup, main window and shutdown around a client application that
 * supplies the MDI parent window. Run begins the application and activates its plug-ins, and stops
 * with an outcome dialog on any error. Otherwise it builds every plug-in's commands and then every
 * plug-in's UI in activation order, fires Ready, restores the saved window placement while layout
 * is suspended, shows the window and calls OnReady to open a command-line file or a new document.
 * OnExit closes documents, saves the recent files and window state that the next Run reads back,
 * and removes the message filter Run installed.
 */
namespace Autodesk.Catalyst.UI.Common.Model
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Core;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Autodesk.Catalyst.Components.Interfaces.Outcomes;
    using Autodesk.Catalyst.Components.Interfaces.UI;
    using Autodesk.Catalyst.UI.Controls.Dialog;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    public class MDIHost
    {
        #region Public Fields

        /// <summary>
        /// Static, so there is one value for the whole process: the time from the start of a
        /// successful Run through OnReady. A failed Run leaves it unchanged, which is zero if no
        /// Run has succeeded.
        /// </summary>
        public static TimeSpan StartupTimeSpan;

        #endregion

        #region Constructors
        public MDIHost(IClientApplication mdiApplication)
        {
            mMDIApplication = mdiApplication;
        }
        #endregion

        /// <summary>
        /// Set by Run and read by every other method and by the Application property, so it is null
        /// until Run has been called.
        /// </summary>
        private Application mApplication = null;
        private IClientApplication mMDIApplication = null;
        /// <summary>
        /// Created only when the MDI parent's Window is a Windows Forms Form; OnExit removes it
        /// only when it is not null.
        /// </summary>
        private MDIMessageFilter mMessageFilter = null;

        #region Public Methods

        /// <summary>
        /// Returns false, after showing an outcome dialog, when there are no plug-ins, when an
        /// error outcome was recorded while beginning or activating them, or when anything in
        /// window and UI setup throws. OnReady runs after the try block, so an exception there
        /// propagates instead of returning false.
        /// </summary>
        public Boolean Run(Application application)
        {
            DateTime start = DateTime.Now;
            OutcomeManager outcomeManager = OutcomeManager.Instance;

            mApplication = application;
            // Windows Forms throws if this is called after the process has created its first
            // window, so it stays ahead of OnApplicationBegin and of every window created here.
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            mApplication.OnApplicationBegin(mMDIApplication);

            // PlugIns may be null here; activation is then skipped and the check below treats that
            // as a failed start.
            if (mApplication.PlugIns != null)
            {
                mApplication.PlugIns.ActivatePlugIns();
            }

            // Checked before any window is made: an error outcome left by OnApplicationBegin or
            // ActivatePlugIns, or a missing plug-in collection, ends startup.
            if (outcomeManager.HasErrorOutcomes() || mApplication.PlugIns == null)
            {
                // ApplicationUnavailable is pushed just before the dialog is handed
                // GetLastOutcome.
                outcomeManager.PushOutcome(new ApplicationUnavailable());

                OutcomeDialog dialog = new OutcomeDialog();
                dialog.ShowDialog(outcomeManager.GetLastOutcome(), false);

                return false;
            }
            IClientMDIParent form = null;
            try
            {
                // Enabled before CreateMDIParent so that the parent form and its controls are
                // created with visual styles.
                System.Windows.Forms.Application.EnableVisualStyles();

                form = mMDIApplication.CreateMDIParent();
                // Window may be something other than a Form. In that case no child-activate or
                // Load handler and no message filter are installed, and mMessageFilter stays null.
                Form parentForm = form.Window as Form;
                if (parentForm != null)
                {
                    parentForm.MdiChildActivate += mdiParentForm_MdiChildActivate;
                    parentForm.Load += mdiParentForm_Load;
                    mMessageFilter = new MDIMessageFilter(mApplication);
                    // The filter receives this thread's message-loop messages from now until
                    // OnExit removes it.
                    System.Windows.Forms.Application.AddMessageFilter(mMessageFilter);
                }
                form.SuspendLayout();

                // The plug-ins are copied out of the PlugIns values into Modules so they can be
                // ordered; both loops below walk that sorted order.
                Modules modules = new Modules();

                foreach (PlugIn plugIn in mApplication.PlugIns.Values)
                {
                    modules.Add(plugIn);
                }

                modules.SortByActivationOrder();

                // A separate pass: every plug-in's commands exist, and OnApplicationCommandsReady
                // has run, before the first CreateUI call. UI built by a plug-in can therefore
                // find commands from plug-ins later in the order.
                foreach (PlugIn plugIn in modules)
                {
                    plugIn.CreateCommands();
                }

                mApplication.OnApplicationCommandsReady();

                foreach (PlugIn plugIn in modules)
                {
                    plugIn.CreateUI();
                }

                // Ready carries the MDI parent window and Post timing, and fires only after all
                // plug-in UI exists.
                ApplicationEventContext eventContext = new ApplicationEventContext(mApplication, mMDIApplication.MDIParent.Window, Components.Interfaces.Framework.Events.EventContextTiming.Post);
                mApplication.ApplicationEvents.FireReady(eventContext);

                // Runs after the Ready handlers, so the command UI is refreshed with whatever
                // state they changed.
                mApplication.CommandManager.UpdateUI();

                // Runs while layout is still suspended and before the window is shown, so a
                // restored size and position take effect when it first appears.
                // The place is the one the main window had when the program last ended.
                mApplication.GeneralAppSettings.mWindowState = Autodesk.Catalyst.Components.Core.Utility.Settings.DeserializeUserSettings<Components.Framework.Settings.GeneralAppSettings.WindowState>(
                    Components.Interfaces.Names.Settings.GeneralCatalystAppSettings.UniqueIdentifier) ?? mApplication.GeneralAppSettings.mWindowState;
                // Holding Ctrl at this moment gives the window a 640 by 480 size instead of the
                // saved placement.
                ApplySavedWindowInformation();

                form.ResumeLayout();
                mMDIApplication.ShowMDIParent();
                mApplication.ControlManager.Ribbon.Pages.SetHomePage();
                mApplication.WaitForAppThreadsToFinish();
            }
            catch (System.Exception)
            {
                // Any exception in setup ends the same way as a failed plug-in start, even when
                // the parent window already exists.
                outcomeManager.PushOutcome(new ApplicationUnavailable());

                OutcomeDialog dialog = new OutcomeDialog();
                dialog.ShowDialog(outcomeManager.GetLastOutcome(), false);
                return false;
            }

            // Outside the try, so a failure to open a command-line file is reported by OnReady
            // itself, not as an unavailable application.
            OnReady();

            // Includes OnReady, so the measured time covers opening the command-line file or the
            // new document.
            StartupTimeSpan = DateTime.Now - start;

            return true;
        }

        /// <summary>
        /// Shows the opt-in dialog over the main window only when EnableCIPFirstRun returns true
        /// and the build type is eCustom. It passes true as the second argument, where CommandCIP
        /// passes false.
        /// </summary>
        public void ShowCIPDialog()
        {
            if (Application.ServiceManager.ApplicationService.EnableCIPFirstRun())
            {
                if (Configuration.BuildType == Configuration.BuildTypeEnum.eCustom)
                {
                    IWin32Window parentWindow = Application.ApplicationInstance.MDIParent.Window;
                    mApplication.CIPManager.DisplayOptInDialog(parentWindow.Handle, true);
                }
            }
        }

        /// <summary>
        /// Restores size, position and maximized state from mWindowState only when the screens
        /// match the saved layout exactly and the window still falls on the current working area.
        /// In every other case the form keeps its own default placement.
        /// </summary>
        public void ApplySavedWindowInformation()
        {
            // if the ctrl key is held down, reset to default
            if ((Control.ModifierKeys & Keys.Control) > 0)
            {
                // Only the size is reset; the location, the window state and the saved settings
                // are left untouched.
                Size size = new Size(640, 480);
                mMDIApplication.MDIParent.Size = size;
                return;
            }

            // detect working area
            string allScreensWorkingArea = "";
            int numScreens = Screen.AllScreens.Length;
            foreach (Screen screen in Screen.AllScreens)
            {
                // Each working area is appended as its Rectangle text, so two screens give
                // "{X=0,Y=0,Width=1920,Height=1040}{X=1920,Y=0,Width=1920,Height=1040}". The saved
                // string must equal this exactly, so a changed resolution, taskbar size or screen
                // order skips the restore.
                allScreensWorkingArea += screen.WorkingArea;
            }

            // if same number of screens and same sizes 
            if (numScreens == mApplication.GeneralAppSettings.mWindowState.NumScreens &&
                allScreensWorkingArea.Equals(mApplication.GeneralAppSettings.mWindowState.AllScreensWorkingArea))
            {
                // keep information
                Size savedSize = new Size(mApplication.GeneralAppSettings.mWindowState.Width, mApplication.GeneralAppSettings.mWindowState.Height);
                Point savedPos = new Point(mApplication.GeneralAppSettings.mWindowState.XPos, mApplication.GeneralAppSettings.mWindowState.YPos);
                Rectangle savedRect = new Rectangle(), currentScreenRect = new Rectangle();
                // The whole saved window, used below for the overlap test.
                Rectangle savedWindowRect = new Rectangle(savedPos, savedSize);
                // get display # and working area
                Boolean getSavedScreenRectSuccess =
                    mApplication.GeneralAppSettings.mWindowState.GetWorkingAreaRectangle(ref savedRect,
                    ref mApplication.GeneralAppSettings.mWindowState.DisplayNumber);
                // Both overloads fill a rectangle and take DisplayNumber by reference, so they can
                // change the stored display number; only the second is given the current screens
                // string. If either returns false, nothing is restored.
                Boolean getCurrentScreenRectSuccess =
                    mApplication.GeneralAppSettings.mWindowState.GetWorkingAreaRectangle(ref currentScreenRect,
                    ref mApplication.GeneralAppSettings.mWindowState.DisplayNumber, ref allScreensWorkingArea);

                if (getSavedScreenRectSuccess && getCurrentScreenRectSuccess)
                {
                    // A maximized window is shown maximized, with normal bounds moved 50 pixels
                    // right and down and shrunk to two thirds. For example, 1920 by 1040 at (0,0)
                    // becomes 1280 by 693 at (50,50), which is the smaller window the user gets on
                    // restoring down.
                    if (mApplication.GeneralAppSettings.mWindowState.Maximized)
                    {
                        mMDIApplication.MDIParent.StartPosition = FormStartPosition.Manual;
                        savedPos.Offset(50, 50);
                        savedSize.Height = savedSize.Height * 2 / 3;
                        savedSize.Width = savedSize.Width * 2 / 3;
                        mMDIApplication.MDIParent.Location = savedPos;
                        mMDIApplication.MDIParent.Size = savedSize;
                        mMDIApplication.MDIParent.WindowState = FormWindowState.Maximized;
                        return;
                    }
                    // if saved rectangle relates to working area, or working area relates to saved rectangle
                    if (savedRect.Contains(currentScreenRect) || currentScreenRect.Contains(savedRect))
                    {
                        // if current working area contains top-left point of window OR
                        // intersects with the rectangle of the window
                        if (currentScreenRect.Contains(savedPos) || currentScreenRect.IntersectsWith(savedWindowRect))
                        {
                            mMDIApplication.MDIParent.Location = savedPos;
                            mMDIApplication.MDIParent.Size = savedSize;
                            // Manual start position makes Windows Forms use the Location just set
                            // when the form is first shown.
                            mMDIApplication.MDIParent.StartPosition = FormStartPosition.Manual;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Opens the file named on the command line, letting ProcessCommandLine handlers claim it
        /// first. Otherwise it runs the file-new command when the application service allows a
        /// default document.
        /// </summary>
        public void OnReady()
        {
            OutcomeManager outcomeManager = OutcomeManager.Instance;
            // Clearing first means the error check after opening sees only errors from the open
            // itself, not ones left from startup.
            outcomeManager.ClearOutcomes();

            string filePathName = string.Empty;
            bool hasArg = mApplication.CommandLineManager.GetFileToOpen(out filePathName);
            bool hasTranslator = false;
            Translator translator = null;
            bool handled = false;
            // A missing, empty or non-existent path skips both the event and the translator
            // lookup, and so ends in the new-document branch.
            if (hasArg && filePathName != null && filePathName.Length > 0 && System.IO.File.Exists(filePathName))
            {
                ApplicationEventProcessCommandLineContext context = new ApplicationEventProcessCommandLineContext(mApplication, (Document)null);
                context.CommandLineArgs = filePathName;
                mApplication.ApplicationEvents.FireProcessCommandLine(context);
                // A handler that sets Handled stops both the translator open and the new document.
                handled = context.Handled;

                if (!handled)
                {
                    // A file that no translator accepts also ends in the new-document branch,
                    // without an error.
                    if ((translator = mApplication.Translators.GetTranslatorForFilename(filePathName)) != null)
                    {
                        hasTranslator = true;
                    }
                }
            }

            if (!handled)
            {
                if (hasTranslator)
                {
                    // Load the document in the command line
                    Components.Interfaces.Framework.TranslatorOpenOptions request = translator.CreateOpenOptions();
                    request.FileName = filePathName;
                    translator.Open(request);

                    // Any error outcome present after Open is reported as a failure to load that
                    // file name.
                    if (outcomeManager.HasErrorOutcomes())
                    {
                        FailedToLoadFileOutcome outcome = new FailedToLoadFileOutcome(request.FileName);
                        outcomeManager.PushOutcome(outcome);

                        OutcomeDialog dialog = new OutcomeDialog();
                        dialog.ShowDialog(outcome);
                        return;
                    }
                }
                else
                {
                    // create a new document
                    if (mApplication.ServiceManager.ApplicationService.EnableDefaultDocumentOnInvoke())
                    {
                        // File-new is looked up by name and skipped silently when no such command
                        // is registered.
                        string commandName = Names.Commands.CommandFileNew;
                        Command command = null;
                        if (mApplication.CommandManager.Commands.TryGetValue(commandName, out command))
                        {
                            command.Execute();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fires Close with Pre timing before documents are closed, then runs close-all, shuts down
        /// the CIP manager, saves recent files and window state, removes the message filter, and
        /// calls OnApplicationEnd last.
        /// </summary>
        public void OnExit()
        {
            if (mApplication.ApplicationEvents != null)
            {
                mApplication.ApplicationEvents.FireClose(new ApplicationEventContext(mApplication, this, Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.Pre));
            }

            string commandName = Names.Commands.CommandCloseAll;
            Command command = null;
            // Skipped when there is no command manager or no close-all command is registered.
            if (mApplication.CommandManager != null && mApplication.CommandManager.Commands.TryGetValue(commandName, out command))
            {
                command.Execute();
            }

            mApplication.CIPManager.Uninitialize();

            // The recent files and the main window's place, as the next start reads them.
            mApplication.ApplicationMenu.MostRecentlyUsed.WriteMRUListToFile();
            Autodesk.Catalyst.Components.Core.Utility.Settings.SerializeUserSettings(Components.Interfaces.Names.Settings.GeneralCatalystAppSettings.UniqueIdentifier, mApplication.GeneralAppSettings.mWindowState);
            if (mMessageFilter != null)
            {
                // Only a filter that Run actually installed is removed.
                System.Windows.Forms.Application.RemoveMessageFilter(mMessageFilter);
            }

            mApplication.OnApplicationEnd();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the application
        /// </summary>
        public Application Application
        {
            // Null until Run has stored the application.
            get { return mApplication; }
        }

        #endregion

        /// <summary>
        /// Activates the document of the newly active child when that child is an IClientMDIChild
        /// whose Window is a framework Window with a document. ActiveMdiChild can be null, for
        /// example after the last child closes, and then only the selection history is cleared.
        /// </summary>
        private void mdiParentForm_MdiChildActivate(object sender, EventArgs e)
        {
            IClientMDIParent parentForm = mMDIApplication.MDIParent;
            Form form = parentForm.Window as Form;
            if (form != null)
            {
                parentForm.SuspendLayout();
                IClientMDIChild aChildForm = form.ActiveMdiChild as IClientMDIChild;
                if (aChildForm != null)
                {
                    Components.Framework.Objects.Window window = aChildForm.Window as Components.Framework.Objects.Window;
                    if (window != null)
                    {
                        Document document = window.Document;
                        if (document != null)
                        {
                            document.Activate();
                        }
                    }
                }
                parentForm.ResumeLayout();
            }

            // Always clear out the history when the MDI Child changes focus
            mApplication.EventManager.SelectionEvents.Clear();
        }

        private void mdiParentForm_Load(object sender, EventArgs e)
        {
        }
    }
}
