/*
 * Renders one frame of a model window as a request on the renderer. BeginSubmit must run first: it
 * compiles the active sheet's scene and the heads-up displays into one display list, sets a
 * default pivot and freezes pivot computation, then fires DrawBegin. Process draws that list
 * between BeginFrame and EndFrame and posts before-overlay and after-overlay requests to the main
 * thread. Every path through Process that passes its first guard thaws the pivot and posts a
 * DrawComplete request. A static flag records a failure while stunning render was enabled; from
 * then on, requests with stunning render enabled skip drawing.
 */
using System;
using Autodesk.Catalyst.Components.Display.Renderer;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Interfaces.Names.Settings;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    public class WindowRenderRequest : ModelRenderRequest
    {
        ModelWindow mWindow; // to get to camera

        public ModelWindow ModelWindow { get { return mWindow; } }
        private DisplayList mRenderDisplayList;
        /// <summary>
        /// Passed to both AfterRenderCompile and BeginFrame, together with mbCameraOperating.
        /// </summary>
        private bool mbBiasSpeed;
        bool mbEnableStunningRender;
        bool mbCameraOperating;

        /// <summary>
        /// Shared by all instances. This class only ever sets it to true, so a single failure
        /// affects every later request that enables stunning render.
        /// </summary>
        static bool _kStunningCrashed = false; // Detects crash due to stunning render

        public WindowRenderRequest(ModelWindow window, bool bBiasSpeed, bool bEnableStunningRender, bool bCameraOperating)
            : base(window.Renderer)
		{
            this.mWindow = window;
            this.mbBiasSpeed = bBiasSpeed;
            this.mbEnableStunningRender = bEnableStunningRender;
            this.mbCameraOperating = bCameraOperating;
		}

		public override void Process()
		{
            // If BeginSubmit has not built the display list, Process returns without drawing,
            // thawing the pivot or posting DrawComplete.
            if (Renderer == null || ModelWindow == null || mRenderDisplayList == null) return;
            // When the request is aborted, or stunning render is wanted after an earlier failure,
            // this undoes the freeze from BeginSubmit and still reports completion, skipping
            // BeginFrame entirely.
            if (IsAborted || (mbEnableStunningRender && _kStunningCrashed))
            {
                CameraSettings frozenSettings = CamSettings;
                if (null != frozenSettings)
                {
                    frozenSettings.ThawPivotCompute();
                }
                SubmitMainRequest(new DrawCompleteMessageRequest(this), false);
                return;
            }

            // BeginFrame sits outside the try, so EndFrame in the finally block only runs once
            // BeginFrame has returned.
            Renderer.BeginFrame(mbBiasSpeed, mbCameraOperating);
            try
            {
                // The abort check is repeated because the request may be aborted after the earlier
                // check.
                if (IsAborted == false)
                {
                    Renderer.EnableStunningRender = mbEnableStunningRender;
                    Renderer.Render(mRenderDisplayList);
                    // The before-overlay request is submitted ahead of the after-overlay one, so
                    // BeforeDrawOverlay and the DrawOverlay event come before AfterDrawOverlay.
                    SubmitMainRequest(new DrawOverlayMessageRequest(this, true), true);
                    SubmitMainRequest(new DrawOverlayMessageRequest(this, false), true);
                }
            }
            catch (Exception e)
            {
                if (e != null)
                {
                    if (this.mbEnableStunningRender) WindowRenderRequest._kStunningCrashed = true; // stunning render crash detected
                }
            }
            finally
            {
                // Runs after success, abort or exception, so the frame is closed, the pivot thawed
                // and DrawComplete posted in each case.
                Renderer.EndFrame();
                CameraSettings cameraSettings = CamSettings;
                if (null != cameraSettings)
                {
                    cameraSettings.ThawPivotCompute();
                }
                SubmitMainRequest(new DrawCompleteMessageRequest(this), false);
            }
		}

		/// <summary>
		/// Fills mRenderDisplayList, which Process needs before it will draw anything.
		/// </summary>
		public override void BeginSubmit()
		{
			Scene scene = this.ModelWindow.ModelDocument.ActiveModelSheet.Scene;

            // RenderNeedsList becomes true when InitResolvedGraph returns false, and that flag
            // decides how the scene compiles its display list.
            this.ModelWindow.RenderNeedsList = !scene.InitResolvedGraph(Renderer);

        	mRenderDisplayList = scene.CompileDisplay(this.ModelWindow.RenderNeedsList);

            DisplayList overlayMessage = this.ModelWindow.GetDisplayListForHeadsUpDisplays();
            // The heads-up display list is appended so it is drawn in the same Render call as the
            // scene.
            mRenderDisplayList.Add(overlayMessage);

            Renderer.AfterRenderCompile(mRenderDisplayList, mbBiasSpeed, mbCameraOperating);

            CameraSettings settings = CamSettings;
            if (null != settings)
            {
                // The pivot set here stays frozen until Process thaws it.
                settings.SetDefaultPivot();
                settings.FreezePivotCompute();
            }

            EventArgs eventArgs = new EventArgs();
            ModelWindowEventContext context = new ModelWindowEventContext(PlugIn.gModelWindowEvents.Application, this.ModelWindow, eventArgs);
            PlugIn.gModelWindowEvents.FireDrawBegin(context);
        }

        /// <summary>
        /// Returns null unless the window, its document and the settings all exist, and the
        /// settings contain a camera entry that is a CameraSettings.
        /// </summary>
        private CameraSettings CamSettings
        {
            get
            {
                CameraSettings ret = null;
                if ((null != this.mWindow) && (null != this.mWindow.Document) && (null != this.mWindow.Document.Settings))
                {
                    if (this.mWindow.Document.Settings.Contains(Interfaces.Names.Settings.CameraSettings.UniqueIdentifier))
                    {
                        ret = this.mWindow.Document.Settings[Interfaces.Names.Settings.CameraSettings.UniqueIdentifier] as CameraSettings;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Runs on the main thread. The before flag chooses between BeforeDrawOverlay plus the
        /// DrawOverlay event, or AfterDrawOverlay alone.
        /// </summary>
        private class DrawOverlayMessageRequest : MainThreadRequest
        {
            private WindowRenderRequest _oParent;
            private bool _bBefore;

            public DrawOverlayMessageRequest(WindowRenderRequest parent, bool before)
            {
                _oParent = parent;
                _bBefore = before;
            }

            public override void Process()
            {
                if (_bBefore)
                {
                    // Last minute update (overlay requests are processed on the main thread).
                    _oParent.Renderer.BeforeDrawOverlay();

                    EventArgs eventArgs = new EventArgs();
                    ModelWindowEventContext context = new ModelWindowEventContext(PlugIn.gModelWindowEvents.Application, _oParent.ModelWindow, eventArgs);
                    PlugIn.gModelWindowEvents.FireDrawOverlay(context);
                }
                else
                {
                    _oParent.Renderer.AfterDrawOverlay();
                }
            }

            /// <summary>
            /// Identifies the window the request belongs to through the client window's handle.
            /// </summary>
            public override IntPtr RequestHWND { get { return _oParent.ModelWindow.ClientWindow.Handle; } }
        }

        /// <summary>
        /// Fires the DrawComplete event on the main thread for the parent's window.
        /// </summary>
        private class DrawCompleteMessageRequest : MainThreadRequest
        {
            private WindowRenderRequest _oParent;

            public DrawCompleteMessageRequest(WindowRenderRequest parent)
            {
                _oParent = parent;
            }

            public override void Process()
            {
                EventArgs eventArgs = new EventArgs();
                ModelWindowEventContext context = new ModelWindowEventContext(PlugIn.gModelWindowEvents.Application, _oParent.ModelWindow, eventArgs);
                PlugIn.gModelWindowEvents.FireDrawComplete(context);
            }

            public override IntPtr RequestHWND { get { return _oParent.ModelWindow.ClientWindow.Handle; } }
        }
    }
}
