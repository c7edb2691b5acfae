using System;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.UI.Common.Model;
using Xunit;
using EditorGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn.Globals;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using NovastarApplication = Autodesk.Catalyst.Novastar.Components.Application.Objects.Application;
using StoryboardEditorHUD = Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.HUDs.StoryboardEditor;

namespace Tests.Publish
{
    /// <summary>
    /// The program as its start begins it once a licence is checked out, every plug-in of its
    /// folder activated; each publish test opens a new illustration in it and builds its
    /// storyboards and snapshots with the storyboard editor's commands.
    /// </summary>
    public class PublishProgram : IDisposable
    {
        public readonly NovastarApplication Application;
        readonly Novastar.ClientApplication mClient;

        public PublishProgram()
        {
            typeof(ScopeEditManager).GetField("mSingletonInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
            Application = new NovastarApplication();
            ApplicationInformation.Instance = Application.ApplicationInformation;
            ((ApplicationSettings)Application.Settings[Names.Settings.ApplicationSettings.UniqueIdentifier]).PlugInLocation =
                System.IO.Path.GetDirectoryName(new Uri(typeof(MDIHost).Assembly.CodeBase).LocalPath);
            mClient = new Novastar.ClientApplication();
            Assert.True(mClient.Host.Run(Application));
        }

        public IllustrationSheet Sheet
        {
            get { return (IllustrationSheet)Application.ActiveDocument.ActiveSheet; }
        }

        /// <summary>
        /// Sizes the main window so that the document's window, which fills it, is the size given
        /// (the child's layout need not grow by what the main window grows, from every size the last
        /// program left the main window at).
        /// </summary>
        public static void SizeDocumentWindow(Document document, System.Drawing.Size size)
        {
            System.Windows.Forms.Form child = (System.Windows.Forms.Form)document.DefaultWindow.MDIChild;
            for (int i = 0; i < 5 && child.ClientSize != size; i++)
                child.MdiParent.ClientSize += size - child.ClientSize;
        }

        public void Run(string command, object context = null)
        {
            Command registered = Application.CommandManager.Commands[command];
            Assert.NotNull(registered);
            registered.Execute(context);
        }

        /// <summary>
        /// A part named "Plate" of the illustration: one triangle, of its own colour when one is given.
        /// </summary>
        public static ComponentDefinition CreatePlate(IllustrationDocument illustration, System.Drawing.Color? color = null)
        {
            ComponentDefinition plate = illustration.CreateComponentDefinition();
            plate.Name = "Plate";
            Body body = new Body(plate.Bodies);
            plate.Bodies.Add(body);
            Payload payload = new Payload(body);
            payload.Coordinates.AddRange(new[] { new Point3f(0, 0, 0), new Point3f(1, 0, 0), new Point3f(0, 1, 0) });
            body.Payloads.Add(payload);
            Mesh mesh = new Mesh(payload, new[] { 0, 1, 2 }.ToList());
            if (color != null)
                mesh.Material = new Material(illustration.Materials) { DiffuseColor = color.Value };
            body.Meshes.Add(mesh);
            return plate;
        }

        /// <summary>
        /// A new illustration with the editor's panel shown in its window.
        /// </summary>
        public IllustrationDocument NewIllustration()
        {
            Run(Names.Commands.CommandFileNew);
            new StoryboardEditorHUD(Application, Application.ActiveDocument).Show();
            return (IllustrationDocument)Application.ActiveDocument;
        }

        /// <summary>
        /// A new storyboard of the sheet, opened, with a snapshot for each camera position along x.
        /// </summary>
        public StoryboardSequenceEntry Storyboard(params double[] cameraX)
        {
            Run(EditorGlobals.CreateStoryboardCommand);
            StoryboardSequenceEntry storyboard = Sheet.StoryboardSequenceEntry.Storyboard.Sequence.OfType<StoryboardSequenceEntry>().Last();
            Run(EditorGlobals.NaviageToStoryboardCommand, storyboard);
            foreach (double x in cameraX)
            {
                Run(EditorGlobals.CreateSnapshotCommand);
                Sheet.ActiveCamera.Position = new Point3d(x, 0, 10);
            }
            return storyboard;
        }

        /// <summary>
        /// Installs the templates shipped beside the program in the global settings folder, where
        /// the publishers read them.
        /// </summary>
        public static void InstallTemplates()
        {
            Install(new System.IO.DirectoryInfo(System.IO.Path.Combine(Configuration.ApplicationLocation.FullName, "Templates")),
                System.IO.Path.Combine(Configuration.GlobalSettingsLocation.FullName, "Templates"));
        }

        static void Install(System.IO.DirectoryInfo source, string destination)
        {
            System.IO.Directory.CreateDirectory(destination);
            foreach (System.IO.FileInfo file in source.GetFiles())
                file.CopyTo(System.IO.Path.Combine(destination, file.Name), true);
            foreach (System.IO.DirectoryInfo folder in source.GetDirectories())
                Install(folder, System.IO.Path.Combine(destination, folder.Name));
        }

        /// <summary>
        /// Answers the dialogs the program shows next, as the user does: each answer is given the
        /// first open form it is for and says whether it answered it.
        /// </summary>
        public static void Answer(params Func<System.Windows.Forms.Form, bool>[] answers)
        {
            System.Collections.Generic.Queue<Func<System.Windows.Forms.Form, bool>> pending = new System.Collections.Generic.Queue<Func<System.Windows.Forms.Form, bool>>(answers);
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                if (pending.Count == 0)
                {
                    timer.Stop();
                    return;
                }
                foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().ToList())
                {
                    if (form.Visible && pending.Peek()(form))
                    {
                        pending.Dequeue();
                        break;
                    }
                }
            };
            timer.Start();
        }

        public static System.Collections.Generic.IEnumerable<System.Windows.Forms.Control> Within(System.Windows.Forms.Control control)
        {
            foreach (System.Windows.Forms.Control child in control.Controls)
            {
                yield return child;
                foreach (System.Windows.Forms.Control inner in Within(child))
                    yield return inner;
            }
        }

        public void Dispose()
        {
            // The changes are given up, as the user does who answers No to saving them.
            foreach (Autodesk.Catalyst.Components.Framework.Objects.Document document in Application.Documents)
                document.ClearDirty();
            mClient.Host.OnExit();
        }
    }
}
