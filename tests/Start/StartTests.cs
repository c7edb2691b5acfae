/*
 * Starts the program in the ways a user or the launcher does, and checks what each start leaves
 * behind. StartTests covers four cases: the unlicensed start returning from Main, a host run with
 * every plug-in active, the main window's place kept between starts, and a second launcher process
 * handing its file to the running copy over a remoting port. MainWindowTests starts the program
 * again for every test through RunningProgram. It drives the document window with synthetic input
 * or, for the wheel and marking menu cases, with real X input from xdotool inside the form's own
 * message loop. Files go into a per-instance temporary folder that InFolder always deletes.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Settings;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Headless;
using Autodesk.Catalyst.Components.Interfaces.Outcomes;
using Autodesk.Catalyst.Novastar.Components.NovastarRemoteControl;
using Autodesk.Catalyst.UI.Common.Model;
using Tests.CommonCommands;
using Xunit;
using Application = Autodesk.Catalyst.Novastar.Components.Application.Objects.Application;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.Start
{
    /// <summary>
    /// The four start scenarios share the program's static state, such as
    /// ApplicationInformation.Instance and the outcome manager, with the other tests in the
    /// Framework collection.
    /// </summary>
    [Collection("Framework")]
    public class StartTests
    {
        /// <summary>
        /// The program's application, noting what there is once every plug-in has made its commands.
        /// </summary>
        private class RecordingApplication : Application
        {
            /// <summary>
            /// The value -1 marks that OnApplicationCommandsReady was never called, so an assert on
            /// a positive count also shows that the hook ran.
            /// </summary>
            public int CommandsWhenReady = -1;
            public int PagesWhenReady = -1;

            /// <summary>
            /// The counts are taken after the base call, at the moment every plug-in has made its
            /// commands. The ribbon page count at that moment is expected to be zero.
            /// </summary>
            public override void OnApplicationCommandsReady()
            {
                base.OnApplicationCommandsReady();
                CommandsWhenReady = CommandManager.Commands.Count;
                PagesWhenReady = ControlManager.Ribbon.Pages.Count;
            }
        }

        private static Process StartLauncher(string arguments, string configuration)
        {
            // The launcher is run under mono with its path quoted, so a base directory containing
            // spaces still works. The arguments follow the closing quote.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "NovastarLauncher.exe") + "\" " + arguments);
            info.UseShellExecute = false;
            // Pointing XDG_CONFIG_HOME at a folder of the test's choosing gives the launcher its
            // own per-user settings, separate from the test process's.
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = configuration;
            return Process.Start(info);
        }

        [Fact]
        public void StartEndsWithTheNoLicenceOutcomeShown()
        {
            string shownDialog = null;
            int result;
            // Main blocks in its own message loop, so only a WinForms timer ticking inside that
            // loop can see and close the dialog. It polls every 200 ms.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer())
            {
                timer.Interval = 200;
                timer.Tick += (sender, e) =>
                {
                    // The first visible modal form is recorded by its full type name and closed,
                    // which lets Main return.
                    Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Modal && form.Visible);
                    if (dialog != null)
                    {
                        shownDialog = dialog.GetType().FullName;
                        dialog.Close();
                    }
                };
                timer.Start();
                result = Novastar.Program.Main(new string[0]);
            }

            // Main returns 1 when the start ends without a licence.
            Assert.Equal(1, result);
            Assert.Equal("Autodesk.Catalyst.UI.Controls.Utility.OutcomeDialog", shownDialog);
            Assert.IsType<NoLicenseAvailableoutcome>(OutcomeManager.Instance.GetLastOutcome());
            // The program has ended; the process goes on with the other tests.
            OutcomeManager.Instance.ClearOutcomes();
        }

        [Fact]
        public void BehindTheCheckEveryPlugInActivatesAndMakesItsCommandsBeforeTheRibbon()
        {
            RecordingApplication application = new RecordingApplication();
            // ApplicationInformation.Instance must point at this application before the host runs
            // it.
            ApplicationInformation.Instance = application.ApplicationInformation;
            MDIHost host = new MDIHost(new ClientApplication());

            // The host is given a recording application, so the counts taken at
            // OnApplicationCommandsReady can be compared with what exists after the start.
            Assert.True(host.Run(application));
            try
            {
                Assert.Contains(application.PlugIns.Values, plugIn => plugIn.UniqueIdentifier == "Autodesk.Catalyst.UI.Common.Commands");
                Assert.All(application.PlugIns.Values, plugIn => Assert.True(plugIn.IsActive, plugIn.UniqueIdentifier));
                Assert.True(application.CommandsWhenReady > 0);
                // No ribbon pages existed when the commands became ready, yet afterwards there are
                // some. This shows the commands are made before the ribbon is built.
                Assert.Equal(0, application.PagesWhenReady);
                // The command count is unchanged after the start, so no commands are added once
                // the ready hook has run.
                Assert.Equal(application.CommandsWhenReady, application.CommandManager.Commands.Count);
                Assert.NotEmpty(application.ControlManager.Ribbon.Pages);
                Assert.NotNull(application.ApplicationMenu.GetApplicationMenuItemById("ApplicationMenu-Publish"));
                // The start opens exactly one document.
                Assert.Single(application.Documents);
            }
            finally
            {
                // OnExit runs even when an assert fails, so the next test does not inherit a
                // running host.
                host.OnExit();
            }
        }

        /// <summary>
        /// The program in its main window, as the start runs it.
        /// </summary>
        private static Novastar.ClientApplication StartInTheMainWindow()
        {
            // Each call makes a new application and client and registers its information first, as
            // the start does. The caller must Exit the returned client.
            Application application = new Application();
            ApplicationInformation.Instance = application.ApplicationInformation;
            Novastar.ClientApplication client = new Novastar.ClientApplication();
            Assert.True(client.Host.Run(application));
            return client;
        }

        [Fact]
        public void TheMainWindowOpensAtTheNextStartWhereItWasLeft()
        {
            // The main window is maximized by the window manager, which Xvfb has not: its state
            // is not read back here, only the place restored at the next start.
            Novastar.ClientApplication client = StartInTheMainWindow();
            try
            {
                client.MainForm.WindowState = FormWindowState.Normal;
                // The bounds are set in Normal state and saved at Exit. The second start must
                // restore exactly this 700x500 rectangle at (40, 30).
                client.MainForm.Bounds = new System.Drawing.Rectangle(40, 30, 700, 500);
            }
            finally
            {
                client.Exit();
            }

            client = StartInTheMainWindow();
            try
            {
                Assert.Equal(FormWindowState.Normal, client.MainForm.WindowState);
                Assert.Equal(new System.Drawing.Rectangle(40, 30, 700, 500), client.MainForm.Bounds);
            }
            finally
            {
                // Exiting also runs in finally, before the saved window state is reset to a new
                // WindowState.
                client.Exit();
                // The next runs keep no place.
                Settings.SerializeUserSettings(Names.Settings.GeneralCatalystAppSettings.UniqueIdentifier, new GeneralAppSettings.WindowState());
            }
        }

        [Fact]
        public void ASecondStartHandsItsFileToTheRunningCopy()
        {
            // A configuration folder unique to this run keeps the launcher's settings, including
            // the remoting port, apart from any other run's.
            string configuration = Path.Combine(Path.GetTempPath(), "start-" + Guid.NewGuid().ToString("N"));
            using (Process launcher = StartLauncher(string.Empty, configuration))
            {
                // With no running copy and no licence, the launcher is expected to end within 60
                // seconds.
                Assert.True(launcher.WaitForExit(60000));
                // ExitCode is cast to sbyte, so an exit status of 255, as -1 arrives on this
                // platform, reads as -1.
                Assert.Equal(-1, (sbyte)launcher.ExitCode);
            }

            // The running copy, as the start makes it once a licence is checked out, with its port
            // in the user settings of a configuration folder of its own.
            Application application = new Application();
            ApplicationInformation.Instance = application.ApplicationInformation;
            Novastar.ClientApplication client = new Novastar.ClientApplication();
            Assert.True(client.Host.Run(application));
            try
            {
                string opened = null;
                // The handler records the arguments it is handed and marks them handled.
                application.ApplicationEvents.OnApplicationEventProcessCommandLine += context =>
                {
                    opened = context.CommandLineArgs;
                    context.Handled = true;
                };
                // The remote object is given the application, and a port is opened whose name is
                // the configuration path plus the application name. The second launcher uses the
                // same configuration folder, so it finds this port.
                new NovastarRemoteObject().SetApplication(application);
                new NovastarRemoteConnector().OpenPort(Path.Combine(configuration, application.ApplicationInformation.Name),
                    typeof(NovastarRemoteObject), "NovastarRemoting");
                // An illustration of the running copy's own format, which its open command takes.
                string file = Path.Combine(configuration, "handed over.nov");
                application.ActiveDocument.Storage.SaveNative(file);

                // The file path is passed in quotes, so the space in "handed over.nov" keeps it a
                // single argument.
                using (Process launcher = StartLauncher("\"" + file + "\"", configuration))
                {
                    DateTime end = DateTime.Now.AddSeconds(60);
                    // Messages are pumped with DoEvents so the handed-over call can reach the
                    // window on this thread. The loop ends when the launcher has exited and the
                    // arguments have arrived, or after 60 seconds.
                    while ((!launcher.HasExited || opened == null) && DateTime.Now < end)
                    {
                        System.Windows.Forms.Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    Assert.True(launcher.HasExited);
                    Assert.Equal(-1, (sbyte)launcher.ExitCode);
                }
                // WM_LAUNCH reached the window, which opened the file as one given at the start.
                Assert.Equal(file, opened);
                // The active document's file name shows that the handed-over file was actually
                // opened, not only received.
                Assert.Equal(file, application.ActiveDocument.Storage.Filename);
            }
            finally
            {
                client.Exit();
                // The configuration folder is deleted recursively, together with the saved .nov
                // and the launcher's settings.
                Directory.Delete(configuration, true);
            }
        }
    }
}

namespace Tests.Start
{
    /// <summary>
    /// The program in its main window as a user works it: the mouse and keys in the document's
    /// window, files saved, what is kept for the next start.
    /// </summary>
    [Collection("Framework")]
    public class MainWindowTests : RunningProgram
    {
        /// <summary>
        /// Each test instance gets its own folder name, so parallel or repeated runs do not share
        /// files.
        /// </summary>
        readonly string mFolder = Path.Combine(Path.GetTempPath(), "main-window-" + Guid.NewGuid().ToString("N"));

        public MainWindowTests()
        {
            // The program is started once for every test, because xUnit makes a new instance for
            // each one.
            Start(null, true);
        }

        /// <summary>
        /// Saves the document as the file the user names in the Save As dialog.
        /// </summary>
        void SaveAs(string file)
        {
            // The answer is set up before the command runs, because the Save As dialog is modal.
            AnswerFileDialog(file);
            Run(CommandsGlobals.CommandFileSaveAs);
        }

        void InFolder(Action test)
        {
            // The folder is deleted even when the test fails, so no saved files remain.
            Directory.CreateDirectory(mFolder);
            try
            {
                test();
            }
            finally
            {
                Directory.Delete(mFolder, true);
            }
        }

        [Fact]
        public void ADragInTheDocumentWindowZoomsAndCtrlSPressedInItSaves()
        {
            InFolder(() =>
            {
                var camera = Document.ActiveModelSheet.ActiveCamera;
                double width = camera.Width;
                Run(Names.Commands.CommandZoom);
                // A left drag upward from y 200 to y 175 under Zoom changes the camera's width.
                Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 100, 200, 0));
                Input("OnMouseMove", new MouseEventArgs(MouseButtons.Left, 0, 100, 175, 0));
                Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 100, 175, 0));
                Assert.NotEqual(width, camera.Width);

                // A document not saved yet is saved as the file named in the dialog.
                string file = Path.Combine(mFolder, "Saved.nov");
                AnswerFileDialog(file);
                // The document has not been saved yet, so Ctrl+S opens Save As, which the answer
                // set up above fills in.
                Press(Keys.Control | Keys.S);
                Assert.True(File.Exists(file));
            });
        }

        [Fact]
        public void AWheelNotchOverTheDocumentWindowZoomsInTheStartsLoopAndTheProgramRunsOn()
        {
            var camera = Document.ActiveModelSheet.ActiveCamera;
            double width = camera.Width, zoomed = width;
            Form window = (Form)Document.DefaultWindow.MDIChild;
            int ticks = 0;
            // The test runs inside the main form's real message loop, so the X wheel event goes
            // through the normal window path. The timer ticks every 500 ms.
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 })
            {
                // A notch of the wheel over the document window on the display, then the user
                // closes the program (giving up the changes) once it has zoomed.
                timer.Tick += (sender, e) =>
                {
                    Point centre = window.PointToScreen(new Point(window.ClientSize.Width / 2, window.ClientSize.Height / 2));
                    // On the first tick xdotool moves the pointer to the window's centre on screen
                    // and clicks button 4, the wheel-up notch under X.
                    if (ticks++ == 0)
                        Process.Start("xdotool", "mousemove " + centre.X + " " + centre.Y + " click 4").WaitForExit();
                    else if ((zoomed = camera.Width) != width || ticks > 10)
                    {
                        timer.Stop();
                        // Clearing the dirty flag lets the main form close without asking to save.
                        Document.ClearDirty();
                        window.MdiParent.Close();
                    }
                };
                timer.Start();
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            Assert.NotEqual(width, zoomed);
        }

        [Fact]
        public void TheViewTakesTheDocumentWindowsSizeSoAnArrowDrawnBetweenClicksIsAsLongAsTheyAreApart()
        {
            // The user makes the main window larger, and the document window in it.
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new System.Drawing.Size(700, 500));
            // The browser visibility command runs before the arrow is drawn.
            Run(Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn.Globals.CommandBrowserVisibility);
            Run(Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals.CommandCreateLinearArrow);
            // The clicks at x 300 and x 500 on the same row are 200 pixels apart.
            Click(300, 250);
            Move(500, 250);
            Click(500, 250);
            var arrow = ((Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.Annotations
                .OfType<Autodesk.Catalyst.Components.Annotations.Objects.LinearArrow>().Single();
            // 200 of the document window's pixels, across which the camera shows its width.
            Assert.Equal(Document.ActiveModelSheet.ActiveCamera.Width * 200 / Document.DefaultWindow.MDIChild.ClientWindowSize.Width, arrow.BoundingBox.Width, 3);
        }

        [Fact]
        public void WithSelectAClickOnAPartSelectsItAndAnAreaDraggedOverTheWindowSelectsEveryPart()
        {
            // Two boxes side by side, fitted in the window.
            var parts = Boxes(0, 20);
            // The point (5, 5, 5) is the centre of the first box, which spans 0 to 10 on every
            // axis. It is projected to window coordinates.
            var centre = Document.ActiveModelSheet.Scene.View.WorldToWindow(new Autodesk.Catalyst.Components.Core.Math.Point3d(5, 5, 5));

            Click((int)centre.x, (int)centre.y);
            // Part reduces the selected path to its innermost instance, which must be the first
            // box.
            Assert.Same(parts[0], Part(Document.SelectionSet.Cast<PathedObject>().Single()));

            // The drag goes from (2, 2) to (598, 398), covering nearly all of the 600x400 window,
            // so both boxes lie inside it.
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 2, 2, 0));
            Move(300, 200);
            Move(598, 398);
            // The release selects what the area holds at once; the window does not freeze.
            Stopwatch release = Stopwatch.StartNew();
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 598, 398, 0));
            // The release must finish within 2 seconds.
            Assert.InRange(release.ElapsedMilliseconds, 0, 2000);
            // The selection is sorted by each part's index in parts, so the comparison does not
            // depend on selection order.
            Assert.Equal(parts, Document.SelectionSet.Cast<PathedObject>().Select(Part).OrderBy(part => Array.IndexOf(parts, part)));
        }

        /// <summary>
        /// Boxes of 10 at the x given in the sheet's model, fitted in a document window of 600x400,
        /// with Select on.
        /// </summary>
        Autodesk.Catalyst.Components.Model.Objects.ComponentInstance[] Boxes(params int[] xs)
        {
            var model = ((Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition;
            var parts = xs.Select(x =>
            {
                var definition = Document.CreateComponentDefinition();
                // A minimal body is built: one payload with eight corners and one mesh over
                // corners 0, 1 and 2.
                var body = new Autodesk.Catalyst.Components.Body.Objects.Body(definition.Bodies);
                definition.Bodies.Add(body);
                var payload = new Autodesk.Catalyst.Components.Body.Objects.Payload(body);
                for (int corner = 0; corner < 8; corner++)
                    payload.Coordinates.Add(new Autodesk.Catalyst.Components.Core.Math.Point3f(x + (corner & 1) * 10, (corner >> 1 & 1) * 10, (corner >> 2 & 1) * 10));
                body.Meshes.Add(new Autodesk.Catalyst.Components.Body.Objects.Mesh(payload, new System.Collections.Generic.List<int> { 0, 1, 2 }));
                return model.ReferencedComponentInstances.Add(definition);
            }).ToArray();
            // Sizing the window to 600x400 and then zooming to fit fixes the view the click
            // coordinates are computed from.
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Names.Commands.CommandZoomFit);
            Run(Names.Commands.CommandSelect);
            return parts;
        }

        [Fact]
        public void APlainClickOnEmptySpaceLeavesNothingSelected()
        {
            Boxes(0, 20);
            var centre = Document.ActiveModelSheet.Scene.View.WorldToWindow(new Autodesk.Catalyst.Components.Core.Math.Point3d(5, 5, 5));
            Click((int)centre.x, (int)centre.y);
            // A click on the box selects exactly one object.
            Assert.Single(Document.SelectionSet);

            // The point (2, 2) lies in the window's corner, outside both fitted boxes.
            Click(2, 2);
            Assert.Empty(Document.SelectionSet);
        }

        static object Part(PathedObject path)
        {
            // Selections made in the window or the browser both lead through component instances.
            // The last one on the path is the innermost part.
            return path.ToArray().OfType<Autodesk.Catalyst.Components.Model.Objects.ComponentInstance>().Last();
        }

        [Fact]
        public void ARightPressStrokedSouthEastOverTheSelectedPartChoosesDeleteOfTheMarkingMenu()
        {
            var box = Boxes(0).Single();
            var centre = Document.ActiveModelSheet.Scene.View.WorldToWindow(new Autodesk.Catalyst.Components.Core.Math.Point3d(5, 5, 5));
            // The part selected as the browser selects it (a click in the window selects its mesh).
            var sheet = (Autodesk.Catalyst.Components.Model.Objects.ModelSheet3D)Document.ActiveModelSheet;
            // The path starts with the scene's top node and the sheet. The instance's scene path
            // is then pushed on, matching what the browser selects.
            PathedObject path = new PathedObject(new object[] { sheet.Scene.TopNode, sheet });
            foreach (object item in Autodesk.Catalyst.Components.Model.Objects.ComponentInstanceOccurrence.ConvertOccurrenceToComponentScenePath(new PathedObject(new object[] { sheet.Model.ComponentInstance, box })))
                path.Push(item);
            Document.SelectionSet.Add(path);
            Form window = (Form)Document.DefaultWindow.MDIChild;
            int ticks = 0;
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 500 })
            {
                // The right button pressed over the part, the pointer moved 40 px south-east and the
                // button released on the display; then the user closes the program.
                timer.Tick += (sender, e) =>
                {
                    Point at = window.PointToScreen(new Point((int)centre.x, (int)centre.y));
                    if (ticks++ == 0)
                        Process.Start("xdotool", "mousemove " + at.X + " " + at.Y + " mousedown 3 sleep 0.3 mousemove_relative 20 20 sleep 0.1 mousemove_relative 20 20 sleep 0.1 mouseup 3");
                    else if (!box.Parent.ReferencedComponentInstances.Contains(box) || ticks > 10)
                    {
                        timer.Stop();
                        Document.ClearDirty();
                        window.MdiParent.Close();
                    }
                };
                timer.Start();
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            Assert.DoesNotContain(box, box.Parent.ReferencedComponentInstances);
        }

        [Fact]
        public void SaveAsNamesTheDocumentAndSaveThenWritesThatFile()
        {
            InFolder(() =>
            {
                // Each file is saved through Save As, deleted, and saved again with Save. This
                // proves Save writes to the name that Save As gave the document.
                foreach (string file in new[] { Path.Combine(mFolder, "First.nov"), Path.Combine(mFolder, "Second.nov") })
                {
                    SaveAs(file);
                    Assert.Equal(file, Document.Storage.Filename);
                    Assert.True(Document.Storage.CanSave);
                    File.Delete(file);
                    Run(CommandsGlobals.CommandFileSave);
                    Assert.True(File.Exists(file));
                }
            });
        }

        [Fact]
        public void EachSaveOverAFileKeepsTheFileAsItWasBefore()
        {
            InFolder(() =>
            {
                string file = Path.Combine(mFolder, "Plan.nov");
                SaveAs(file);
                Assert.True(Document.Storage.CanSave);
                // One old version is kept.
                foreach (string kept in new[] { "Plan.0001.nov", "Plan.0002.nov" })
                {
                    byte[] before = File.ReadAllBytes(file);
                    Run(CommandsGlobals.CommandFileSave);
                    Assert.Equal(new[] { kept }, Directory.GetFiles(Path.Combine(mFolder, "OldVersions")).Select(Path.GetFileName).ToArray());
                    Assert.Equal(before, File.ReadAllBytes(Path.Combine(mFolder, "OldVersions", kept)));
                }
            });
        }

        [Fact]
        public void TheRecentFilesAreThereAtTheNextStart()
        {
            InFolder(() =>
            {
                string first = Path.Combine(mFolder, "First.nov");
                string second = Path.Combine(mFolder, "Second.nov");
                SaveAs(first);
                SaveAs(second);

                // Restarting with Start(null, true) replaces the application. The list is read
                // from what the previous start kept, not from memory.
                Start(null, true);
                IMostRecentlyUsed recent = mApplication.ApplicationMenu.MostRecentlyUsed;
                // The recent-files list is read explicitly before it is queried.
                recent.ReadMRUList();
                Assert.NotNull(recent.GetMRUEntryByFileName(first));
                Assert.NotNull(recent.GetMRUEntryByFileName(second));
            });
        }
    }
}
