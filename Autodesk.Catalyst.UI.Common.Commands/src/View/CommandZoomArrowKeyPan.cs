using System;
using System.Drawing;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Commands = Autodesk.Catalyst.Components.Interfaces.Names.Commands;
    using Settings = Autodesk.Catalyst.Components.Interfaces.Names.Settings;

    /// <summary>
    /// A Model Page Command for Camera Zoom Pan fuction.
    /// </summary>
    public abstract class CommandZoomArrowKeyPan : CommandForViewing
    {
        /// <summary>
        /// Stays zero until a subclass sets it in OnUpdateOffSet; with a zero offset the start and
        /// end points match.
        /// </summary>
        protected Vector2d PanOffset = Vector2d.kZeroVec;
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this command object.
        /// </summary>
        public CommandZoomArrowKeyPan(Application application) : base(application)
        { }

        #endregion

        /// <summary>
        /// Called when the arrow key has been pressed.
        /// </summary>
        internal void OnArrowKeyDown()
        {
            Size modelWindowSize = ModelDocument.DefaultModelWindow.Size;
            Point2d pickStartPoint = new Point2d(modelWindowSize.Width/2.0, modelWindowSize.Height/2.0);
            Point2d pickEndPoint = new Point2d(pickStartPoint);

            // An axis whose offset is within the default tolerance of zero keeps the start
            // coordinate, so that axis does not move.
            if (!Tol.defaultTol.isZero(Math.Abs(PanOffset.x)))
            {
                pickEndPoint.x = pickStartPoint.x + PanOffset.x;
            }
            if (!Tol.defaultTol.isZero(Math.Abs(PanOffset.y)))
            {
                pickEndPoint.y = pickStartPoint.y + PanOffset.y;
            }

            Camera camera = ModelDocument.ActiveModelSheet.ActiveCamera;
            camera.Dolly(pickStartPoint, pickEndPoint);

            ModelDocument.Draw();
        }

        /// <summary>
        /// Called when the command has been executed.
        /// </summary>
        protected override void OnExecute()
        {
            CameraSettings cameraSetting = null;

            if (null != ModelDocument)
            {
                // Adds default camera settings when the document has none, so the lookup below
                // always finds an entry.
                if (!ModelDocument.Settings.Contains(Settings.CameraSettings.UniqueIdentifier))
                {
                    ModelDocument.Settings.Add(new CameraSettings(ModelDocument));
                }
                cameraSetting = ModelDocument.Settings[Settings.CameraSettings.UniqueIdentifier] as CameraSettings;
            }

            // With no document, or with arrow panning turned off in the camera settings, the
            // command does nothing and no interactor starts.
            if (null == cameraSetting || !cameraSetting.ArrowPanEnable)
            {
                return;
            }

            //Set offset distance
            OnUpdateOffSet();

            CommandZoomArrowKeyPanInteractor interactor =
                new CommandZoomArrowKeyPanInteractor(Application, ModelDocument, this);

            interactor.Begin();
        }

        public override bool IsInterrupting()
        {
            return false;
        }

        /// <summary>
        /// The default keeps PanOffset unchanged; each direction subclass sets its own offset.
        /// </summary>
        protected virtual void OnUpdateOffSet()
        { }
    }

    /// <summary>
    /// A Model Page Command for Camera Zoom Pan fuction.
    /// Pan Up
    /// </summary>
    class CommandZoomPanUp : CommandZoomArrowKeyPan
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this command object.
        /// </summary>
        public CommandZoomPanUp(Application application) : base(application)
        { }

        #endregion

        #region ClientCommand properties

        /// <summary>
        /// Used to ensure that multiple copies of the same "Command" do not exist.  
        /// If the same unique identifier is invoked a second time, the CommandManager 
        /// will return the first instance. 
        /// </summary>
        public override string UniqueIdentifier { get { return Commands.CommandZoomPanUp; } }

        #endregion

        /// <summary>
        /// Sets the pan offset for this direction.
        /// </summary>
        protected override void OnUpdateOffSet()
        {
            Size modelWindowSize = ModelDocument.DefaultModelWindow.Size;

            // One step is a twentieth of the window height. The float division keeps fractions, so
            // 610 pixels gives 30.5.
            double offset = modelWindowSize.Height / 20.0f;

            // A negative y moves the end point up from the center.
            PanOffset.set(0, -offset);
        }
    }

    /// <summary>
    /// A Model Page Command for Camera Zoom Pan fuction.
    /// Pan Left
    /// </summary>
    class CommandZoomPanLeft : CommandZoomArrowKeyPan
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this command object.
        /// </summary>
        public CommandZoomPanLeft(Application application) : base(application)
        { }

        #endregion

        #region ClientCommand properties

        /// <summary>
        /// Used to ensure that multiple copies of the same "Command" do not exist.  
        /// If the same unique identifier is invoked a second time, the CommandManager 
        /// will return the first instance. 
        /// </summary>
        public override string UniqueIdentifier { get { return Commands.CommandZoomPanLeft; } }

        #endregion

        /// <summary>
        /// Sets the pan offset for this direction.
        /// </summary>
        protected override void OnUpdateOffSet()
        {
            Size modelWindowSize = ModelDocument.DefaultModelWindow.Size;

            // One step is a twentieth of the window width; for example, 1000 pixels gives 50.
            double offset = modelWindowSize.Width / 20.0f;

            // A negative x moves the end point left from the center.
            PanOffset.set(-offset, 0);
        }
    }

    /// <summary>
    /// A Model Page Command for Camera Zoom Pan fuction.
    /// Pan Down
    /// </summary>
    class CommandZoomPanDown : CommandZoomArrowKeyPan
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this command object.
        /// </summary>
        public CommandZoomPanDown(Application application) : base(application)
        { }

        #endregion

        #region ClientCommand properties

        /// <summary>
        /// Used to ensure that multiple copies of the same "Command" do not exist.  
        /// If the same unique identifier is invoked a second time, the CommandManager 
        /// will return the first instance. 
        /// </summary>
        public override string UniqueIdentifier { get { return Commands.CommandZoomPanDown; } }

        #endregion

        /// <summary>
        /// Sets the pan offset for this direction.
        /// </summary>
        protected override void OnUpdateOffSet()
        {
            Size modelWindowSize = ModelDocument.DefaultModelWindow.Size;

            // The same step size as Up, a twentieth of the window height.
            double offset = modelWindowSize.Height / 20.0f;

            // A positive y moves the end point down from the center.
            PanOffset.set(0, offset);
        }
    }

    /// <summary>
    /// A Model Page Command for Camera Zoom Pan fuction.
    /// Pan Right
    /// </summary>
    class CommandZoomPanRight : CommandZoomArrowKeyPan
    {
        #region Constructors

        /// <summary>
        /// Constructs a new instance of this command object.
        /// </summary>
        public CommandZoomPanRight(Application application) : base(application)
        { }

        #endregion

        #region ClientCommand properties

        /// <summary>
        /// Used to ensure that multiple copies of the same "Command" do not exist.  
        /// If the same unique identifier is invoked a second time, the CommandManager 
        /// will return the first instance. 
        /// </summary>
        public override string UniqueIdentifier { get { return Commands.CommandZoomPanRight; } }

        #endregion

        /// <summary>
        /// Sets the pan offset for this direction.
        /// </summary>
        protected override void OnUpdateOffSet()
        {
            Size modelWindowSize = ModelDocument.DefaultModelWindow.Size;
            // The same step size as Left, a twentieth of the window width.
            double offset = modelWindowSize.Width / 20.0f;
            // A positive x moves the end point right from the center.
            PanOffset.set(offset, 0);
        }
    }
}
