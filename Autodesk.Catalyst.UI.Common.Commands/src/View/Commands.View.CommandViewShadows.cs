/*
 * Toggles shadows for the active document. Executing the command flips ShadowsEnabled in the
 * document's VisualizationSettings and then redraws the document at once with Draw. The command is
 * non-exclusive and identified by Names.Commands.CommandViewShadows.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandViewShadows

    internal class CommandViewShadows : CommandForViewing
    {
        public CommandViewShadows(Application application)
            : base( application )
        {
        }

        #region Command Methods

        public override bool IsExclusive()
        {
            return false;
        }

        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandViewShadows; }
        }

        #endregion

        protected override void OnExecute()
        {
            Document doc = Application.ActiveDocument;
            VisualizationSettings visSettings = doc.Settings[Names.Settings.VisualizationSettings.UniqueIdentifier] as VisualizationSettings;
            // A second run flips the flag back, so the same command both turns shadows on and off.
            visSettings.ShadowsEnabled = !visSettings.ShadowsEnabled;
            this.Application.ActiveDocument.Draw();
        }
    }
    #endregion
}
