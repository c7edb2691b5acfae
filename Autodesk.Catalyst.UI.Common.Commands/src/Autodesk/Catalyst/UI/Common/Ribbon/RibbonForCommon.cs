/*
 * Builds ribbon content for the shared commands. Each button is created through ControlDefinitions
 * under a command id, given its text and icon from Resources, and wired to the command object
 * found under an id in the application's CommandManager. Create runs the clipboard and canvas
 * builders for their effect on the definitions. CreateSignInPage returns null when the identity
 * service is absent. Otherwise it builds a hidden sign-in page, puts the sign-in button on the
 * quick access toolbar and, when a target menu item exists, adds sign-in and sign-out entries
 * under it. CreateCommonInteractorOptions returns a contextual category holding Done and Cancel.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Interfaces.Controls.Handlers;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.PlugIn;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Ribbon
{
    using Commands = Autodesk.Catalyst.Components.Interfaces.Names.Commands;

    /// <summary>
    /// Common implements these commands and ribbon content.
    /// </summary>
    internal class RibbonForCommon
    {
        /// <summary>
        /// Builds four buttons and returns a group holding them in Paste, Cut, Copy, Delete order.
        /// That order is set only by the Add calls at the end, not by the order in which the
        /// buttons are created.
        /// </summary>
        internal static RibbonPageGroup CreateClipboardGroup(ControlDefinitions controlDefinitions, Application application)
        {
            // Define Paste button.
            RibbonControlButton pasteButton = controlDefinitions.CreateRibbonControlButton(
                Commands.CommandPaste);
            pasteButton.Text = Resources.RibbonControlPaste;
            pasteButton.Icon = Resources.element_paste;
            // The cast is direct, so a command under this id that does not implement
            // IRibbonControlButtonHandler throws InvalidCastException here. Every button handler
            // assignment in this class has the same requirement.
            pasteButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandPaste];

            // Define Cut button.
            RibbonControlButton cutButton = controlDefinitions.CreateRibbonControlButton(
                Commands.CommandCut);
            cutButton.Text = Resources.RibbonControlCut;
            cutButton.Icon = Resources.element_cut_to_clipboard;
            cutButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandCut];

            // Define Copy button.
            RibbonControlButton copyButton = controlDefinitions.CreateRibbonControlButton(
                Commands.CommandCopy);
            copyButton.Text = Resources.RibbonControlCopy;
            copyButton.Icon = Resources.element_copy_to_clipboard;
            copyButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandCopy];

            // Define Delete button.
            RibbonControlButton deleteButton = controlDefinitions.CreateRibbonControlButton(
                Commands.CommandDelete);
            deleteButton.Text = Resources.RibbonControlDelete;
            deleteButton.Icon = Resources.element_delete;
            deleteButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandDelete];

            // Create the Clipboard group.
            RibbonPageGroup clipboardGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Model-Clipboard");
            clipboardGroup.Text = Resources.RibbonGroupClipboard;
            // Add order fixes the left-to-right order of the controls in the group, so reordering
            // these calls moves the buttons.
            clipboardGroup.Controls.Add(pasteButton);
            clipboardGroup.Controls.Add(cutButton);
            clipboardGroup.Controls.Add(copyButton);
            clipboardGroup.Controls.Add(deleteButton);

            return clipboardGroup;
        }

        /// <summary>
        /// Creates the common ribbon content.
        /// </summary>
        internal static void Create(ControlContext context, Application application)
        {
            // Both builders take the definitions object rather than the context, so only
            // ControlDefinitions is pulled out here.
            ControlDefinitions CD = context.ControlDefinitions;

            // The returned clipboard group is not kept or attached to any page here.
            CreateClipboardGroup(CD, application);
            CreateCanvasButtons(CD, application);
        }

        /// <summary>
        /// Builds the New Canvas and Place Canvas buttons; the image commands' ribbon takes them
        /// by their ids, and the placing cursor shows the icon of the button of its command.
        /// </summary>
        internal static void CreateCanvasButtons(ControlDefinitions controlDefinitions, Application application)
        {
            // Both canvas buttons use the same Canvas icon and are not added to any group in this
            // method.
            RibbonControlButton newCanvasButton = controlDefinitions.CreateRibbonControlButton(Commands.CommandNewCanvas);
            newCanvasButton.Text = Resources.RibbonControlNewCanvas;
            newCanvasButton.Icon = Resources.Canvas;
            newCanvasButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandNewCanvas];

            RibbonControlButton placeCanvasButton = controlDefinitions.CreateRibbonControlButton(Commands.CommandPlaceCanvas);
            placeCanvasButton.Text = Resources.RibbonControlPlaceCanvas;
            placeCanvasButton.Icon = Resources.Canvas;
            // As with the other buttons, a missing handler interface on the command makes this
            // cast throw.
            placeCanvasButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandPlaceCanvas];
        }

        internal static RibbonPage CreateSignInPage(ControlDefinitions controlDefinitions, Application application)
        {
            // Using `as` turns a missing service, or one of another type, into null rather than an
            // exception.
            IdentityAndStorageService identityAndStorageService = application.ServiceManager.GetService(IdentityAndStorageService.IdentityAndStorageServiceType) as IdentityAndStorageService;

            if (null == identityAndStorageService)
            {
                // Callers get null instead of a page whenever the identity service is unavailable,
                // so they must check the result before adding it.
                return null;
            }

            // SignIn Page
            RibbonPage signInPage = controlDefinitions.CreateRibbonPage("Catalyst-Page-SignIn");
            // The page starts hidden, and nothing in this method makes it visible.
            signInPage.Visible = false;
            signInPage.Text = Resources.SignIn;
            signInPage.Order = 65541u;

            RibbonPageGroup pageGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Signin");
            pageGroup.Text = Resources.SignIn;
            signInPage.Groups.Add(pageGroup);

            // The button is created under Globals.CommandSignIn, but at 120 its handler is looked
            // up under Commands.CommandSign, a different name.
            RibbonControlButton signInButton = controlDefinitions.CreateRibbonControlButton(Globals.CommandSignIn);
            pageGroup.Controls.Add(signInButton);
            signInButton.Icon = Resources.SignedOut;
            signInButton.ShowImage = true;

            // The tooltip is only added when the button has none. If the definitions return a
            // button that already carries tooltips for this id, no duplicate is added.
            if (signInButton.ToolTips.Count == 0)
            {
                FullToolTip toolTip = new FullToolTip();
                toolTip.Title = Resources.TooltipTitleNotSignedIn;
                toolTip.Content = Resources.TooltipContentNotSignedIn;
                signInButton.ToolTips.Add(toolTip);
            }

            // The handler is set before the button goes onto the quick access toolbar below.
            signInButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandSign];
            signInButton.Text = Resources.SignIn;
            // The same button instance now appears both in the page group and on the quick access
            // toolbar.
            application.QuickAccessToolBar.AddStandardItem(signInButton);

            // The parent menu item is found by a fixed id. If it is missing or is not an
            // ApplicationMenuItem, the sign-in and sign-out entries are skipped but the page is
            // still returned.
            ApplicationMenuItem applicationMenuItem = application.ApplicationMenu.GetApplicationMenuItemById("AppliationMenu-JALRANIXAccounts") as ApplicationMenuItem;
            if (null != applicationMenuItem)
            {
                ApplicationMenuItem subApplicationMenuItem = controlDefinitions.CreateApplicationMenuItem(Globals.CommandSignIn);
                subApplicationMenuItem.Text = Resources.SignIn;
                subApplicationMenuItem.Icon = Resources.SignInIcon;
                subApplicationMenuItem.Description = Resources.SignInDescription;
                // Menu items are cast to IRibbonControlMenuItemHandler, not the button handler
                // interface. The command under this id must implement it, or the cast throws.
                subApplicationMenuItem.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[Commands.CommandSignIn];
                applicationMenuItem.Items.Add(subApplicationMenuItem);

                ApplicationMenuItem subApplicationMenuItem1 = controlDefinitions.CreateApplicationMenuItem(Globals.CommandSignOut);
                subApplicationMenuItem1.Text = Resources.SignOut;
                subApplicationMenuItem1.Icon = Resources.SignOutIcon;
                subApplicationMenuItem1.Description = Resources.SignOutDescription;
                // The sign-out entry follows the sign-in entry, so it is listed after it under the
                // parent item.
                subApplicationMenuItem1.Handler = (IRibbonControlMenuItemHandler)application.CommandManager.Commands[Commands.CommandSignOut];
                applicationMenuItem.Items.Add(subApplicationMenuItem1);
            }

            // Reached with the page whether or not the application menu entries were added.
            return signInPage;

        }
        /// <summary>
        /// Create Interactor common Options
        /// {Done,Cancel}
        /// </summary>
        /// <param name="controlDefinitions"></param>
        /// <param name="application"></param>
        /// <returns></returns>
        internal static RibbonPageCategory CreateCommonInteractorOptions(ControlDefinitions controlDefinitions, Application application)
        {
            // The category holds one page with one group. Done and Cancel are its only controls.
            RibbonPageCategory contextualTab = controlDefinitions.CreateRibbonPageCategory("Catalyst-Interactor-Options");

            // Interactor option Page
            RibbonPage signInPage = controlDefinitions.CreateRibbonPage("Catalyst-Page-InteractorOption");
            signInPage.Text = Resources.RibbonPage_InteractorOptionsGeneral;
            // The page is marked as both contextual and merged contextual.
            signInPage.IsContextualPage = true;
            signInPage.IsMergedContextualPage = true;

            RibbonPageGroup pageGroup = controlDefinitions.CreateRibbonPageGroup("Catalyst-Group-Interactor-General");
            pageGroup.Text = Resources.RibbonPage_InteractorOptionsGeneral;
            // The leading 0 is an empty flag value. The two collapse styles are OR-ed into it and
            // cast back to RibbonResizeStyles, so the group may collapse either to a rich tooltip
            // or to a popup.
            pageGroup.ResizeStyle = (RibbonResizeStyles)(0 |
                                                         RibbonResizeStyles.CollapseToRichTooltip |
                                                         RibbonResizeStyles.CollapseToPopup);

            // Add Done button
            RibbonControlButton doneButton = controlDefinitions.CreateRibbonControlButton(Commands.CommandDone);
            doneButton.Text = Resources.RibbonButton_Done;
            doneButton.Icon = Resources.Operation_Done;
            // The handler comes from the command registered under Commands.CommandDone, the same
            // id the button was created with.
            doneButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandDone];

            // Add Cancel button
            RibbonControlButton cancelButton = controlDefinitions.CreateRibbonControlButton(Commands.CommandCancel);
            cancelButton.Text = Resources.RibbonButton_Cancel;
            cancelButton.Icon = Resources.Operation_Cancel;
            cancelButton.Handler = (IRibbonControlButtonHandler)application.CommandManager.Commands[Commands.CommandCancel];

            // Add These button
            pageGroup.Controls.Add(doneButton);
            // Done is added before Cancel, which sets their order in the group.
            pageGroup.Controls.Add(cancelButton);
            signInPage.Groups.Add(pageGroup);
            // The page is attached only after its group is filled, so the returned category is
            // complete when handed back.
            contextualTab.Pages.Add(signInPage);
            return contextualTab;
        }
    }
}
