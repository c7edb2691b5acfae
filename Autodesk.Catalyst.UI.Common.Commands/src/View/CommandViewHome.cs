/*
 * Returns the active model sheet's camera to the document's stored home view. The first time the
 * document lacks a HomeViewSettings entry, one is created and added, and the entry is then fetched
 * back by its identifier. The command is neither exclusive nor interrupting.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.UI.Common.Commands.Base;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandViewHome : CommandForViewing
    {
        public CommandViewHome(Components.Framework.Objects.Application application) : base(application)
        {
        }

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandViewHome;
            }
        }

        protected override void OnExecute()
        {
            ModelDocument document = ModelDocument;

            if (!ModelDocument.Settings.Contains(Names.Settings.HomeViewSettings.UniqueIdentifier))
            {
                ModelDocument.Settings.Add(new HomeViewSettings(ModelDocument));
            }

            var homeViewSettings = document.Settings[Names.Settings.HomeViewSettings.UniqueIdentifier] as HomeViewSettings;
            if (homeViewSettings != null)
            {
                Camera camera = document.ActiveModelSheet.ActiveCamera;
                // Drawing is suspended and the camera change is bracketed as a transition, with
                // DrawResume(true) coming after EndCameraTransition. When no home view is stored,
                // the transition still begins and ends but the camera is left as it was.
                ModelDocument.DrawSuspend();
                BeginCameraTransition();
                if (homeViewSettings.HomeView != null)
                {
                    homeViewSettings.ApplyToCurrentCamera(camera);
                }
                EndCameraTransition();
                ModelDocument.DrawResume(true);
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        public override bool IsInterrupting()
        {
            return false;
        }
    }
}
