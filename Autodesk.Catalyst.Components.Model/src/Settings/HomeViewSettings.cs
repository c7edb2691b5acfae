namespace Autodesk.Catalyst.Components.Model.Settings
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Objects;
    using SettingNames = Autodesk.Catalyst.Components.Interfaces.Names.Settings;

    /// <summary>
    /// Implements settings for a Home View.
    /// </summary>
    public class HomeViewSettings : DocumentSettings
    {
        /// <summary>
        /// The handle is assigned from a ModelDocument and read back through Target when the home
        /// view is applied.
        /// </summary>
        private StorageObjectHandle<ModelDocument> mDocument;
        private bool mFitToView = true;
        private StorageObjectHandle<Camera> mDefaultHomeView;
        private StorageObjectHandle<Camera> mHomeView;
        private bool mIsImported = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeViewSettings"/> class.
        /// </summary>
        /// <param name="context">The context with which this instance is registered.</param>
        public HomeViewSettings(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="HomeViewSettings"/> class.
        /// </summary>
        /// <param name="document">The document</param>
        public HomeViewSettings(ModelDocument document)
            : base(document)
        {
            mDocument = document;

            // mDefaultHomeView is always null at this point; the check only matters if a base
            // constructor could have set it. Without an active sheet the default view is created
            // lazily by DefaultHomeView instead.
            if (mDefaultHomeView == null && Document != null && Document.ActiveModelSheet != null)
            {
                Camera activeCamera = new Camera(Document.ActiveModelSheet);
                // The camera is marked dirty at creation so that the document save writes it out.
                activeCamera._StorageChangeState(StorageObjectStates.Dirty);
                // The default home view is the south-east isometric view at a factor of 1.0, the
                // same as the lazy path in DefaultHomeView.
                activeCamera.View(CameraView.ISOSouthEast, 1.0);
                mDefaultHomeView = activeCamera;
            }
        }

        /// <summary>
        /// Gets a reference to the document set on this settings
        /// </summary>
        public ModelDocument Document
        {
            get
            {
                return mDocument;
            }
        }

        /// <summary>
        /// Gets or sets a reference to the home view object 
        /// </summary>
        public Camera HomeView
        {
            get
            {
                // Until a home view has been set, callers get the default view, so HomeView never
                // returns null through this path.
                Camera homeView = (mHomeView == null) ? DefaultHomeView : mHomeView.Target;
                return homeView;
            }

            set
            {
                // The first assignment creates a separate camera and copies the values into it.
                // The caller's camera is never stored, so later changes to it do not move the home
                // view.
                if (mHomeView == null)
                {
                    Camera homeView = new Camera(Document.ActiveModelSheet);
                    homeView._StorageChangeState(StorageObjectStates.Dirty);
                    homeView.Copy(value);
                    mHomeView = homeView;
                }
                else
                {
                    mHomeView.Target.Copy(value);
                }
            }
        }

        /// <summary>
        /// Gets a reference to the default home view object.
        /// </summary>
        public Camera DefaultHomeView
        {
            get
            {
                // The default view is created lazily here, and this needs
                // Document.ActiveModelSheet to be non-null at that moment.
                if (mDefaultHomeView == null)
                {
                    Camera defaultView = new Camera(Document.ActiveModelSheet);
                    defaultView._StorageChangeState(StorageObjectStates.Dirty);
                    defaultView.View(CameraView.ISOSouthEast, 1.0);
                    mDefaultHomeView = defaultView;
                }

                return mDefaultHomeView.Target;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the home view should position 
        /// the camera in order to fit the current scene objects. 
        /// </summary>
        public bool FitToView
        {
            get
            {
                return mFitToView;
            }

            set
            {
                mFitToView = value;
            }
        }

        /// <summary>
        /// Gets or sets a whether the parent model is imported (no longer native cmod).
        /// </summary>
        public bool IsImported
        {
            get
            {
                return mIsImported;
            }

            set
            {
                mIsImported = value;
            }
        }

        /// <summary>
        /// Applys this setting to a provided camera.
        /// </summary>
        /// <param name="activeCamera">The camera on which this setting should apply.</param>
        public void ApplyToCurrentCamera(Camera activeCamera)
        {
            // The current projection is kept, so applying the home view changes only position and
            // orientation. Perspective is forced only when the camera settings ask for it.
            CameraProjection cameraProjection = activeCamera.Projection;

            ModelDocument activeModelDocument = mDocument.Target;

            if (activeModelDocument.Settings.Contains(SettingNames.CameraSettings.UniqueIdentifier))
            {
                var settings = activeModelDocument.Settings[SettingNames.CameraSettings.UniqueIdentifier] as CameraSettings;

                // The cast uses "as", so a setting stored under this identifier that is not a
                // CameraSettings makes settings null here.
                if (settings.PerspWithOrthoFaces)
                {
                    cameraProjection = CameraProjection.Perspective;
                }
            }

            activeCamera.Copy(HomeView);
            // Copy also overwrites the projection, so the projection chosen above is put back
            // after it.
            activeCamera.Projection = cameraProjection;

            if (FitToView)
            {
                // The fit and zoom run inside one change bracket, so they are applied as a single
                // camera change.
                activeCamera.BeginChange(true);
                activeCamera.Fit();
                // After fitting, the camera zooms by -0.25, which leaves a margin around the
                // scene.
                activeCamera.Zoom(-0.25);
                activeCamera.EndChange();
            }
        }

        /// <summary>
        /// Saves this object to the stream.
        /// </summary>
        /// <param name="context">The storage context to which this object belongs.</param>
        public override void Save(IStorageContext context)
        {
            // Base data is written under a "Settings" scope. Load reads it back in the same order
            // and scope.
            context.CurrentStream.PushBase("Settings");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveHandle<ModelDocument>("Document", mDocument);
            context.CurrentStream.SaveHandle<Camera>("DefaultHomeView", mDefaultHomeView);
            context.CurrentStream.SaveHandle<Camera>("HomeView", mHomeView);
            // IsImported is never saved, so it returns to false after a load.
            context.CurrentStream.SaveBoolean("FitToView", mFitToView);
        }

        /// <summary>
        /// Loads this object from the stream.
        /// </summary>
        /// <param name="context">The storage context to which this object belongs.</param>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;
            // Only version 0 is read. Any other version leaves the fields at their constructor
            // defaults, but the views are still associated.
            if (version == 0)
            {
                context.CurrentStream.PushBase("Settings");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadHandle<ModelDocument>("Document", out mDocument);
                context.CurrentStream.LoadHandle<Camera>("DefaultHomeView", out mDefaultHomeView);
                context.CurrentStream.LoadHandle<Camera>("HomeView", out mHomeView);
                context.CurrentStream.LoadBoolean("FitToView", out mFitToView);
            }

            // Loaded cameras may carry no view. They are bound to the active sheet's scene view so
            // they can be used, and this needs an active model sheet.
            AssociateDefaultView();
        }

        private void AssociateDefaultView()
        {
            if ((mDefaultHomeView != null) && (mDefaultHomeView.Target != null))
            {
                if (mDefaultHomeView.Target.AssociatedView == null)
                {
                    mDefaultHomeView.Target.AssociatedView = Document.ActiveModelSheet.Scene.View;
                }
            }

            if ((mHomeView != null) && (mHomeView.Target != null))
            {
                if (mHomeView.Target.AssociatedView == null)
                {
                    mHomeView.Target.AssociatedView = Document.ActiveModelSheet.Scene.View;
                }
            }
        }

        /// <summary>
        /// Gets the identifier of this type which is used during serialization.
        /// </summary>
        public override string UniqueIdentifier
        {
            get { return SettingNames.HomeViewSettings.UniqueIdentifier; }
        }
    }
}
