/*
 * Keeps a sheet's cameras, scene, graphics-cache handle and model-edge flag, and saves and loads
 * them alongside the base Sheet data. Constructing from a document creates the camera collection
 * and a scene. InitializeNew, or a load, then sets the scene orientation and ties the default
 * camera to the scene's view. The persisted default camera (mActiveCamera) is kept apart from the
 * camera in current use (mRealActiveCamera), which ActivateCameraForView and ResetToDefaultCamera
 * switch and which is never stored. Storage layout depends on whether the instance is a
 * ModelSheet3D or a ModelSheet2D, and loading dispatches on the stored object version.
 */
using System;
using System.Diagnostics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Graphics;
using static Autodesk.Catalyst.Components.Model.PlugIn;

namespace Autodesk.Catalyst.Components.Model.Objects
{
#pragma warning disable 1591
    public abstract class ModelSheet : Sheet, IDisplayNode
    {
        public Cameras Cameras
        {
            get { return mCameras; }
        }

        /// <summary>
        /// Returns the transient camera picked by ActivateCameraForView, ResetToDefaultCamera or
        /// AssociateDefaultCameraAndView; it stays null until one of them runs.
        /// </summary>
        public Camera ActiveCamera
        {
            get
            {
                return mRealActiveCamera;
            }
        }

        /// <summary>
        /// Returns the persisted camera handle mActiveCamera, not the camera currently in use.
        /// </summary>
        public Camera DefaultCamera
        {
            get { return mActiveCamera; }
        }

        public ModelDocument ModelDocument
        {
            get { return Document as ModelDocument; }
        }

        public Scene Scene
        {
            get
            {
                return mScene;
            }
            set
            {
                mScene = value;
            }
        }

        /// <summary>
        /// The graphics factory is asked to update only when the value actually changes, so
        /// assigning the same value twice causes no redraw request.
        /// </summary>
        public bool ShowModelEdges
        {
            get
            {
                return mbShowModelEdges;
            }

            set
            {
                bool bOld = mbShowModelEdges;
                mbShowModelEdges = value;

                if (bOld != mbShowModelEdges)
                {
                    TypedPathedObject<IDisplayNode, IDisplayNode> tpoThis = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                    if ((null != tpoThis.Object) && (null != tpoThis.Object.GraphicsFactory))
                    {
                        DisplayNodeGraphicsFactoryUpdateRequest dngfuRequest = new DisplayNodeGraphicsFactoryUpdateRequest(tpoThis, UpdateFlags.UpdateSelection, 0x10);
                        tpoThis.Object.GraphicsFactory.Update(dngfuRequest);
                    }
                }
            }
        }

        /// <summary>
        /// This sheet offers no edit context; the getter always returns null.
        /// </summary>
        public override DocumentEditContext EditContext
        {
            get { return null; }
        }

        /// <summary>
        /// Sets only the edge flag; cameras and scene stay null here until Load fills their handles
        /// from storage.
        /// </summary>
        public ModelSheet(IRegisteredTypeActivationContext context) : base(context)
        {
            mbShowModelEdges = DefaultEdgeDisplayState;
        }

        /// <summary>
        /// The scene is created on the document's storage provider, so the document must already
        /// have one.
        /// </summary>
        public ModelSheet(ModelDocument document)
            : base(document)
        {
            mCameras = new Cameras(this);
            mScene = new Scene(document._StorageProvider);
            mbShowModelEdges = DefaultEdgeDisplayState;
        }

        /// <summary>
        /// The trace line only logs whether cameras and scene exist and does not stop execution. If
        /// several cameras share the view, the last one in the collection wins; if none match, the
        /// current camera is left unchanged.
        /// </summary>
        public void ActivateCameraForView(View view)
        {
            Trace.WriteLine(mCameras != null && ((mScene != null)), "Wrong when Activate the viewport");
            foreach (Camera cameraInCameras in mCameras.Target)
            {
                if (cameraInCameras.AssociatedView == view)
                {
                    mRealActiveCamera = cameraInCameras;
                }
            }
        }

        public void ResetToDefaultCamera()
        {
            mRealActiveCamera = DefaultCamera;
        }

