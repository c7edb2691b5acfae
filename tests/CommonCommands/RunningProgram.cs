using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Headless;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Model;
using Xunit;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using NovastarApplication = Autodesk.Catalyst.Novastar.Components.Application.Objects.Application;

namespace Tests.CommonCommands
{
    /// <summary>
    /// The program as its start runs it once a licence is checked out: its application begun on
    /// the headless client by the MDI host (every plug-in of the program's folder activated,
    /// commands and user interface made, a new document opened).
    /// </summary>
    public abstract class RunningProgram : IDisposable
    {
        protected NovastarApplication mApplication;
        MDIHost mHost;
        Novastar.ClientApplication mMainWindow;

        protected RunningProgram()
        {
            Start(null);
        }

        /// <summary>
        /// Starts the program anew, given the file to open as the start hands on its command line
        /// (none: a new document); in the program's own main window when asked, else headless.
        /// </summary>
        protected void Start(string file, bool mainWindow = false)
        {
            End();
            mApplication = new NovastarApplication();
            ApplicationInformation.Instance = mApplication.ApplicationInformation;
            // The plug-ins are those of the folder the program was built to (the test runner may
            // run copies of the assemblies elsewhere).
            ((ApplicationSettings)mApplication.Settings[Names.Settings.ApplicationSettings.UniqueIdentifier]).PlugInLocation =
                System.IO.Path.GetDirectoryName(new Uri(typeof(MDIHost).Assembly.CodeBase).LocalPath);
            if (file != null)
                mApplication.CommandLineManager.ReInitializeWithNewCommandLine(new[] { "Novastar.exe", file });
            mMainWindow = mainWindow ? new Novastar.ClientApplication() : null;
            mHost = mainWindow ? mMainWindow.Host : new MDIHost(new ClientApplication());
            Assert.True(mHost.Run(mApplication));
        }

        /// <summary>
        /// Ends the program; the storyboard editor's scope manager, one a process, goes with it so
        /// that the next program (or an earlier one's editor) makes its own.
        /// </summary>
        void End()
        {
            if (mMainWindow != null)
            {
                // The changes are given up, as the user does who answers No to saving them.
                foreach (Document document in mApplication.Documents)
                    document.ClearDirty();
                mMainWindow.Exit();
            }
            else if (mHost != null)
                mHost.OnExit();
            typeof(Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager.ScopeEditManager)
                .GetField("mSingletonInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        }

        public void Dispose()
        {
            End();
            // A dialog answer still waiting would answer the next test's dialog.
            if (sAnswer != null)
                sAnswer.Dispose();
            sAnswer = null;
        }

        protected ModelDocument Document
        {
            get { return (ModelDocument)mApplication.ActiveDocument; }
        }

        protected void Run(string command)
        {
            Command registered = mApplication.CommandManager.Commands[command];
            Assert.NotNull(registered);
            registered.Execute();
        }

        /// <summary>
        /// Runs a command that is enabled, given its context as its control gives it.
        /// </summary>
        protected void Execute(string command, object context = null)
        {
            Command registered = mApplication.CommandManager.Commands[command];
            Assert.NotNull(registered);
            Assert.True(registered.Enabled, command);
            registered.Execute(context);
        }

        /// <summary>
        /// Input that the document's window in the main window gets from the user, handed to the
        /// window's own handler of it (OnMouseDown, OnKeyDown...).
        /// </summary>
        protected void Input(string handler, EventArgs args)
        {
            Input(Document.DefaultWindow, handler, args);
        }

        internal static void Input(Window documentWindow, string handler, EventArgs args)
        {
            Control window = Assert.IsAssignableFrom<Control>(documentWindow.MDIChild);
            typeof(Control).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { args.GetType() }, null).Invoke(window, new object[] { args });
        }

        /// <summary>
        /// A click in the document's window: pressed, released and clicked.
        /// </summary>
        protected void Click(int x, int y)
        {
            MouseEventArgs args = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
            Input("OnMouseDown", args);
            Input("OnMouseUp", args);
            Input("OnMouseClick", args);
        }

        protected void Move(int x, int y)
        {
            Input("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, x, y, 0));
        }

        /// <summary>
        /// The keys pressed and let go in the document's window.
        /// </summary>
        protected void Press(Keys keys)
        {
            Input("OnKeyDown", new KeyEventArgs(keys));
            Input("OnKeyUp", new KeyEventArgs(keys));
        }

        /// <summary>
        /// The text (letters, digits and spaces) typed into the text box shown over the document's
        /// window, then the key pressed, each key down, its character and up as the box gets them.
        /// </summary>
        internal static void Type(Window documentWindow, string text, Keys key)
        {
            TextBox box = Within((Control)documentWindow.MDIChild).OfType<TextBox>().Single(shown => shown.Visible);
            MethodInfo wndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (char typed in text + (char)key)
                foreach (int message in typed == (char)key ? new[] { 0x0100, 0x0101 } : new[] { 0x0100, 0x0102, 0x0101 })
                    wndProc.Invoke(box, new object[] { Message.Create(box.Handle, message, (IntPtr)(message == 0x0102 ? typed : char.ToUpper(typed)), IntPtr.Zero) });
        }

        static Timer sAnswer;

        /// <summary>
        /// Answers the next file dialog the program shows with the file, as the user types its name
        /// and accepts it.
        /// </summary>
        internal static void AnswerFileDialog(string file)
        {
            Timer timer = sAnswer = new Timer { Interval = 200 };
            int listed = -1;
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                {
                    ComboBox name = Within(form).OfType<ComboBox>().FirstOrDefault(box => box.DropDownStyle == ComboBoxStyle.DropDown);
                    Button accept = Within(form).OfType<Button>().FirstOrDefault(button => button.Text.Replace("&", "") == "Open" || button.Text.Replace("&", "") == "Save");
                    if (name == null || accept == null || !accept.CanSelect)
                        continue;
                    // Once the folder's files are listed (the same count twice): closed earlier, the
                    // dialog's listing would end on a window no longer there.
                    int count = Within(form).OfType<ListView>().Sum(files => files.Items.Count);
                    bool settled = count > 0 && count == listed;
                    listed = count;
                    if (settled)
                    {
                        timer.Dispose();
                        name.Text = file;
                        accept.PerformClick();
                        return;
                    }
                }
            };
            timer.Start();
        }

        protected static IEnumerable<Control> Within(Control control)
        {
            return new[] { control }.Concat(control.Controls.Cast<Control>().SelectMany(Within));
        }

        /// <summary>
        /// A model of one part on the document's 3D sheet, as a loaded model is held: the top
        /// instance of the sheet's model holding the part. Gives the path a pick gives to the part.
        /// </summary>
        protected PathedObject PlacePart()
        {
            ModelSheet3D sheet = (ModelSheet3D)Document.ActiveModelSheet;
            ComponentInstance top = sheet.Model.ComponentDefinition.ReferencedComponentInstances.Add();
            ComponentInstance part = top.Child.ReferencedComponentInstances.Add(Document.CreateComponentDefinition());
            PathedObject path = new PathedObject();
            path.Push(sheet.Scene.TopNode);
            path.Push(sheet);
            path.Push(top);
            path.Push(part);
            return path;
        }
    }
}
