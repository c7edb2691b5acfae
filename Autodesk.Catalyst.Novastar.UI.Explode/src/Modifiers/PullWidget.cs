/*
 * Draws and maintains the on-screen feedback for a pull modifier: two small arrows that slide
 * apart along the pull direction while animating, a distance readout made of a title, a value and
 * a dark background, and a long guide line through the pull start point. CreateNode builds all of
 * these scene nodes once, hidden, and keeps them in fields. UpdateNode is then called repeatedly
 * and compares the modifier's Dragging, Animation and Direction values with cached copies to
 * decide what to show, re-lay out or move. DeleteNode detaches the nodes and clears the fields, so
 * UpdateNode needs a new CreateNode after it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
    /// <summary>
    /// Scene widget for a PullModifier; all of its state lives in the private fields at the end and
    /// is filled by CreateNode.
    /// </summary>
    class PullWidget :
        PullModifierComponent
    {
        #region Constructor

        /// <summary>
        /// The modifier goes to the base class and is also kept in mPullModifier, which the private
        /// PullModifier property and the update methods read.
        /// </summary>
        public PullWidget(PullModifier modifier)
            : base(modifier)
        {
            // Init
            this.mPullModifier = modifier;
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Drag events are left empty here; the widget instead reads Dragging, Direction and
        /// positions from the modifier on each UpdateNode.
        /// </summary>
        public override void OnDragBegin(DragEventContext context)
        {
        }
        public override void OnDragEnd(DragEventEndContext context)
        {
        }
        public override void OnDragMove(DragEventContext context)
        {
        }
        /// <summary>
        /// Builds every node hidden for clientID; UpdateNode makes them visible when dragging or
        /// animation starts, which matches mLastDragState and mLastAnimationState both starting
        /// false.
        /// </summary>
        public override void CreateNode(Group topNode, Group wholeNode)
        {
            // Calculate geometry
            Matrix3d transform = wholeNode.Attributes.TransformAttribute.Transform;
            // The pull direction is moved into wholeNode's frame so the arrows and text line up
            // with the transformed model; it is normalized so later offsets are plain lengths.
            Vector3d vDirection = transform * this.ExplodeModifier.Direction;
            vDirection.normalize();

            #region Arrow Widget
            // Create materials
            StdMaterial material = new StdMaterial(topNode._StorageProvider);
            // One black material is shared by both arrow groups through the same appearance
            // attribute.
            material.AmbientColor = Color.Black;
            material.DiffuseColor = material.AmbientColor;
            AppearanceAttribute appearanceAttribute = new AppearanceAttribute(material);

            // Create geometry data
            double arrowBodyLength = PullModifierComponent.arrowBodyLength * 0.5;
            // The drawn arrow parts are scaled-down copies of the base-class sizes (body half
            // length, 0.3 of the body radius, 0.4 of the head radius, 0.6 of the head length).
            double arrowBodyRadius = PullModifierComponent.arrowBodyRadius * 0.3;
            double arrowHeadRadius = PullModifierComponent.arrowHeadRadiusBottom * 0.4;
            double arrowHeadLength = PullModifierComponent.arrowHeadLength * 0.6;

            // vBase lies one sphere radius behind Position; vEnd lies past a full-size arrow in
            // front, computed with the unscaled lengths, so the small arrows start beyond where a
            // full-size arrow would end.
            Point3d vBase = Position - vDirection * PullModifierComponent.sphereRadius;
            Point3d vEnd = Position + vDirection * (PullModifierComponent.sphereRadius + PullModifierComponent.arrowBodyLength + PullModifierComponent.arrowHeadLength);

            // Animation Geometry
            Matrix3d mtxAniRightTranslate = Matrix3d.Identity;
            // Animation offset is CurTime times dDeta times 3 along the direction; for example
            // CurTime times dDeta of 0.5 moves the right group 1.5 units forward and the left
            // group 1.5 units back. UpdateAnimation repeats this formula.
            double curTime = this.mPullModifier.CurTime * PullModifierComponent.dDeta * 3;
            Vector3d aniTranslate = vDirection.normal() * curTime;
            mtxAniRightTranslate.setTranslation(aniTranslate);
            mNodeAniRight = new Group(topNode._StorageProvider);
            mNodeAniRight.Attributes.Add(appearanceAttribute);
            // Hidden until UpdateNode sees Animation switch on.
            mNodeAniRight.Attributes.SetVisibility(false, PullModifierComponent.clientID);
            mNodeAniRight.Attributes.Add(new TransformAttribute(mtxAniRightTranslate));

            // The arrow body	-- at the end
            Instance instance = new Instance(Geometry.CreateCylinder(mNodeAniRight._StorageProvider,
                vEnd, vDirection, arrowBodyRadius, arrowBodyRadius, arrowBodyLength));
            // Right arrow: a body cylinder from vEnd, then a disc and a cone (radius 0 to
            // arrowHeadRadius) at the body's far end, all pointing along vDirection.
            mNodeAniRight.AddNode(instance);

            // The arrow disc
            Point3d vDiscCenter = vEnd + vDirection * arrowBodyLength;
            instance = new Instance(Geometry.CreateDisc(mNodeAniRight._StorageProvider,
                vDiscCenter, vDirection, arrowHeadRadius));
            mNodeAniRight.AddNode(instance);

            // The arrow head
            instance = new Instance(Geometry.CreateCylinder(mNodeAniRight._StorageProvider,
               vDiscCenter, vDirection, 0, arrowHeadRadius, arrowHeadLength));
            mNodeAniRight.AddNode(instance);
            wholeNode.AddNode(mNodeAniRight);

            // The left group mirrors the right one: negative translation, and body, disc and cone
            // built from vBase pointing along -vDirection.
            Matrix3d mtxAniLeftTranslate = Matrix3d.Identity;
            mtxAniLeftTranslate.setTranslation(-aniTranslate);
            mNodeAniLeft = new Group(topNode._StorageProvider);
            mNodeAniLeft.Attributes.Add(appearanceAttribute);
            mNodeAniLeft.Attributes.SetVisibility(false, PullModifierComponent.clientID);
            mNodeAniLeft.Attributes.Add(new TransformAttribute(mtxAniLeftTranslate));
            // The arrow body -- at the begin
            instance = new Instance(Geometry.CreateCylinder(mNodeAniLeft._StorageProvider, vBase, -vDirection,
                arrowBodyRadius, arrowBodyRadius, arrowBodyLength));
            mNodeAniLeft.AddNode(instance);

            // The arrow disc
            Point3d vDiscCenterInverse = vBase - vDirection * arrowBodyLength;
            instance = new Instance(Geometry.CreateDisc(mNodeAniLeft._StorageProvider,
               vDiscCenterInverse, -vDirection, arrowHeadRadius));
            mNodeAniLeft.AddNode(instance);

            // The arrow head
            instance = new Instance(Geometry.CreateCylinder(mNodeAniLeft._StorageProvider,
                vDiscCenterInverse, -vDirection, 0.0, arrowHeadRadius, arrowHeadLength));
            mNodeAniLeft.AddNode(instance);
            wholeNode.AddNode(mNodeAniLeft);
            #endregion

            #region Text

            // Title
            mTxtTitle = new Text(topNode._StorageProvider, Properties.Resources.ModifierTipDistance);
            // Title Color
            mTxtTitle.Color = Color.White;
            // Text Size
            mTxtTitle.FontSize = 15;

            // Value
            Point3d pNow = this.mPullModifier.CurrentPosition;
            // Initial value text is the straight distance from StartPosition to CurrentPosition
            // with two decimals, so 12.3456 shows as "12.35".
            double distance = pNow.distanceTo(this.mPullModifier.StartPosition);
            mTxtValue = new Text(topNode._StorageProvider, distance.ToString("F02"));
            // Text Value Color
            mTxtValue.Color = Color.Red;
            // Text Value Size
            mTxtValue.FontSize = 15;

            // The text anchor uses the same point as vEnd, just past the full-size arrow tip.
            Point3d vEndTxt = Position + vDirection * (PullModifierComponent.sphereRadius + PullModifierComponent.arrowBodyLength + PullModifierComponent.arrowHeadLength);
            ModelWindow modelWindow = this.mPullModifier.Document.DefaultWindow as ModelWindow;

            Size sizeTxtTitle = modelWindow.Renderer.ComputeSize(mTxtTitle).Size;
            // Both measured sizes get 2 extra units of height before layout and before being used
            // as the text envelopes.
            sizeTxtTitle = new Size(sizeTxtTitle.Width, sizeTxtTitle.Height + 2);
            Size sizeTxtValue = modelWindow.Renderer.ComputeSize(mTxtValue).Size;
            sizeTxtValue = new Size(sizeTxtValue.Width, sizeTxtValue.Height + 2);
            // Returns six points: [0] title anchor, [1] value anchor, [2] to [5] the corners of
            // the background quad.
            Point3d[] pTxtPositions = CalculateTextPosition(modelWindow, transform,
                vEndTxt, vDirection, sizeTxtTitle, sizeTxtValue);

            // Backgound
            mTxtBackGround = Geometry.CreatePlane(topNode._StorageProvider,
                pTxtPositions[2], pTxtPositions[3], pTxtPositions[4], pTxtPositions[5]);
            // Dark grey vertex colours with a white material give the background its colour.
            Color backColor = Color.FromArgb(49, 49, 51);
            mTxtBackGround.Colors = new Color[] { backColor, backColor, backColor, backColor };
            // Material
            material = new StdMaterial(topNode._StorageProvider);
            material.AmbientColor = Color.White;
            material.DiffuseColor = Color.White;
            appearanceAttribute = new AppearanceAttribute(material);
            mIstTxtBackGound = new Instance(mTxtBackGround);
            mIstTxtBackGound.Attributes.Add(appearanceAttribute);
            mIstTxtBackGound.Attributes.SetVisibility(false, PullModifierComponent.clientID);
            // The background is created hidden like the text and is shown and hidden together with
            // it in UpdateNode.
            mIstTxtBackGound.Attributes.SetDepthPriority(0, PullModifierComponent.clientID);
            wholeNode.AddNode(mIstTxtBackGound);

            // Title
            Matrix3d mtxTileTxt = Matrix3d.Identity;
            mtxTileTxt.setTranslation(pTxtPositions[0]);
            mTxtTitle.Envelope = sizeTxtTitle;
            mIstTxtTitle = new Instance(mTxtTitle);
            mIstTxtTitle.Attributes.Add(new TransformAttribute(mtxTileTxt));
            // Billboarding keeps the title facing the viewer; the value below gets the same
            // attribute.
            mIstTxtTitle.Attributes.Add(new BillboardingAttribute());
            mIstTxtTitle.Attributes.SetVisibility(false, PullModifierComponent.clientID);
            wholeNode.AddNode(mIstTxtTitle);

            // Value
            mtxTileTxt.setTranslation(pTxtPositions[1]);
            mTxtValue.Envelope = sizeTxtValue;
            mIstTxtValue = new Instance(mTxtValue);
            mIstTxtValue.Attributes.Add(new TransformAttribute(mtxTileTxt));
            mIstTxtValue.Attributes.Add(new BillboardingAttribute());
            mIstTxtValue.Attributes.SetVisibility(false, PullModifierComponent.clientID);
            wholeNode.AddNode(mIstTxtValue);

            #endregion

            #region Line

            // The guide line runs lineLength both ways from StartPosition along the untransformed
            // modifier direction, so its total length is twice GetScreenLength.
            double lineLength = GetScreenLength(this.mPullModifier.Document);
            Vector3d direction = mPullModifier.Direction;
            direction.normalize();
            Point3d pStart = mPullModifier.StartPosition + direction * lineLength;
            Point3d pEnd = mPullModifier.StartPosition - direction * lineLength;
            // ColorHighlight is passed as the end colour; TransferLines lists endColor first, so
            // the vertex at pStart takes ColorHighlight and pEnd takes white.
            mLines = TransferLines(topNode, pStart, pEnd, Color.White, ColorHighlight);
            mIstLine = new Instance(mLines);
            // Depth layer 255 for the line; it is added to topNode, not wholeNode, so wholeNode's
            // transform does not apply to it.
            mIstLine.Attributes.SetDepthLayer(255, PullModifierComponent.clientID);
            mIstLine.Attributes.SetVisibility(false, PullModifierComponent.clientID);
            topNode.AddNode(mIstLine);
            #endregion
        }

        /// <summary>
        /// Works on state changes: each block compares the modifier with a cached field and updates
        /// only when it differs, then stores the new value.
        /// </summary>
        public override void UpdateNode(Group topNode, Group wholeNode)
        {
            // On the frame dragging starts, the guide line is moved to the current StartPosition
            // and Direction before it is shown.
            if (this.PullModifier.Dragging && !this.mLastDragState)
                UpdateDraggingLine();

            // Text is re-laid out when the direction changed beyond Tol.defaultTol or dragging
            // just began; mLastDirection starts as the zero vector, so any non-zero direction
            // re-lays out on the first call.
            if (!this.mLastDirection.isEqualTo(this.PullModifier.Direction, Tol.defaultTol) ||
                this.PullModifier.Dragging && !this.mLastDragState)
            {
                UpdateDraggingText(wholeNode);
                mLastDirection = this.PullModifier.Direction;
            }

            // Must run after the two blocks above, because they test the old mLastDragState to
            // detect the start of a drag.
            if (this.mLastDragState != this.mPullModifier.Dragging)
            {
                mIstLine.Attributes.SetVisibility(this.mPullModifier.Dragging, PullModifierComponent.clientID);
                mIstTxtTitle.Attributes.SetVisibility(this.mPullModifier.Dragging, PullModifierComponent.clientID);
                mIstTxtValue.Attributes.SetVisibility(this.mPullModifier.Dragging, PullModifierComponent.clientID);
                mIstTxtBackGound.Attributes.SetVisibility(this.PullModifier.Dragging, PullModifierComponent.clientID);
                this.mLastDragState = this.mPullModifier.Dragging;
            }

            if (this.PullModifier.Dragging)
            {
                // Same two-decimal distance formatting as CreateNode.
                String valueString = this.PullModifier.CurrentPosition.distanceTo(this.PullModifier.StartPosition).ToString("F02");

                // Layout only follows a change in character count, because the width changes with
                // it; "9.99" to "10.00" (4 to 5 characters) triggers it, "10.00" to "10.01" does
                // not.
                bool needUpdate = (valueString.Length != this.mTxtValue.Message.Length);

                this.mTxtValue.Message = valueString;
                if (needUpdate)
                    UpdateDraggingText(wholeNode);
            }

            // Arrow groups are shown or hidden only when Animation flips; while it stays on,
            // UpdateAnimation moves them on every call.
            if (this.mLastAnimationState != this.PullModifier.Animation)
            {
                mNodeAniLeft.Attributes.SetVisibility(this.PullModifier.Animation,
                    PullModifierComponent.clientID);
                mNodeAniRight.Attributes.SetVisibility(this.PullModifier.Animation,
                    PullModifierComponent.clientID);
                this.mLastAnimationState = this.PullModifier.Animation;
            }
            if (this.PullModifier.Animation)
                UpdateAnimation(wholeNode);
        }

        /// <summary>
        /// Returns without doing anything if either group is null; each node is removed only if its
        /// parent still holds it, so a second call does no harm.
        /// </summary>
        public override void DeleteNode(Group topNode, Group wholeNode)
        {
            if (topNode == null || wholeNode == null)
                return;

            // Remove widget
            if (wholeNode.ContainsNode(this.mNodeAniLeft))
                wholeNode.RemoveNode(this.mNodeAniLeft);
            if (wholeNode.ContainsNode(this.mNodeAniRight))
                wholeNode.RemoveNode(this.mNodeAniRight);

            // Remove Text
            if (wholeNode.ContainsNode(this.mIstTxtTitle))
                wholeNode.RemoveNode(this.mIstTxtTitle);
            if (wholeNode.ContainsNode(this.mIstTxtValue))
                wholeNode.RemoveNode(this.mIstTxtValue);
            if (wholeNode.ContainsNode(this.mIstTxtBackGound))
                wholeNode.RemoveNode(this.mIstTxtBackGound);

            // Remove Line
            if (topNode.ContainsNode(this.mIstLine))
                topNode.RemoveNode(this.mIstLine);

            // Set Null
            this.mNodeAniRight = null;
            this.mNodeAniLeft = null;
            this.mTxtTitle = null;
            this.mTxtValue = null;
            this.mTxtBackGround = null;
            this.mIstTxtTitle = null;
            this.mIstTxtValue = null;
            this.mIstTxtBackGound = null;
            this.mIstLine = null;
        }
        #endregion

        #region Private Properties

        PullModifier PullModifier
        {
            get
            {
                return this.mPullModifier;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Builds a one-segment strip: six floats for two points and indices 0 and 1; the colours
        /// array lists endColor first, so startPt is drawn in endColor and endPt in startColor.
        /// </summary>
        Lines TransferLines(Group group, Point3d startPt, Point3d endPt, Color startColor, Color endColor)
        {
            Lines linesTemp = new Lines(group._StorageProvider, LineFormat.Strips);
            linesTemp.PrimitiveCount = 1;
            float[] pos = new float[] { (float)startPt.x, (float)startPt.y, (float)startPt.z,
                (float)endPt.x, (float)endPt.y, (float)endPt.z};
            Color[] colors = new Color[] { endColor, startColor };
            int[] indices = new int[] { 0, 1 };
            linesTemp.Positions = pos;
            linesTemp.Colors = colors;
            linesTemp.Indices = indices;
            return linesTemp;
        }

        /// <summary>
        /// Calculates the position of the text.  Depending on the direction of toolDir,
        /// the text is displaced to the left, right, top or bottom.
        /// </summary>
        Point3d[] CalculateTextPosition(ModelWindow modelWindow, Matrix3d mtxTransform, Point3d basePoint, Vector3d toolDir,
            Size sizeTxtTitle, Size sizeTxtValue)
        {
            // Both points stay at the origin if none of the four branches below matches, that is
            // when both dot products lie within ±0.02.
            Point3d ptStart = Point3d.kOrigin;
            Point3d ptEnd = Point3d.kOrigin;

            // Normal the toolDir and direciton of view
            toolDir.normalize();
            View view = modelWindow.ModelDocument.ActiveModelSheet.Scene.View;
            // the horizontal direciton of the view
            Vector3d directionUpdown = mtxTransform * view.Direction.crossProduct(view.Up);
            // The direction of view up direction
            Vector3d directionLeftRight = mtxTransform * view.Up;

            directionUpdown = -directionUpdown.normal();
            directionLeftRight.normalize();

            // sizeHeight and heightTitle are both half the title height, so a sum of the two is
            // one full title height.
            double sizeHeight = sizeTxtTitle.Height * 0.5;
            // vibration is a dead band: a tool direction whose screen component is within 0.02 of
            // zero counts as perpendicular to that axis.
            double vibration = 0.02;
            double spaceEndLine = 20;
            double widthTitle = sizeTxtTitle.Width * 0.5;
            double widthValue = sizeTxtValue.Width * 0.5;
            double heightTitle = sizeTxtTitle.Height * 0.5;

            // valueUpDown measures the tool direction along view up and valueLeftRight along the
            // horizontal; the vertical component is tested first, so a diagonal direction takes an
            // up or down branch.
            double valueUpDown = directionLeftRight.dotProduct(toolDir);
            double valueLeftRight = directionUpdown.dotProduct(toolDir);

            // Example: title 80 by 18 gives widthTitle 40 and sizeHeight 9; for a tool direction
            // with both components above 0.02, ptStart moves 40 against directionUpdown and 18 up,
            // and ptEnd a further 40 + 20 + 9 = 69 against directionUpdown.
            if (valueUpDown > vibration)
            {
                if (valueLeftRight > vibration)
                {
                    ptStart = basePoint
                        - directionUpdown * widthTitle
                        + directionLeftRight * (heightTitle + sizeHeight);
                    // Title and value sit on one row; spaceEndLine of 20 and half the title height
                    // separate the value from the title.
                    ptEnd = ptStart - directionUpdown * (widthTitle + spaceEndLine + sizeHeight);
                }
                else
                {
                    // Here the value anchor is placed first, on the directionUpdown side of
                    // basePoint, and the title is placed beyond it.
                    ptEnd = basePoint
                        + directionUpdown * (spaceEndLine + sizeHeight)
                        + directionLeftRight * (heightTitle + sizeHeight);
                    ptStart = ptEnd + directionUpdown * (widthTitle + spaceEndLine + sizeHeight);
                }
            }
            else if (-valueUpDown > (vibration))
            {
                if (-valueLeftRight > (vibration))
                {
                    ptEnd = basePoint
                        + directionUpdown * spaceEndLine
                        - directionLeftRight * (heightTitle + sizeHeight);
                    ptStart = ptEnd + directionUpdown * (widthTitle + spaceEndLine + sizeHeight);
                }
                else
                {
                    ptStart = basePoint
                        - directionUpdown * (widthTitle + sizeHeight)
                        - directionLeftRight * (sizeHeight + heightTitle);
                    ptEnd = ptStart - directionUpdown * (widthTitle + spaceEndLine + sizeHeight);
                }
            }
            else if (valueLeftRight > vibration)
            {
                ptStart = basePoint
                    - directionUpdown * widthTitle
                    + directionLeftRight * (sizeHeight + heightTitle + sizeHeight);
                ptEnd = ptStart - directionUpdown * (widthTitle + spaceEndLine + sizeHeight);
            }
            else if (-valueLeftRight > vibration)
            {
                ptEnd = basePoint
                    + directionUpdown * spaceEndLine
                    - directionLeftRight * (heightTitle + sizeHeight + sizeHeight);
                ptStart = ptEnd + directionUpdown * (widthTitle + spaceEndLine + sizeHeight);
            }

            // sizeHeight1_2 is a quarter of the title height and sizeHeight2_2 a quarter of the
            // value width; both widen the background beyond the text.
            double sizeHeight1_2 = sizeHeight * 0.5;
            double sizeHeight2_2 = widthValue * 0.5;

            // Top corners frame the title side from ptStart and the down corners frame the value
            // side from ptEnd, extending a quarter of the title height above and its full half
            // height below the anchors.
            Point3d ptTopStart = ptStart + directionLeftRight * (heightTitle + sizeHeight1_2)
                + directionUpdown * (widthTitle + sizeHeight1_2);
            Point3d ptTopEnd = ptStart - directionLeftRight * heightTitle
                + directionUpdown * (widthTitle + sizeHeight1_2);
            Point3d ptDownStart = ptEnd + directionLeftRight * (heightTitle + sizeHeight1_2)
                - directionUpdown * (sizeHeight2_2 + widthValue);
            Point3d ptDownEnd = ptEnd - directionLeftRight * heightTitle
                - directionUpdown * (sizeHeight2_2 + widthValue);

            // Corner order 2 to 5 is top-start, top-end, down-end, down-start, which CreatePlane
            // and UpdateDraggingText both consume in that order.
            Point3d[] ptTxtPositions = new Point3d[] { ptStart, ptEnd, ptTopStart, 
                ptTopEnd, ptDownEnd, ptDownStart };
            return ptTxtPositions;
        }

        /// <summary>
        /// Twice the view diagonal, so the guide line reaches past the screen edges; a 300 by 400
        /// view gives 500 × 2 = 1000. Sheets that are not ModelSheet3D get 100.
        /// </summary>
        double GetScreenLength(Document document)
        {
            ModelSheet3D modelSheet3D = document.ActiveSheet as ModelSheet3D;
            if (modelSheet3D == null)
            {
                return 100;
            }
            double width = modelSheet3D.Scene.View.Width;
            double height = modelSheet3D.Scene.View.Height;
            return System.Math.Sqrt(width * width + height * height) * 2;
        }

        /// <summary>
        /// Recomputes the same endpoints as CreateNode and only replaces the positions of the
        /// existing line, keeping its colours and indices.
        /// </summary>
        void UpdateDraggingLine()
        {
            double lineLength = GetScreenLength(this.PullModifier.Document);
            Vector3d direction = this.PullModifier.Direction;
            direction.normalize();
            Point3d pStart = this.PullModifier.StartPosition + direction * lineLength;
            Point3d pEnd = this.PullModifier.StartPosition - direction * lineLength;

            float[] positionData = new float[] {
                (float)pStart.x, (float)pStart.y, (float)pStart.z,
                (float)pEnd.x, (float)pEnd.y, (float)pEnd.z};

            mLines.Positions = positionData;
        }

        /// <summary>
        /// Repeats CreateNode's text layout for the current direction and text sizes, then moves
        /// the existing background and text anchors instead of building new nodes.
        /// </summary>
        void UpdateDraggingText(Group wholeNode)
        {
            Matrix3d mtxTransform = wholeNode.Attributes.TransformAttribute.Transform;
            Vector3d vDirection = mtxTransform * this.PullModifier.Direction;
            vDirection.normalize();

            Point3d vEndTxt = Position + vDirection *
                (PullModifierComponent.sphereRadius + PullModifierComponent.arrowBodyLength +
                PullModifierComponent.arrowHeadLength);
            ModelWindow modelWindow = this.PullModifier.Document.DefaultWindow as ModelWindow;

            // Unlike CreateNode, these sizes are used without the 2-unit height padding and the
            // envelopes are not reset.
            Size sizeTxtTitle = modelWindow.Renderer.ComputeSize(mTxtTitle).Size;
            Size sizeTxtValue = modelWindow.Renderer.ComputeSize(mTxtValue).Size;

            Point3d[] pTxtPositions = CalculateTextPosition(modelWindow, mtxTransform,
                vEndTxt, vDirection, sizeTxtTitle, sizeTxtValue);

            // Backgound
            float[] pPos = new float[] { (float)pTxtPositions[2].x, (float)pTxtPositions[2].y, (float)pTxtPositions[2].z,
                (float)pTxtPositions[3].x, (float)pTxtPositions[3].y, (float)pTxtPositions[3].z,
                (float)pTxtPositions[4].x, (float)pTxtPositions[4].y, (float)pTxtPositions[4].z,
                (float)pTxtPositions[5].x, (float)pTxtPositions[5].y, (float)pTxtPositions[5].z };

            // The normal is the cross product of two quad edges from corner 2, normalized and
            // copied to all four vertices.
            Vector3d v01 = pTxtPositions[3] - pTxtPositions[2];
            Vector3d v02 = pTxtPositions[5] - pTxtPositions[2];
            Vector3d vCross = v01.crossProduct(v02);
            vCross.normalize();

            float[] normals = new float[] { (float)vCross.x, (float)vCross.y, (float)vCross.z,
                (float)vCross.x, (float)vCross.y, (float)vCross.z,
                (float)vCross.x, (float)vCross.y, (float)vCross.z,
                (float)vCross.x, (float)vCross.y, (float)vCross.z};

            mTxtBackGround.Positions = pPos;
            mTxtBackGround.Normals = normals;

            // Only the translation of each text transform changes; the new matrix takes effect by
            // removing the old attribute and adding a new one built from it.
            TransformAttribute transformAttribute = mIstTxtTitle.Attributes.TransformAttribute;
            Matrix3d mtxTranslate = transformAttribute.Transform;
            mIstTxtTitle.Attributes.Remove(transformAttribute);

            mtxTranslate.setTranslation(pTxtPositions[0]);

            transformAttribute = new TransformAttribute(mtxTranslate);
            mIstTxtTitle.Attributes.Add(transformAttribute);

            transformAttribute = mIstTxtValue.Attributes.TransformAttribute;
            mtxTranslate = transformAttribute.Transform;
            mIstTxtValue.Attributes.Remove(transformAttribute);

            mtxTranslate.setTranslation(pTxtPositions[1]);

            transformAttribute = new TransformAttribute(mtxTranslate);
            mIstTxtValue.Attributes.Add(transformAttribute);
        }

        /// <summary>
        /// Called on every UpdateNode while Animation is on; it uses the same offset formula as
        /// CreateNode so the arrows move smoothly as CurTime changes.
        /// </summary>
        void UpdateAnimation(Group wholeNode)
        {
            Matrix3d mtxTransform = wholeNode.Attributes.TransformAttribute.Transform;
            Vector3d vDirection = mtxTransform * this.PullModifier.Direction;

            double curTime = this.PullModifier.CurTime * PullModifierComponent.dDeta * 3;
            Vector3d aniTranslate = vDirection.normal() * curTime;

            TransformAttribute transformAttribute = this.mNodeAniRight.Attributes.TransformAttribute;
            Matrix3d mtxRight = transformAttribute.Transform;
            // The right group moves along the direction and the left group by the same amount the
            // other way, keeping the two arrows symmetric about the sphere.
            mtxRight.setTranslation(aniTranslate);
            this.mNodeAniRight.Attributes.Remove(transformAttribute);
            transformAttribute = new TransformAttribute(mtxRight);
            this.mNodeAniRight.Attributes.Add(transformAttribute);

            transformAttribute = this.mNodeAniLeft.Attributes.TransformAttribute;
            Matrix3d mtxLeft = transformAttribute.Transform;
            mtxLeft.setTranslation(-aniTranslate);
            this.mNodeAniLeft.Attributes.Remove(transformAttribute);
            transformAttribute = new TransformAttribute(mtxLeft);
            this.mNodeAniLeft.Attributes.Add(transformAttribute);
        }

        #endregion

        #region Private Member

        /// <summary>
        /// Arrow groups, text instances and background are children of wholeNode; mIstLine is the
        /// only node under topNode.
        /// </summary>
        private Group mNodeAniLeft;
        private Group mNodeAniRight;
        private Instance mIstTxtTitle;
        private Instance mIstTxtValue;
        private Text mTxtValue;
        /// <summary>
        /// Cached direction from the last text layout; compared within Tol.defaultTol in
        /// UpdateNode.
        /// </summary>
        private Vector3d mLastDirection = Vector3d.kZeroVec;
        private Text mTxtTitle;

        private Instance mIstLine;
        private Lines mLines;
        private Triangles mTxtBackGround;
        private Instance mIstTxtBackGound;

        /// <summary>
        /// Both flags start false to match the hidden state CreateNode leaves the nodes in.
        /// </summary>
        private bool mLastDragState = false;
        private bool mLastAnimationState = false;
        private PullModifier mPullModifier;

        #endregion
    }
}
