/*
 * Puts the application into a restricted auto explode mode and later takes it back out. On entry
 * it hides most heads-up displays of the active document's default window and hooks document
 * deactivation, context menu and marking menu events. It also suspends all commands except a fixed
 * list, and re-enables chosen ribbon buttons bound to the empty model command by clearing their
 * handler. Exit restores handlers from the dictionaries entry filled, shows the hidden displays
 * again, resumes commands and unhooks the same events. The recorded buttons, menu items and hidden
 * displays are the state shared between the two calls.
 */
namespace Autodesk.Catalyst.Novastar.UI.Explode.Commands
{
    using System.Collections.Generic;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Framework.Contexts;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.OverlayControls.Events;
    using Autodesk.Catalyst.Components.OverlayControls.Menus;
    using Autodesk.Catalyst.Components.OverlayControls.Windows;
    using Autodesk.Catalyst.UI.Common.HUDs;
    using Names = Autodesk.Catalyst.Components.Interfaces.Names;

    /// <summary>
    /// Holds what must be undone between EnterAutoExplodeMode and ExitAutoExplodeMode, and works
    /// through the interactor passed to the constructor for the application, document and ending
    /// the command.
    /// </summary>
    internal class AutoExplodeMode
    {
        #region Constants

        /// <summary>
        /// Command names resumed after SuspendAll, so that file, help, navigation and done/cancel
        /// stay usable. A name not present in the command manager is skipped without error.
        /// </summary>
        private static readonly IList<string> msCommandsNeedEnabled = new List<string>
        {
            // File commands.
            Names.Commands.CommandFileClose,
            Names.Commands.CommandCloseAll,
            Names.Commands.CommandExit,
            Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileSave, 
            Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileSaveAs,

            // Help commands.
            Names.Commands.CommandHelp,
            Names.Commands.CommandCIP,
            Names.Commands.CommandAbout,
        
            // Navigation wheels.
            Names.Commands.CommandACShowFullMini,
            Names.Commands.CommandACShowFullWheel,
            Names.Commands.CommandACShowLastWheel,
            Names.Commands.CommandACShowMotion,
            Names.Commands.CommandACShowObjectMini,
            Names.Commands.CommandACShowObjectWheel,
            Names.Commands.CommandACShowTourMini,
            Names.Commands.CommandACShowTourWheel,
            
            // Navigation behavior.
            Names.Commands.CommandOrientOrbit,
            Names.Commands.CommandConstrainedOrbit,
            Names.Commands.CommandLookAt,
            Names.Commands.CommandZoom,
            Names.Commands.CommandZoomFit,
            Names.Commands.CommandZoomSelected,
            Names.Commands.CommandZoomWindow,
            Names.Commands.CommandZoomPan,
            Names.Commands.CommandZoomPanCMB,
            Names.Commands.CommandZoomPanDown,
            Names.Commands.CommandZoomPanLeft,
            Names.Commands.CommandZoomPanRight,
            Names.Commands.CommandZoomPanUp,
            Names.Commands.CommandViewHome,
            
            // Commit or cancel the current operation.
            Names.Commands.CommandDone,
            Names.Commands.CommandCancel,
        };

        // Buttons bound to the empty command that are enabled during auto explode, identified by their unique identifiers.
        private static readonly ICollection<string> msButtonsNeedEnabled = new Set<string>
        {
            Autodesk.Catalyst.Novastar.UI.Explode.PlugIn.Globals.CommandAutoExplode,
            Names.Commands.CommandACShowLastWheel,
            Names.Commands.CommandOrientOrbit,
        };

        #endregion
        
        #region Fields

        // Record the replaced handlers for restorance.
        private Dictionary<RibbonControlButton, Command> mButtonsNeedRestore = new Dictionary<RibbonControlButton, Command>();
        /// <summary>
        /// Exit writes each stored command back as the item's handler and then empties this
        /// dictionary, as it does for the buttons.
        /// </summary>
        private Dictionary<ApplicationMenuItem, Command> mMenuItemsNeedRestore = new Dictionary<ApplicationMenuItem, Command>();

        // Hide all other HUDs to prevent command conflicts.
        private IList<HeadsUpDisplay> mDisabledHUDs = new List<HeadsUpDisplay>();

        /// <summary>
        /// Source of the Application property, the document whose drawing is suspended, and End,
        /// which is called when the document is deactivated.
        /// </summary>
        private CommandAutoExplodeInteractor mInteractor;

        #endregion
        
        #region Constructor

