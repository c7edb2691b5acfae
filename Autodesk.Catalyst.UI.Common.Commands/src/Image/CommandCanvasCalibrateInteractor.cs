/*
 * Runs an interactive calibration that rescales an image from a length the user types. The first
 * left click on the image plane drops an anchor marker, and the second creates a linear dimension
 * between the two clicks beside the image. Double-clicking that dimension opens an in-place edit
 * box seeded with its text. When the box closes, the typed length divided by the dimension's
 * original length scales the image's U and V axes inside an EditCanvasTransaction, and the
 * interactor ends. CommandState tracks these steps, Advise and UnAdvise pair the event
 * subscriptions, and OnEnd removes the temporary dimension and marker and commits any transaction.
 */
using System;
using System.Drawing;
using System.Linq;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Dimensions.Objects;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Display.Events;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Selections;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Selections;
using MouseButtons = System.Windows.Forms.MouseButtons;

using UnitType = Autodesk.Catalyst.Components.Framework.Objects.UnitType;
using Point = System.Drawing.Point;
using Size = System.Drawing.Size;

namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    using Image = Autodesk.Catalyst.Components.Model.Objects.Image;

    public class CommandCanvasCalibrateInteractor : Interactor
    {
        #region constructor

        public CommandCanvasCalibrateInteractor(Application application, Document document, Command command, Image image)
            : base(application, document, command)
        {
            mImage = image;
            mSiblingFilterMode = new ModelSiblingFilterSelectionMode();
        }

        #endregion

        #region data member

        /// <summary>
        /// Steps of the interaction in order; mouse-down acts only in GetFirstPoint and
        /// GetSecondPoint, and EndEdit applies a value only in NewEditBox.
        /// </summary>
        public enum CommandState
        {
            GetFirstPoint = 1,
            GetSecondPoint = 2,
            WaitForNewEditBox = 3,
            NewEditBox = 4,
            Finished = 5,
        }

        private Image mImage;
        private CommandState mState = CommandState.GetFirstPoint;
        /// <summary>
        /// First click, in world coordinates on the image plane; stays at the origin until
        /// GetFirstPoint is handled.
        /// </summary>
        private Point3d mptFirstPoint = Point3d.kOrigin;
        /// <summary>
        /// Pushed as the selection mode during the interaction; a DimensionSelectionMode is added
        /// to it once the dimension exists.
        /// </summary>
        private ModelSiblingFilterSelectionMode mSiblingFilterMode;
        /// <summary>
        /// Anchor marker placed at the first click; UpdateEditImageSize keeps it at a constant
        /// on-screen size and OnEnd removes it.
        /// </summary>
        private Image mEditImage;
        /// <summary>
        /// Length text of the dimension when it was created; EndCalibrate parses it as the old
        /// length that the typed value is compared against.
        /// </summary>
        protected string mPrviousValue = "";
        protected string mCurrentValue = "";
        private DimensionLinearPoints mLinearDimension;

        /// <summary>
        /// Maps the image's location to world space; stays identity unless OnBegin finds the image
        /// belongs to a component other than the active sheet's model.
        /// </summary>
        private Matrix3d mImageTransformation = Matrix3d.Identity;

        /// <summary>
        /// Created by the first calibration that changes the length, so its before state is the
        /// image's location prior to any scaling.
        /// </summary>
        private EditCanvasTransaction mTransaction;
        #endregion

        #region public property
        public CommandState State
        {
            get { return mState; }
            set { mState = value; }
        }


        #endregion

        #region private function

        /// <summary>
        /// Subscribes the mouse, selection and view handlers and pushes the sibling filter mode;
        /// UnAdvise with the same flag undoes it. OnSuspend and OnResume pass false, so the move
        /// handler stays attached while suspended.
        /// </summary>
        private void Advise(bool bEnableMouseMove = true)
        {
            Application.EventManager.SelectionEvents.PushSelectionMode(mSiblingFilterMode);
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown += MouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventDoubleClick += MouseEvents_onMouseEventDoubleClick;
            if (bEnableMouseMove)
            {
                mouseEvents.OnMouseEventMove += mouseEvents_OnMouseEventMove;
            }
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            // Select and preselect both go to the same handler, which admits only linear
            // dimensions.
            selectionEvents.OnSelectionEventSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;
            selectionEvents.OnSelectionEventPreSelectPermitted += selectionEvents_OnSelectionEventSelectPermitted;

            // The cast result is used without a null check, so view events must be registered
            // under this key.
            ViewEvents viewEvents = Application.EventManager["Catalyst-Events-ViewEvents"] as ViewEvents;
            viewEvents.ViewDirtied += viewEvents_ViewDirtied;
        }

        private void UnAdvise(bool bDisableMouseMove = true)
        {
            Application.EventManager.SelectionEvents.RemoveSelectionMode(mSiblingFilterMode);
            MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            mouseEvents.OnMouseEventDown -= MouseEvents_OnMouseEventDown;
            mouseEvents.OnMouseEventDoubleClick -= MouseEvents_onMouseEventDoubleClick;
            if (bDisableMouseMove)
            {
                mouseEvents.OnMouseEventMove -= mouseEvents_OnMouseEventMove;
            }
            SelectionEvents selectionEvents = Application.EventManager.SelectionEvents;
            selectionEvents.OnSelectionEventSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;
            selectionEvents.OnSelectionEventPreSelectPermitted -= selectionEvents_OnSelectionEventSelectPermitted;
            ViewEvents viewEvents = Application.EventManager["Catalyst-Events-ViewEvents"] as ViewEvents;
            viewEvents.ViewDirtied -= viewEvents_ViewDirtied;
        }


        /// <summary>
        /// Scales the image by the ratio of new length to old length. Example: old text 10 and
        /// typed 25 give a factor of 2.5, so both axes grow 2.5 times. The point passed to
        /// BoundedPlane is the current Center minus half of each scaled axis. A zero old length or
        /// an unchanged value leaves the image as it is.
        /// </summary>
        private void EndCalibrate(double dNewLength)
        {
            double dOldLength = 0;
            // Converts the dimension's original text into a length with the same unit parsing used
            // for the typed value.
            mLinearDimension.Document.Units.GetValueFromString(mPrviousValue, UnitType.kLength, out dOldLength);
            if (!Utility.IsEqual(dOldLength, 0) && !Utility.IsEqual(dNewLength, dOldLength))
            {
                Vector3d newU = mImage.Location.directionU * dNewLength / dOldLength;
                Vector3d newV = mImage.Location.directionV * dNewLength / dOldLength;
                Point3d newCenter = mImage.Location.Center - newU / 2.0 - newV / 2.0;
                BoundedPlane newPlane = new BoundedPlane(newCenter, newU, newV);

                if (mTransaction == null)
                {
                    EditCanvasTransaction.ImageProperties before = new EditCanvasTransaction.ImageProperties(ImageFlags.Location, null,mImage.Location, 0);
                    EditCanvasTransaction.ImageProperties after = new EditCanvasTransaction.ImageProperties(ImageFlags.Location, null, newPlane, 0);

                    mTransaction = new EditCanvasTransaction(Application.TransactionManager,
                        mImage.Document, mImage, before, after);
                    Application.TransactionManager.StartTransaction(mImage.Document, mTransaction);
                }
                mImage.Location = newPlane;
            }
        }

        /// <summary>
        /// Closes the edit step. In NewEditBox, a value that parses as a length is applied and
        /// becomes the new baseline text, while an unparseable value is ignored. The edit handlers
        /// are then removed, and the interactor is marked Finished and ended. When no
        /// InPlaceEditEvents exist, it returns before ending.
        /// </summary>
        protected void EndEdit(string strNewValue)
        {
            if (mState == CommandState.NewEditBox)
            {
                double newvalue = 0;
                if (mLinearDimension != null && mLinearDimension.Document.Units.GetValueFromString(strNewValue, UnitType.kLength, out newvalue))
                {
                    EndCalibrate(newvalue);
                    mPrviousValue = strNewValue;
                }
                InPlaceEditEvents inPlaceEditEvents = Application.EventManager.InPlaceEditEvents;
                if (null == inPlaceEditEvents)
                {
                    return;
                }

                inPlaceEditEvents.OnInPlaceEditClosed -= EditEvents_OnInPlaceEditClosed;
                inPlaceEditEvents.OnInPlaceEditTextChanged -= EditEvents_OnInPlaceEditTextChanged;
            }
          
            mState = CommandState.Finished;
            End();
        }

        #region scale image
        /// <summary>
        /// Keeps the anchor marker the same size in pixels at any zoom. dScale is world units per
        /// window pixel and currentScale is world length per bitmap pixel. For example, a
        /// 2000-unit-wide view in a 1000-pixel window gives 2, so a 32-pixel marker gets a U axis
        /// 64 long. Nothing changes when the two scales already match.
        /// </summary>
        private void UpdateEditImageSize()
        {
            if (null == mEditImage)
            {
                return;
            }
            Size imageSizeInWindow = Document.DefaultWindow.Size;
            Autodesk.Catalyst.Components.Display.Common.View view = (Document.ActiveSheet as ModelSheet3D).Scene.View;
            double dScale = view.Width / imageSizeInWindow.Width;
            double currentScale = mEditImage.Location.directionU.length() / mEditImage.Resource.Image.Width;
            if (Utility.IsEqual(dScale, currentScale))
            {
                return;
            }
            Vector3d newU = mEditImage.Location.directionU.normal() * mEditImage.Resource.Image.Width * dScale;
            Vector3d newV = mEditImage.Location.directionV.normal() * mEditImage.Resource.Image.Height * dScale;
            Point3d newCenter = mEditImage.Location.Center - (newU / 2.0) - (newV / 2.0);
            BoundedPlane newPlane = new BoundedPlane(newCenter, newU, newV);
            mEditImage.Location = newPlane;

        }
        #endregion

        #region edit text

        /// <summary>
        /// Opens the in-place editor for the dimension text and moves to NewEditBox; the editor's
        /// closed event drives EndEdit. The box is placed 10 pixels right of and below the point
        /// and sized from the renderer's measurement of the current text, plus 20 pixels of width.
        /// It is single-line, with the text preselected.
        /// </summary>
        public virtual void ShowEditControl(Point point)
        {
            InPlaceEditEvents inPlaceEditEvents = Application.EventManager.InPlaceEditEvents;
            if (null == inPlaceEditEvents)
            {
                return;
            }

            // These subscriptions are removed in EndEdit.
            inPlaceEditEvents.OnInPlaceEditClosed += EditEvents_OnInPlaceEditClosed;
            inPlaceEditEvents.OnInPlaceEditTextChanged += EditEvents_OnInPlaceEditTextChanged;
            
            mState = CommandState.NewEditBox;
            ModelWindow modelWindow = Document.DefaultWindow as ModelWindow;
            Text txt = new Text(mLinearDimension.Text._StorageProvider, mLinearDimension.Text.DisplayText);
            Rectangle size = modelWindow.Renderer.ComputeSize(txt);



            InPlaceEditShowEventContext showContext = new InPlaceEditShowEventContext(Application, Document);
            showContext.Text = mLinearDimension.Text.DisplayText;
            showContext.ShowPlace = new Rectangle(point.X + 10, point.Y + 10, size.Width + 20, size.Height);
            showContext.SelectAll = true;
            showContext.MultiLines = false;
            showContext.AutoHide = false;
            showContext.AutoSize = true;
            showContext.NeedCallBackValidation = true;
            inPlaceEditEvents.FireInPlaceEditShow(showContext);

            // A second event sets black, size-12, regular text on a white background after the box
            // is shown.
            InPlaceEditChangeStyleEventContext changeFont =
                new InPlaceEditChangeStyleEventContext(Application, Document);
            changeFont.FontColor = Color.Black;
            changeFont.FontSize = 12;
            changeFont.BackGroundColor = Color.White;
            changeFont.FontStyle = FontStyle.Regular;
            inPlaceEditEvents.FireInPlaceEditChangeStyle(changeFont);
          }
        #endregion

        private void EditEvents_OnInPlaceEditClosed(InPlaceEditClosedEventContext context)
        {
            EndEdit(context.NewValue);
        }

        /// <summary>
        /// Keeps the latest typed text; EndEdit applies the closed event's NewValue instead.
        /// </summary>
        private void EditEvents_OnInPlaceEditTextChanged(InPlaceEditTextChangedEventContext context)
        {
            mCurrentValue = context.NewText;
        }
        #endregion

        #region override function

        /// <summary>
        /// Projects the click onto the image plane in world space and, for the left button only,
        /// advances the state. In GetFirstPoint it places the anchor marker. In GetSecondPoint it
        /// creates the dimension between the two points and adds it to the image's component. Later
        /// states ignore clicks.
        /// </summary>
        public virtual void MouseEvents_OnMouseEventDown(MouseEventContext context)
        {
            // Uses the transformed location so the projection plane matches the image as placed in
            // world space when it sits in another component.
            BoundedPlane planeImagePlace = mImage.Location.transformBy(mImageTransformation) as BoundedPlane;
            Point3d pointMouseWorld =Utility.GetMousePositionInPlane(context.MouseEventArgs.Location, planeImagePlace.Plane, mImage.Document);
            if (context.MouseEventArgs.Button == MouseButtons.Left)
            {
                switch (mState)
                {
                    case CommandState.WaitForNewEditBox:
                    case CommandState.NewEditBox:
                    case CommandState.Finished:
                    break;
                    case CommandState.GetFirstPoint:
                        mptFirstPoint = pointMouseWorld;
                        Bitmap bm = global::Autodesk.Catalyst.UI.Common.Properties.Resources.image_anchor;
                        mEditImage = Utility.PlaceImage(bm, pointMouseWorld, planeImagePlace, mImage.Document, true);
                        Document.Draw();
                        mState = CommandState.GetSecondPoint;
                        break;
                    case CommandState.GetSecondPoint:
                        Vector3d mouseVector = pointMouseWorld - mptFirstPoint;
                        // The state moves past GetSecondPoint before the dimension is built, so
                        // further clicks are ignored.
                        mState = CommandState.WaitForNewEditBox;
                        mLinearDimension = new DimensionLinearPoints(mImage.ComponentDefinition, mptFirstPoint, pointMouseWorld);
                        double dOffsetValue = 2;
                        //choose the direction of image u	v as main direction
                        Point3d pntPosition = Point3d.kOrigin;
                        Vector3d vectorDir = Vector3d.kAxisY;
                        Vector3d vectorNormal = Vector3d.kAxisX;
                        // The out arguments replace the kAxisY and kAxisX defaults above.
                        Utility.GetImageRightAndUpDirection(mImage.Location, mImage.Document,out vectorNormal,out vectorDir);
                        // Decides which image axis the measured segment mostly follows. Example: a
                        // mouse vector of (8,1,0), with U along X and V along Y, gives 8 >= 1, so
                        // the dimension is set off along vectorDir; otherwise it is set off along
                        // vectorNormal.
                        bool bDirNormal = Math.Abs(mouseVector.dotProduct(mImage.Location.directionU)) >= Math.Abs(mouseVector.dotProduct(mImage.Location.directionV));
                        if (bDirNormal)
                        {
                            // Places the dimension half of vectorDir plus 2 units from the image
                            // center, on the side opposite vectorDir.
                            pntPosition = mImage.Location.Center - vectorDir / 2.0 - dOffsetValue * vectorDir.normal();
                        }
                        else
                        {
                            // Here the offset is along vectorNormal: half of it plus 2 units from
                            // the center.
                            pntPosition = mImage.Location.Center + vectorNormal / 2.0 + dOffsetValue * vectorNormal.normal();

                        }
                        mLinearDimension.PointOnDimension = pntPosition;
                        mImage.ComponentDefinition.Dimensions.Add(mLinearDimension);
                        mPrviousValue = mLinearDimension.Text.DisplayText;
                        mSiblingFilterMode.Add(new DimensionSelectionMode());
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the editor only when the one selected object, or with nothing selected the one
        /// highlighted object, is a linear dimension; any other count returns.
        /// </summary>
        private void MouseEvents_onMouseEventDoubleClick(MouseEventContext context)
        {
            SelectionSet selectionSet = mImage.Document.SelectionSet;
            PathedObject pathedObject = null;
            if (selectionSet.Count == 1)
            {
                pathedObject = selectionSet[0];
            }
            else if (selectionSet.Count == 0 && mImage.Document.HighlightSet.Count == 1)
            {
                pathedObject = mImage.Document.HighlightSet[0];
            }
            else
            {
                return;
            }
            DimensionLinearPoints dimensionLinearPoint = pathedObject.Object as DimensionLinearPoints;
            if (null == dimensionLinearPoint)
            {
                return;
            }
            ShowEditControl(context.MouseEventArgs.Location);
        }

        private void mouseEvents_OnMouseEventMove(MouseEventContext context)
        {
            UpdateEditImageSize();
        }

        /// <summary>
        /// Admits only DimensionLinearPoints, so picks during the interaction are limited to linear
        /// dimensions.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventSelectPermitted(SelectionEventQueryContext context)
        {
            object image = context.Selection.PathedObject.Object;
            if (image is DimensionLinearPoints)
            {
                context.IsPermitted = true;
            }
            else
            {
                context.IsPermitted = false;
            }
        }
        protected virtual void selectionEvents_OnSelectionEventPreSelectPermitted(SelectionEventQueryContext context)
        {
            selectionEvents_OnSelectionEventSelectPermitted(context);

        }

        /// <summary>
        /// Subscribes all handlers. If the image belongs to a component other than the active
        /// sheet's model, it derives mImageTransformation from the first selected path before
        /// zooming to the image.
        /// </summary>
        public override void OnBegin()
        {
            Advise(true);

            mImageTransformation = Matrix3d.Identity;
            ModelSheet3D currentSheet = mImage.Document.ActiveModelSheet as ModelSheet3D;
            ComponentDefinition currentComponent = currentSheet.Model.ComponentDefinition;
            if (currentComponent != mImage.ComponentDefinition)
            {
                PathedObject selectPath = Application.ActiveDocument.SelectionSet[0];
                if (null != selectPath)
                {
                    mImageTransformation = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(selectPath);
                }
            }
            Utility.LookAtTheImage(mImage, mImageTransformation);
        }

        /// <summary>
        /// Cleans up what the interaction created: the temporary dimension is marked deleted and
        /// the selection and highlights are cleared, the anchor marker is removed, and a
        /// calibration transaction, if one was started, is committed.
        /// </summary>
        public override void OnEnd(ReasonsForEnding reason)
        {
            UnAdvise();
            if (mImage.ComponentDefinition.Dimensions.Contains(mLinearDimension))
            {
                // The dimension serves only for measuring and is removed whether or not
                // calibration changed the image.
                mLinearDimension._StorageChangeState(StorageObjectStates.IncompleteDeleted);
                mLinearDimension = null;

                ModelDocument currentDoc = Document as ModelDocument;
                if (null != currentDoc)
                {
                    currentDoc.ActiveModelSheet.Scene.View.SetDirty();
                }
                Document.HighlightSet.Clear();
                Document.SelectionSet.Clear();
            }
          
            if (null != mEditImage && mEditImage.ComponentDefinition.Images.Contains(mEditImage))
            {
                Utility.RemoveImage(mEditImage);
            }
            if (null != mTransaction)
            {
                mTransaction.Commit();
            }
        }

        /// <summary>
        /// Passes false so the move handler, left attached by OnSuspend, is not added a second
        /// time.
        /// </summary>
        public override void OnResume()
        {
            Advise(false);
        }

        public override void OnSuspend()
        {
            UnAdvise(false);
        }
        #endregion

        #region function
        /// <summary>
        /// Resizes the anchor marker whenever the view is dirtied.
        /// </summary>
        void viewEvents_ViewDirtied(object sender, ViewEventContext context)
        {
            UpdateEditImageSize();
        }
        #endregion
    }
}
