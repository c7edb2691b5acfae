/*
 * Lets the user hover a preview image over planar faces or work planes and click to drop it, then
 * shows handle images around it for scaling, rotating and flipping, while dragging the image
 * itself moves it. OnBegin attaches the handlers through Advise, and mState decides what each
 * handler does. BeginEditImage switches from SelectPlane to EditImage and replaces the face and
 * work-plane filters with an image filter. During editing, geometry is worked out in world space
 * by applying mImageTransformation and is mapped back by its inverse before being stored. OnEnd
 * detaches the handlers, removes the handles, and either removes the preview or commits a
 * transaction.
 */
namespace Autodesk.Catalyst.UI.Common.Commands.Image
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Components.Controls.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Core.Win32;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Display.Events;
    using Autodesk.Catalyst.Components.Framework.Selections;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Body.Selections;
    using Autodesk.Catalyst.Components.Model.Selections;
    using Events = Autodesk.Catalyst.Components.Framework.Events;
    using IconInfo = Autodesk.Catalyst.Components.Core.Win32.IconInfo;
    using Selection = Autodesk.Catalyst.Components.Framework.Objects.Selection;
    using Interactor = Autodesk.Catalyst.Components.Framework.Objects.Interactor;
    using Image = Autodesk.Catalyst.Components.Model.Objects.Image;
    using Cursor = System.Windows.Forms.Cursor;
    using Cursors = System.Windows.Forms.Cursors;
    using MouseButtons = System.Windows.Forms.MouseButtons;
    using Keys = System.Windows.Forms.Keys;
    using Autodesk.Catalyst.UI.Common.Properties;



    /// <summary>
    /// Callers can set State and Image before OnBegin. OnBegin reads State to decide on the
    /// placement cursor, and the placement handlers dereference Image without a null check, so
    /// Image must already hold the image to place.
    /// </summary>
    public class CommandPlaceCanvasInteractor: Interactor
    {
        /// <summary>
        /// Starts in SelectPlane; within this class only BeginEditImage and the State setter change
        /// it.
        /// </summary>
        private CommandState mState = CommandState.SelectPlane;
        /// <summary>
        /// World-space point in the image's plane where the mouse was on the previous drag step.
        /// DragBegin seeds it and each move step advances it, so moves and rotations are applied as
        /// increments from here.
        /// </summary>
        private Point3d mptLastPoint = Point3d.kOrigin;
        private Image mImage = null;
        /// <summary>
        /// Combined selection filter pushed in Advise; its member filters are swapped in place when
        /// editing begins.
        /// </summary>
        private ModelSiblingFilterSelectionMode mSiblingFilterMode = null;
        /// <summary>
        /// Maps the image's stored location into world space. It stays identity when the image
        /// belongs to the active model's own component definition; otherwise BeginEditImage sets it
        /// from the first selected object's path.
        /// </summary>
        private Matrix3d mImageTransformation = Matrix3d.Identity;

        /// <summary>
        /// Created and committed in OnEnd only when ending in EditImage, then reset to null.
        /// </summary>
        protected Transaction mTransaction = null;

        public CommandPlaceCanvasInteractor(Application application, Document document, Command command) : base(application, document, command)
        {
            // Placement accepts faces and work planes; UpdateImagePosition narrows this further to
            // meshes with a Plane surface and to work planes.
            mSiblingFilterMode = new ModelSiblingFilterSelectionMode();
            mSiblingFilterMode.Add(new FaceSelectionMode());
            mSiblingFilterMode.Add(new WorkplaneSelectionMode());
        }

        //Selected plane
        private PathedObject mSelectedObj = null;
        //Edit images
        private Dictionary<EditImageType, Image> mEditImages = null;
        /// <summary>
        /// Cursor to put back later. OnBegin saves the default cursor here before installing the
        /// placement cursor, and DragBegin saves the active cursor so DragEnd can restore it.
        /// </summary>
        private Cursor mOldCursor = null;
        /// <summary>
        /// Number of faces still to be refused during placement after a non-planar face was hit;
        /// filled from the pick list and decremented once per permission query.
        /// </summary>
        private int miPickedItemCount = 0;

        #region public fun
        public CommandState State
        {
            get
            {
                return mState;
            }
            set
            {
                mState = value;
            }
        }

        public Image Image
        {
            get
            {
                return mImage;
            }
            set
            {
                mImage = value;
            }
        }
        #endregion

        #region private fun
        /// <summary>
        /// Pushes the filter mode and attaches every handler. The mouse-move handler is optional so
        /// OnResume can re-attach the rest without adding it twice. Pair each call with UnAdvise
        /// using the same flag.
        /// </summary>
        private void Advise(bool bEnableMouseMove = true)
        {
            // Pushed before the handlers are attached, so picks are already limited by the filter
            // when the first event arrives.
            Application.EventManager.SelectionEvents.PushSelectionMode(mSiblingFilterMode);

            Events.SelectionEvents eventsSelection = Application.EventManager.SelectionEvents;
            eventsSelection.OnSelectionEventSelect += new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            eventsSelection.OnSelectionEventSelectEmpty += new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventSelectEmpty);
            eventsSelection.OnSelectionEventSelectPermitted += new Events.SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            // Pre-selection queries go to the same handler as selection queries, so hover and
            // click obey identical rules and share miPickedItemCount.
            eventsSelection.OnSelectionEventPreSelectPermitted += new Events.SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            eventsSelection.OnSelectionEventPreSelect += new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            eventsSelection.OnSelectionEventUnPreSelect += new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            eventsSelection.OnSelectionEventDragPermitted += new Events.DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
            eventsSelection.OnSelectionEventDragBegin += new Events.DragEventContextHandler(selectionEvents_OnSelectionEventDragBegin);
            eventsSelection.OnSelectionEventDragMove += new Events.DragEventContextHandler(selectionEvents_OnSelectionEventDragMove);
            eventsSelection.OnSelectionEventDragEnd += new Events.DragEventEndContextHandler(selectionEvents_OnSelectionEventDragEnd);
            eventsSelection.OnSelectionEventPreSelectionChanged += new Events.SelectionChangedEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectionChanged);

            Events.MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            if (bEnableMouseMove)
            {
                mouseEvents.OnMouseEventMove += new Events.MouseEventContextHandler(mouseEvents_OnMouseEventMove);
            }

            // The marking-menu event set is optional and skipped when absent; the view event set
            // is used without a check.
            var menuEvents = Application.EventManager["Catalyst-Events-AirMenu"] as Components.OverlayControls.Events.AirMenuEvents;
            if (menuEvents != null)
            {
                menuEvents.OnQueryMarkingMenuPermitted += new Components.OverlayControls.Events.MarkingMenuQueryContextHandler(menuEvents_OnQueryMarkingMenuPermitted);
            }

            ViewEvents viewEvents = Application.EventManager["Catalyst-Events-ViewEvents"] as ViewEvents;
            // Lets zooming or panning while editing rescale the handles to a constant on-screen
            // size.
            viewEvents.ViewDirtied += new ViewEventHandler(viewEvents_ViewDirtied);
        }
        
        /// <summary>
        /// Mirror of Advise. Removing with freshly created delegates works because delegate
        /// equality compares the target object and method, not the delegate instance.
        /// </summary>
        private void UnAdvise(bool bDisableMouseMove = true)
        {
            Application.EventManager.SelectionEvents.RemoveSelectionMode(mSiblingFilterMode);

            Events.SelectionEvents eventsSelection = Application.EventManager.SelectionEvents;
            eventsSelection.OnSelectionEventSelect -= new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventSelect);
            eventsSelection.OnSelectionEventSelectEmpty -= new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventSelectEmpty);
            eventsSelection.OnSelectionEventSelectPermitted -= new Events.SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            eventsSelection.OnSelectionEventPreSelectPermitted -= new Events.SelectionEventQueryContextHandler(selectionEvents_OnSelectionEventSelectPermitted);
            eventsSelection.OnSelectionEventPreSelect -= new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventPreSelect);
            eventsSelection.OnSelectionEventUnPreSelect -= new Events.SelectionEventContextHandler(selectionEvents_OnSelectionEventUnPreSelect);
            eventsSelection.OnSelectionEventDragPermitted -= new Events.DragEventQueryContextHandler(selectionEvents_OnSelectionEventDragPermitted);
            eventsSelection.OnSelectionEventDragBegin -= new Events.DragEventContextHandler(selectionEvents_OnSelectionEventDragBegin);
            eventsSelection.OnSelectionEventDragMove -= new Events.DragEventContextHandler(selectionEvents_OnSelectionEventDragMove);
            eventsSelection.OnSelectionEventDragEnd -= new Events.DragEventEndContextHandler(selectionEvents_OnSelectionEventDragEnd);
            eventsSelection.OnSelectionEventPreSelectionChanged -= new Events.SelectionChangedEventQueryContextHandler(selectionEvents_OnSelectionEventPreSelectionChanged);

            Events.MouseEvents mouseEvents = Application.EventManager.MouseEvents;
            // When OnSuspend calls this with false, the mouse-move handler stays attached while
            // suspended.
            if (bDisableMouseMove)
            {
                mouseEvents.OnMouseEventMove -= new Events.MouseEventContextHandler(mouseEvents_OnMouseEventMove);
            }

            var menuEvents = Application.EventManager["Catalyst-Events-AirMenu"] as Components.OverlayControls.Events.AirMenuEvents;
            if (menuEvents != null)
            {
                menuEvents.OnQueryMarkingMenuPermitted -= new Components.OverlayControls.Events.MarkingMenuQueryContextHandler(menuEvents_OnQueryMarkingMenuPermitted);
            }

            ViewEvents viewEvents = Application.EventManager["Catalyst-Events-ViewEvents"] as ViewEvents;
            viewEvents.ViewDirtied -= new ViewEventHandler(viewEvents_ViewDirtied);
        }

        //Update the location for the current image
        private void UpdateImagePosition(System.Drawing.Point mousePos, PathedObject pathedObj)
        {
            // Moves the preview so that it sits on the mouse point in the hovered plane, sized
            // from its pixel dimensions to at most about a quarter of the window, then shows it
            // and redraws. Objects that yield no plane leave the preview where it is: this covers
            // meshes without a Plane surface and anything that is neither a mesh nor a work plane.
            if (null == pathedObj)
            {
                return;
            }
            PathedObject tmpPathedObj = pathedObj;
            // A marking-menu item under the cursor carries no plane, so the first highlighted
            // object stands in for it.
            if (pathedObj.Object is Components.OverlayControls.Menus.GraphicalMenuIdItem)
            {
                if (null != Document.HighlightSet && Document.HighlightSet.Count > 0)
                {
                    tmpPathedObj = Document.HighlightSet.ElementAt(0);
                }
            }

            if (null == tmpPathedObj)
            {
                return;
            }

            Autodesk.Catalyst.Components.Core.Math.Plane pl = null;

            Mesh mesh = tmpPathedObj.Object as Autodesk.Catalyst.Components.Body.Objects.Mesh;
            WorkPlane workPlane = tmpPathedObj.Object as Autodesk.Catalyst.Components.Model.Objects.WorkPlane;
            if (mesh != null)
            {
                // A mesh whose surface is not a Plane gives null here, and the update ends below.
                pl = mesh.Surface as Components.Core.Math.Plane;
            }
            else if (workPlane != null)
            {
                pl = workPlane.Location.Plane;
            }
            
            if (pl == null)
            {
                return;
            }

            // The plane is in its owner's local coordinates; the transform of its object path
            // brings it into world space to match the mouse projection.
            Matrix3d matrix = Components.Interfaces.Core.Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(tmpPathedObj);
            pl = pl.transformBy(matrix) as Components.Core.Math.Plane;

            double iImageWidth = Image.Resource.Image.Width;
            double iImageHeight = Image.Resource.Image.Height;

            // Step fraction for GetClosestValue: an oversized side is reduced by a quarter of its
            // original length at a time.
            double factor = 0.25;

            System.Drawing.Size mainWndSize = Application.ActiveDocument.DefaultWindow.Size;
            // The base comes from integer division of the window size. With a 1600-pixel-wide
            // window the base is 400, and a 1200-pixel image goes 1200 → 900 → 600 → 300, so the
            // preview is 300 pixels wide. An image already at or below the base keeps its size.
            iImageWidth = GetClosestValue(iImageWidth, mainWndSize.Width / 4, factor);
            iImageHeight = GetClosestValue(iImageHeight, mainWndSize.Height / 4, factor);

            //Transfer size to the world
            ModelSheet3D modelSheet3D = Document.ActiveSheet as ModelSheet3D;
            // World units per screen pixel, from the view width in world units over the window
            // width in pixels. A view 200 units wide in a 1000-pixel window gives 0.2, so a
            // 300-pixel side becomes 60 units.
            double psize = modelSheet3D.Scene.View.Width / mainWndSize.Width;

            Vector3d tmpU = pl.directionU;
            Vector3d vecU = tmpU.normal() * iImageWidth * psize;
            Vector3d tmpV = pl.directionV;
            Vector3d vecV = tmpV.normal() * iImageHeight * psize;
            Point3d topLeft = Utility.GetMousePositionInPlane(mousePos, pl, Document);
            // Offsets the projected mouse point by half of each side vector. This is the same
            // center-to-corner step that every other placement in this class applies before
            // building a BoundedPlane.
            Point3d centerNew = topLeft - vecU / 2 - vecV / 2;
            BoundedPlane bp = new BoundedPlane(centerNew, vecU, vecV);

            // The returned plane replaces the computed one only when non-null; otherwise the
            // computed orientation is kept.
            BoundedPlane ret = Utility.FlipBoundedPlaneIfNeeded(bp, Image.Document);
            if (null != ret)
            {
                bp = ret;
            }

            Image.Location = bp;
            Image.Visible = true;
            Document.Draw();
        }

        /// <summary>
        /// Lowers dInput by steps of dInput * dScale until it no longer exceeds dBase; an input at
        /// or below dBase comes back unchanged. With dScale 0.25 and a positive input the loop runs
        /// at most four times, since four steps reach zero, which can't exceed a non-negative base.
        /// </summary>
        private double GetClosestValue(double dInput, double dBase, double dScale)
        {
            double dRet = dInput;

            if (dRet > dBase)
            {
                for ( ; dRet > dBase; )
                {
                    dRet -= dInput * dScale;
                }
            }

            // A side that reached exactly zero falls back to the base. With base 100 and step
            // 0.25, an input of 800 goes 800 → 600 → 400 → 200 → 0, so 100 is returned. A zero
            // input also returns the base.
            if (dRet == 0)
            {
                dRet = dBase;
            }

            return dRet;
        }

        /// <summary>
        /// Creates the four handle images around the world-space image and stores them by type. It
        /// needs a fresh dictionary, because Add throws on a key that is already present;
        /// BeginEditImage provides one before calling.
        /// </summary>
        private void ShowEditUI()
        {
            Vector3d imageRightDirection = Vector3d.kAxisX;
            Vector3d imageUpDirection = Vector3d.kAxisY;
            // The stored location is in the image's own coordinates, while handles are placed in
            // world space, so the transform is applied first.
            BoundedPlane bp = Image.Location.transformBy(mImageTransformation) as BoundedPlane;

            Utility.GetImageRightAndUpDirection(bp, Document, out imageRightDirection, out imageUpDirection);

            //Flip vertically image

            Point3d FlipVerticallyImageCenter = bp.Center + imageRightDirection / 2;
            // Offset from the center by half the right vector.
            mEditImages.Add(EditImageType.FlipVertically, Utility.PlaceImage(Resources.image_mirror, FlipVerticallyImageCenter, bp, Document, true));

            //Flip horizonally image
            Point3d FlipHorizonallyImageCenter = bp.Center - imageUpDirection / 2;
            // Offset from the center by half the up vector in the negative direction; the rotation
            // handle is stacked beyond this one.
            mEditImages.Add(EditImageType.FlipHorizonally, Utility.PlaceImage(Resources.image_mirror, FlipHorizonallyImageCenter, bp, Document, true));

            //Scale Image
            Point3d scaleImageCenter = bp.Center + imageRightDirection / 2 + imageUpDirection / 2;
            // Center plus half of both vectors, diagonal from the other two handles.
            mEditImages.Add(EditImageType.Scale, Utility.PlaceImage(Resources.image_scale, scaleImageCenter, bp, Document, true));


            //calculate pixel size in world
            double imageHeight = mEditImages[EditImageType.FlipHorizonally].Location.directionV.length();
            ModelDocument modelDocument = Document as ModelDocument;
            Size mainWndSize = Application.ActiveDocument.DefaultWindow.Size;
            // Current world units per pixel, used to turn the rotation icon's pixel height into a
            // world length.
            double psize = modelDocument.ActiveModelSheet.Scene.View.Width / mainWndSize.Width;
            double iRotationImageHeight = Resources.image_rotate.Height * psize;

            // Moves further along the negative up direction, past the flip handle, by that
            // handle's full world height plus half the rotation icon's. This puts the two icons
            // one after the other without overlapping.
            Point3d rotationCenter = FlipHorizonallyImageCenter - imageUpDirection.normal() * (imageHeight + iRotationImageHeight / 2);
            mEditImages.Add(EditImageType.Rotation, Utility.PlaceImage(Resources.image_rotate, rotationCenter, bp, Document, true));

            Document.Draw();
        }

        /// <summary>
        /// Repositions and resizes every handle around the image's current world location, makes
        /// them visible and redraws. With bUVChanged false, the axes come from the flip-horizontal
        /// handle's own orientation, which holds when only the zoom changed. With true, they are
        /// recomputed from the image, as needed after a drag or rotation.
        /// </summary>
        private void UpdateEditImagePositions(bool bUVChanged = false)
        {
            Vector3d imageRightDirection = Vector3d.kAxisX;
            Vector3d imageUpDirection = Vector3d.kAxisY;
            BoundedPlane bp = Image.Location.transformBy(mImageTransformation) as BoundedPlane;

            if (bUVChanged)
            {
                Utility.GetImageRightAndUpDirection(bp, Document, out imageRightDirection, out imageUpDirection);
            }
            else
            {
                // Rebuilds the axes from the handle's current directions with the image's side
                // lengths, with V reversed. This makes the half-vector offsets below land at edge
                // midpoints and a corner of the image.
                imageRightDirection = mEditImages[EditImageType.FlipHorizonally].Location.directionU.normal() * bp.directionU.length();
                imageUpDirection = mEditImages[EditImageType.FlipHorizonally].Location.directionV.normal() * -1 * bp.directionV.length();
            }

            ModelDocument modelDocument = Document as ModelDocument;
            Size mainWndSize = Application.ActiveDocument.DefaultWindow.Size;
            // Passed to each handle so its world size tracks the current zoom while its pixel size
            // stays fixed.
            double psize = modelDocument.ActiveModelSheet.Scene.View.Width / mainWndSize.Width;

            Point3d imageCenter = bp.Center;

            //Flip vertically image
            Point3d FlipVerticallyImageCenter = imageCenter + imageRightDirection / 2;
            // Same offsets as ShowEditUI, so each handle keeps its position relative to the image.
            UpdateEditImagePosition(mEditImages[EditImageType.FlipVertically], FlipVerticallyImageCenter, psize, bUVChanged);
            mEditImages[EditImageType.FlipVertically].Visible = true;

            //Flip horizonally image
            Point3d FlipHorizonallyImageCenter = imageCenter - imageUpDirection / 2;
            UpdateEditImagePosition(mEditImages[EditImageType.FlipHorizonally], FlipHorizonallyImageCenter, psize, bUVChanged);
            mEditImages[EditImageType.FlipHorizonally].Visible = true;

            //Scale Image
            Point3d scaleImageCenter = imageCenter + imageRightDirection / 2 + imageUpDirection / 2;
            UpdateEditImagePosition(mEditImages[EditImageType.Scale], scaleImageCenter, psize, bUVChanged);
            mEditImages[EditImageType.Scale].Visible = true;

            //calculate pixel size in world
            double imageHeight = mEditImages[EditImageType.FlipHorizonally].Location.directionV.length();
            double iRotationImageHeight = Resources.image_rotate.Height * psize;
            // The flip handle was resized just above, so the stacking distance reflects the
            // current zoom.
            Point3d rotationCenter = FlipHorizonallyImageCenter - imageUpDirection.normal() * (imageHeight + iRotationImageHeight / 2);
            UpdateEditImagePosition(mEditImages[EditImageType.Rotation], rotationCenter, psize, bUVChanged);
            mEditImages[EditImageType.Rotation].Visible = true;

            Document.Draw();
        }

        /// <summary>
        /// Sets a handle's world rectangle to its bitmap size in pixels times dPixelSize, centered
        /// on centerPoint. With dPixelSize 0.2, a 32 × 32 handle becomes 6.4 × 6.4 world units.
        /// </summary>
        private void UpdateEditImagePosition(Image image, Point3d centerPoint, double dPixelSize, bool bUVChanged = false)
        {
            Vector3d imageRightDirection = Vector3d.kAxisX;
            Vector3d imageUpDirection = Vector3d.kAxisY;

            // After a move or rotation, the axes come from the main image property Image rather
            // than the image parameter, so the handle turns with it. The up axis is negated,
            // matching the reversed V used in UpdateEditImagePositions.
            if (bUVChanged)
            {
                BoundedPlane bp = Image.Location.transformBy(mImageTransformation) as BoundedPlane;
                Utility.GetImageRightAndUpDirection(bp, Document, out imageRightDirection, out imageUpDirection);
                imageRightDirection = imageRightDirection.normal() * image.Resource.Image.Width * dPixelSize;
                imageUpDirection = imageUpDirection.normal() * image.Resource.Image.Height * -1 * dPixelSize;
            }
            else
            {
                // Otherwise the handle keeps its own orientation, and only its lengths change.
                imageRightDirection = image.Location.directionU.normal() * image.Resource.Image.Width * dPixelSize;
                imageUpDirection = image.Location.directionV.normal() * image.Resource.Image.Height * dPixelSize;
            }
            

            Point3d topLeft = centerPoint - imageRightDirection / 2 - imageUpDirection / 2;
            BoundedPlane bp1 = new BoundedPlane(topLeft, imageRightDirection, imageUpDirection);

            image.Location = bp1;
        }

        /// <summary>
        /// Resizes scaledImage about its world-space center: each new side is twice the pointer's
        /// distance from the center along that axis. Shift changes both sides by the same amount
        /// instead. Dragging across an axis through the center mirrors the image on that axis. The
        /// result is mapped back with the inverse of mImageTransformation and drawn.
        /// </summary>
        private void ScaleImageBasedOnCenterPoint(Autodesk.Catalyst.Components.Model.Objects.Image scaledImage, Point3d ptOriginal, Point3d ptCurrent, bool bShiftKeyPressed = false)
        {
            BoundedPlane bp = scaledImage.Location.transformBy(mImageTransformation) as BoundedPlane;
            bool bChangeImageUVDir = false;
            Vector3d uDirection = bp.directionU;
            Vector3d vDirection = bp.directionV;
            Vector3d imageRightDirection = Vector3d.kAxisX;
            Vector3d imageUpDirection = Vector3d.kAxisY;

            Utility.GetImageRightAndUpDirection(bp, scaledImage.Document, out imageRightDirection, out imageUpDirection);
            // When the image's right direction lies along V, the image is turned a quarter
            // relative to its U axis. U and V are swapped for the math here and swapped back when
            // the plane is rebuilt.
            if (imageRightDirection.isCodirectionalTo(vDirection, Tol.defaultTol) || imageRightDirection.isCodirectionalTo(-1 * vDirection, Tol.defaultTol))
            {
                bChangeImageUVDir = true;
                uDirection = bp.directionV;
                vDirection = bp.directionU;
            }

            // No movement means nothing to change; this also keeps the later loop from stepping by
            // a zero vector.
            Vector3d imageMoveDirection = ptCurrent - ptOriginal;
            if (imageMoveDirection.isZero(Tol.defaultTol))
            {
                return;
            }
            Point3d imageCenter = bp.Center;
            
            //calculate moving distance based on u and v direction
            double dDistanceU, dDistanceV;
            // Twice the projection of the pointer's offset onto each axis gives a side length
            // symmetric about the center. With U along X, the center at the origin and the pointer
            // at (3, 1), the new U side is 6 and the new V side is 2.
            dDistanceU = Math.Abs(((ptCurrent - imageCenter).dotProduct(uDirection) / uDirection.length())) * 2;
            dDistanceV = Math.Abs(((ptCurrent - imageCenter).dotProduct(vDirection) / vDirection.length())) * 2;


            int iFactorU, iFactorV;
            iFactorU = 0;
            iFactorV = 0;
            // With Shift, only the change since the last step matters. Each factor is the sign (+1
            // or −1) of that axis's change; an axis that didn't change borrows the other axis's
            // sign. Both sides then change by twice the larger change. Moving from (2, 2) to (3,
            // 2.5) about the origin gives changes of 2 and 1, so both sides gain 4.
            if (bShiftKeyPressed)
            {
                double dDistanceUOld = Math.Abs(((ptOriginal - imageCenter).dotProduct(uDirection) / uDirection.length())) * 2;
                double dDistanceVOld = Math.Abs(((ptOriginal - imageCenter).dotProduct(vDirection) / vDirection.length())) * 2;
                double dDiffU = dDistanceU - dDistanceUOld;
                double dDiffV = dDistanceV - dDistanceVOld;

                if (!Utility.IsEqual(dDiffU, 0))
                {
                    iFactorU = (int)(dDiffU / Math.Abs(dDiffU));
                }
                else if (!Utility.IsEqual(dDiffV, 0))
                {
                    iFactorU = (int)(dDiffV / Math.Abs(dDiffV));
                }

                if (!Utility.IsEqual(dDiffV, 0))
                {
                    iFactorV = (int)(dDiffV / Math.Abs(dDiffV));
                }
                else
                {
                    iFactorV = iFactorU;
                }

                // Picks the absolute change that Utility.Larger reports as greater; when it
                // doesn't report U as larger, the V change is used.
                double dLargeDistance = Utility.Larger(Math.Abs(dDiffU), Math.Abs(dDiffV)) ? Math.Abs(dDiffU) : Math.Abs(dDiffV);

                dDistanceV = bp.directionV.length() + dLargeDistance * iFactorV * 2;
                dDistanceU = bp.directionU.length() + dLargeDistance * iFactorU * 2;
            }

            // Zero-length sides are replaced by this tiny length so the bounded plane never gets a
            // zero-length side.
            double epison = 0.00001;
            if (Utility.IsEqual(dDistanceU, 0))
            {
                dDistanceU = epison;
            }

            if (Utility.IsEqual(dDistanceV, 0))
            {
                dDistanceV = epison;
            }

            // The start and end vectors feed cross products with the axes below. A zero vector, or
            // one lying along an axis, gives a zero cross product and no usable direction, so each
            // is nudged off by epison.
            Vector3d vecStart = ptOriginal - imageCenter;
            if (vecStart.isZero(Tol.defaultTol))
            {
                //if select the image center, move the start line to a little
                vecStart = vecStart + uDirection.normal() * epison + vDirection.normal() * epison;
            }

            if (vecStart.isParallelTo(uDirection, Tol.defaultTol))
            {
                vecStart = vecStart + vDirection.normal() * epison;
            }

            if (vecStart.isParallelTo(vDirection, Tol.defaultTol))
            {
                vecStart = vecStart + uDirection.normal() * epison;
            }

            Vector3d vecEnd = ptCurrent - imageCenter;
            // Skipped when an axis has collapsed to zero length.
            if (!(vDirection.isZero(Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol)) && !(uDirection.isZero(Autodesk.Catalyst.Components.Core.Math.Tol.defaultTol)))
            {
                // When the end vector is parallel both to the motion and to an axis, adding
                // multiples of the motion keeps it on that axis, so the loop below is skipped in
                // that case.
                if (!(vecEnd.isParallelTo(imageMoveDirection, Tol.defaultTol) && vecEnd.isParallelTo(uDirection, Tol.defaultTol)) &&
                    !(vecEnd.isParallelTo(imageMoveDirection, Tol.defaultTol) && vecEnd.isParallelTo(vDirection, Tol.defaultTol)))
                {
                    // Shifts the end point by tiny steps along the motion until it lies off both
                    // axes and off the center.
                    while (vecEnd.isZero(Tol.defaultTol) ||
                           vecEnd.isParallelTo(uDirection, Tol.defaultTol) ||
                           vecEnd.isParallelTo(vDirection, Tol.defaultTol))
                    {
                        vecEnd = vecEnd + imageMoveDirection * epison;
                    }
                }
            }
            

            // If the start and end vectors lie on opposite sides of the U axis, their cross
            // products with U point in opposite directions, and V is reversed. Crossing the V axis
            // likewise reverses U. Dragging the scale handle over the center therefore mirrors the
            // image.
            bool bFlipU = false, bFlipV = false;
            Vector3d crossProductOldU = uDirection.crossProduct(vecStart);
            if (!crossProductOldU.isCodirectionalTo(uDirection.crossProduct(vecEnd), Tol.defaultTol))
            {
                bFlipV = true;
            }
            Vector3d crossProductOldV = vDirection.crossProduct(vecStart);
            if (!crossProductOldV.isCodirectionalTo(vDirection.crossProduct(vecEnd), Tol.defaultTol))
            {
                bFlipU = true;
            }
            if (bFlipU)
            {
                uDirection = uDirection * -1;
            }
            if (bFlipV)
            {
                vDirection = vDirection * -1;
            }

            // Only the directions of the possibly reversed axes are kept; the lengths come from
            // the side distances computed above.
            uDirection = uDirection.normal() * dDistanceU;
            vDirection = vDirection.normal() * dDistanceV;

            Point3d topLeft = bp.Center - uDirection / 2 - vDirection / 2;
            BoundedPlane bp1 = null;
            // Undoes the earlier swap so the stored U and V keep their original roles on the
            // image.
            if (!bChangeImageUVDir)
            {
                bp1 = new BoundedPlane(topLeft, uDirection, vDirection);
            }
            else
            {
                bp1 = new BoundedPlane(topLeft, vDirection, uDirection);
            }
            // Mapping back through the inverse keeps the stored location in the image's own
            // coordinates.
            scaledImage.Location = bp1.transformBy(mImageTransformation.GetInverse()) as BoundedPlane;

            scaledImage.Document.Draw();

        }

        /// <summary>
        /// Builds a 32 × 32 cursor from the standard arrow with the given icon shrunk to 16 × 16
        /// and painted toward its lower right, with the hotspot at pixel (1, 1).
        /// </summary>
        private Cursor CreateCursorImage(Icon newIcon)
        {
            Size size = new Size(16, 16);
            Icon cImg = new Icon(newIcon, size);
            Bitmap cBmp = null;
            // Icon(Icon, Size) may return a version of the icon that isn't exactly 16 × 16, so the
            // bitmap is scaled when the sizes differ.
            if (cImg.Size != size)
            {
                cBmp = new Bitmap(cImg.ToBitmap(), size);
            }
            else
            {
                cBmp = cImg.ToBitmap();
            }

            TextureBrush textureBrush = new TextureBrush(cBmp);
            textureBrush.WrapMode = WrapMode.Clamp;
            Matrix translatem = new Matrix();
            // Texture brushes tile from the graphics origin. Translating the brush by the same
            // offset as the target rectangle puts the icon's top-left at the rectangle's top-left,
            // and Clamp stops it from repeating.
            translatem.Translate(13, 12);
            textureBrush.MultiplyTransform(translatem, MatrixOrder.Prepend);
            Rectangle imgRect = new Rectangle(13, 12, 16, 16); //16 is size of mouse pointer image.
            Bitmap fullImg = new Bitmap(32, 32);
            Graphics g = Graphics.FromImage(fullImg);
            Rectangle defaultRect = new Rectangle(0, 0, 32, 32);
            // The arrow is drawn first so the icon overlays it.
            Cursors.Default.DrawStretched(g, defaultRect);
            g.FillRectangle(textureBrush, imgRect);
            // GetHicon creates an icon handle. Reading its info and recreating it with fIcon false
            // and a new hotspot turns it into a cursor whose hotspot sits at pixel (1, 1) instead
            // of an icon's center.
            IntPtr ptr = fullImg.GetHicon();
            textureBrush.Dispose();

            //New hotspot
            IconInfo pIconInfo = new IconInfo();
            User32.GetIconInfo(ptr, ref pIconInfo);
            pIconInfo.xHotspot = 1;
            pIconInfo.yHotspot = 1;
            pIconInfo.fIcon = false;
            ptr = User32.CreateIconIndirect(ref pIconInfo);

            Cursor newCursor = new Cursor(ptr);

            return newCursor;
        }

        #region image operations
        /// <summary>
        /// Switches from placement to editing. It works out the image's world transform and calls
        /// LookAtTheImage with it, then creates the handles. It replaces every selection filter
        /// with an image filter so that only images can be picked, and sets EditImage. Being public
        /// and virtual, it can also start editing directly.
        /// </summary>
        public virtual void BeginEditImage()
        {
            // Reset first so a repeated call doesn't keep an earlier transform.
            mImageTransformation = Matrix3d.Identity;
            ModelSheet3D modelSheet3D = Image.Document.ActiveModelSheet as ModelSheet3D;
            ComponentDefinition cDef = modelSheet3D.Model.ComponentDefinition;
            // An image owned by a component definition other than the active model's is in that
            // definition's coordinates. The first selected object's path provides the transform to
            // world; without one, the transform stays identity.
            if (cDef != Image.ComponentDefinition)
            {
                PathedObject po = Application.ActiveDocument.SelectionSet[0];
                if (null != po)
                {
                    mImageTransformation = Components.Interfaces.Core.Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(po);
                }
            }
            Utility.LookAtTheImage(Image, mImageTransformation);
            // A new dictionary each time, since ShowEditUI adds all four keys.
            mEditImages = new Dictionary<EditImageType, Image>();
            ShowEditUI();

            // Filters are copied out first so the collection being enumerated isn't changed while
            // they are removed. Any filters added through AddSelectionModeFilter go too.
            List<FilterSelectionMode> filtersToRemove = new List<FilterSelectionMode>();
            foreach (FilterSelectionMode filter in mSiblingFilterMode.Filters)
            {
                filtersToRemove.Add(filter);
            }

            foreach (FilterSelectionMode filter in filtersToRemove)
            {
                mSiblingFilterMode.Remove(filter);
            }

            mSiblingFilterMode.Add(new ImageSelectionMode());

            // During placement mSelectedObj held the hovered plane; during editing it holds the
            // image being dragged, so it is cleared here.
            mSelectedObj = null;
            mState = CommandState.EditImage;

            Document.Draw();
        }

        /// <summary>
        /// During placement, moves the preview to follow the mouse over the last hovered plane.
        /// During editing with the left button down, it moves, scales or rotates the main image,
        /// depending on which image DragBegin recorded. With nothing being dragged, it only
        /// refreshes the handles after a zoom.
        /// </summary>
        private void mouseEvents_OnMouseEventMove(Events.MouseEventContext context)
        {
            switch (mState)
            {
                case CommandState.SelectPlane:
                    {
                        if (null != mSelectedObj)
                        {
                            UpdateImagePosition(context.MouseEventArgs.Location, mSelectedObj);
                        }
                    }//case CommandState.SelectPlane
                    break;
                case CommandState.EditImage:
                {
                        // Editing reacts only to left-button moves.
                        if (context.MouseEventArgs.Button != MouseButtons.Left)
                        {
                            return;
                        }
                        Image selectedImage = null;
                        if (null != mSelectedObj)
                        {
                            selectedImage = mSelectedObj.Object as Image;
                        }

                        // With no drag in progress, the only work is keeping the handles a
                        // constant on-screen size.
                        if (null == selectedImage)
                        {
                            if (null == mEditImages)
                            {
                                return;
                            }
                            
                            Size mainWndSize = Document.DefaultWindow.Size;
                            ModelSheet3D modelSheet3D = Document.ActiveSheet as ModelSheet3D;
                            double psize = modelSheet3D.Scene.View.Width / mainWndSize.Width;
                            // World units per pixel that the flip-horizontal handle was last sized
                            // with. If this matches the view's current ratio, the zoom hasn't
                            // changed and repositioning is skipped. For example, a 200-unit view
                            // in a 1000-pixel window gives 0.2, which matches a 32-pixel handle
                            // 6.4 units wide.
                            double imagePsize = mEditImages[EditImageType.FlipHorizonally].Location.directionU.length() / mEditImages[EditImageType.FlipHorizonally].Resource.Image.Width;
                            if (Utility.IsEqual(psize, imagePsize))
                            {
                                return;
                            }
                            UpdateEditImagePositions();
                            return;
                        }

                        // The mouse is projected onto the main image's world plane for every drag
                        // type, so all three operations share mptLastPoint's coordinates.
                        BoundedPlane bp = this.Image.Location.transformBy(mImageTransformation) as BoundedPlane;
                        Point3d newImagePoint = Utility.GetMousePositionInPlane(context.MouseEventArgs.Location, bp.Plane, Document);
                        {
                            // Dragging the image itself translates it by the mouse offset since
                            // the previous step and keeps its sides unchanged.
                            if (selectedImage == this.Image)
                            {
                                ActiveCursor = Cursors.SizeAll;
                                //moving image
                                Point3d center = bp.Center + (newImagePoint - mptLastPoint);
                                Point3d tl = center - bp.directionU / 2 - bp.directionV / 2;

                                BoundedPlane bp1 = new BoundedPlane(tl, bp.directionU, bp.directionV);
                                // Stored back in the image's own coordinates through the inverse
                                // transform.
                                selectedImage.Location = bp1.transformBy(mImageTransformation.GetInverse()) as BoundedPlane;
                                Document.Draw();
                                mptLastPoint = newImagePoint;
                            }
                            else if (selectedImage == mEditImages[EditImageType.Scale])
                            {
                                ActiveCursor = Cursors.Cross;
                                // Shift is read from the current keyboard state, not from the
                                // event.
                                bool bShift = ((System.Windows.Forms.Control.ModifierKeys & Keys.Shift) == Keys.Shift) ? true : false;
                                ScaleImageBasedOnCenterPoint(Image, mptLastPoint, newImagePoint, bShift);
                                mptLastPoint = newImagePoint;
                            }
                            else if (selectedImage == mEditImages[EditImageType.Rotation])
                            {
                                ActiveCursor = ResourceUtilities.LoadCursor(Resources.CursorRotate);
                                Vector3d centerStartVec = mptLastPoint - bp.Center;
                                Vector3d centercenterPoint_AxisVec = newImagePoint - bp.Center;

                                // Rotation angle from the previous pointer direction to the
                                // current one, both measured from the image center.
                                double angle = centercenterPoint_AxisVec.angleTo(centerStartVec);

                                // Advanced before snapping, which may overwrite it with a point on
                                // the snapped axis so that the next step measures from there.
                                mptLastPoint = newImagePoint;
                                bool bSnap = false;
                                // Snap tolerance of 5 degrees, about 0.087 radians.
                                double RotateAngle = 5 * Math.PI / 180;
                                Vector3d imageRightDirection = Vector3d.kAxisX;
                                Vector3d imageUpDirection = Vector3d.kAxisY;
                                // The snap axes come from OriginalLocation, which was recorded
                                // when the image was dropped, not from the current location.
                                BoundedPlane bp1 = this.Image.OriginalLocation.transformBy(mImageTransformation) as BoundedPlane;
                                Utility.GetImageRightAndUpDirection(bp1, Document, out imageRightDirection, out imageUpDirection);
                                Vector3d imageLeftDir = -1 * imageRightDirection;
                                Vector3d imageDownDir = -1 * imageUpDirection;

                                // When the pointer is within the tolerance of one of the four
                                // axes, the rotation is measured up to that axis instead of to the
                                // pointer. The first match in the order right, left, up, down
                                // wins.
                                if (!Utility.Larger(centercenterPoint_AxisVec.angleTo(imageRightDirection), RotateAngle))
                                {
                                    bSnap = true;
                                    mptLastPoint = bp.Center + imageRightDirection / 2;
                                    angle = imageRightDirection.angleTo(centerStartVec);
                                }
                                else if (!Utility.Larger(centercenterPoint_AxisVec.angleTo(imageLeftDir), RotateAngle))
                                {
                                    bSnap = true;
                                    mptLastPoint = bp.Center + imageLeftDir / 2;
                                    angle = imageLeftDir.angleTo(centerStartVec);
                                }
                                else if (!Utility.Larger(centercenterPoint_AxisVec.angleTo(imageUpDirection), RotateAngle))
                                {
                                    bSnap = true;
                                    mptLastPoint = bp.Center + imageUpDirection / 2;
                                    angle = imageUpDirection.angleTo(centerStartVec);
                                }
                                else if (!Utility.Larger(centercenterPoint_AxisVec.angleTo(imageDownDir), RotateAngle))
                                {
                                    bSnap = true;
                                    mptLastPoint = bp.Center + imageDownDir / 2;
                                    angle = imageDownDir.angleTo(centerStartVec);
                                }

                                // With the axis taken from this cross product, the angle turns the
                                // previous direction toward the current one.
                                Vector3d rotationAxis = centerStartVec.crossProduct(centercenterPoint_AxisVec);
                                BoundedPlane bp2 = (bp.rotateBy(angle, rotationAxis, bp.Center) as BoundedPlane);
                                // When snapped, U is set exactly onto the nearest of the four axes
                                // with its length kept. V is rebuilt perpendicular to it with its
                                // old length, and the rectangle is re-centered on the same center.
                                if (bSnap)
                                {
                                    Vector3d dirU = bp2.directionU;
                                    if (!Utility.Larger(bp2.directionU.angleTo(imageRightDirection), RotateAngle))
                                    {
                                        dirU = imageRightDirection.normal() * dirU.length();
                                    }
                                    else if (!Utility.Larger(bp2.directionU.angleTo(imageLeftDir), RotateAngle))
                                    {
                                        dirU = imageLeftDir.normal() * dirU.length();
                                    }
                                    else if (!Utility.Larger(bp2.directionU.angleTo(imageUpDirection), RotateAngle))
                                    {
                                        dirU = imageUpDirection.normal() * dirU.length();
                                    }
                                    else if (!Utility.Larger(bp2.directionU.angleTo(imageDownDir), RotateAngle))
                                    {
                                        dirU = imageDownDir.normal() * dirU.length();
                                    }
                                    
                                    Vector3d dirW = bp2.normal;
                                    // Normal cross U gives a V perpendicular to U within the image
                                    // plane.
                                    Vector3d dirV = dirW.crossProduct(dirU);
                                    dirV = dirV.normal() * bp2.directionV.length();
                                    Point3d topLeft = bp.Center - dirU / 2 - dirV / 2;

                                    bp2 = new BoundedPlane(topLeft, dirU, dirV);
                                }
                                
                                this.Image.Location = bp2.transformBy(mImageTransformation.GetInverse()) as BoundedPlane;
                                Document.Draw();
                            }
                        }
                    }//case CommandState.EditImage
                    break;
                default:
                    break;
            }
            
        }
        #endregion

        #endregion

        #region event handlers
        /// <summary>
        /// Handles left-button picks. During placement it drops the preview and starts editing.
        /// During editing, a click on one of the two flip handles mirrors the image; any other
        /// image picked is only removed from the selection and highlight sets.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelect(Events.SelectionEventContext context)
        {
            if (context.MouseEventContext.MouseEventArgs.Button != MouseButtons.Left)
            {
                return;
            }

            switch (mState)
            {
                case CommandState.SelectPlane:
                {
                    BeginEditImage();

                    // Recorded right after editing starts; rotation snapping measures against this
                    // orientation.
                    Image.OriginalLocation = Image.Location;

                    // The picked plane is taken out of the document's selection and highlight so
                    // it doesn't stay marked while editing.
                    Document.SelectionSet.Remove(context.Selection.PathedObject);
                    Document.HighlightSet.Remove(context.Selection.PathedObject);
                    // Restores the cursor that OnBegin replaced with the placement cursor.
                    if (null != mOldCursor)
                    {
                        ActiveCursor = null;
                        DefaultCursor = mOldCursor;
                        mOldCursor = null;
                    }
                }

                    break;
                case CommandState.EditImage:
                {
                    Image editImage = context.Selection.PathedObject.Object as Image;
                    if (null != editImage)
                    {
                        Document.HighlightSet.Remove(context.Selection.PathedObject);
                        Document.SelectionSet.Remove(context.Selection.PathedObject);
                        BoundedPlane bp = this.Image.Location.transformBy(mImageTransformation) as BoundedPlane;
                        // The flag pair passed to FlipImage depends on whether the image's right
                        // direction lies along its U axis (either sign) or along V. In the second
                        // case the flags are passed in reverse order. The horizontal handle uses
                        // the opposite pairing.
                        if (editImage == mEditImages[EditImageType.FlipVertically])
                        {
                            Vector3d imageRightDirection = Vector3d.kAxisX;
                            Vector3d imageUpDirection = Vector3d.kAxisY;
                            Utility.GetImageRightAndUpDirection(bp, Image.Document, out imageRightDirection, out imageUpDirection);
                            if (imageRightDirection.isCodirectionalTo(bp.directionU, Tol.defaultTol) || imageRightDirection.isCodirectionalTo(-1 * bp.directionU, Tol.defaultTol))
                            {
                                Utility.FlipImage(Image, false, true);
                            }
                            else
                            {
                                Utility.FlipImage(Image, true, false);
                            }
                            
                        }
                        else if(editImage == mEditImages[EditImageType.FlipHorizonally])
                        {
                            Vector3d imageRightDirection = Vector3d.kAxisX;
                            Vector3d imageUpDirection = Vector3d.kAxisY;
                            Utility.GetImageRightAndUpDirection(bp, Image.Document, out imageRightDirection, out imageUpDirection);
                            if (imageRightDirection.isCodirectionalTo(bp.directionU, Tol.defaultTol) || imageRightDirection.isCodirectionalTo(-1 * bp.directionU, Tol.defaultTol))
                            {
                                Utility.FlipImage(Image, true, false);
                            }
                            else
                            {
                                Utility.FlipImage(Image, false, true);
                            }
                            
                        }
                    }
                }

                    break;
            }
        }

        /// <summary>
        /// Clicking on empty space during placement ends the command; during editing it is ignored.
        /// </summary>
        private void selectionEvents_OnSelectionEventSelectEmpty(Events.SelectionEventContext context)
        {
            if (mState == CommandState.SelectPlane)
            {
                End();
            }
        }

        /// <summary>
        /// Decides which picks are allowed. During placement: heads-up items that aren't
        /// interactive elements start their own interaction and are refused, and non-planar faces
        /// are refused. After such a face, further faces are refused while miPickedItemCount lasts,
        /// and non-face objects pass. During editing, with several objects under the cursor, the
        /// pick is redirected to the path chosen by FilterSelectedObjects.
        /// </summary>
        protected virtual void selectionEvents_OnSelectionEventSelectPermitted(Events.SelectionEventQueryContext context)
        {
            switch (mState)
            {
                case CommandState.SelectPlane:
                {
                    // A query already handled elsewhere is left untouched.
                    if (context.Handled)
                        return;

                    object objSelected = context.Selection.PathedObject.Object;

                    if (objSelected is HeadsUpDisplayItem)
                    {
                        Components.Interfaces.Framework.IInteractiveElement obj = context.Selection.PathedObject.Object as Components.Interfaces.Framework.IInteractiveElement;
                        // Non-interactive heads-up items get the selection-begin call directly and
                        // are refused as a selection.
                        if (null == obj)
                        {
                            (objSelected as HeadsUpDisplayItem).OnSelectionBegin(context.Selection.PathedObject);
                            context.IsPermitted = false;
                        }
                        return;
                    }

                    Face face = objSelected as Face;
                    if (null == face)
                    {
                        return;
                    }

                    // A face with a null or non-planar surface can't host the preview, so it is
                    // refused.
                    if (null == face.Surface || face.Surface.SurfaceType != SurfaceType.Planar)
                    {
                        context.IsPermitted = false;
                        ModelSelection selection = context.Selection as ModelSelection;
                        // Counting happens only when the counter is empty and more than one item
                        // lies under the cursor, adding one per face in the pick list. With three
                        // faces under the cursor, the counter becomes 3 and this same query brings
                        // it to 2.
                        if (0 == miPickedItemCount && null != selection && null != selection.PickList && selection.PickList.Count() > 1)
                        {
                            //Get how many faces under the mouse
                            foreach (PickItem pickitem in selection.PickList)
                            {
                                if (pickitem.PathedObjectScoped.Object is Face)
                                {
                                    miPickedItemCount++;
                                }
                            }
                        }
                        if (miPickedItemCount > 0)
                        {
                            //We need to skip the face which has been handled
                            miPickedItemCount--;
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        // While the counter is above zero, a planar face is refused too and the
                        // counter drops by one; at zero it is permitted.
                        if (miPickedItemCount > 0)
                        {
                            context.IsPermitted = false;
                            miPickedItemCount--;
                        }
                        else
                        {
                            break;
                        }
                    }
                }
                    break;
                case CommandState.EditImage:
                {
                    ModelSelection selection = context.Selection as ModelSelection;
                    if (null == selection)
                    {
                        return;
                    }

                    // A single pick needs no choosing between overlapping images.
                    if (selection.PickList.Count() < 2)
                    {
                        return;
                    }

                    PathedObject pickedObject = FilterSelectedObjects(context.Selection);

                    if (null != pickedObject)
                    {
                        // Replaces the pick with the path chosen by FilterSelectedObjects, when
                        // one was found.
                        context.Selection.SetPathedObject(pickedObject);
                    }
                }
                    break;
            }
        }

        protected virtual void selectionEvents_OnSelectionEventPreSelectPermitted(Events.SelectionEventQueryContext context)
        {
            selectionEvents_OnSelectionEventSelectPermitted(context);
        }

        void selectionEvents_OnSelectionEventUnPreSelect(Events.SelectionEventContext context)
        {

        }

        /// <summary>
        /// During placement, moves the preview under the cursor and remembers the hovered object
        /// for mouse-move updates. FlipImageIfNeeded runs only when the hovered object changes, not
        /// on every hover event.
        /// </summary>
        void selectionEvents_OnSelectionEventPreSelect(Events.SelectionEventContext context)
        {
            if (mState == CommandState.SelectPlane)
            {
                // Called with the raw hovered object; UpdateImagePosition does its own menu-item
                // substitution.
                UpdateImagePosition(context.MouseEventContext.MouseEventArgs.Location, context.Selection.PathedObject);

                object objPre = null;
                if (null != mSelectedObj)
                {
                    objPre = mSelectedObj.Object;
                }
                // Compares the underlying objects, not the paths, so hovering the same face
                // through a new path object doesn't count as a change.
                if (objPre != context.Selection.PathedObject.Object)
                {
                    mSelectedObj = context.Selection.PathedObject;
                    // A marking-menu item is replaced with the first highlighted object so mouse
                    // moves keep tracking the object underneath.
                    if (null != mSelectedObj && mSelectedObj.Object is Components.OverlayControls.Menus.GraphicalMenuIdItem)
                    {
                        if (null != Document.HighlightSet && Document.HighlightSet.Count > 0)
                        {
                            mSelectedObj = Document.HighlightSet.ElementAt(0);
                        }
                    }
                    Utility.FlipImageIfNeeded(Image);
                }
            } 
        }

        /// <summary>
        /// Drags are always allowed; DragBegin ignores anything that isn't an image.
        /// </summary>
        void selectionEvents_OnSelectionEventDragPermitted(Events.DragEventQueryContext context)
        {
            context.IsPermitted = true;
        }

        /// <summary>
        /// Starts a drag on the image or on one of its handles. It records the dragged image for
        /// the mouse-move handler, seeds mptLastPoint in world space, hides every handle and saves
        /// the cursor.
        /// </summary>
        void selectionEvents_OnSelectionEventDragBegin(Events.DragEventContext context)
        {
            Image dragImage = context.Selection.PathedObject.Object as Image;
            if (null == dragImage)
            {
                return;
            }

            // Removed so the dragged object isn't shown as selected during and after the drag.
            Document.HighlightSet.Remove(context.Selection.PathedObject);
            Document.SelectionSet.Remove(context.Selection.PathedObject);
            mSelectedObj = context.Selection.PathedObject;

            BoundedPlane bp = this.Image.Location.transformBy(mImageTransformation) as BoundedPlane;
            mptLastPoint = Utility.GetMousePositionInPlane(context.MouseEventContext.MouseEventArgs.Location, bp.Plane, Document);

            // Handles stay hidden during the drag; DragEnd repositions them and makes them visible
            // again.
            foreach (KeyValuePair<EditImageType, Image> pair in mEditImages)
            {
                pair.Value.Visible = false;
            }
            
            mOldCursor = ActiveCursor;
        }

        void selectionEvents_OnSelectionEventDragMove(Events.DragEventContext context)
        {

        }

        /// <summary>
        /// Ends a drag by clearing the dragged image, so mouse moves stop editing. It then puts the
        /// handles back around the image with recomputed axes, since a move or rotation may have
        /// changed them, and restores the saved cursor. It does nothing before editing starts.
        /// </summary>
        void selectionEvents_OnSelectionEventDragEnd(Events.DragEventEndContext context)
        {
            if (null == mEditImages)
            {
                return;
            }
            bool bUVChanged = true;
            mSelectedObj = null;
            UpdateEditImagePositions(bUVChanged);
            ActiveCursor = mOldCursor;
            mOldCursor = null;
            Document.Draw();

        }

        /// <summary>
        /// During placement, a change in pre-selection hides the preview and forgets the hovered
        /// plane; the next pre-selection shows the preview again through UpdateImagePosition.
        /// </summary>
        void selectionEvents_OnSelectionEventPreSelectionChanged(Events.SelectionChangedEventQueryContext context)
        {
            if (mState == CommandState.SelectPlane)
            {
                mSelectedObj = null;
                Image.Visible = false;
            }
        }

        /// <summary>
        /// Marking menus are always allowed while this interactor is attached.
        /// </summary>
        void menuEvents_OnQueryMarkingMenuPermitted(Components.OverlayControls.Events.MarkingMenuQueryContext context)
        {
            context.IsPermitted = true;
        }

        /// <summary>
        /// Keeps the handles a constant on-screen size after the view changes. It acts only during
        /// editing, and only when the world-per-pixel ratio differs from the one the handles were
        /// sized with; the axes are then recomputed from the image.
        /// </summary>
        void viewEvents_ViewDirtied(object sender, ViewEventContext context)
        {
            if (mState != CommandState.EditImage)
            {
                return;
            }

            if (null == mEditImages)
            {
                return;
            }
            
            Size mainWndSize = Document.DefaultWindow.Size;
            ModelSheet3D modelSheet3D = Document.ActiveSheet as ModelSheet3D;
            double psize = modelSheet3D.Scene.View.Width / mainWndSize.Width;
            double imagePsize = mEditImages[EditImageType.FlipHorizonally].Location.directionU.length() / mEditImages[EditImageType.FlipHorizonally].Resource.Image.Width;
            if (Utility.IsEqual(psize, imagePsize))
            {
                return;
            }

            bool bUVChanged = true;
            UpdateEditImagePositions(bUVChanged);
        }
        #endregion

        /// <summary>
        /// Attaches all handlers. During placement, it also replaces the default cursor with one
        /// combining the arrow and the command's ribbon icon, saving the previous cursor for the
        /// Select handler to restore.
        /// </summary>
        public override void OnBegin()
        {
            Advise();

            if (mState == CommandState.SelectPlane)
            {
                mOldCursor = DefaultCursor;
                ActiveCursor = null;
                RibbonControl ribbonControl = Application.ControlManager.LookUpRibbonControlByCommand(base.Command);
                // The ribbon control found for this command supplies the icon drawn beside the
                // arrow.
                Cursor newCursor = CreateCursorImage(ribbonControl.Icon);
                DefaultCursor = newCursor;
            }
        }

        /// <summary>
        /// Detaches the handlers, removes the handles, then settles the outcome by state. Ending in
        /// placement without a CommandEditCanvas removes the preview, since it was never dropped.
        /// Ending in editing starts a transaction for the image and commits it at once.
        /// </summary>
        public override void OnEnd(Interactor.ReasonsForEnding reason)
        {
            UnAdvise();
            // Null when editing never started.
            if (null != mEditImages)
            {
                foreach (KeyValuePair<EditImageType, Image> pair in mEditImages)
                {
                    Utility.RemoveImage(pair.Value);
                }
            }

            // Decides both branches below: with an edit command, the transaction goes from the
            // command's OldLocation to the current location; without one, the image is announced
            // as added and an apply transaction is used.
            CommandEditCanvas command = base.Command as CommandEditCanvas;
            if (mState == CommandState.SelectPlane)
            {
                // Ending in placement with an edit command leaves the image as it is.
                if (null == command)
                {
                    Utility.RemoveImage(Image);
                    return;
                }
            }
            else if (mState == CommandState.EditImage)
            {
                ModelDocument model = Document as ModelDocument;
                ModelSheet3D activeSheet = model.ActiveModelSheet as ModelSheet3D;
                ComponentDefinition componentDef = activeSheet.Model.ComponentDefinition;

                if (null != command)
                {
                    // Both property sets carry only the location flag: the command's OldLocation
                    // as before and the image's current location as after.
                    EditCanvasTransaction.ImageProperties oldImageProps = new EditCanvasTransaction.ImageProperties(ImageFlags.Location, null, command.OldLocation, 0);
                    EditCanvasTransaction.ImageProperties newImageProps = new EditCanvasTransaction.ImageProperties(ImageFlags.Location, null, Image.Location, 0);
                    mTransaction = new EditCanvasTransaction(Application.TransactionManager, Document, Image, oldImageProps, newImageProps);

                    mTransaction.UserName = Resources.EditCanvas;
                    Application.TransactionManager.StartTransaction(Document, mTransaction);
                }
                else
                {
                    // The add event is raised before the transaction is created and committed.
                    componentDef.Images.FireAddEvent(Image);
                    mTransaction = new ApplyCanvasTransaction(Application.TransactionManager, Document, Image, ApplyCanvasTransaction.ECanvasAddedOrDeleted.Added);

                    mTransaction.UserName = Resources.ApplyCanvas;
                    Application.TransactionManager.StartTransaction(Document, mTransaction);
                }
                // Committed right after starting; the field is cleared afterwards so a later call
                // starts fresh.
                if (null != mTransaction)
                {
                    mTransaction.Commit();
                    mTransaction = null;
                }
            }
        }

        /// <summary>
        /// Re-attaches everything except the mouse-move handler, which OnSuspend left attached.
        /// </summary>
        public override void OnResume()
        {
            Advise(false);
        }

        public override void OnSuspend()
        {
            UnAdvise(false);
        }

        /// <summary>
        /// Adds to the same combined filter that Advise pushes; BeginEditImage removes filters
        /// added this way along with the defaults.
        /// </summary>
        protected void AddSelectionModeFilter(FilterSelectionMode filter)
        {
            mSiblingFilterMode.Add(filter);
        }

        /// <summary>
        /// Adds several filters to the combined filter in one call, under the same rules as
        /// AddSelectionModeFilter.
        /// </summary>
        public void AddSelectionModeFileter(LinkedList<FilterSelectionMode> filters)
        {
            mSiblingFilterMode.Add(filters);
        }

        public void RemoveSelectionModeFilter(FilterSelectionMode filter)
        {
            mSiblingFilterMode.Remove(filter);
        }
        #region Helper Mehotds
        /// <summary>
        /// Chooses, among all items under the cursor, the image to treat as picked. Each pick's
        /// full path is trimmed from the end until it ends at an image, and the image with the
        /// highest DepthPriority wins. The scale handle, when it comes after another image, always
        /// takes over. Returns null if the selection isn't a ModelSelection or no pick leads to an
        /// image.
        /// </summary>
        private PathedObject FilterSelectedObjects(Selection selection)
        {
            ModelSelection selections = selection as ModelSelection;
            if (null == selections)
            {
                return null;
            }

            PathedObject drwSelected = null;

            foreach (PickItem pick in selections.PickList)
            {
                bool foundImage = false;
                PathedObject path = pick.PathedObjectFull;
                Image currObj = null;

                // Pops one level at a time; a path that empties without reaching an image leaves
                // currObj null and is skipped.
                while (!foundImage && path.Length > 0)
                {
                    currObj = path.Object as Image;

                    if (null == currObj)
                    {
                        foundImage = false;
                        path.Pop();
                    }
                    else
                    {
                        foundImage = true;
                    }
                }

                if (null != currObj)
                {
                    if (null == drwSelected)
                    {
                        drwSelected = path;
                    }
                    else
                    {
                        Image currSelectedObj = drwSelected.Object as Image;
                        if (currSelectedObj != null)
                        {
                            // Strictly greater, so on equal priority the earlier pick is kept.
                            if (currObj.DepthPriority > currSelectedObj.DepthPriority)
                                drwSelected = path;
                            //Scale only comes with others
                            if (currObj == mEditImages[EditImageType.Scale])
                            {
                                drwSelected = path;
                            }
                        }
                    }
                }
            }
            return drwSelected;
        }

        #endregion

        #region public members
        /// <summary>
        /// Values start at 1, so default(CommandState), which is 0, matches neither state.
        /// </summary>
        public enum CommandState
        {
            SelectPlane = 1,
            EditImage,
        }
        
        #endregion

        #region private members
        /// <summary>
        /// Keys for the four handles in mEditImages, starting at 1.
        /// </summary>
        private enum EditImageType
        {
            FlipVertically = 1,
            FlipHorizonally,
            Scale,
            Rotation,
        }

        #endregion
    }
}
