/*
 * Defines a command, registered under the application-options identifier, that opens a dialog each
 * time it runs. It receives only the application and keeps no state between executions.
 */
#region Using directives

using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Controls.Dialog;


#endregion

namespace Autodesk.Catalyst.UI.Common.Commands.File
{

    #region CommandApplicationOptions Class

    /// <summary>
    /// Despite the name, this command shows the render-mode dialog. The dialog result is not used.
    /// </summary>
    internal class CommandApplicationOptions : Command
    {
        #region Public Methods

        public CommandApplicationOptions(Application application)
            : base(application)
        {
        }
        #endregion

        #region Command Members

        public override string UniqueIdentifier
        {
            get
            {
                return Names.Commands.CommandApplicationOptions;
            }
        }

        protected override void OnExecute()
        {
			// A new dialog object is built on every execution instead of being held in a field.
			RenderModeDialog dlg = new RenderModeDialog();

            dlg.ShowDialog();
        }

		#endregion

	}

	#endregion
}
