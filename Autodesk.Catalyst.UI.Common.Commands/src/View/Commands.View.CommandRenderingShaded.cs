/*
 * Passes ModelSheet3D.DisplayOptions.Shaded to SetDisplay, inherited from CommandDisplayBase,
 * whenever the command runs. The command is identified by Names.Commands.CommandRenderingShaded,
 * and how the option reaches the document is left to the base class's SetDisplay.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandRenderingShaded
    internal class CommandRenderingShaded : CommandDisplayBase
    {
        #region Construction
        public CommandRenderingShaded(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Methods
        public override string UniqueIdentifier
        {
            get { return Names.Commands.CommandRenderingShaded; }
        }
        #endregion

        protected override void OnExecute()
        {
            SetDisplay(ModelSheet3D.DisplayOptions.Shaded);
        }
    }
    #endregion
}
