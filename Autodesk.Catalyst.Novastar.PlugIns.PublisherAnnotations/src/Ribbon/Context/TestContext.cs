namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands;
    using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin;

    /// <summary>
    /// A class used to create a set of Ribbon controls for development purposes.
    /// </summary>
    public static class TestContext
    {
        /// <summary>
        /// A method that creates a Page Group and attaches controls for the debugging commands.
        /// </summary>
        /// <param name="controlDefinitions">The control definitions from our plugin module.</param>
        /// <param name="application">The catalyst application.</param>
        /// <returns>The Ribbon Page Group with our controls.</returns>
        public static RibbonPageGroup CreateLayersGroup (
            ControlDefinitions controlDefinitions,
            Application application
            )
        {
            // The method name says layers, but the group it builds holds the view debugging
            // commands.
            RibbonPageGroup pageGroup = controlDefinitions.CreateRibbonPageGroup (Globals.CommandDebugGroup);
            pageGroup.Text = "View Debugging";

            RibbonControlCheckBox checkBox = controlDefinitions.CreateRibbonControlCheckBox (
                CommandForToggleLineStyles.ID);
            checkBox.Text = CommandForToggleLineStyles.StaticText;
            checkBox.Description = CommandForToggleLineStyles.StaticDescription;
            checkBox.Icon = CommandForToggleLineStyles.TestImage;
            checkBox.ShowImage = true;
            checkBox.RibbonControlSize = RibbonControlSize.Medium;
            checkBox.ShowText = true;

            // The cast needs the command registered under this id to implement
            // IRibbonControlButtonHandler; if no command is registered or it lacks that interface,
            // building the ribbon throws here.
            checkBox.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[CommandForToggleLineStyles.ID];
            pageGroup.Controls.Add (checkBox);

            RibbonControlButton showLayers = controlDefinitions.CreateRibbonControlButton (
                CommandForDebugData.ID);
            showLayers.Text = CommandForDebugData.StaticText;
            showLayers.Description = CommandForDebugData.StaticDescription;
            showLayers.Icon = CommandForDebugData.TestImage;
            showLayers.ShowImage = true;
            showLayers.RibbonControlSize = RibbonControlSize.Medium;
            showLayers.ShowText = true;

            // Same requirement as above for the debug data command: it must be registered and must
            // handle button clicks.
            showLayers.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[CommandForDebugData.ID];
            pageGroup.Controls.Add (showLayers);

            return pageGroup;
        }
    }
}
