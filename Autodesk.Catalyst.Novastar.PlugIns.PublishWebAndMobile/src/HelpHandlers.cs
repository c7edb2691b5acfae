/*
 * Event handlers that open online help pages for the two publish commands, each passing a fixed
 * page name to the application's online help service.
 */
using System;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublishWebAndMobile
{
    // Online help handlers for the publish commands
    internal static class HelpHandlers
    {
        internal static void mPublishMobile_OnShowHelp(object sender, EventArgs e)
        {
            // Reaches the help service through the static application instance, so it ignores
            // sender and e.
            Application.ApplicationInstance.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHMOBILE.htm");
        }

        internal static void mPublishWeb_OnShowHelp(object sender, EventArgs e)
        {
            Application.ApplicationInstance.ServiceManager.OnlineHelpService.ShowHelp("LINK_ID_PUBLISHWEB.htm");
        }
    }
}
