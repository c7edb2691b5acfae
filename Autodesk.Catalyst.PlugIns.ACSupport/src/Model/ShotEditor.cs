/*
 * Connects a base AutoCamLink shot editor to a ShotPropsForm dialog. It shows and hides the form,
 * and UpdateData copies a shot and its sequence in either direction between the ShotSpecification
 * and the form's controls. The form's list indices map to shot types, and each signed distance or
 * angle maps to a positive magnitude plus a direction index. After either copy, a small thumbnail
 * of the active sheet's camera view is drawn into the form. The form can be disposed and is then
 * recreated on demand before it is shown or filled, and the internal On methods pass requests to
 * base-class operations.
 */
using System;
using Autodesk.Catalyst.Components.AutoCamLink;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Autocam;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Sequence = Autodesk.Catalyst.Components.AutoCamLink.Sequence;
using Autodesk.Catalyst.PlugIns.ACSupport.UI;
using Rectangle = System.Drawing.Rectangle;

namespace Autodesk.Catalyst.PlugIns.ACSupport.Model
{
    /// <summary>
    /// Editor whose state is split between the base class, which supplies Sequence_P, GetShot and
    /// the preview and record operations, and the ShotPropsForm that holds the edited values.
    /// </summary>
    internal class ShotEditor : Components.AutoCamLink.ShotEditor
    {
        #region Private Variables

        /// <summary>
        /// Document that supplies the owner window for the dialog, the default model window and the
        /// active sheet used for thumbnails.
        /// </summary>
        ModelDocument _doc;
        /// <summary>
        /// Dialog instance that is replaced by _ensureFormExists once it has been disposed, so
        /// other code must not keep a reference to it.
        /// </summary>
        ShotPropsForm _form;
        /// <summary>
        /// Renderer whose queued actions are flushed before each thumbnail is drawn.
        /// </summary>
        AcRenderer _renderer;

        #endregion //Private Variables

        #region Constructor/Destructor
        /// <summary>
        /// The form is created right away, so the preview and recording setters work before the
        /// dialog is ever shown.
        /// </summary>
        public ShotEditor(ModelDocument doc, AcRenderer renderer)
        {
            _doc = doc;
            _form = new ShotPropsForm(this);
            _renderer = renderer;
            _form.Disposed += new EventHandler(_form_Disposed);
        }

        void _form_Disposed(object sender, EventArgs e)
        {
        }

        #endregion //Constructor/Destructor

        #region Public Interface
        /// <summary>
        /// Write-only property that just mirrors the base-class state onto the form and does
        /// nothing while there is no form.
        /// </summary>
        public override bool IsPreviewing
        {
            set
            {
                if (_form != null)
                {
                    _form.Previewing = value;
                }
            }
        }

        public override bool IsRecordingWalk
        {
            set
            {
                if (_form != null)
                {
                    _form.Recording = value;
                }
            }
        }

        /// <summary>
        /// Returns early if the form is already in the requested state, and skips hiding a form
        /// that is missing or being disposed. Every path returns true.
        /// </summary>
        protected override bool SetVisible(bool visible)
        {
            if (visible)
            {
                if (_form != null && _form.Visible)
                {
                    return true;
                }
            }
            else
            {
                if (_form == null || _form.Disposing || !_form.Visible)
                {
                    return true;
                }
            }

            if (visible)
            {
                _ensureFormExists();
                // The form is recreated if needed and shown with the application's MDI parent
                // window as its owner.
                _form.Show(_doc.Application.MDIParent.Window);
            }
            else
            {
                _form.Visible = false;
            }

            return true;
        }

