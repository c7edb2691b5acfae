/*
 * Opens a background dialog for the active 3D sheet and applies each background the dialog
 * reports. The change handler sets the renderer's environment from an environment background, or
 * clears it for any other kind. It then stores the new background as the sheet's active value,
 * fires a background-changed event carrying the old background, and requests a redraw of the
 * default model window. OnBeginBackgroundChanged and OnEndBackgroundChanged bracket that work as
 * empty virtual hooks for derived commands. The command is repeatable and enabled only when the
 * active sheet is 3D.
 */
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Environments;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Controls.Dialog;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.UI.Common.Commands.View
    {
    /// <summary>
    /// Provides functionality for the CommandViewBackground.
    /// </summary>
    public class CommandViewBackground : CommandForModel
        {
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="application">An instance of the application.</param>
        public CommandViewBackground(Application application) :
            base(application)
            { }

        public override string UniqueIdentifier
            {
            get { return Names.Commands.CommandViewBackground; }
            }

        public override bool Repeatable
            {
            get { return true; }
            }

        /// <summary>
        /// When overridden in a derived class, executes the contents of OnExecute.
        /// </summary>
        protected override void OnExecute()
            {
            // Execution stops without a message when the active document is not a ModelDocument or
            // its active sheet is not 3D.
            ModelDocument document = Application.ActiveDocument as ModelDocument;
            if (document == null)
                return;

            ModelSheet3D sheet3 = document.ActiveSheet as ModelSheet3D;
            if (sheet3 == null)
                return;

            BackgroundDialog backgroundDialog = new BackgroundDialog(sheet3, true);
            // The handler is attached before the modal dialog opens, so any change the dialog
            // raises while open reaches the sheet.
            backgroundDialog.OnBackgroundChanged += backgroundDialog_OnBackgroundChanged;

            if (backgroundDialog.ShowDialog() != System.Windows.Forms.DialogResult.None)
                backgroundDialog.OnBackgroundChanged -= backgroundDialog_OnBackgroundChanged;
            }

        private void backgroundDialog_OnBackgroundChanged(BackgroundChangedEventArgs args)
            {
            // The sheet is read from the application instance's active document when the event
            // fires, not taken from the sheet passed to the dialog.
            ModelSheet3D sheet3D = Application.ApplicationInstance.ActiveDocument.ActiveSheet as ModelSheet3D;
            Renderer renderer = sheet3D.ActiveCamera.Window.Renderer;
            // The begin hook runs before any renderer or sheet change; the end hook runs last,
            // after the redraw request.
            OnBeginBackgroundChanged();

            if (renderer != null)
                {
                // For an environment background, the environment is looked up by its id and the
                // scene lighting is marked dirty after it changes. For any other background, an
                // existing environment is cleared.
                EnvironmentBackground envBackground = args.Background as EnvironmentBackground;

                if (envBackground != null)
                    {
                    IEnvironment env = Autodesk.Catalyst.Components.Environments.Environments.Instance.GetById(envBackground.EnvironmentId);
                    renderer.Environment = env;
                    sheet3D.Scene.Lighting.SetDirty();
                    }
                else if (renderer.Environment != null)
                    {
                    renderer.Environment = null;
                    }
                }

            // The old value is captured before the assignment so the event context can report what
            // was replaced.
            IBackground oldBackground = sheet3D.Background.ActiveValue;
            sheet3D.Background.ActiveValue = args.Background;

            // Post timing: the event fires after the sheet's active background has already
            // changed.
            EventContext eventContext = new EventContext(Application, oldBackground, Components.Interfaces.Framework.Events.EventContextTiming.Post, ModelDocument);
            Application.EventManager.BackgroundEvents.FireBackgroundChanged(eventContext);

            ModelWindow modelWindow = Application.ApplicationInstance.ActiveDocument.DefaultWindow as ModelWindow;
            if (null != modelWindow)
                {
                // The redraw is requested only when the default window is a ModelWindow; otherwise
                // no redraw is requested here.
                modelWindow.DrawLater();
                }
            OnEndBackgroundChanged();
            }

        /// <returns>True if clearing; false if toggling.</returns>
        public override bool IsExclusive()
            {
            return false;
            }


        public override bool Enabled
            {
            get
                {
                // Disabled when there is no document, no active sheet, or a sheet that is not 3D,
                // matching the checks in OnExecute.
                if (base.Enabled && ModelDocument != null && ModelDocument.ActiveSheet != null && ModelDocument.ActiveSheet as ModelSheet3D != null)
                    {
                    return true;
                    }
                return false;
                }
            }


        /// <summary>
        /// Empty hook called at the start of each background change; override it to act before the
        /// renderer and sheet are updated.
        /// </summary>
        protected virtual void OnBeginBackgroundChanged()
            {
            }


        /// <summary>
        /// Empty hook called at the end of each background change, after the event has fired and
        /// the redraw was requested.
        /// </summary>
        protected virtual void OnEndBackgroundChanged()
            {
            }
        }
    }
