using System;
using Autodesk.Catalyst.Components.Core.Utility;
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

        protected RunningProgram()
        {
            Start(null);
        }

        /// <summary>
        /// Starts the program anew, given the file to open as the start hands on its command line
        /// (none: a new document).
        /// </summary>
        protected void Start(string file)
        {
            if (mHost != null)
                mHost.OnExit();
            mApplication = new NovastarApplication();
            ApplicationInformation.Instance = mApplication.ApplicationInformation;
            // The plug-ins are those of the folder the program was built to (the test runner may
            // run copies of the assemblies elsewhere).
            ((ApplicationSettings)mApplication.Settings[Names.Settings.ApplicationSettings.UniqueIdentifier]).PlugInLocation =
                System.IO.Path.GetDirectoryName(new Uri(typeof(MDIHost).Assembly.CodeBase).LocalPath);
            if (file != null)
                mApplication.CommandLineManager.ReInitializeWithNewCommandLine(new[] { "Novastar.exe", file });
            mHost = new MDIHost(new ClientApplication());
            Assert.True(mHost.Run(mApplication));
        }

        public void Dispose()
        {
            mHost.OnExit();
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