        /// <summary>
        /// With saveAndValidate true, the form's values are written into the shot and sequence;
        /// with false, the shot is loaded into the form. Returns false without changing anything
        /// when there is no current sequence or shot.
        /// </summary>
        protected override bool UpdateData(bool saveAndValidate)
        {
            _ensureFormExists();

            Sequence seq = Sequence_P;
            ShotSpecification shot = GetShot();

            if (seq == null || shot == null)
            {
                return false;
            }

            if (saveAndValidate) // sequence and shot edited from dialog box
            {
                // Pause is the fallback: any MotionType other than 0 or 2, or a ShotType outside 0
                // to 8 while MotionType is 0, stores ePause.
                ShotSpecification.eShotType_t type = ShotSpecification.eShotType_t.ePause;
                switch (_form.MotionType)
                {
                    case 0:
                        switch (_form.ShotType)
                        {
                            case 0:
                                type = ShotSpecification.eShotType_t.eTrucking;
                                break; //truck left/right horizontal
                            case 1:
                                type = ShotSpecification.eShotType_t.eTracking;
                                break; //track left/right vertical
                            case 2:
                                type = ShotSpecification.eShotType_t.eDolly;
                                break; //dolly in/out
                            case 3:
                                type = ShotSpecification.eShotType_t.eZoom;
                                break; //zoom in/out
                            case 4:
                                type = ShotSpecification.eShotType_t.eTruckPedestal;
                                break; //truck left/right and pedestal
                            case 5:
                                type = ShotSpecification.eShotType_t.eDollyTruck;
                                break; //dolly in/out and truck left/right
                            case 6:
                                type = ShotSpecification.eShotType_t.ePan;
                                break; //pan
                            case 7:
                                type = ShotSpecification.eShotType_t.eTilt;
                                break; //tilt
                            case 8:
                                type = ShotSpecification.eShotType_t.eArbMotion;
                                break; //arbitrary motion
                        }
                        break;
                    case 2:
                        type = ShotSpecification.eShotType_t.eWalk; //walk through
                        break;
                }

                shot.ShotType = type;
                shot.Name = _form.ShotName;
                seq.Name = _form.SequenceName;
                // These casts assume the form's transition and camera position indices match the
                // enum values in order.
                shot.TransitionType = (ShotSpecification.eTransitionType_t)_form.TransitionType;
                shot.TransitionDuration = (double)_form.TransitionDuration;
                shot.Duration = (double)_form.ShotDuration;
                shot.CameraPosition = (eTargetCamPos_t)_form.CameraPostion;

                // All five values start at zero, so fields the chosen type does not use are stored
                // as 0; pause and walk store zeros everywhere and lookat false.
                double dist1 = 0.0, dist2 = 0.0, dist3 = 0.0, angle1 = 0.0, angle2 = 0.0;
                bool lookat = false;
                switch (type)
                {
                    case ShotSpecification.eShotType_t.eTrucking:
                    case ShotSpecification.eShotType_t.eTracking:
                        dist1 = (double)_form.Distance1;
                        break;  //truck left/right and pedestal up/down
                    case ShotSpecification.eShotType_t.eDolly:
                    case ShotSpecification.eShotType_t.eZoom:
                        dist2 = (double)_form.Distance1;
                        lookat = _form.LockCamera;
                        break;  //dolly in/out and zoom in/out
                    case ShotSpecification.eShotType_t.eTruckPedestal:
                    case ShotSpecification.eShotType_t.eDollyTruck:
                        // For truck-pedestal and dolly-truck, Distance2 goes to InOut and
                        // Distance1 to UpDown. The optional Distance3 becomes LeftRight and is
                        // negated when Direction3 is 0, so Distance3 5 with Direction3 0 stores
                        // -5.
                        dist1 = (double)_form.Distance2;
                        dist3 = (double)_form.Distance1;
                        if (_form.WantDistance3)
                        {
                            dist2 = (double)_form.Distance3;
                            if (_form.Direction3 == 0)
                            {
                                dist2 = -dist2;
                            }
                        }
                        lookat = _form.LockCamera;
                        break;  //specify both distances
                    case ShotSpecification.eShotType_t.ePan:
                    case ShotSpecification.eShotType_t.eTilt:
                        // Direction index 1 negates the angle; the > 0 test means a zero angle
                        // stays zero.
                        angle1 = (double)_form.HorizontalAngle;
                        if (_form.HorizontalDirection == 1 && angle1 > 0.0)
                        {
                            angle1 = -angle1;
                        }
                        angle2 = (double)_form.VerticalAngle;
                        if (_form.VerticalDirection == 1 && angle2 > 0.0)
                        {
                            angle2 = -angle2;
                        }
                        break;  //pan and tilt
                    // The arbitrary-motion sign rules differ per axis. Direction1 1 makes
                    // LeftRight negative, Direction2 0 makes UpDown negative, and Direction3 1
                    // makes InOut negative.
                    case ShotSpecification.eShotType_t.eArbMotion:
                        dist2 = (double)_form.Distance1;
                        if (_form.Direction1 == 1 && dist2 > 0.0)
                        {
                            dist2 = -dist2;
                        }

                        dist3 = (double)_form.Distance2;
                        if (_form.Direction2 == 0 && dist3 > 0.0)
                        {
                            dist3 = -dist3;
                        }

                        // Distance3 is scaled by 0.01 before storing, so 250 with Direction3 1
                        // becomes InOutDistance -2.5.
                        dist1 = (double)_form.Distance3 * 0.01;
                        if (_form.Direction3 == 1 && dist1 > 0.0)
                        {
                            dist1 = -dist1;
                        }
                        break;
                }

                shot.InOutDistance = dist1;
                shot.LeftRightDistance = dist2;
                shot.UpDownDistance = dist3;
                shot.LeftRightAngle = angle1;
                shot.UpDownAngle = angle2;
                shot.LookAtCenterOfInterest = lookat;

                // The thumbnail is redrawn only after all shot fields have been written.
                RefreshThumbnail();
            }
            else //sequence and shot edited from catalyst
            {
                // Load path: motionType defaults to 0 (camera motion). shotType starts from the
                // form's current selection, so pause and walk shots leave the previous shot-type
                // choice untouched.
                int motionType = 0;
                int shotType = _form.ShotType;
                double distance1 = 0.0, distance2 = 0.0, distance3 = 0.0;
                int direction1 = 0, direction2 = 0, direction3 = 0;
                double leftRightAngle = 0.0, upDownAngle = 0.0;
                int horizontalDirection = 0, verticalDirection = 0;

                switch (shot.ShotType)
                {
                    case ShotSpecification.eShotType_t.eDolly:
                    case ShotSpecification.eShotType_t.eZoom: //dolly in/out and zoom in/out
                        shotType = (shot.ShotType == ShotSpecification.eShotType_t.eDolly) ? 2 : 3;
                        distance1 = shot.LeftRightDistance;
                        // A flag of 1.0 or 0.0 from LookAtCenterOfInterest is placed in Distance2
                        // here; the save path does not read Distance2 for dolly or zoom.
                        distance2 = shot.LookAtCenterOfInterest ? 1.0 : 0.0;
                        break;
                    case ShotSpecification.eShotType_t.eTrucking:
                    case ShotSpecification.eShotType_t.eTracking: //truck left/right and pedestal up/down
                        shotType = (shot.ShotType == ShotSpecification.eShotType_t.eTrucking) ? 0 : 1;
                        distance1 = shot.InOutDistance;
                        break;
                    case ShotSpecification.eShotType_t.eTruckPedestal:
                    case ShotSpecification.eShotType_t.eDollyTruck: //specify both distances
                        shotType = (shot.ShotType == ShotSpecification.eShotType_t.eTruckPedestal) ? 4 : 5;
                        distance1 = shot.UpDownDistance;
                        distance2 = shot.InOutDistance;
                        distance3 = shot.LeftRightDistance;
                        // The inverse of the save rule: a negative left/right distance gives
                        // magnitude with Direction3 0, a positive one gives Direction3 1, and zero
                        // leaves Direction3 at 0 with WantDistance3 later false. For example, -5
                        // loads as Distance3 5, Direction3 0.
                        if (distance3 < 0.0)
                        {
                            distance3 = -distance3;
                        }
                        else if (distance3 > 0.0)
                        {
                            direction3 = 1;
                        }
                        break;
                    case ShotSpecification.eShotType_t.ePan:
                    case ShotSpecification.eShotType_t.eTilt:
                        shotType = (shot.ShotType == ShotSpecification.eShotType_t.ePan) ? 6 : 7;
                        leftRightAngle = shot.LeftRightAngle;
                        // A negative angle is shown as its magnitude with direction index 1,
                        // matching the negation done when saving.
                        if (leftRightAngle < 0.0)
                        {
                            leftRightAngle = -leftRightAngle;
                            horizontalDirection = 1;
                        }

                        upDownAngle = shot.UpDownAngle;
                        if (upDownAngle < 0.0)
                        {
                            upDownAngle = -upDownAngle;
                            verticalDirection = 1;
                        }
                        break;
                    case ShotSpecification.eShotType_t.eArbMotion:
                        shotType = 8;
                        distance1 = shot.LeftRightDistance;
                        distance2 = shot.UpDownDistance;
                        // Multiplying by 100 undoes the save path's 0.01 scaling, so InOutDistance
                        // -2.5 loads as Distance3 250 with Direction3 1.
                        distance3 = shot.InOutDistance * 100.0;
                        if (distance1 < 0.0)
                        {
                            distance1 = -distance1;
                            direction1 = 1;
                        }
                        // Up/down uses the reversed convention of the save path: negative maps to
                        // Direction2 0 and positive to Direction2 1.
                        if (distance2 < 0.0)
                        {
                            distance2 = -distance2;
                        }
                        else if (distance2 > 0.0)
                        {
                            direction2 = 1;
                        }
                        if (distance3 < 0.0)
                        {
                            distance3 = -distance3;
                            direction3 = 1;
                        }
                        break;
                    case ShotSpecification.eShotType_t.ePause:
                        motionType = 1;
                        break;
                    case ShotSpecification.eShotType_t.eWalk:
                        motionType = 2;
                        break;
                }

                _form.ShotName = shot.Name;
                _form.SequenceName = seq.Name;
                _form.ShotType = shotType;
                _form.TransitionType = (int)shot.TransitionType;
                // Casting double to decimal throws OverflowException for NaN, infinity or values
                // outside decimal's range, so such shot values make the load fail partway through.
                _form.TransitionDuration = (decimal)shot.TransitionDuration;
                _form.MotionType = motionType;
                _form.CameraPostion = (int)shot.CameraPosition;
                _form.ShotDuration = (decimal)shot.Duration;
                _form.Distance1 = (decimal)distance1;
                _form.Distance2 = (decimal)distance2;
                _form.Distance3 = (decimal)distance3;
                _form.Direction1 = direction1;
                _form.Direction2 = direction2;
                _form.Direction3 = direction3;
                // The Distance3 checkbox is ticked whenever the loaded third distance is nonzero,
                // including for arbitrary motion, where the save path ignores the checkbox.
                _form.WantDistance3 = (distance3 != 0.0);
                _form.LockCamera = shot.LookAtCenterOfInterest;
                _form.HorizontalDirection = horizontalDirection;
                _form.HorizontalAngle = (decimal)leftRightAngle;
                _form.VerticalDirection = verticalDirection;
                _form.VerticalAngle = (decimal)upDownAngle;

                RefreshThumbnail();
            }

            return true;
        }