        /// <summary>
        /// The interactor is stored as given; every later member reaches the application and
        /// document through it.
        /// </summary>
        public AutoExplodeMode(CommandAutoExplodeInteractor interactor)
        {
            mInteractor = interactor;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Order matters: displays are captured and hidden first, events hooked, then commands
        /// suspended and selectively resumed before UpdateUI, and only then are the ribbon buttons
        /// adjusted.
        /// </summary>
        public void EnterAutoExplodeMode()
        {
            // Fills mDisabledHUDs, which ShowOthers later replays and clears.
            HideOthers();

            DocumentEvents documentEvents = this.Application.EventManager.DocumentEvents;
            // Leaving the document ends the interactor rather than staying in the restricted mode.
            documentEvents.OnDocumentEventDeactivated += documentEvents_OnDocumentEventDeactivated;

            // In auto explode, the context menu offers only the auto explode command.
            ContextMenuEvents contextMenuEvents = this.Application.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource += contextMenuEvents_OnContextMenuEventQuerySource;
            contextMenuEvents.OnContextMenuEventQueryContents += contextMenuEvents_OnContextMenuEventQueryContents;

            // Suppress the marking menu.
            AirMenuEvents airMenuEvents = this.Application.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
            // The air menu events are looked up by name and cast with as, so they may be absent;
            // then the marking menu is left unhooked here and in Exit.
            if (null != airMenuEvents)
            {
                airMenuEvents.OnQueryMarkingMenuPermitted += this.AirMenuEvents_OnQueryMarkingMenuPermitted;
            }

            CommandManager commandManager = this.Application.CommandManager;
            
            // Suspend all the commands and reserve a portion for exploring the model.
            commandManager.SuspendAll();
            
            // TryGetValue avoids an exception for names the manager does not know; a found entry
            // that is null is also skipped.
            foreach (string commandName in msCommandsNeedEnabled)
            {
                Command command = null;
                bool found = commandManager.Commands.TryGetValue(commandName, out command);
                if (found && null != command)
                {
                    command.Suspended = false;
                }            
            }
    
            // Refreshes the UI so it reflects the suspended and resumed commands before any button
            // is changed.
            commandManager.UpdateUI();

            {
                Command commandEmptyForModel = null;
                // If the empty model command is not registered, no button is touched and nothing
                // is recorded for restore.
                if (commandManager.Commands.TryGetValue(Names.Commands.CommandEmptyForModel, out commandEmptyForModel))
                {
                    // As soon as all buttons with command named CommandEmptyForModel and unique identitifier given by
                    // msButtonsNeedEnabled are found, we want to stop and move on. 
                    bool found = false;
                    foreach (ControlContext controlContext in this.Application.ControlManager.ControlContexts)
                    {
                        ControlDefinitions controlDefinitions = controlContext.ControlDefinitions;
                        RibbonControls ribbonControls = controlDefinitions.RibbonControls;
                        foreach (RibbonControl ribbonControl in ribbonControls)
                        {
                            RibbonControlButton button = ribbonControl as RibbonControlButton;
                            // All three tests must pass: a button with a listed identifier but a
                            // different handler, or a button with the empty handler but an
                            // unlisted identifier, is left as it is.
                            if (null != button && button.Handler == commandEmptyForModel && msButtonsNeedEnabled.Contains(button.UniqueIdentifier))
                            {
                                // Dictionary.Add throws if the same button instance is added
                                // twice. The stored command is what Exit puts back as the handler.
                                mButtonsNeedRestore.Add(button, commandEmptyForModel);
                                
                                // Unhook the custom command handler.
                                button.Handler = null;
                                
                                // Enable the button.
                                button.Enabled = true;

                                // Stop the lookup once all buttons have been found.
                                if (mButtonsNeedRestore.Count == msButtonsNeedEnabled.Count)
                                {
                                    found = true;
                                    break;
                                }
                            };
                        }

                        // The inner break only leaves the ribbon loop; this flag also stops the
                        // walk over the remaining control contexts.
                        if (found)
                        {
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Undoes EnterAutoExplodeMode: handlers are written back before commands resume and before
        /// the event handlers are removed.
        /// </summary>
        public void ExitAutoExplodeMode()
        {
            ShowOthers();
            
            // Restore the custom handlers previously hooked up.
            foreach (KeyValuePair<RibbonControlButton, Command> buttonNeedsRestore in mButtonsNeedRestore)
            {
                buttonNeedsRestore.Key.Handler = buttonNeedsRestore.Value;
            }

            foreach (KeyValuePair<ApplicationMenuItem, Command> menuItemNeedsRestore in mMenuItemsNeedRestore)
            {
                menuItemNeedsRestore.Key.Handler = menuItemNeedsRestore.Value;
            }

            // Emptying the records lets a later entry start fresh instead of restoring stale
            // buttons.
            mButtonsNeedRestore.Clear();
            mMenuItemsNeedRestore.Clear();
            
            // Resume all the commands.
            CommandManager commandManager = this.Application.CommandManager;
            // Resumes every command, including those that were suspended before entry.
            commandManager.ResumeAll();

            // Update the UI accordingly.
            commandManager.UpdateUI();

            // Remove the old document event handler.
            DocumentEvents documentEvents = this.Application.EventManager.DocumentEvents;
            // Removal uses the same method group that was added, so the matching subscription is
            // taken off.
            documentEvents.OnDocumentEventDeactivated -= documentEvents_OnDocumentEventDeactivated;

            // Remove the old context menu event handler.
            ContextMenuEvents contextMenuEvents = this.Application.EventManager.ContextMenuEvents;
            contextMenuEvents.OnContextMenuEventQuerySource -= contextMenuEvents_OnContextMenuEventQuerySource;
            contextMenuEvents.OnContextMenuEventQueryContents -= contextMenuEvents_OnContextMenuEventQueryContents;

            // Remove the old air menu event handler.
            AirMenuEvents airMenuEvents = this.Application.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
            if (null != airMenuEvents)
            {
                airMenuEvents.OnQueryMarkingMenuPermitted -= this.AirMenuEvents_OnQueryMarkingMenuPermitted;
            }
        }

        #endregion 

        #region Private methods
        /// <summary>
        /// Shows each display recorded by HideOthers between DrawSuspend and DrawResume(false),
        /// then forgets them so they are not shown twice.
        /// </summary>
        private void ShowOthers()
        {
            mInteractor.Document.DrawSuspend();
            foreach (HeadsUpDisplay hud in mDisabledHUDs)
            {
                hud.Show();
            }

            mInteractor.Document.DrawResume(false);
            mDisabledHUDs.Clear();
        }

        /// <summary>
        /// Collects every display of the active document's default window except WindowControls,
        /// MenuWindow and MarkingMenu, then hides the collected ones while drawing is suspended.
        /// Items are appended, so the list also keeps anything left in it before.
        /// </summary>
        private void HideOthers()
        {
            foreach (HeadsUpDisplay hud in this.Application.ActiveDocument.DefaultWindow.HeadsUpDisplays)
            {
                if (!(hud is WindowControls) && !(hud is MenuWindow) && !(hud is MarkingMenu))
                {
                    mDisabledHUDs.Add(hud);
                }
            }

            // The document is taken from the interactor, while the displays come from the
            // application's active document.
            mInteractor.Document.DrawSuspend();
            foreach (HeadsUpDisplay hud in mDisabledHUDs)
            {
                hud.Hide();
            }

            mInteractor.Document.DrawResume(false);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Reads through to the interactor each time rather than caching the application.
        /// </summary>
        private Application Application
        {
            get { return mInteractor.Application; }
        }

        #endregion

        #region Events

        #region DocumentEvents

        /// <summary>
        /// Ending the interactor is the only reaction to deactivation here.
        /// </summary>
        private void documentEvents_OnDocumentEventDeactivated(DocumentEventContext context)
        {
            mInteractor.End();
        }

        #endregion

        #region ContextMenu

        /// <summary>
        /// Canvas triggers get an empty source, reusing one already set; any other trigger gets a
        /// null source so no menu is built for it.
        /// </summary>
        private void contextMenuEvents_OnContextMenuEventQuerySource(ContextMenuEventQuerySourceContext context)
        {
            ContextMenuCanvasTrigger contextMenuCanvasTrigger = context.Trigger as ContextMenuCanvasTrigger;
            if (null != contextMenuCanvasTrigger)
            {
                // Rebuild and update the context menu.
                ContextMenuEmptySource contextMenuEmptySource = context.Source as ContextMenuEmptySource;
                if (null == contextMenuEmptySource)
                {
                    context.Source = new ContextMenuEmptySource();
                }
            }
            else
            {
                // Don't show the context menu for non canvas.
                context.Source = null;
            }
        }

        /// <summary>
        /// With a source that is not the empty source, every control is removed. With the empty
        /// source, only the auto explode control is kept: for example, three controls including it
        /// become one. If it is not among them, the list stays as it is.
        /// </summary>
        private void contextMenuEvents_OnContextMenuEventQueryContents(ContextMenuEventQueryContentsContext context)
        {
            ContextMenuEmptySource contextMenuEmptySource = context.Source as ContextMenuEmptySource;
            if (null == contextMenuEmptySource)
            {
                context.RibbonControls.Clear();
                return;
            }

            RibbonControl dataExplodeRibbonControl = null;
            foreach (RibbonControl ribbonControl in context.RibbonControls)
            {
                if (ribbonControl.UniqueIdentifier == Autodesk.Catalyst.Novastar.UI.Explode.PlugIn.Globals.CommandAutoExplode)
                {
                    dataExplodeRibbonControl = ribbonControl;
                    break;
                }
            }

            if (null != dataExplodeRibbonControl)
            {
                context.RibbonControls.Clear();
                context.RibbonControls.Add(dataExplodeRibbonControl);
            }
        }
        #endregion

        #region Air menu event handler

        /// <summary>
        /// Refuses every marking menu request for as long as this handler is attached.
        /// </summary>
        private void AirMenuEvents_OnQueryMarkingMenuPermitted(MarkingMenuQueryContext context)
        {
            context.IsPermitted = false;
        }
        #endregion

        #endregion
    }
}
