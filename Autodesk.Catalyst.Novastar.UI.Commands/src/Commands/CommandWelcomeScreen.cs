namespace Autodesk.Catalyst.Novastar.UI.Commands.Commands
{
    using System.Windows.Forms;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.UI.Commands.Dialog;

    /// <summary>
    /// Represents the command for File->Welcome
    /// </summary>
    public class CommandWelcomeScreen : Command
    {
        /// <summary>
        /// True from Show until FormClosed, so a second run does not open another dialog.
        /// </summary>
        private bool mWelcomeScreenShown;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandWelcomeScreen"/> class.
        /// </summary>
        /// <param name="application">The application.</param>
        public CommandWelcomeScreen(Autodesk.Catalyst.Components.Framework.Objects.Application application)
            : base(application)
        {
        }

        /// <summary>
        /// Gets the unique identifier.
        /// </summary>
        public override string UniqueIdentifier
        {
            get
            {
                return Autodesk.Catalyst.Novastar.Components.Application.Objects.Application.CommandWelcomeScreen;
            }
        }

        /// <summary>
        /// We need this to be non-exclusive so the welcome screen can be shown in startup
        /// and the initialization command doesn't get cancelled. 
        /// </summary>
        public override bool IsExclusive()
        {
            // Returning false keeps the initialization command from being cancelled when this runs
            // at startup.
            return false;
        }

        /// <summary>
        /// Called when execute is being called.
        /// </summary>
        protected override void OnExecute()
        {
            // If the welcome screen is already shown, just exit.
            if (this.mWelcomeScreenShown)
            {
                return;
            }

            WelcomeDialog dialog = new WelcomeDialog(this.Application);
            // Subscribed before Show so the flag is reset however the dialog closes.
            dialog.FormClosed += new FormClosedEventHandler(welcomeDialog_FormClosed);
            mWelcomeScreenShown = true;
            // Show is modeless, so OnExecute returns at once. Update forces the first paint, which
            // shows the controls.
            dialog.Show(Application.MDIParent.Window);
            dialog.Update();
        }

        private void welcomeDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            mWelcomeScreenShown = false;
        }

        public override bool Enabled
        {
            get
            {
                // Enabled whenever an application exists.
                return !(null == this.Application);
            }
        }
    }
}
