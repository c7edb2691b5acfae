/*
 * Command under the CIP identifier that shows the opt-in dialog over the main window every time it
 * runs. It passes false as the second argument, where MDIHost.ShowCIPDialog passes true at
 * startup.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Help
{
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Names;
    using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;

    #region class CommandCIP

    /// <summary>
    /// Used to handle Help->CIP Ribbon
    /// </summary>
    internal class CommandCIP : Command
    {
        #region Public Constructors

        /// <summary>
        /// The class constructor
        /// </summary>
        public CommandCIP(Application application)
            : base(application)
        {
        }

        /// <summary>
        /// The class destructor
        /// </summary>
        ~CommandCIP()
        {
        }

        #endregion

        #region Public Properties

        public override string UniqueIdentifier
        {
            get
            {
                // The identifier by which the command manager finds this command.
                return Names.Commands.CommandCIP;
            }
        }

        public override bool Repeatable
        {
            get
            {
                // May be run again and again; nothing here limits it to one run.
                return true;
            }
        }

        public override bool IsExclusive()
        {
            // Not exclusive, so running it does not claim exclusive use over other commands.
            return false;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Handles what happens when our subscribed command is executed
        /// </summary>
        protected override void OnExecute()
        {
            // The parent handle comes from the application instance's MDI parent, so the dialog is
            // owned by the main window.
            IWin32Window parentWindow = Application.ApplicationInstance.MDIParent.Window;
            base.Application.CIPManager.DisplayOptInDialog(parentWindow.Handle, false);
        }
        #endregion
    }

    #endregion
}