        /// <summary>
        /// Orientation is set first. The new camera must exist before
        /// AssociateDefaultCameraAndView, which needs both it and Scene.View.
        /// </summary>
        public override void InitializeNew()
        {
            InitializeSceneOrientation();
            Camera camera = this.mCameras.Target.Add();
            mActiveCamera = camera;
            AssociateDefaultCameraAndView();
        }

        public override void Close(EventTiming timing)
        {
            OnClose(timing);
        }

        public override void Draw(EventTiming timing)
        {
            this.OnDraw(timing);
        }

        /// <summary>
        /// Front and up vectors come from the application service, which is given the command line
        /// manager, and are copied onto the scene.
        /// </summary>
        private void InitializeSceneOrientation()
        {
            Vector3d vUp, vFront;
            this.Application.ServiceManager.ApplicationService.ProvideGlobalFrontUp(out vUp, out vFront,
                this.Application.CommandLineManager);
            this.Scene.OrientationFront = vFront;
            this.Scene.OrientationUp = vUp;
        }

        private void AssociateDefaultCameraAndView()
        {
            // The assert only reports a missing part; the following if still guards, so
            // association is skipped when the scene, its view or the default camera is absent.
            Trace.Assert(Scene != null && Scene.View != null && (mActiveCamera != null), "Wrong when associate the default camera and view!");
            if (null != Scene && Scene.View != null && mActiveCamera != null)
            {
                mActiveCamera.Target.AssociatedView = Scene.View;
            }

            // Runs even when association was skipped, so after any load or new initialization the
            // camera in use is the default camera again.
            mRealActiveCamera = DefaultCamera;
        }

        /// <summary>
        /// Fit is bracketed by BeginChange and EndChange so the camera change is applied as one
        /// edit.
        /// </summary>
        public override void Fit()
        {
            DefaultCamera.BeginChange(true);
            DefaultCamera.Fit();
            DefaultCamera.EndChange();
        }

        public override void Update()
        {
            DefaultCamera.UpdateView();
        }

        /// <summary>
        /// Writes to whatever stream is current in the context; Save opens the scene stream before
        /// calling here.
        /// </summary>
        private void SaveScene(IStorageContext context)
        {
            IStorageStream ssStream = context.CurrentStream;
            ssStream.SaveHandle<Scene>("Scene", mScene);
            ssStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
        }

        private void LoadScene(IStorageContext context)
        {
            // The graphics cache was stored differently by version. Files before
            // RemoveDisplayNodeGraphicsCache hold a full storage object, whose node handle is kept
            // only when it is a DisplayNodeGraphicsCache, and later files hold a plain handle. An
            // unknown version loads neither field, leaving the scene as before.
            ulong usVersion = context.CurrentObject.StorageObjectVersion;
            switch (usVersion)
            {
                case (ulong)Globals.RegisteredTypeVersions.ModelSheet.Initial:
                case (ulong)Globals.RegisteredTypeVersions.ModelSheet.WithEdgeFlag_V2:
                    IStorageStream ssStream = context.CurrentStream;
                    ssStream.LoadHandle<Scene>("Scene", out mScene);
                    StorageObject soGraphicsCache = null;
                    context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out soGraphicsCache);

                    DisplayNodeGraphicsCache dngcCache = soGraphicsCache as DisplayNodeGraphicsCache;
                    if (null != dngcCache)
                    {
                        mGraphicsCache = dngcCache.NodeHandle;
                    }
                    else
                    {
                        mGraphicsCache = null;
                    }
                    break;
                case (ulong)Globals.RegisteredTypeVersions.ModelSheet.RemoveDisplayNodeGraphicsCache:
                    IStorageStream ssStreamStreamingCenter = context.CurrentStream;
                    ssStreamStreamingCenter.LoadHandle<Scene>("Scene", out mScene);
                    ssStreamStreamingCenter.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
                    break;
                default:
                    break;
            }

            // Older scenes may lack orientation, so it is recomputed from the global front and up
            // vectors after loading.
            if (null != Scene && Scene.NeedsOrientationInialization)
            {
                this.InitializeSceneOrientation();
            }

            AssociateDefaultCameraAndView();
        }

