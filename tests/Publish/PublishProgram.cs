using System;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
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

        public void Run(string command, object context = null)
        {
            Command registered = Application.CommandManager.Commands[command];
            Assert.NotNull(registered);
            registered.Execute(context);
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

        public void Dispose()
        {
            mClient.Host.OnExit();
        }
    }
}
