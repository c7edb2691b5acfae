/*
 * Attaches floating numeric fields to a triad modifier. The fields show how far the triad has
 * moved along its axes and how far it has turned about them, and typing a value moves or turns the
 * triad to match. Begin subscribes to the modifier's drag events, to camera changes and to
 * preselection, then builds the form. End undoes each of these and closes the form. During a user
 * drag, the drag handlers collect the motion in mTransformation and refresh the fields. SetValue
 * changes the triad directly, then fires a begin, move and end drag of its own while mIsInputting
 * is set. MeasureType picks the reference for the readings: the collected drag motion (Here), the
 * first positioner's original placement (Home), or a planar face the user picks (Face). The
 * measuring mode is held in one static field, so every decorator shares it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Body;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using Autodesk.Catalyst.Components.Modifiers.Objects;
using Autodesk.Catalyst.Components.Modifiers.Triad.Objects;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.UI.Common;
using Autodesk.Catalyst.UI.Common.Commands.Edit;
using Autodesk.Catalyst.UI.Common.Commands.Materials;
using Autodesk.Catalyst.UI.Controls;
using Autodesk.Catalyst.UI.Common.Commands.Base;
using Autodesk.Catalyst.UI.Common.Commands.Tools;
using Autodesk.Catalyst.UI.Common.Properties;
using Autodesk.Catalyst.Novastar.UI.Commands.Controls;
using Autodesk.Catalyst.Novastar.UI.Commands.Properties;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Objects
{
    /// <summary>
    /// This class is for decorating TriadModifier object with in-situ input fields.
    /// </summary>
    public class TriadHUDsDecorator
    {
        #region Nested Type

        /// <summary>
        /// Triad field controls type.
        /// </summary>
        [Flags]
        public enum TriadHUDsType : ushort
        {
            /// <summary>
            /// Unknown.
            /// </summary>
            Unknown = 0,

            /// <summary>
            /// No field: a label that stands for no value (the fields call it so).
            /// </summary>
            None = Unknown,

            /// <summary>
            /// Origin control.
            /// </summary>
            Origin = 1,

            /// <summary>
            /// X Axis control.
            /// </summary>
            AxisX = 2,

            /// <summary>
            /// Y Axis control.
            /// </summary>
            AxisY = 4,

            /// <summary>
            /// Z Axis control.
            /// </summary>
            AxisZ = 8,

            /// <summary>
            /// X Rotation control.
            /// </summary>
            RotationX = 16,

            /// <summary>
            /// Y Rotation control.
            /// </summary>
            RotationY = 32,

            /// <summary>
            /// Z Rotation control.
            /// </summary>
            RotationZ = 64,

            /// <summary>
            /// All controls.
            /// </summary>
            All = 65535
        }

        /// <summary>
        /// The frames the fields can measure in. Viewport is the triad's own frame as it stands in the
        /// view, where the rotation fields apply: that is the Here measure.
        /// </summary>
        public static class TriadLocalCoordinatesMode
        {
            /// <summary>
            /// Viewport is only another name for MeasureFromType.Here. Comparing against this
            /// constant behaves exactly like comparing against Here; it adds no separate measuring
            /// mode.
            /// </summary>
            public const MeasureFromType Viewport = MeasureFromType.Here;
        }

        /// <summary>
        /// Measure from what type.
        /// </summary>
        public enum MeasureFromType
        {
            /// <summary>
            /// Measure from here.
            /// </summary>
            Here,

            /// <summary>
            /// Measure from home position.
            /// </summary>
            Home,

            /// <summary>
            /// Measure from a given face.
            /// </summary>
            Face
        }
        #endregion

        #region Data Members

        /// <summary>
        /// The Transform modifier.
        /// </summary>
        private TriadModifier mTriadModifier;

        /// <summary>
        /// A boolean representing whether this decorator is active or not.
        /// </summary>
        private bool mActive;

        /// <summary>
        /// The Form for containing entries of each field.
        /// </summary>
        private FieldEditorsForm mEditorsForm;

        /// <summary>
        /// The document object
        /// </summary>
        private ModelDocument mDocument;

        /// <summary>
        /// A boolean represents whether entering values in fields, we tell controllers instead of user.
        /// </summary>
        private bool mIsInputting;

        /// <summary>
        /// A boolean represents whether triad has been rotated.
        /// </summary>
        private bool mIsRotating;

        /// <summary>
        /// The rotation transformation matrix.
        /// </summary>
        private Matrix3d mTransformation = Matrix3d.Identity;

        /// <summary>
        /// Original direction
        /// </summary>
        private Vector3d mOriginalDirectionX = Vector3d.kZeroVec;

        /// <summary>
        /// Baseline Y direction, set at drag begin, at form creation and at the end of some
        /// rotation drags. The X rotation is read as the signed angle from this vector to the
        /// current Y axis, about the negated current X axis. RotationOnAxis and SetValue both use
        /// that formula.
        /// </summary>
        private Vector3d mOriginalDirectionY = Vector3d.kZeroVec;

        /// <summary>
        /// Baseline Z direction, used the same way for the Y rotation (from this vector to the
        /// current Z axis, about the negated Y axis). mOriginalDirectionX serves the Z rotation,
        /// taken against the current X axis.
        /// </summary>
        private Vector3d mOriginalDirectionZ = Vector3d.kZeroVec;

        /// <summary>
        /// Backup the previous status string.
        /// </summary>
        private string mStatusStringBackup = string.Empty;

        /// <summary>
        /// Measure from what type.
        /// </summary>
        private static MeasureFromType mMeasureFromType = MeasureFromType.Here;

        /// <summary>
        /// Measure from a given face flag.
        /// </summary>
        private bool mMeasureFromFaceStart;

        /// <summary>
        /// Represents the face that could be chosen.
        /// </summary>
        private PathedObject mReferenceFace;

        /// <summary>
        /// A central point of all selected components in their own coordinate.
        /// </summary>
        private Point3d mOriginBoundCenter = Point3d.kOrigin;

        #endregion

        #region Constructor

        /// <summary>
        /// Creates a decorator operator on Introduction Triad object.
        /// </summary>
        /// <param name="document">
        /// The input stuff from users will be applied to which document.
        /// </param>
        /// <param name="component">
        /// The new triad object which is visible and manipulative from UI.
        /// </param>
        public TriadHUDsDecorator(ModelDocument document, TriadModifier component)
        {
            this.mDocument = document;
            this.mTriadModifier = component;
            // The measuring mode is static, so creating any decorator resets it to Here for every
            // instance. The field is assigned directly rather than through MeasureType. As a
            // result no selected face is released, no face picking is ended and no field is
            // refreshed here.
            mMeasureFromType = MeasureFromType.Here;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the document.
        /// </summary>
        public ModelDocument Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// Gets the fields editor form.
        /// </summary>
        public FieldEditorsForm EditorsForm
        {
            // Stays null until Begin runs InitFieldForms with a non-null document.
            // UpdateHUDFieldsValue, ShowFields, UpdateEditorFormPosition and the preselect handler
            // all read the form, so they need Begin to have run first.
            get { return mEditorsForm; }
        }

        /// <summary>
        /// Gets the Translate Modifier instance.
        /// </summary>
        public TriadModifier TriadModifier
        {
            get { return mTriadModifier; }
        }

        /// <summary>
        /// Gets or sets the measure from type.
        /// </summary>
        public MeasureFromType MeasureType
        {
            get { return mMeasureFromType; }

            set
            {
                // The stored face is dropped whenever the old mode was Face, even when value is
                // Face again. Setting Face twice therefore releases the picked face from the
                // document's selection set and starts a new pick.
                if (mMeasureFromType == MeasureFromType.Face && mReferenceFace != null)
                {
                    Document.SelectionSet.Remove(mReferenceFace);
                    mReferenceFace = null;
                }

                // Changing mode resets the collected drag motion, so Here readings start again
                // from zero afterwards. Setting the mode it already has keeps that motion.
                if (mMeasureFromType != value)
                {
                    mTransformation.makeIdentity();
                }

                // The new mode is stored before the calls below because CalculateOriginBoundCenter
                // returns at once unless MeasureType already reads Home.
                mMeasureFromType = value;

                // Measure from some face.
                if (value == MeasureFromType.Face)
                {
                    // Enters face picking. BeginMeasureFromFace returns at once if picking is
                    // already running, so repeated calls push only one selection mode.
                    BeginMeasureFromFace();
                }
                else
                {
                    // Leaving Face before a face was picked still has to end the picking. Ending
                    // it pops the pushed selection mode, restores the status text and removes the
                    // three picking handlers.
                    if (MeasureFromFaceStart)
                    {
                        EndMeasureFromFace();
                    }

                    // Measure from home position.
                    if (value == MeasureFromType.Home)
                    {
                        // The Home reference point is fixed at the moment the mode is chosen.
                        // MotionOnAxis then measures each axis distance from that point.
                        CalculateOriginBoundCenter();
                    }
                }

                // Before Begin the form does not exist, so only the mode is recorded. Otherwise
                // the form is laid out for the new mode and all six fields are read again.
                if (EditorsForm != null)
                {
                    EditorsForm.LayoutControls();
                    UpdateHUDFieldsValue();
                }
            }
        }

        /// <summary>
        /// Gets or sets MeasureFromFaceStart.
        /// </summary>
        public bool MeasureFromFaceStart
        {
            get { return mMeasureFromFaceStart; }
            // Setting this flag by hand pushes no selection mode and attaches no handler.
            // BeginMeasureFromFace and EndMeasureFromFace test it to decide whether to act, so a
            // wrong value makes them skip their work.
            set { mMeasureFromFaceStart = value; }
        }
        #endregion

        #region Functions

        #region EditorForm Manipulation

        /// <summary>
        /// Begins registering all aspects of this operator.
        /// </summary>
        public void Begin()
        {
            // With no modifier nothing is subscribed and mActive stays false, so End also does
            // nothing.
            if (mTriadModifier == null)
            {
                return;
            }

            // mActive keeps a second call from subscribing twice. Without it every drag step would
            // refresh the fields once per extra subscription, and End would remove only one copy.
            if (!mActive)
            {
                // Only the move triad has to make sure the gizmo updated
                var advTriadModifier = this.TriadModifier as AdvanceTriadModifier;
                if (advTriadModifier != null && advTriadModifier.MoveInteractor != null)
                {
                    // The gizmo is refreshed before the form is built because InitFieldForms reads
                    // the triad's position and directions right after.
                    advTriadModifier.MoveInteractor.ForceUpdateTriad();
                }

                ModifierEvents modifierEvents = mTriadModifier.ModifierEvents;
                // At drag begin the handlers record the baseline directions and show the fitting
                // fields. Each drag move adds the step's change to mTransformation and refreshes
                // the fields. Drag end clears the collected motion after a rotation. SetValue
                // raises these same three events itself.
                modifierEvents.OnModifierEventDragBegin += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragBegin);
                modifierEvents.OnModifierEventDragMove += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragMove);
                modifierEvents.OnModifierEventDragEnd += new ModifierEventDragContextHandler(this.ModifierEvents_OnModifierEventDragEnd);

                // The camera events object is looked up by key and may be missing. In that case
                // the form does not follow camera changes; it moves only on drags and typed input.
                CameraEvents cameraEvents = Document.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
                if (cameraEvents != null)
                {
                    cameraEvents.OnCameraEventChange += cameraEvents_OnCameraEventChange;
                }

                // Preselection, that is hovering over a part of the triad, switches which fields
                // are shown and which one is active. The unpreselect handler is empty.
                Document.Application.EventManager.SelectionEvents.OnSelectionEventPreSelect += SelectionEvents_OnSelectionEventPreSelect;
                Document.Application.EventManager.SelectionEvents.OnSelectionEventUnPreSelect += SelectionEvents_OnSelectionEventUnPreSelect;

                // The flag is set before the form is built. End tests it to decide whether to undo
                // these subscriptions and close the form.
                mActive = true;
                InitFieldForms();
            }
        }

        /// <summary>
        /// Ends registering all aspects of this operator.
        /// </summary>
        public void End()
        {
            if (mTriadModifier == null)
            {
                return;
            }

            if (mActive)
            {
                ModifierEvents modifierEvents = mTriadModifier.ModifierEvents;
                // Removing with a method group works even though Begin added explicitly built
                // delegates, because delegates that wrap the same method on the same target
                // compare equal.
                modifierEvents.OnModifierEventDragBegin -= this.ModifierEvents_OnModifierEventDragBegin;
                modifierEvents.OnModifierEventDragMove -= this.ModifierEvents_OnModifierEventDragMove;
                modifierEvents.OnModifierEventDragEnd -= this.ModifierEvents_OnModifierEventDragEnd;

                CameraEvents cameraEvents = Document.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
                if (cameraEvents != null)
                {
                    cameraEvents.OnCameraEventChange -= cameraEvents_OnCameraEventChange;
                }

                Document.Application.EventManager.SelectionEvents.OnSelectionEventPreSelect -= SelectionEvents_OnSelectionEventPreSelect;
                Document.Application.EventManager.SelectionEvents.OnSelectionEventUnPreSelect -= SelectionEvents_OnSelectionEventUnPreSelect;

                // Face picking may still be running if End comes before a face was picked. This
                // call pops the selection mode and restores the status text, and does nothing
                // otherwise. A face that was already picked stays in mReferenceFace.
                EndMeasureFromFace();

                mActive = false;
                mEditorsForm.Close();
            }
        }

        /// <summary>
        /// Update the HUD field control values when dragging triad and finished adding/removing some components.
        /// </summary>
        /// <param name="type">
        /// Which HUD field(s) is going to update.
        /// </param>
        public void UpdateHUDFieldsValue(TriadHUDsType type = TriadHUDsType.All)
        {
            // Each field is refreshed when its bit is set in type. For example, AxisX|AxisZ is 10:
            // 10&2 is 2 and 10&8 is 8, so X and Z are updated, while 10&4 is 0 and Y is left
            // alone. The Origin bit updates no field.
            if (TriadModifier == null)
            {
                return;
            }

            // Axis X
            if ((type & TriadHUDsType.AxisX) > 0)
            {
                // For the axis fields the distance is computed only when the form holds that
                // field.
                if (EditorsForm.AxisX != null)
                {
                    EditorsForm.AxisX.Value = MotionOnAxis(TriadComponent.Dir.X);
                }
            }

            // Axis Y
            if ((type & TriadHUDsType.AxisY) > 0)
            {
                if (EditorsForm.AxisY != null)
                {
                    EditorsForm.AxisY.Value = MotionOnAxis(TriadComponent.Dir.Y);
                }
            }

            // Axis Z
            if ((type & TriadHUDsType.AxisZ) > 0)
            {
                if (EditorsForm.AxisZ != null)
                {
                    EditorsForm.AxisZ.Value = MotionOnAxis(TriadComponent.Dir.Z);
                }
            }

            // X
            if ((type & TriadHUDsType.RotationX) > 0)
            {
                // Rotation values are in radians, as RotationOnAxis returns them. The angle is
                // computed even when the form holds no field for it.
                double angleInRadian = RotationOnAxis(TriadComponent.Dir.X);
                if (EditorsForm.RotationX != null)
                {
                    EditorsForm.RotationX.Value = angleInRadian;
                }
            }

            // Y
            if ((type & TriadHUDsType.RotationY) > 0)
            {
                double angleInRadian = RotationOnAxis(TriadComponent.Dir.Y);
                if (EditorsForm.RotationY != null)
                {
                    EditorsForm.RotationY.Value = angleInRadian;
                }
            }

            // Z
            if ((type & TriadHUDsType.RotationZ) > 0)
            {
                double angleInRadian = RotationOnAxis(TriadComponent.Dir.Z);
                if (EditorsForm.RotationZ != null)
                {
                    EditorsForm.RotationZ.Value = angleInRadian;
                }
            }
        }

        /// <summary>
        /// Set value for Triad with a value.
        /// </summary>
        /// <param name="type">
        /// Which control field should be updated.
        /// </param>
        /// <param name="value">
        /// A double value for measurements.
        /// </param>
        public void SetValue(TriadHUDsType type, double value)
        {
            // Typed values are applied by moving or turning the triad by the difference between
            // the new value and the current reading. The change is then announced through the
            // modifier's drag events.
            if (TriadModifier == null)
            {
                return;
            }

            // Cleared so that the drag move fired below keeps a translation's own offset. Only the
            // rotation branches set it again.
            mIsRotating = false;

            // Set API value
            double oldValue;
            bool modify = false;
            TriadComponent comp = TriadModifier.ActiveComponent as TriadComponent;
            switch (type)
            {
                case TriadHUDsType.AxisX:
                    {
                        // The typed axis becomes the active component, so the drag-move handler
                        // maps it to that axis and refreshes the three axis fields.
                        comp = TriadModifier.Axis((int)TriadComponent.Dir.X);
                        TriadModifier.ActiveComponent = comp;
                        // The old value is read in the current measuring mode and only the
                        // difference is applied, so the field then shows the typed value in any
                        // mode. Example in Home mode: the reading is 12 and the user types 20.
                        // delta is the unit X direction times 8, so the triad moves 8 units along
                        // X and the reading becomes 20.
                        oldValue = MotionOnAxis(TriadComponent.Dir.X);
                        // A difference within the point tolerance counts as no change. Retyping
                        // the shown value therefore fires no drag events and draws nothing.
                        if (Math.Abs(value - oldValue) > Tol.defaultTol.equalPoint)
                        {
                            Vector3d dir = TriadModifier.CurrentDirection((int) TriadComponent.Dir.X);
                            Vector3d normal = dir.normal();
                            Vector3d delta = normal*(value - oldValue);

                            // Only the position changes here. The axis directions, and so the
                            // rotation readings, are left as they were.
                            TriadModifier.CurrentPosition = TriadModifier.CurrentPosition + delta;
                            modify = true;
                        }
                    }

                    break;
                case TriadHUDsType.AxisY:
                    {
                        comp = TriadModifier.Axis((int)TriadComponent.Dir.Y);
                        TriadModifier.ActiveComponent = comp;
                        oldValue = MotionOnAxis(TriadComponent.Dir.Y);
                        if (Math.Abs(value - oldValue) > Tol.defaultTol.equalPoint)
                        {
                            Vector3d dir = TriadModifier.CurrentDirection((int) TriadComponent.Dir.Y);
                            Vector3d normal = dir.normal();
                            Vector3d delta = normal*(value - oldValue);

                            TriadModifier.CurrentPosition = TriadModifier.CurrentPosition + delta;
                            modify = true;
                        }
                    }

                    break;
                case TriadHUDsType.AxisZ:
                    {
                        comp = TriadModifier.Axis((int)TriadComponent.Dir.Z);
                        TriadModifier.ActiveComponent = comp;
                        oldValue = MotionOnAxis(TriadComponent.Dir.Z);
                        if (Math.Abs(value - oldValue) > Tol.defaultTol.equalPoint)
                        {
                            Vector3d dir = TriadModifier.CurrentDirection((int)TriadComponent.Dir.Z);
                            Vector3d normal = dir.normal();
                            Vector3d delta = normal*(value - oldValue);

                            TriadModifier.CurrentPosition = TriadModifier.CurrentPosition + delta;
                            modify = true;
                        }
                    }
                    break;
                case TriadHUDsType.RotationX: 
                    {
                        // The current X angle, found with the same formula RotationOnAxis uses in
                        // Here mode, is subtracted from the typed angle. Example: the baseline Y
                        // and current Y are 0.5236 rad (30°) apart and the user types 1.5708
                        // (90°). The triad turns a further 1.0472 rad (60°) about its current X
                        // axis, through its current position.
                        var xAxisVec = TriadModifier.CurrentDirection(0);
                        var yAxisVec = TriadModifier.CurrentDirection(1);

                        var originalRadian = mOriginalDirectionY.angleTo(yAxisVec, -xAxisVec);
                        var rotateRadian = value - originalRadian;

                        var rotatedMatrix = new Matrix3d();
                        rotatedMatrix.setRotation(TriadModifier.CurrentPosition, xAxisVec, rotateRadian);
                        // The new rotation multiplies from the left, so it is applied after the
                        // existing transformation, about the world-placed axis taken above.
                        rotatedMatrix = rotatedMatrix * TriadModifier.CurrentTransformation;
                        // An unchanged matrix means a zero turn; no events are fired and nothing
                        // is redrawn.
                        if (!rotatedMatrix.isEqual(TriadModifier.CurrentTransformation))
                        {
                            TriadModifier.CurrentTransformation = rotatedMatrix;
                            modify = true;
                            // Marks the drag as a rotation. The drag-move handler then discards
                            // the step's own translation, and drag end clears the collected motion
                            // and resets the baselines.
                            mIsRotating = true;
                        }
                    }
                    break;
                case TriadHUDsType.RotationY:
                    {
                        // Rotate about Axis Y
                        var yAxisVec = TriadModifier.CurrentDirection(1);
                        var zAxisVec = TriadModifier.CurrentDirection(2);

                        var originalRadian = mOriginalDirectionZ.angleTo(zAxisVec, -yAxisVec);
                        var rotateRadian = value - originalRadian;

                        var rotatedMatrix = new Matrix3d();
                        rotatedMatrix.setRotation(TriadModifier.CurrentPosition, yAxisVec, rotateRadian);
                        rotatedMatrix = rotatedMatrix*TriadModifier.CurrentTransformation;

                        if (!rotatedMatrix.isEqual(TriadModifier.CurrentTransformation))
                        {
                            TriadModifier.CurrentTransformation = rotatedMatrix;
                            modify = true;
                            mIsRotating = true;
                        }
                    }
                    break;
                case TriadHUDsType.RotationZ:
                    {
                        // Rotate about Axis Z
                        var zAxisVec = TriadModifier.CurrentDirection(2);
                        var xAxisVec = TriadModifier.CurrentDirection(0);

                        var originalRadian = mOriginalDirectionX.angleTo(xAxisVec, -zAxisVec);
                        var rotateRadian = value - originalRadian;

                        var rotatedMatrix = new Matrix3d();
                        rotatedMatrix.setRotation(TriadModifier.CurrentPosition, zAxisVec, rotateRadian);
                        rotatedMatrix = rotatedMatrix*TriadModifier.CurrentTransformation;
                        if (!rotatedMatrix.isEqual(TriadModifier.CurrentTransformation))
                        {
                            TriadModifier.CurrentTransformation = rotatedMatrix;
                            modify = true;
                            mIsRotating = true;
                        }
                    }
                    break;
            }

            // mIsInputting makes the drag-begin handler return early, so the baselines are not
            // taken again from the already changed triad. The drag-move handler still runs, adds
            // the change to mTransformation and refreshes the fields. Any other listener on the
            // modifier also sees the begin, move and end sequence.
            if (modify)
            {
                mIsInputting = true;

                // One context object is shared by the three events raised below.
                var argument = new ModifierEventDragContext(TriadModifier.Application, TriadModifier.Application, null, TriadModifier);
                TriadModifier.ModifierEvents.FireDragBegin(argument);
                TriadModifier.ModifierEvents.FireDragMove(argument);

                // The camera is moved after the change but before drag end, so a triad pushed off
                // screen is brought back into view.
                DollyCamera();

                TriadModifier.ModifierEvents.FireDragEnd(argument);

                // Both flags are cleared whatever the branch, even though drag end has already
                // cleared mIsRotating after a rotation.
                mIsInputting = false;
                mIsRotating = false;
                TriadModifier.UpdateGraphics();
                Document.Draw();
            }
        }

        /// <summary>
        /// Update FieldEditorsForm's position.
        /// </summary>
        public void UpdateEditorFormPosition()
        {
            if (TriadModifier != null)
            {
                // The triad's world position is turned into device coordinates and cut to whole
                // pixels; for example (123.7, 45.2) becomes (123, 45). The form must exist.
                Point2d position = Document.DefaultModelWindow.WorldToDevice(TriadModifier.CurrentPosition);
                mEditorsForm.FixedPosition = new Point((int)position.x, (int)position.y);
            }
        }

        /// <summary>
        /// Refresh Editor Form.
        /// </summary>
        public void RefreshEditorForm()
        {
            // The Home reference is refreshed first (it does nothing in other modes), then every
            // field value. Only then are the three axis fields shown, keeping whichever field is
            // active.
            CalculateOriginBoundCenter();
            UpdateHUDFieldsValue();

            TriadHUDsType hudTypes = TriadHUDsType.AxisX | TriadHUDsType.AxisY
                                         | TriadHUDsType.AxisZ;
            ShowFields(hudTypes, true);
        }
        #endregion

        #region MeasureFromFace

        /// <summary>
        /// Begin the measure from face operation.
        /// </summary>
        public void BeginMeasureFromFace()
        {
            // Guards against pushing a second selection mode and attaching the picking handlers
            // twice.
            if (mMeasureFromFaceStart)
            {
                return;
            }

            var advTriadModifier = this.TriadModifier as AdvanceTriadModifier;
            if (advTriadModifier != null && advTriadModifier.MoveInteractor != null)
            {
                advTriadModifier.MoveInteractor.ShowMouseTooltips = true;
                // The status text is saved only for an advanced modifier with a move interactor.
                // EndMeasureFromFace writes mStatusStringBackup back in every case.
                mStatusStringBackup = Document.Application.ControlManager.StatusBar.Text;
                Document.Application.ControlManager.StatusBar.Text = Resources.MeasureFromFacePrompt;
                // Interactor events stay off until EndMeasureFromFace turns them back on.
                advTriadModifier.MoveInteractor.AllowInteractorEvents(false);
            }

            // A selection mode restricted to meshes is pushed for the picking. EndMeasureFromFace
            // pops it, and the flag check keeps push and pop paired.
            SiblingFilterSelectionMode siblingFilterSelectionMode = new SiblingFilterSelectionMode();
            siblingFilterSelectionMode.Add(MeshSelectionMode.Instance);

            Document.Application.EventManager.SelectionEvents.PushSelectionMode(siblingFilterSelectionMode);

            // During picking, the select handler stores the face. The unselect check keeps the
            // objects being positioned selected. The preselect check lets only meshes with a
            // planar surface be highlighted.
            Document.Application.EventManager.SelectionEvents.OnSelectionEventSelect += SelectionEvents_OnSelectionEventSelect;
            Document.Application.EventManager.SelectionEvents.OnSelectionEventUnSelectPermitted += SelectionEvents_OnSelectionEventUnSelectPermitted;
            Document.Application.EventManager.SelectionEvents.OnSelectionEventPreSelectPermitted += selectionEvents_OnSelectionEventPreSelectPermitted;

            mMeasureFromFaceStart = true;

            if (EditorsForm != null)
            {
                // The fields take no typing while a face is being picked.
                EditorsForm.AllowUserInput = false;
            }
        }

        /// <summary>
        /// End the measure from face operation.
        /// </summary>
        public void EndMeasureFromFace()
        {
            // Returns unless picking is running, so End and the MeasureType setter can call this
            // freely.
            if (!mMeasureFromFaceStart)
            {
                return;
            }

            var advTriadModifier = this.TriadModifier as AdvanceTriadModifier;
            if (advTriadModifier != null && advTriadModifier.MoveInteractor != null)
            {
                advTriadModifier.MoveInteractor.ShowMouseTooltips = false;
                advTriadModifier.MoveInteractor.AllowInteractorEvents(true);
            }

            Document.Application.ControlManager.StatusBar.Text = mStatusStringBackup;

            Document.Application.EventManager.SelectionEvents.PopSelectionMode();

            Document.Application.EventManager.SelectionEvents.OnSelectionEventSelect -= SelectionEvents_OnSelectionEventSelect;
            Document.Application.EventManager.SelectionEvents.OnSelectionEventUnSelectPermitted -= SelectionEvents_OnSelectionEventUnSelectPermitted;
            Document.Application.EventManager.SelectionEvents.OnSelectionEventPreSelectPermitted -= selectionEvents_OnSelectionEventPreSelectPermitted;

            mMeasureFromFaceStart = false;

            if (EditorsForm != null)
            {
                EditorsForm.AllowUserInput = true;
            }
        }
        #endregion

        #endregion

        #region Event Handlers

        #region Modifier Events

        /// <summary>
        /// handle event from modifier while dragging begin
        /// </summary>
        /// <param name="context">
        /// ModifierEventDragContext instance.
        /// </param>
        public virtual void ModifierEvents_OnModifierEventDragBegin(ModifierEventDragContext context)
        {
            // Skipped during SetValue's own drag so the baselines stay as they were. For a user
            // drag the baselines become the current directions, so in Here mode every angle reads
            // 0 at the start of each drag.
            if (TriadModifier == null || mIsInputting)
            {
                return;
            }

            mOriginalDirectionX = TriadModifier.CurrentDirection((int)TriadComponent.Dir.X);
            mOriginalDirectionY = TriadModifier.CurrentDirection((int)TriadComponent.Dir.Y);
            mOriginalDirectionZ = TriadModifier.CurrentDirection((int)TriadComponent.Dir.Z);

            TriadHUDsType fieldType = MapTriadFieldType(TriadModifier.ActiveComponent);
            // A rotation drag is flagged so drag move discards each step's translation and drag
            // end clears the collected motion.
            mIsRotating = fieldType == TriadHUDsType.RotationX || fieldType == TriadHUDsType.RotationY ||
                          fieldType == TriadHUDsType.RotationZ;

            // Dragging the origin can move the triad in any direction, so all three axis fields
            // are shown.
            if (fieldType == TriadHUDsType.Origin)
            {
                fieldType = TriadHUDsType.AxisX | TriadHUDsType.AxisY | TriadHUDsType.AxisZ;
            }

            ShowFields(fieldType);
        }

        /// <summary>
        /// handle event from modifier while dragging.
        /// </summary>
        /// <param name="context">
        /// ModifierEventDragContext instance.
        /// </param>
        private void ModifierEvents_OnModifierEventDragMove(ModifierEventDragContext context)
        {
            if (mTriadModifier == null)
            {
                return;
            }

            // With relative positioning no motion is collected and no field is refreshed; only the
            // form is moved to follow the triad.
            if (!mTriadModifier.PositionRelative)
            {
                var transform = mTriadModifier.LastTransformation;
                transform.invert();

                // Current times the inverse of the last transformation is the change made by this
                // drag step. Multiplying it in from the left keeps mTransformation as the total
                // change since the last reset. Example: steps of +1 and then +2 along world X give
                // a collected translation of (3,0,0). A triad X axis along world X then reads 3 in
                // Here mode.
                Matrix3d deltaMatrix = mTriadModifier.CurrentTransformation * transform;

                Point3d lastPosition = mTriadModifier.LastPosition;
                Point3d currentPosition = mTriadModifier.CurrentPosition;

                if (mIsRotating)
                {
                    // A rotation about a point other than the world origin also produces a
                    // translation. For a rotation drag that part of the step is discarded and
                    // replaced with the translation collected so far.
                    deltaMatrix.setTranslation(mTransformation.getTranslation());
                }

                mTransformation = deltaMatrix * mTransformation;

                TriadHUDsType fieldType = MapTriadFieldType(TriadModifier.ActiveComponent);
                if (fieldType == TriadHUDsType.Origin)
                {
                    fieldType = TriadHUDsType.AxisX | TriadHUDsType.AxisY |
                                TriadHUDsType.AxisZ;
                }

                // Need to refresh the other fields
                if ((fieldType & TriadHUDsType.AxisX) == TriadHUDsType.AxisX ||
                    (fieldType & TriadHUDsType.AxisY) == TriadHUDsType.AxisY ||
                    (fieldType & TriadHUDsType.AxisZ) == TriadHUDsType.AxisZ)
                {
                    UpdateHUDFieldsValue(TriadHUDsType.AxisX |
                                         TriadHUDsType.AxisY |
                                         TriadHUDsType.AxisZ);
                }
                else if ((fieldType & TriadHUDsType.RotationX) == TriadHUDsType.RotationX ||
                         (fieldType & TriadHUDsType.RotationY) == TriadHUDsType.RotationY ||
                         (fieldType & TriadHUDsType.RotationZ) == TriadHUDsType.RotationZ)
                {
                    UpdateHUDFieldsValue(TriadHUDsType.RotationX |
                                         TriadHUDsType.RotationY |
                                         TriadHUDsType.RotationZ);
                }
            }

            // The form follows the triad on every drag step, whatever the positioning mode.
            UpdateEditorFormPosition();
        }

        /// <summary>
        /// handle event from modifier while dragging end
        /// </summary>
        /// <param name="context">
        /// ModifierEventDragContext instance.
        /// </param>
        public virtual void ModifierEvents_OnModifierEventDragEnd(ModifierEventDragContext context)
        {
            if (TriadModifier == null)
            {
                return;
            }

            // After a rotation drag the collected motion goes back to identity, so translation
            // gathered before the rotation is dropped too. Here distances then read 0 again.
            if (mIsRotating)
            {
                mTransformation = Matrix3d.Identity;
                mIsRotating = false;

                // Should update the original direction of triad, otherwise - it will cause the influence on editor form.
                if (TriadModifier.ActiveComponent == TriadModifier.Rotation((int)TriadComponent.Dir.X))
                {
                    mOriginalDirectionX = TriadModifier.OriginalDirection((int)TriadComponent.Dir.X);
                    mOriginalDirectionZ = TriadModifier.OriginalDirection((int)TriadComponent.Dir.Z);
                }
                if (TriadModifier.ActiveComponent == TriadModifier.Rotation((int)TriadComponent.Dir.Y))
                {
                    mOriginalDirectionX = TriadModifier.OriginalDirection((int)TriadComponent.Dir.X);
                    mOriginalDirectionY = TriadModifier.OriginalDirection((int)TriadComponent.Dir.Y);
                }
                if (TriadModifier.ActiveComponent == TriadModifier.Rotation((int)TriadComponent.Dir.Z))
                {
                    mOriginalDirectionY = TriadModifier.OriginalDirection((int)TriadComponent.Dir.Y);
                    mOriginalDirectionZ = TriadModifier.OriginalDirection((int)TriadComponent.Dir.Z);
                }
            }
        }

        /// <summary>
        /// Camera event changed hanlder.
        /// </summary>
        /// <param name="context">CameraEventContext instance.</param>
        private void cameraEvents_OnCameraEventChange(CameraEventContext context)
        {
            // Camera events without a document or active sheet are ignored.
            if (context.Document == null || context.Document.ActiveSheet == null)
            {
                return;
            }

            ModelSheet3D activeModelSheet = context.Document.ActiveSheet as ModelSheet3D;
            // Only a change to the active camera of a 3D model sheet moves the form; other sheets
            // and cameras are ignored.
            if (activeModelSheet != null && activeModelSheet.ActiveCamera == context.Camera)
            {
                UpdateEditorFormPosition();
            }
        }

        /// <summary>
        /// Selection event on pre-unselect hanlder.
        /// </summary>
        /// <param name="context">SelectionEventContext instance.</param>
        void SelectionEvents_OnSelectionEventUnPreSelect(SelectionEventContext context)
        {
        }

        /// <summary>
        /// Selection event on pre-select hanlder.
        /// </summary>
        /// <param name="context">SelectionEventContext instance.</param>
        void SelectionEvents_OnSelectionEventPreSelect(SelectionEventContext context)
        {
            // Hovering over a triad part makes its field active and shows only the related fields,
            // then returns so the later checks do not override it. A hovered object that is not a
            // triad part leaves the fields as they are. A preselection with no object shows all
            // fields.
            if (context.Selection != null && 
                context.Selection.PathedObject != null &&
                context.Selection.PathedObject.Object != null)
            {
                TriadAxis triadAxis = context.Selection.PathedObject.Object as TriadAxis;
                if (triadAxis != null)
                {
                    TriadComponent.Dir axis = triadAxis.Axis;
                    switch (axis)
                    {
                        case TriadComponent.Dir.X:
                            EditorsForm.ActiveFieldType = TriadHUDsType.AxisX;
                            ShowFields(TriadHUDsType.AxisX, false);
                            break;
                        case TriadComponent.Dir.Y:
                            EditorsForm.ActiveFieldType = TriadHUDsType.AxisY;
                            ShowFields(TriadHUDsType.AxisY, false);
                            break;
                        case TriadComponent.Dir.Z:
                            EditorsForm.ActiveFieldType = TriadHUDsType.AxisZ;
                            ShowFields(TriadHUDsType.AxisZ, false);
                            break;
                        default:
                            // An axis direction outside X, Y and Z falls back to the Origin field.
                            EditorsForm.ActiveFieldType = TriadHUDsType.Origin;
                            ShowFields(TriadHUDsType.Origin, false);
                            break;
                    }

                    UpdateHUDFieldsValue();
                    return;
                }

                TriadRotation triadRotation = context.Selection.PathedObject.Object as TriadRotation;
                if (triadRotation != null)
                {
                    TriadComponent.Dir axis = triadRotation.Axis;
                    switch (axis)
                    {
                        case TriadComponent.Dir.X:
                            EditorsForm.ActiveFieldType = TriadHUDsType.RotationX;
                            ShowFields(TriadHUDsType.RotationX, false);
                            break;
                        case TriadComponent.Dir.Y:
                            EditorsForm.ActiveFieldType = TriadHUDsType.RotationY;
                            ShowFields(TriadHUDsType.RotationY, false);
                            break;
                        case TriadComponent.Dir.Z:
                            EditorsForm.ActiveFieldType = TriadHUDsType.RotationZ;
                            ShowFields(TriadHUDsType.RotationZ, false);
                            break;
                        default:
                            // An unknown rotation direction shows every field.
                            EditorsForm.ActiveFieldType = TriadHUDsType.All;
                            ShowFields(TriadHUDsType.All, false);
                            break;
                    }

                    UpdateHUDFieldsValue();
                    return;
                }

                TriadPlane triadPlane = context.Selection.PathedObject.Object as TriadPlane;
                if (triadPlane != null)
                {
                    // A plane moves the triad within the two axes it holds. A plane with normal X
                    // shows the Y and Z fields and makes the first of them, Y, active.
                    switch (triadPlane.Normal)
                    {
                        case TriadComponent.Dir.X:
                            EditorsForm.ActiveFieldType = TriadHUDsType.AxisY;
                            ShowFields(TriadHUDsType.AxisY | TriadHUDsType.AxisZ, false);
                            break;
                        case TriadComponent.Dir.Y:
                            EditorsForm.ActiveFieldType = TriadHUDsType.AxisX;
                            ShowFields(TriadHUDsType.AxisX | TriadHUDsType.AxisZ, false);
                            break;
                        case TriadComponent.Dir.Z:
                            EditorsForm.ActiveFieldType = TriadHUDsType.AxisX;
                            ShowFields(TriadHUDsType.AxisX | TriadHUDsType.AxisY, false);
                            break;
                        default:
                            EditorsForm.ActiveFieldType = TriadHUDsType.All;
                            ShowFields(TriadHUDsType.All, false);
                            break;
                    }

                    UpdateHUDFieldsValue();
                    return;
                }

                TriadOrigin triadOrigin = context.Selection.PathedObject.Object as TriadOrigin;
                if (triadOrigin != null)
                {
                    // Default set to Axes.
                    ShowFields(TriadHUDsType.AxisX | TriadHUDsType.AxisY | TriadHUDsType.AxisZ, true);
                    UpdateHUDFieldsValue(TriadHUDsType.AxisX | TriadHUDsType.AxisY | TriadHUDsType.AxisZ);
                }

                return;
            }

            // All
            ShowFields(TriadHUDsType.All, true);
            UpdateHUDFieldsValue();
        }

        /// <summary>
        /// Selection event on Select hanlder.
        /// </summary>
        /// <param name="context">SelectionEventContext instance.</param>
        void SelectionEvents_OnSelectionEventSelect(SelectionEventContext context)
        {
            // Selections count only while Face picking is running. Outside it this handler is also
            // detached by EndMeasureFromFace.
            if (MeasureType == MeasureFromType.Face && mMeasureFromFaceStart)
            {
                if (context.Selection == null ||
                    context.Selection.PathedObject == null)
                {
                    return;
                }

                ModelSelection selection = context.Selection as ModelSelection;
                if (selection == null)
                {
                    return;
                }

                PathedObject item = context.Selection.PathedObject;
                if (item == null)
                {
                    return;
                }

                // A selection that is not a mesh is ignored, and picking goes on until a mesh is
                // chosen.
                if (item.Object is Mesh)
                {
                    // The picked face stays in the document's selection set until the MeasureType
                    // setter removes it. Ending the picking here detaches this handler, so later
                    // selections do not replace the face.
                    mReferenceFace = item;
                    UpdateHUDFieldsValue();
                    EndMeasureFromFace();
                }
            }
        }

        /// <summary>
        /// Selection event on UnSelect-Permitted hanlder.
        /// </summary>
        /// <param name="context">UnSelectEventQueryContext instance.</param>
        void SelectionEvents_OnSelectionEventUnSelectPermitted(UnSelectEventQueryContext context)
        {
            // The objects to be positioned cannot be de-selected.
            // This causes problems for the positioning operation.
            var advTriadModifier = this.TriadModifier as AdvanceTriadModifier;
            // Attached only during face picking. Picking a face must not drop the objects being
            // positioned from the selection, so deselecting any of them is refused.
            if (advTriadModifier != null &&
                advTriadModifier.MoveInteractor != null &&
                advTriadModifier.MoveInteractor.PositioningSet != null &&
                advTriadModifier.MoveInteractor.PositioningSet.Contains(context.Selection.PathedObject))
            {
                context.IsPermitted = false;
            }
        }

        /// <summary>
        /// Selection event on Pre-Select-Permitted hanlder.
        /// </summary>
        /// <param name="context">SelectionEventQueryContext instance.</param>
        void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
            // While picking is running, only a mesh whose surface is planar may be preselected.
            // Everything else is refused, including meshes without a surface. With the flag
            // cleared the request is left as it came in.
            if (mMeasureFromFaceStart)
            {
                bool matched = false;

                PathedObject pathedObject = context.Selection.PathedObject;
                if (pathedObject != null && pathedObject.Object is Mesh)
                {
                    Mesh mesh = pathedObject.Object as Mesh;

                    // Only support surface mesh and with best fit one-plane.
                    Plane plane = null;
                    if (mesh.Surface != null)
                    {
                        // Only the yes-or-no result of the planarity test is used here. The plane
                        // it returns is not needed.
                        if (mesh.Surface.isPlanar(out plane))
                        {
                            matched = true;
                        }
                    }
                    else
                    {
                        matched = false;
                    }
                }

                if (matched)
                {
                    context.IsPermitted = true;
                    return;
                }

                context.IsPermitted = false;
            }
        }
        #endregion

        #endregion

        #region Utility Functions

        /// <summary>
        /// Initialize/Setup the input forms.
        /// </summary>
        private void InitFieldForms()
        {
            // With no document no form is created, and EditorsForm stays null.
            if (mDocument == null)
            {
                return;
            }

            mEditorsForm = new FieldEditorsForm(mDocument);
            // Links the form back to this decorator.
            mEditorsForm.TriadOwner = this;
            mEditorsForm.Show();
            // The form is shown before it is laid out and placed over the triad.
            mEditorsForm.LayoutControls();

            UpdateEditorFormPosition();

            if (TriadModifier != null)
            {
                // The baselines come from the modifier's original directions rather than its
                // current ones. The first Here angles therefore show the turn from the original to
                // the current orientation.
                mOriginalDirectionX = TriadModifier.OriginalDirection((int)TriadComponent.Dir.X);
                mOriginalDirectionY = TriadModifier.OriginalDirection((int)TriadComponent.Dir.Y);
                mOriginalDirectionZ = TriadModifier.OriginalDirection((int)TriadComponent.Dir.Z);
            }

            // Fills every field and shows the three axis fields.
            RefreshEditorForm();
        }

        /// <summary>
        /// Show fields and make `activeFieldType` field as active state.
        /// </summary>
        /// <param name="type">
        /// Field state to show.
        /// </param>
        /// <param name="keepCurrentActived">
        /// boolean value determines whether forcusing the spinbox.
        /// </param>
        private void ShowFields(TriadHUDsType type, bool keepCurrentActived = false)
        {
            // The form decides which fields are visible. keepCurrentActived tells it whether to
            // keep the currently active field instead of making type the active one.
            EditorsForm.UpdateFieldState(type, keepCurrentActived);
        }

        /// <summary>
        /// Map TriadComponent type to TriadHUDsType.
        /// </summary>
        /// <param name="component">
        /// TriadComponent instance.
        /// </param>
        /// <returns>
        /// returns a TriadHUDsType based on the use interface triad object.
        /// </returns>
        private TriadHUDsType MapTriadFieldType(ModifierComponent component)
        {
            // Components are checked in order: origin, then the three axes, the three rotations
            // and the three planes. A plane maps to its two in-plane axes; for example Plane(Z)
            // gives AxisX|AxisY, which is 6. Any other component, including none, gives Unknown.
            if (component == TriadModifier.Origin)
            {
                return TriadHUDsType.Origin;
            }
            if (component == TriadModifier.Axis((int) TriadComponent.Dir.X))
            {
                return TriadHUDsType.AxisX;
            }
            if (component == TriadModifier.Axis((int) TriadComponent.Dir.Y))
            {
                return TriadHUDsType.AxisY;
            }
            if (component == TriadModifier.Axis((int) TriadComponent.Dir.Z))
            {
                return TriadHUDsType.AxisZ;
            }
            if (component == TriadModifier.Rotation((int) TriadComponent.Dir.X))
            {
                return TriadHUDsType.RotationX;
            }
            if (component == TriadModifier.Rotation((int) TriadComponent.Dir.Y))
            {
                return TriadHUDsType.RotationY;
            }
            if (component == TriadModifier.Rotation((int) TriadComponent.Dir.Z))
            {
                return TriadHUDsType.RotationZ;
            }
            if (component == TriadModifier.Plane((int) TriadComponent.Dir.X))
            {
                return TriadHUDsType.AxisY | TriadHUDsType.AxisZ;
            }
            if (component == TriadModifier.Plane((int) TriadComponent.Dir.Y))
            {
                return TriadHUDsType.AxisX | TriadHUDsType.AxisZ;
            }
            if (component == TriadModifier.Plane((int) TriadComponent.Dir.Z))
            {
                return TriadHUDsType.AxisX | TriadHUDsType.AxisY;
            }

            return TriadHUDsType.Unknown;
        }

        /// <summary>
        /// Calculate the motion on specific axis direction.
        /// </summary>
        /// <param name="axis">
        /// The axis direction.
        /// </param>
        /// <returns>
        /// A double value represents the distance.
        /// </returns>
        private double MotionOnAxis(TriadComponent.Dir axis)
        {
            if (TriadModifier == null)
            {
                return 0.0;
            }

            // Get the axis normal direction.
            Vector3d normalDir = TriadModifier.CurrentDirection((int) axis).normal();

            // Check whether the translation matches the axis.
            Vector3d translation = Vector3d.kZeroVec;
            double distance = 0;
            // Here reads the collected drag translation along the axis, and only for an advanced
            // modifier; other modifiers read 0. Example: a collected translation of (3,4,0) and an
            // axis direction of (0,2,0) give the unit axis (0,1,0) and a distance of 4.
            if (MeasureType == MeasureFromType.Here)
            {
                // Translation.
                var moveTriadModifier = TriadModifier as AdvanceTriadModifier;
                if (moveTriadModifier != null)
                {
                    translation = mTransformation.getTranslation() - Point3d.kOrigin;
                    distance = normalDir.dotProduct(translation);
                }
            }
            else if (MeasureType == MeasureFromType.Home)   // home position
            {
                // Home reads the offset from the reference point along the axis. Example:
                // reference (5,0,0), triad at (15,2,0), unit X axis (1,0,0): the distance is 10.
                Vector3d v = TriadModifier.CurrentPosition - mOriginBoundCenter;
                distance = normalDir.dotProduct(v);
            }
            else if (MeasureType == MeasureFromType.Face) // from face
            {
                // With no face picked the Face reading is 0. A picked face with a non-planar
                // surface also reads 0.
                if (mReferenceFace != null)
                {
                    Mesh mesh = mReferenceFace.Object as Mesh;
                    Surface surface = mesh.Surface;
                    if (surface != null)
                    {
                        Plane plane = null;
                        if (surface.isPlanar(out plane))
                        {
                            Matrix3d localToWorld =
                                PathedObjectUtility.CalculateTransformFromObjectPathToWorld(mReferenceFace);
                            Matrix3d worldToLocal = localToWorld;
                            worldToLocal.invert();

                            // The triad is taken into the face's local frame to find the closest
                            // point on the surface. The gap between the two points is then turned
                            // back into world space before it is projected onto the axis.
                            Point3d transformPosLocal = worldToLocal *TriadModifier.CurrentPosition;

                            Point3d closetPoint = surface.closestPointTo(transformPosLocal, Tol.defaultTol);
                            Vector3d delta = localToWorld * (transformPosLocal - closetPoint);

                            distance = normalDir.dotProduct(delta);
                        }
                    }
                    else
                    {
                        // For a mesh without a surface, the plane runs through the mesh's centroid
                        // point with the mesh normal there, both in world space. The triad's
                        // offset from its closest point on that plane is projected onto the axis.
                        Matrix3d localToWorld = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(mReferenceFace);
                        Point3d gizmoPos = TriadModifier.CurrentPosition;

                        MeshEvaluator meshEvaluator = mesh.Evaluator;
                        Point2d paramOfCentroid = meshEvaluator.GetParamOfCentroid();
                        Point3d position = meshEvaluator.GetPointAtParam(paramOfCentroid);
                        Vector3d normalAtParam = meshEvaluator.GetNormalAtParam(paramOfCentroid).normal();

                        // To World Coordinate.
                        position = localToWorld * position;
                        normalAtParam = localToWorld * normalAtParam;

                        Plane plane = new Plane(position, normalAtParam);
                        Point3d closestPoint = plane.closestPointTo(gizmoPos, Tol.defaultTol);

                        Vector3d delta = gizmoPos - closestPoint;

                        distance = normalDir.dotProduct(delta);
                    }
                }
            }

            return distance;
        }

        /// <summary>
        /// Calculate the radian value for the rotation of specific.
        /// </summary>
        /// <param name="axis">
        /// The rotation axis.
        /// </param>
        /// <returns>
        /// A double value represents radian.
        /// </returns>
        private double RotationOnAxis(TriadComponent.Dir axis)
        {
            if (TriadModifier == null)
            {
                return 0.0;
            }

            double radian = 0.0;

            // In Here mode the angle runs from the baseline direction to the current one. Using
            // the negated current axis as the reference fixes which way of turning counts as
            // positive.
            if (MeasureType == MeasureFromType.Here)
            {
                // Rotation
                if (axis == TriadComponent.Dir.X)
                {
                    // Rotate about Axis X
                    var yAxisVec = TriadModifier.CurrentDirection(1);
                    var xAxisVec = TriadModifier.CurrentDirection(0);
                    radian = mOriginalDirectionY.angleTo(yAxisVec, -xAxisVec);
                }
                else if (axis == TriadComponent.Dir.Y)
                {
                    // Rotate about Axis Y
                    var zAxisVec = TriadModifier.CurrentDirection(2);
                    var yAxisVec = TriadModifier.CurrentDirection(1);
                    radian = mOriginalDirectionZ.angleTo(zAxisVec, -yAxisVec);
                }
                else if (axis == TriadComponent.Dir.Z)
                {
                    // Rotate about Axis Z
                    var xAxisVec = TriadModifier.CurrentDirection(0);
                    var zAxisVec = TriadModifier.CurrentDirection(2);
                    radian = mOriginalDirectionX.angleTo(xAxisVec, -zAxisVec);
                }
            }
            else
            {
                // In Home mode a triad axis is compared with its image under the first
                // positioner's current child-to-parent transform, with the angle taken about the
                // current axis. No positioner, or a positioner that is not a component instance,
                // reads 0.
                var moveTriadModifier = TriadModifier as AdvanceTriadModifier;
                if (MeasureType == MeasureFromType.Home)
                {
                    if (moveTriadModifier != null)
                    {
                        PathedObject theOneObject = moveTriadModifier.MoveInteractor.FirstPositioner;
                        if (theOneObject != null && theOneObject.Object is ComponentInstance)
                        {
                            ComponentInstance positioner = theOneObject.Object as ComponentInstance;
                            if (positioner != null)
                            {
                                var parentToWorld = PositionUtility.GetParentToWorld(theOneObject);
                                var currTransMatrix = positioner.ChildToParentTransform;
                                var transMatrix = currTransMatrix.getTranslation() - positioner.OriginalChildToParentTransform.getTranslation();
                                var transInWorld = parentToWorld * transMatrix;

                                // Rotation
                                if (axis == TriadComponent.Dir.X)
                                {
                                    // Rotate about Axis X
                                    var yAxisVec = TriadModifier.CurrentDirection(1);
                                    var yAxisVecChild = positioner.ChildToParentTransform * yAxisVec;
                                    radian = yAxisVec.angleTo(yAxisVecChild, TriadModifier.CurrentDirection(0));
                                }
                                else if (axis == TriadComponent.Dir.Y)
                                {
                                    // Rotate about Axis Y
                                    var zAxisVec = TriadModifier.CurrentDirection(2);
                                    var zAxisVecChild = positioner.ChildToParentTransform * zAxisVec;
                                    radian = zAxisVec.angleTo(zAxisVecChild, TriadModifier.CurrentDirection(1));
                                }
                                else if (axis == TriadComponent.Dir.Z)
                                {
                                    // Rotate about Axis Z
                                    var xAxisVec = TriadModifier.CurrentDirection(0);
                                    var xAxisVecChild = positioner.ChildToParentTransform * xAxisVec;
                                    radian = xAxisVec.angleTo(xAxisVecChild, TriadModifier.CurrentDirection(2));
                                }
                            }
                        }
                    }
                }
                else if (MeasureType == MeasureFromType.Face)
                {
                    // In Face mode the angle runs from one triad axis to the picked face's world
                    // normal: Z for the X field, X for Y and Y for Z. A face with a non-planar
                    // surface or no surface reads 0.
                    if (mReferenceFace != null)
                    {
                        Vector3d normalDir = Vector3d.kZeroVec;
                        bool matched = false;

                        Mesh mesh = mReferenceFace.Object as Mesh;
                        Surface surface = mesh.Surface;
                        if (surface != null)
                        {
                            Plane plane = null;
                            if (surface.isPlanar(out plane))
                            {
                                Matrix3d localToWorld =
                                    PathedObjectUtility.CalculateTransformFromObjectPathToWorld(mReferenceFace);
                                normalDir = localToWorld * plane.normal;
                                matched = true;
                            }
                        }

                        if (matched)
                        {
                            Vector3d dirPoint = Vector3d.kZeroVec;

                            if (axis == TriadComponent.Dir.X)
                            {
                                // Rotate about Axis X
                                dirPoint = TriadModifier.CurrentDirection(2);
                            }
                            else if (axis == TriadComponent.Dir.Y)
                            {
                                // Rotate about Axis Y
                                dirPoint = TriadModifier.CurrentDirection(0);
                            }
                            else if (axis == TriadComponent.Dir.Z)
                            {
                                // Rotate about Axis Z
                                dirPoint = TriadModifier.CurrentDirection(1);
                            }

                            // The reference is perpendicular to both vectors, so the angle is
                            // measured in the plane they span. Example: axis (0,0,1) and normal
                            // (1,0,0) give the reference (0,1,0) and an angle of π/2.
                            Vector3d dirPoint2 = dirPoint.crossProduct(normalDir);
                            radian = dirPoint.angleTo(normalDir, dirPoint2);
                        }
                    }
                }
            }

            return radian;
        }

        /// <summary>
        /// Move the camera if Triad moved to outside of the border.
        /// </summary>
        private void DollyCamera()
        {
            // If the triad's device position leaves the client rectangle, it is pulled back
            // inside. Left and right land 5 pixels in from the edge, the top lands on the edge,
            // and the bottom lands 25 pixels up so the fields stay visible. Example: width 800
            // with x -40 gives 5. Height 600 with y 650 gives 575.
            var clientRect = Document.MDIChild.ClientWindowRectangle;
            var currentPosition = Document.DefaultModelWindow.WorldToDevice(TriadModifier.CurrentPosition);

            bool isDolly = false;
            var newPosition = new Point2d(currentPosition.x, currentPosition.y);

            if (newPosition.x < clientRect.X)
            {
                isDolly = true;
                newPosition.x = clientRect.X + 5;
            }
            else if (newPosition.x > clientRect.X + clientRect.Width)
            {
                isDolly = true;
                newPosition.x = clientRect.X + clientRect.Width - 5;
            }

            if (newPosition.y < clientRect.Y)
            {
                isDolly = true;
                newPosition.y = clientRect.Y;
            }
            else if (newPosition.y > clientRect.Y + clientRect.Height)
            {
                isDolly = true;
                newPosition.y = clientRect.Y + clientRect.Height - 25; //Dealing the HUD Fields
            }

            if (isDolly)
            {
                Camera camera = Document.ActiveModelSheet.ActiveCamera;
                camera.BeginChange(true);
                // The camera is dollied so the triad's current screen point moves to the new one,
                // inside a single camera change.
                camera.Dolly(currentPosition, newPosition);
                camera.EndChange();

                // After the dolly the form is moved to the triad's new device position, inside a
                // second camera change.
                Document.ActiveModelSheet.ActiveCamera.BeginChange(true);

                // Update the editor form position.
                UpdateEditorFormPosition();

                Document.ActiveModelSheet.ActiveCamera.EndChange();
            }
        }

        /// <summary>
        /// Calculate origin bound center.
        /// </summary>
        private void CalculateOriginBoundCenter()
        {
            // Works only in Home mode and only with a modifier. Otherwise the earlier reference
            // point is kept.
            if (MeasureType != MeasureFromType.Home || TriadModifier == null)
            {
                return;
            }

            bool calculated = false;
            var triadModifier = this.TriadModifier as AdvanceTriadModifier;
            if (triadModifier != null)
            {
                PathedObject theOneObject = triadModifier.MoveInteractor.FirstPositioner;
                if (theOneObject != null && theOneObject.Object is ComponentInstance)
                {
                    ComponentInstance positioner = theOneObject.Object as ComponentInstance;
                    if (positioner != null)
                    {
                        Matrix3d parentToWorld = PositionUtility.GetParentToWorld(theOneObject);
                        Matrix3d originalTransInWorld = parentToWorld * positioner.OriginalChildToParentTransform;
                        Matrix3d currTransformWorldToLocal = parentToWorld * positioner.ChildToParentTransform;
                        currTransformWorldToLocal.invert();

                        Point3d positionInWorld = triadModifier.CurrentPosition;
                        // The triad's world point is taken into the positioner's current local
                        // frame and then out through its original placement. The result is where
                        // that point was before the component moved. Example with no parent
                        // transform: the original placement is identity and the current one shifts
                        // by (10,0,0), with the triad at (15,0,0). The point maps to (5,0,0), so
                        // the X reading is 10.
                        mOriginBoundCenter = originalTransInWorld * currTransformWorldToLocal * positionInWorld;

                        calculated = true;
                    }
                }
            }

            if (!calculated)
            {
                // Without a suitable positioner the reference is the triad's own position, so
                // every Home distance reads 0 at this moment.
                mOriginBoundCenter = TriadModifier.CurrentPosition;
            }
        }
        #endregion
    }
}
