/*
 * Starts a zoom-to-window interaction. Executing creates a CommandZoomWindowInteractor for the
 * current model document and begins it, and that interactor then handles the mouse and zooms the
 * camera. The command is enabled whenever a document is active.
 */
#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Properties;

#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    internal class CommandZoomWindow : CommandForViewing
    {
        #region Public Methods

        public CommandZoomWindow(Application application)
            : base(application)
        {
        }

        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandZoomWindow;
            }
        }

        public override bool Enabled
        {
            get
            {
                // Only an active document is required; no interactor state is checked.
                return null != Application.ActiveDocument;
            }
        }

        public override bool IsExclusive()
        {
            return false;
        }

        #endregion

        #region CommandForModel Members

        public override string Description
        {
            get
            {
                return Resources.CommandZoomWindowDescription;
            }
        }

        protected override void OnExecute()
        {
			// A new interactor is created on each execution and is given this command.
			CommandZoomWindowInteractor interactor = new CommandZoomWindowInteractor(base.Application, this.ModelDocument, this);
			interactor.Begin();
        }

		#endregion
	}
}