        /// <summary>
        /// Order is base Sheet data, then the camera stream, then the scene stream, then ShowEdges.
        /// Load reads in the same order. An instance that is neither ModelSheet3D nor ModelSheet2D
        /// writes only the base data and the flag.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Sheet");
            base.Save(context);
            context.CurrentStream.PopBase();

            if (this is ModelSheet3D)
            {
                IStorageStream cameraStream = context.CurrentStream.PushStream("ModelSheetCamera");
                cameraStream.SaveHandle<Cameras>("Cameras", this.mCameras);
                cameraStream.SaveHandle<Camera>("ActiveCamera", mActiveCamera);
                cameraStream.Close();

                IStorageStream sceneStream = context.CurrentStream.PushStream("ModelSheetScene");
                SaveScene(context);
                sceneStream.Close();
            }
            else if (this is ModelSheet2D)
            {
                // The hash code keeps stream names of several 2D sheets apart; for example, a hash
                // of 12345 gives "ModelSheet2DCamera:12345" and "ModelSheet2DScene:12345".
                int hashCode = GetHashCode();
                // SuffixId is written before the streams so Load can read it first and rebuild the
                // same stream names.
                context.CurrentStream.SaveInt32("SuffixId", hashCode);
                IStorageStream cameraStream = context.CurrentStream.PushStream("ModelSheet2DCamera:" + hashCode);
                cameraStream.SaveHandle<Cameras>("2DCameras", this.mCameras);
                cameraStream.SaveHandle<Camera>("2DActiveCamera", mActiveCamera);
                cameraStream.Close();

                IStorageStream sceneStream = context.CurrentStream.PushStream("ModelSheet2DScene:" + hashCode);
                SaveScene(context);
                sceneStream.Close();

                (this as ModelSheet2D).StorageSuffix = hashCode;
            }