        /// <summary>
        /// Reports false both when the form is missing and when it exists but is hidden.
        /// </summary>
        public override bool Visible
        {
            get
            {
                return _form != null && _form.Visible;
            }
        }
        #endregion //Public Interface

        #region Internal Interface
        /// <summary>
        /// Changes are saved before hiding, and only when the dialog is visible, so closing an
        /// already hidden editor saves nothing.
        /// </summary>
        internal void OnClose()
        {
            if (Visible)
            {
                SaveChanges();
                SetVisible(false);
            }
        }

        /// <summary>
        /// Changing the shot type asks the base class to reset the shot's parameters.
        /// </summary>
        internal void OnShotTypeChanged()
        {
            ResetParameters();
        }

        internal void OnResetCamera()
        {
            ResetCamera();
        }

        /// <summary>
        /// Looped comes from the form, so a preview is started only while a form instance exists.
        /// </summary>
        internal void OnPreview()
        {
            if (_form == null)
            {
                return;
            }
            PreviewShot(_form.Looped);
        }

        /// <summary>
        /// Acts as a toggle: an active walk recording is cancelled, otherwise recording starts only
        /// when the base class allows it.
        /// </summary>
        internal void OnRecord()
        {
            if (GetIsRecordingWalk())
            {
                CancelRecordWalk();
                return;
            }
            else
            {
                if (CanRecordWalk())
                {
                    RecordWalk();
                }
            }

            GetIsRecordingWalk();
        }
        #endregion //Internal Interface

