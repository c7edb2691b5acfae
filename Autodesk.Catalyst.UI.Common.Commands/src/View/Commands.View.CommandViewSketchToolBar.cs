/*
 * Declares the non-exclusive view command identified by Names.Commands.CommandViewSketchToolBar,
 * built on the base Command class with the application passed through its constructor.
 */
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    #region CommandViewSketchToolBar

    internal class CommandViewSketchToolBar : Command
    {
        public CommandViewSketchToolBar(Application application)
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
            get { return Names.Commands.CommandViewSketchToolBar; }
        }

        #endregion

        protected override void OnExecute()
        {
        }
    }

    #endregion
}
