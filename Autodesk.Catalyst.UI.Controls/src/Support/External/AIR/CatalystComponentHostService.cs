/*
 * Acts as the help host for ribbon components: when help is requested, it passes the sender's help
 * topic, if the sender is a tool-tip, to the application's online help service.
 */
namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
    using Autodesk.Windows;
    using Autodesk.Catalyst.Components.Framework.Objects;

    /// <summary>
    /// Provides support for component host services.
    /// </summary>
    internal class CatalystComponentHostService : IComponentHostService
    {
        /// <summary>
        /// Invokes help.
        /// </summary>
        /// <param name="sender">The object requesting help.</param>
        public void InvokeHelp(
            object sender)
        {
            // Stays null when the sender is not a tool-tip, so ShowHelp then receives a null
            // topic.
            string helpURI = null;

            Autodesk.Internal.Windows.ToolTip toolTip = sender as Autodesk.Internal.Windows.ToolTip;
            if (toolTip != null)
            {
                helpURI = toolTip.HelpTopic;
            }

            Autodesk.Catalyst.Components.Framework.Objects.Application app = (Autodesk.Catalyst.Components.Framework.Objects.Application)Autodesk.Catalyst.Components.Interfaces.Core.Singletons.Application;

            app.ServiceManager.OnlineHelpService.ShowHelp(helpURI);
        }
    }
}