        #region Private Functions
        /// <summary>
        /// Draws a 72 by 54 image of the active sheet's camera view through the document's default
        /// window. The renderer's queued actions are flushed first, and the casts assume the
        /// default window is a ModelWindow and the active sheet a ModelSheet.
        /// </summary>
        private void RefreshThumbnail()
        {
            _renderer.FlushQueuedActions();

            System.Drawing.Bitmap bmp = null;
            var wnd = _doc.DefaultWindow as ModelWindow;
            var img = wnd.Renderer.CreateRenderImage(72, 54);
            var camera = new View(GlobalStorageProvider.Instance);
            var sheet = _doc.ActiveSheet as ModelSheet;
            // The sheet's active camera is copied into a fresh View, which is what DrawImage
            // takes.
            sheet.ActiveCamera.ToView(camera);

            wnd.DrawImage(camera, _doc.ActiveSheet, false, img);
            var anotherbmp = img.ConvertToBitmap();

            //force resizing. Documentation for GetThumbnailImage states it might return a resized, non cropped version if it found a suitable thumbnail.
            bmp = (System.Drawing.Bitmap)anotherbmp.GetThumbnailImage(72, 54, ThumbnailCallback, IntPtr.Zero);

            // The render image is released once its bitmap has been extracted; the bitmaps
            // themselves are not disposed here.
            img.Dispose();

            if (bmp != null)
            {
                _form.UpdatePreview(bmp);
            }
        }
        /// <summary>
        /// Abort callback required by GetThumbnailImage; returning false means the thumbnail
        /// operation is never aborted.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        /// <summary>
        /// Creates a new ShotPropsForm when the field is null or the form has been disposed, for
        /// example after the user closed it.
        /// </summary>
        private void _ensureFormExists()
        {
            if (_form == null || _form.IsDisposed)
            {
                _form = new ShotPropsForm(this);
            }
        }
        #endregion //Private Functions
    }
}
