/*
 * Builds the storyboard editor's ribbon controls through a context's control definitions.
 * CreateRibbonGroup assembles the Storyboard group, and AddToHomePage attaches it to the model
 * commands' Home page. CreateContextMenuControls makes context-menu buttons by identifier, and
 * GetControls later looks them up by identifier. Every button goes through CreateButton, which
 * keeps a control's identifier apart from the command that runs it, so several buttons can share
 * one handler and differ only by identifier or Tag. Handlers are looked up in the application's
 * command manager when each button is made, so a command registered later is not attached.
 */
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.PlugIn;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using CommandNames = Autodesk.Catalyst.Components.Interfaces.Names.Commands;
using PresenterGlobals = Autodesk.Catalyst.Novastar.PlugIns.StoryboardPresenter.PlugIn.Globals;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Ribbons
{
    /// <summary>
    /// The storyboard editor's controls: the Storyboard group of the Home page and the entries of
    /// the editor's context menus, each run by the command of its identifier.
    /// </summary>
    internal static class Storyboard
    {
        /// <summary>
        /// The Storyboard group: new snapshot, new storyboard, play, the view mode, the scope of
        /// edits and the view options.
        /// </summary>
        internal static RibbonPageGroup CreateRibbonGroup(ControlContext context, Application application)
        {
            ControlDefinitions definitions = context.ControlDefinitions;
            // The group is made and named through the context's definitions, under the plug-in's
            // group identifier.
            RibbonPageGroup group = definitions.CreateRibbonPageGroup(Globals.RibbonGroupStoryboard);
            group.Text = Resources.RibbonGroupStoryboard;
            group.KeyTip = "SB";

            group.Controls.Add(CreateButton(definitions, application, Globals.CreateSnapshotCommand, Globals.CreateSnapshotCommand, Resources.RibbonButtonCreateSnapshot, Resources.CreateSnapshot, RibbonControlSize.Large));
            group.Controls.Add(CreateButton(definitions, application, Globals.CreateStoryboardCommand, Globals.CreateStoryboardCommand, Resources.RibbonButtonCreateStoryboard, Resources.CreateStoryboard, RibbonControlSize.Large));
            // Play belongs to the presenter plug-in. The button is added only when that command is
            // registered, so without it the group has no play button.
            if (application.CommandManager.Commands.ContainsKey(PresenterGlobals.PlayCommand))
            {
                group.Controls.Add(CreateButton(definitions, application, PresenterGlobals.PlayCommand, PresenterGlobals.PlayCommand, Resources.RibbonButtonPlay, Resources.Play, RibbonControlSize.Large));
            }

            // The split button's identifier is the shared view-mode command name, not one of this
            // plug-in's own identifiers.
            RibbonControlSplitButton viewMode = definitions.CreateRibbonControlSplitButton(CommandNames.CommandStoryboardViewMode);
            viewMode.Text = Resources.RibbonButtonViewMode;
            viewMode.IsSynchronizedWithCurrentItem = true;
            viewMode.Items.Add(CreateButton(definitions, application, Globals.ThumbnailViewCommand, Globals.ThumbnailViewCommand, Resources.RibbonButtonThumbnailView, Resources.ThumbnailView, RibbonControlSize.Small));
            viewMode.Items.Add(CreateButton(definitions, application, Globals.ActionViewCommand, Globals.ActionViewCommand, Resources.RibbonButtonActionView, Resources.ActionView, RibbonControlSize.Small));
            group.Controls.Add(viewMode);

            RibbonControlSplitButton scope = definitions.CreateRibbonControlSplitButton(Globals.SnapshotSetScopeEditCommand);
            scope.Text = Resources.RibbonButtonScopeEdit;
            scope.IsSynchronizedWithCurrentItem = true;
            // scopes and scopeTexts are parallel arrays read at the same index. They must keep the
            // same length and matching order: the loop runs to scopes.Length, so a shorter
            // scopeTexts would throw and a reordered one would mislabel items.
            string[] scopes = { Globals.UniqueIdScopeEditSnapshotOnly, Globals.UniqueIdScopeEditSelected, Globals.UniqueIdWithinStoryboardAll,
                Globals.UniqueIdWithinStoryboardPreceding, Globals.UniqueIdWithinStoryboardFollowing, Globals.UniqueIdWithinDocumentAll,
                Globals.UniqueIdWithinDocumentPreceding, Globals.UniqueIdWithinDocumentFollowing };
            string[] scopeTexts = { Resources.ScopeEditSnapshotOnly, Resources.ScopeEditSelected, Resources.ScopeEditWithinStoryboardAll,
                Resources.ScopeEditWithinStoryboardPreceding, Resources.ScopeEditWithinStoryboardFollowing, Resources.ScopeEditWithinDocumentAll,
                Resources.ScopeEditWithinDocumentPreceding, Resources.ScopeEditWithinDocumentFollowing };
            for (int i = 0; i < scopes.Length; i++)
            {
                // Each item gets its own identifier, but all of them run
                // SnapshotSetScopeEditCommand with the same ScopeEdit image, so only the
                // identifier tells the items apart.
                scope.Items.Add(CreateButton(definitions, application, scopes[i], Globals.SnapshotSetScopeEditCommand, scopeTexts[i], Resources.ScopeEdit, RibbonControlSize.Small));
            }
            group.Controls.Add(scope);

            // Both view options share SetViewOptionCommand and pass no image, so CreateButton
            // shows them as text only.
            group.Controls.Add(CreateButton(definitions, application, Globals.UniqueIdViewOptionShowTiming, Globals.SetViewOptionCommand, Resources.ViewOptionShowTiming, null, RibbonControlSize.Small));
            group.Controls.Add(CreateButton(definitions, application, Globals.UniqueIdViewOptionShowCaption, Globals.SetViewOptionCommand, Resources.ViewOptionShowCaption, null, RibbonControlSize.Small));

            return group;
        }

        /// <summary>
        /// The group joins the Home page of the model commands, once every plug-in has made its
        /// user interface, when that page is there.
        /// </summary>
        internal static void AddToHomePage(RibbonPageGroup group, Application application)
        {
            // The context name and the page key are fixed strings. If either the context or the
            // page is absent, the group is simply not added and nothing is reported.
            const string modelCommands = "Autodesk.Catalyst.Novastar.UI.Commands";
            if (application.ControlManager.ControlContexts.Contains(modelCommands))
            {
                RibbonPage home = application.ControlManager.ControlContexts[modelCommands].ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"];
                // The Contains check keeps the group from being added twice if this method runs
                // more than once.
                if (home != null && !home.Groups.Contains(group))
                {
                    home.Groups.Add(group);
                }
            }
        }

        /// <summary>
        /// The entries of the context menus, kept in the control definitions under their
        /// identifiers: those of a snapshot, a storyboard and a transition, the durations and the
        /// accelerations.
        /// </summary>
        internal static void CreateContextMenuControls(ControlContext context, Application application)
        {
            ControlDefinitions definitions = context.ControlDefinitions;
            // The returned buttons are discarded here. These calls make the buttons under their
            // identifiers, and GetControls later looks them up by those identifiers.
            CreateButton(definitions, application, Globals.ActivateSnapshotCommand, Globals.ActivateSnapshotCommand, Resources.MenuActivateSnapshot, Resources.SnapshotActivate, RibbonControlSize.Small);
            CreateButton(definitions, application, Globals.SnapshotSetAsDefaultSettingCommand, Globals.SnapshotSetAsDefaultSettingCommand, Resources.MenuSetAsDefault, null, RibbonControlSize.Small);
            CreateButton(definitions, application, Globals.ExtractCameraCommand, Globals.ExtractCameraCommand, Resources.MenuExtractCamera, null, RibbonControlSize.Small);
            CreateButton(definitions, application, Globals.ActivateStoryboardCommand, Globals.ActivateStoryboardCommand, Resources.MenuActivateStoryboard, Resources.Storyboards, RibbonControlSize.Small);
            CreateButton(definitions, application, Globals.StoryboardReverseCommand, Globals.StoryboardReverseCommand, Resources.MenuReverse, null, RibbonControlSize.Small);
            CreateButton(definitions, application, Globals.ApplyDurationOverrideCommand, Globals.ApplyDurationOverrideCommand, Resources.MenuApplyDurationOverride, null, RibbonControlSize.Small);
            CreateButton(definitions, application, Globals.RemoveDurationOverrideCommand, Globals.RemoveDurationOverrideCommand, Resources.MenuRemoveDurationOverride, null, RibbonControlSize.Small);
            // The snapshot and transition entries reuse the MenuSetAsDefault text but have
            // distinct identifiers and commands.
            CreateButton(definitions, application, Globals.TransitionSetAsDefaultSettingCommand, Globals.TransitionSetAsDefaultSettingCommand, Resources.MenuSetAsDefault, null, RibbonControlSize.Small);

            // durations, durationTexts and seconds are parallel arrays indexed together, so all
            // three must keep the same length and order.
            string[] durations = { Globals.DurationZeroPointOneButtonText, Globals.DurationZeroPointTwoButtonText, Globals.DurationZeroPointFiveButtonText,
                Globals.DurationOneButtonText, Globals.DurationTwoButtonText, Globals.DurationFiveButtonText, Globals.DurationTenButtonText };
            string[] durationTexts = { Resources.DurationZeroPointOneButtonText, Resources.DurationZeroPointTwoButtonText, Resources.DurationZeroPointFiveButtonText,
                Resources.DurationOneButtonText, Resources.DurationTwoButtonText, Resources.DurationFiveButtonText, Resources.DurationTenButtonText };
            double[] seconds = { 0.1, 0.2, 0.5, 1.0, 2.0, 5.0, 10.0 };
            for (int i = 0; i < durations.Length; i++)
            {
                // Every duration button runs DurationCommand, and its Tag carries the seconds. For
                // example, i = 2 gives the button with identifier DurationZeroPointFiveButtonText
                // and Tag 0.5.
                CreateButton(definitions, application, durations[i], Globals.DurationCommand, durationTexts[i], null, RibbonControlSize.Small).Tag = seconds[i];
            }

            // accelerations, accelerationTexts, accelerationImages and kinds are four parallel
            // arrays of four entries each, read at the same index.
            string[] accelerations = { Globals.LinearAccelerationButtonText, Globals.AccelerationAccelerationButtonText, Globals.DecelerationAccelerationButtonText, Globals.SmoothAccelerationButtonText };
            string[] accelerationTexts = { Resources.LinearAccelerationButtonText, Resources.AccelerationAccelerationButtonText, Resources.DecelerationAccelerationButtonText, Resources.SmoothAccelerationButtonText };
            System.Drawing.Bitmap[] accelerationImages = { Resources.Acceleration_Linear, Resources.Acceleration_Accelerating, Resources.Acceleration_Decelerating, Resources.Acceleration_Smooth };
            TransitionAcceleration[] kinds = { TransitionAcceleration.Linear, TransitionAcceleration.Accelerating, TransitionAcceleration.Decelerating, TransitionAcceleration.Smooth };
            for (int i = 0; i < accelerations.Length; i++)
            {
                // All acceleration buttons run AccelerationCommand, and the Tag holds the
                // TransitionAcceleration kind; for example, i = 3 tags Smooth. Unlike the duration
                // buttons, these carry an image.
                CreateButton(definitions, application, accelerations[i], Globals.AccelerationCommand, accelerationTexts[i], accelerationImages[i], RibbonControlSize.Small).Tag = kinds[i];
            }
        }

        /// <summary>
        /// The defined controls of the identifiers, in their order.
        /// </summary>
        internal static RibbonControls GetControls(ControlContext context, params string[] identifiers)
        {
            // A new collection is built on each call, so an empty identifier list gives an empty
            // collection.
            RibbonControls controls = new RibbonControls();
            foreach (string identifier in identifiers)
            {
                RibbonControl control = context.ControlDefinitions.RibbonControls[identifier];
                // Lookups that return null are skipped, so the result can be shorter than the
                // identifier list while keeping the given order.
                if (control != null)
                {
                    controls.Add(control);
                }
            }
            return controls;
        }

        private static RibbonControlButton CreateButton(ControlDefinitions definitions, Application application, string identifier, string command, string text, System.Drawing.Bitmap image, RibbonControlSize size)
        {
            // identifier names the control in the definitions, and command selects the handler.
            // The two are equal for single-purpose buttons and differ where a group of buttons
            // shares one command.
            RibbonControlButton button = definitions.CreateRibbonControlButton(identifier);
            button.Text = text;
            button.RibbonControlSize = size;
            if (image != null)
            {
                // The same bitmap serves as both the small and the large image, so large and small
                // buttons show the same picture.
                button.Image = image;
                button.LargeImage = image;
            }
            else
            {
                // With no image, the image is hidden rather than left as an empty slot.
                button.ShowImage = false;
            }
            Command handler;
            // If the command is not registered, Handler stays unset and the button is still
            // returned without an error.
            if (application.CommandManager.Commands.TryGetValue(command, out handler))
            {
                button.Handler = handler;
            }
            return button;
        }
    }
}