            context.CurrentStream.SaveBoolean("ShowEdges", mbShowModelEdges);
        }

        public override void Load(IStorageContext context)
        {
            // All known versions share the camera and scene layout, and LoadScene handles their
            // graphics-cache differences. An unknown version returns without reading anything,
            // including the base Sheet data.
            Globals.RegisteredTypeVersions.ModelSheet usVersion = (Globals.RegisteredTypeVersions.ModelSheet)context.CurrentObject.StorageObjectVersion;
            switch (usVersion)
            {
                case Globals.RegisteredTypeVersions.ModelSheet.Initial:
                    context.CurrentStream.PushBase("Sheet");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    if (this is ModelSheet3D)
                    {
                        IStorageStream cameraStream = context.CurrentStream.PushStream("ModelSheetCamera");
                        cameraStream.LoadHandle<Cameras>("Cameras", out mCameras);
                        cameraStream.LoadHandle<Camera>("ActiveCamera", out mActiveCamera);
                        cameraStream.Close();

                        IStorageStream sceneStream = context.CurrentStream.PushStream("ModelSheetScene");
                        LoadScene(context);
                        sceneStream.Close();
                    }
                    else if (this is ModelSheet2D)
                    {
                        int hashCode;
                        context.CurrentStream.LoadInt32("SuffixId", out hashCode);
                        IStorageStream cameraStream = context.CurrentStream.PushStream("ModelSheet2DCamera:" + hashCode);
                        cameraStream.LoadHandle<Cameras>("2DCameras", out mCameras);
                        cameraStream.LoadHandle<Camera>("2DActiveCamera", out mActiveCamera);
                        cameraStream.Close();

                        IStorageStream sceneStream = context.CurrentStream.PushStream("ModelSheet2DScene:" + hashCode);
                        LoadScene(context);
                        sceneStream.Close();
                        (this as ModelSheet2D).StorageSuffix = hashCode;
                    }

                    // Initial files hold no ShowEdges value, so the subclass default is used.
                    mbShowModelEdges = DefaultEdgeDisplayState;
                    break;
                case Globals.RegisteredTypeVersions.ModelSheet.WithEdgeFlag_V2:
                case Globals.RegisteredTypeVersions.ModelSheet.RemoveDisplayNodeGraphicsCache:
                    context.CurrentStream.PushBase("Sheet");
                    base.Load(context);
                    context.CurrentStream.PopBase();

                    if (this is ModelSheet3D)
                    {
                        IStorageStream cameraStream = context.CurrentStream.PushStream("ModelSheetCamera");
                        cameraStream.LoadHandle<Cameras>("Cameras", out mCameras);
                        cameraStream.LoadHandle<Camera>("ActiveCamera", out mActiveCamera);
                        cameraStream.Close();

                        IStorageStream sceneStream = context.CurrentStream.PushStream("ModelSheetScene");
                        LoadScene(context);
                        sceneStream.Close();
                    }
                    else if (this is ModelSheet2D)
                    {
                        int hashCode;
                        context.CurrentStream.LoadInt32("SuffixId", out hashCode);
                        IStorageStream cameraStream = context.CurrentStream.PushStream("ModelSheet2DCamera:" + hashCode);
                        cameraStream.LoadHandle<Cameras>("2DCameras", out mCameras);
                        cameraStream.LoadHandle<Camera>("2DActiveCamera", out mActiveCamera);
                        cameraStream.Close();

                        IStorageStream sceneStream = context.CurrentStream.PushStream("ModelSheet2DScene:" + hashCode);
                        LoadScene(context);
                        sceneStream.Close();
                        (this as ModelSheet2D).StorageSuffix = hashCode;
                    }

                    // Versions from WithEdgeFlag_V2 on store the flag after the scene streams,
                    // matching where Save writes it.
                    context.CurrentStream.LoadBoolean("ShowEdges", out mbShowModelEdges);
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// The On phase must run before After, because After clears the scene handle that On uses
        /// to tear the scene down.
        /// </summary>
        protected virtual void OnClose(EventTiming timing)
        {
            switch (timing)
            {
                case EventTiming.On:
                    // Dispose of the scene.
                    if (mScene.HasTarget)
                    {
                        // Child nodes are cleared before the resolved graph is shut down with the
                        // default model window's renderer and the scene target is disposed.
                        mScene.Target.TopNode.ClearNodes();
                        if (Scene.IsSceneResolvedGraphInitialized)
                        {
                            Scene.ShutdownResolvedGraph(ModelDocument.DefaultModelWindow.Renderer);
                        }

                        mScene.Target.Dispose();
                    }
                    break;

                case EventTiming.After:
                    // Release references.
                    mScene = null;
                    mGraphicsCache = null;
                    break;
            }
        }

        /// <summary>
        /// Empty hook; Draw forwards to it for derived sheets to override.
        /// </summary>
        protected virtual void OnDraw(EventTiming timing)
        {
        }

        /// <summary>
        /// Used both by the constructors and when loading Initial-version files; derived sheets may
        /// override it.
        /// </summary>
        protected virtual bool DefaultEdgeDisplayState
        {
            get { return true; }
        }

        /// <summary>
        /// The getter returns null when no handle is held, otherwise the handle's target.
        /// </summary>
        public virtual IStorageObject GraphicsCache
        {
            get
            {
                if (null == mGraphicsCache)
                {
                    return null;
                }

                return mGraphicsCache.Target;
            }

            set
            {
                if (null == value)
                {
                    if (null != mGraphicsCache)
                    {
                        mGraphicsCache = null;
                    }
                }
                else
                {
                    // A new handle is made only when the target differs, so assigning the same
                    // object again keeps the existing handle.
                    if ((null == mGraphicsCache) || (mGraphicsCache.Target != value))
                    {
                        mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the shared ModelSheetGraphicsFactory.Instance, which the ShowModelEdges setter
        /// also reaches through the display-node wrapper.
        /// </summary>
        public virtual IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ModelSheetGraphicsFactory.Instance; }
        }

        /// <summary>
        /// Persisted handles; they are null on a sheet built from an activation context until Load
        /// assigns them.
        /// </summary>
        StorageObjectHandle<Cameras> mCameras;
        /// <summary>
        /// Holds the stored default camera that DefaultCamera exposes.
        /// </summary>
        StorageObjectHandle<Camera> mActiveCamera;
        StorageObjectHandle<Scene> mScene;
        StorageObjectHandle<IStorageObject> mGraphicsCache;

        bool mbShowModelEdges;
        /// <summary>
        /// Camera in current use; it is not saved, and loading resets it to the default camera.
        /// </summary>
        Camera mRealActiveCamera;
    }
#pragma warning restore 1591
}
