using System.Drawing;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.UI.Common.Properties;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Commands = Autodesk.Catalyst.Components.Interfaces.Names.Commands;

    /// <summary>
    /// A Model Page Command for Camera Zoom Pan fuction.
    /// </summary>
    class CommandZoomPan : CommandForViewing
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this command object.
        /// </summary>
        public CommandZoomPan(Application application) : this(application, true) { }

        protected CommandZoomPan(Application application, bool needMouseEvent)
            : base(application) { }

        #endregion

        #region ClientCommand properties
        /// <summary>
        /// Used to ensure that multiple copies of the same "Command" do not exist.  
        /// If the same unique identifier is invoked a second time, the CommandManager 
        /// will return the first instance. 
        /// </summary>
        public override string UniqueIdentifier { get { return Commands.CommandZoomPan; } }

        #endregion

        /// <summary>
        /// Called when the command has been executed.
        /// </summary>
        protected override void OnExecute()
        {
            CommandZoomPanInteractor interactor = new CommandZoomPanInteractor(Application, ModelDocument, this);

            interactor.Begin();
        }

        /// <summary>
        /// Since this command is not a ConnectedItem, define our own Enabled property. 
        /// This is used to Enable the Ribbon button and will be called just before the 
        /// button is drawn when the page is activated.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                // The command is disabled whenever there is no active document, whatever the base
                // class allows.
                return base.Enabled && (null != Application.ActiveDocument);
            }
        }

        /// <summary>
        /// Zoom pan command should not be exclusive. As if it is, when using this command we could not
        /// change color for example.
        /// </summary>
        /// <returns>False always.</returns>
        public override bool IsExclusive()
        {
            return false;
        }

        /// <summary>
        /// The description of this command.
        /// </summary>
        public override string Description
        {
            get
            {
                return Resources.CommandZoomPanDescription;
            }
        }

        /// <summary>
        /// Get the next cursor position
        /// </summary>
        /// <param name="context"></param>
        /// <param name="lastCursorPosition"></param>
        internal Point OnMouseMove(MouseEventContext context, Point lastCursorPosition)
        {
            ModelDocument.ActiveModelSheet.ActiveCamera.Dolly(
                new Point2d(lastCursorPosition), new Point2d(context.MouseEventArgs.Location));

                // Redraws after every move, so the view follows the cursor continuously.
                ModelDocument.Draw();

            return context.MouseEventArgs.Location;
        }
    }
}
