namespace Autodesk.Catalyst.UI.Common.Commands.View
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.UI.Common.Commands.Base;

    #region class CommandOrientCamera

    /// <summary>
    /// Camera orientation base class
    /// </summary>
    internal abstract class CommandOrientCamera : CommandForModel
    {
        #region Public Constructors

        /// <summary>
        /// The class constructor
        /// </summary>
        public CommandOrientCamera(Application application)
            : base(application)
        {
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Wraps the view change and fit in a single camera transition. The grid-aligned view
        /// applies only to 3D sheets; other sheets are only fitted.
        /// </summary>
        protected void Orient(CameraView view)
        {
            Camera camera = ModelDocument.ActiveModelSheet.ActiveCamera;
            camera.BeginTransition();
            ModelSheet3D modelSheet3D = ModelDocument.ActiveModelSheet as ModelSheet3D;
            if (modelSheet3D != null)
            {
                camera.View(view, modelSheet3D.ActiveGrid);
            }
            camera.Fit();
            camera.EndTransition();
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Unlike the base, this only checks that a document is active and is a ModelDocument,
        /// and ignores base.Enabled.
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return null != base.Application.ActiveDocument && null != ModelDocument;
            }
        }

        /// <summary>
        /// Non-exclusive, so it can run while another command is active.
        /// </summary>
        public override bool IsExclusive()
        {
            return false;
        }

        #endregion
    }

    #endregion
}
