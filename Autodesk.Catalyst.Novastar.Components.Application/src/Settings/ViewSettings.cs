namespace Autodesk.Catalyst.Novastar.Components.Application.Settings
{
    /// <summary>
    /// The user's view settings of the program, kept in the user settings folder: whether the
    /// welcome screen shows at the start.
    /// </summary>
    public class ViewSettings
    {
        public static readonly string UniqueId = "Novastar-Settings-View";

        private bool mShowWelcomeScreen = true;

        public bool ShowWelcomeScreen
        {
            get { return mShowWelcomeScreen; }
            set { mShowWelcomeScreen = value; }
        }
    }
}
