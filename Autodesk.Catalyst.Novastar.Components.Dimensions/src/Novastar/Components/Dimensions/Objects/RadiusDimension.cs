using System;
using System.Linq;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using static Autodesk.Catalyst.Components.Interfaces.Core.Singletons;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Graphics;


namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// Radius or diameter dimension attached to a circular arc through an anchor point. The start
    /// curve of the dimension line begins at the arrow head on the arc, and the witness line is an
    /// arc that extends the measured curve when the leader points outside it.
    /// </summary>
    public class RadiusDimension : AnnotativeDimension
    {

        /// <summary>
        /// Default elbow length used for new dimensions; copies and loaded dimensions take the
        /// stored value instead.
        /// </summary>
        private static readonly int ELBOW_LENGTH = 20;

        private double mElbowLength = RadiusDimension.ELBOW_LENGTH;

        /// <summary>
        /// World transform of the associated arc at the time it was last followed. It stays null
        /// while the anchor has no arc target, and position changes are ignored until it has a
        /// value.
        /// </summary>
        private Matrix3d? mTargetTransform = null;


        public enum RadiusDimensionType : byte
        {
            Radius,
            Diameter
        }

        #region Member Variables

        private double mRadius;
        private RadiusDimensionType mRadiusType;
        private bool mShowElbow;

        private AnchorPoint mAnchorPoint;
        private DimensionLine mDimensionLine;
        private RadiusWitnessLine mWitnessLine;
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context"></param>
        public RadiusDimension(IRegisteredTypeActivationContext context)
            : base(context) { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="componentDefinition"></param>
        /// <param name="anchorPoint"></param>
        /// <param name="boundedPlane"></param>
        /// <param name="position"></param>
        /// <param name="radius"></param>
        public RadiusDimension(ComponentDefinition componentDefinition, AnchorPoint anchorPoint, BoundedPlane boundedPlane, Point3d position, double radius)
            : base(componentDefinition, boundedPlane, position, false)
        {
            mRadius = radius;

            mAnchorPoint = anchorPoint;
            // Back reference so the anchor point can reach its owning dimension; the copy
            // constructor sets it the same way.
            mAnchorPoint.Dimension = this;
            // Record where the target arc sits now, so later anchor moves can be turned into a
            // relative transform.
            mTargetTransform = this.GetTargetTransform();

            LineSeg3d dimensionLineCurve = new LineSeg3d(anchorPoint.Position, position);
            mDimensionLine = new DimensionLine(this, dimensionLineCurve);
            // No witness curve at creation; UpdateWitnessLine builds it when the leader is moved
            // outside the arc.
            mWitnessLine = new RadiusWitnessLine(this, null);

            // The style setting picks only between diameter and the enum default, Radius.
            if (Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn.DimensionStyleSettings.Instance.DiameterType) mRadiusType = RadiusDimensionType.Diameter;

            // Every constructor path and Load subscribe to anchor moves, so the dimension follows
            // its target from any of them.
            this.AdviseAnchorPointEvents();
        }

        private RadiusDimension(RadiusDimension source, bool isTransient = true)
            : base(source, isTransient)
        {
            mRadius = source.Radius;

            mShowElbow = source.ShowElbow;
            mElbowLength = source.ElbowLength;
            mRadiusType = source.Type;

            // The copy gets its own anchor point and does not share the source's one, so the two
            // dimensions do not drive each other.
            mAnchorPoint = new AnchorPoint(source.AnchorPoint, false);
            mAnchorPoint.Dimension = this;

            // Copied as is, so a copy computes the same delta as the source when the target moves.
            mTargetTransform = source.mTargetTransform;

            // The override text is copied before the lines are built, keeping user edited text on
            // the copy.
            this.DimensionProperties.TextRTFString = source.DimensionProperties.TextRTFString;
            mDimensionLine = new DimensionLine(this, source.DimensionLine.StartCurve, source.DimensionLine.EndCurve);
            mWitnessLine = new RadiusWitnessLine(this, source.WitnessLine.Curve);

            this.AdviseAnchorPointEvents();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets/Sets the radius of this dimension
        /// </summary>
        public double Radius
        {
            get { return mRadius; }
            private set { mRadius = value; }
        }

        /// <summary>
        /// Gets/Sets the type of this radius dimension
        /// </summary>
        public RadiusDimensionType Type
        {
            get { return mRadiusType; }
            set { mRadiusType = value; }
        }

        /// <summary>
        /// Gets/Sets whether display an elbow for radius decsription
        /// If this value is set to true, there will be an elbow drawn showing a arrow head points at the geometry,
        /// and the description text to the side of the elbow.
        /// If this value is set to false, the description text will be centered on the arrow head.
        /// </summary>
        public bool ShowElbow
        {
            get { return mShowElbow; }
            set { mShowElbow = value; }
        }
        
        public double ElbowLength
        {
            get { return mElbowLength; }
            set { mElbowLength = value; }
        }

        /// <summary>
        /// Gets the anchor point
        /// </summary>
        public AnchorPoint AnchorPoint
        {
            get { return mAnchorPoint; }
        }

        /// <summary>
        /// Gets the dimension line
        /// </summary>
        public override DimensionLine DimensionLine
        {
            get { return mDimensionLine; }
        }
        
        /// <summary>
        /// Gets the witness line
        /// </summary>
        public RadiusWitnessLine WitnessLine
        {
            get { return mWitnessLine; }
        }

        /// <summary>
        /// Create a new instance of the dimension with the aid of its copy constructor
        /// </summary>
        /// <param name="isTransient"></param>
        /// <returns></returns>
        public override AnnotativeDimension NewInstance(bool isTransient = true)
        {
            return new RadiusDimension(this, isTransient);
        }
        
        /// <summary>
        /// Update the arrow head style of the dimension line
        /// </summary>
        public override void UpdateArrowHeadStyle()
        {
            if (mDimensionLine != null && mDimensionLine.StartLineArrowHead != null)
            {
                mDimensionLine.StartLineArrowHead.SetArrowHead(this.DimensionProperties.ArrowHeadStyle);
            }
        }

        /// <summary>
        /// Update the size of the arrow head
        /// </summary>
        public override void UpdateArrowHeadSize()
        {
            if (mDimensionLine != null && mDimensionLine.StartLineArrowHead != null)
            {
                mDimensionLine.StartLineArrowHead.UpdateSizeUsingLineWeight(this.DimensionProperties.LineThickness);
            }
        }

        /// <summary>
        /// Gets the value of this dimension
        /// </summary>
        public override double Value
        {
            get
            {
                // Example: a stored radius of 5 gives 5 as a radius and 10 as a diameter; mRadius
                // always holds the radius.
                if (this.Type == RadiusDimensionType.Radius)
                    return this.Radius;
                else
                    return this.Radius * 2;
            }
        }
        
        /// <summary>
        /// Generate the string-content according to specific precision and specific unit
        /// </summary>
        /// <param name="precisionValue">Gets/Sets the precision value</param>
        /// <param name="unitValue">Gets/Sets the unit value</param>
        /// <returns></returns>
        public override string GenerateContent(byte precisionValue, byte unitValue)
        {
            // User text wins over the measured value and gets no radius or diameter prefix; an
            // empty override gives an empty label.
            if (this.TextUserOverrided)
            {
                if (string.IsNullOrEmpty(this.DimensionProperties.TextRTFString)) return string.Empty;
                else return Autodesk.Catalyst.Components.Core.Utility.RTFConvertor.GetText(this.DimensionProperties.TextRTFString);
            }

            string content = this.Document.Units.GetStringFromValue(this.Value, Autodesk.Catalyst.Components.Framework.Objects.UnitType.ModelDistance, (ushort)precisionValue, unitValue);
            if(this.Type == RadiusDimensionType.Radius)
            {
                // The resource string is a format pattern that wraps the unit string, for the
                // radius prefix.
                content = string.Format(Properties.Resources.PrefixForRadius, content);
            } 
            else if(this.Type == RadiusDimensionType.Diameter)
            {
                content = string.Format(Properties.Resources.PrefixForDiamenter, content);
            }
            return content;
        }
         
        /// <summary>
        /// Get the factory that mangages all graphics of this type
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return RadiusDimensionGraphicsFactory.Instance; }
        }

        #endregion
        
        #region Event Handlers
        /// <summary>
        /// Event handler of the change event fires when the camera changes
        /// </summary>
        /// <param name="context"></param>
        private void CameralEvents_OnCameraEventChange(CameraEventContext context)
        {
            // Events come from every open document; only those of the owning document are handled.
            if (context.Document != this.Document) return;

            //Caused by camera change events, or others change events
            if (!this.ShowElbow) 
                return;

            // Fills in a transform that was missing, such as when the anchor was associated after
            // construction.
            if (!this.mTargetTransform.HasValue)
            {
                mTargetTransform = this.GetTargetTransform();
            }

            // When the owning document is not active, the update runs inside a pushed local mode;
            // the pop below must always pair with this push.
            if (this.Application.ActiveDocument != context.Document)
            {
                AnnotationUtility.PushLocalTraitSystemMode(this.Document);
            }

            this.UpdateGraphics(UpdateFlags.DirtyPosition);

            if (this.Application.ActiveDocument != context.Document)
            {
                AnnotationUtility.PopLocalTraitSystemMode(this.Document);
            }
        }

        /// <summary>
        /// Event handler of the change event fires when the main window changes its size
        /// </summary>
        /// <param name="ctx"></param>
        private void WindowEvents_OnWindowEventSizeChanged(WindowEventContext ctx)
        {
            //Caused by window change events, or others change events
            // early-out if it doesn't occur in the same document
            if (ctx.Document != this.Document) 
                return;

            //No need to calculation if there is no elbow
            if (!this.ShowElbow) 
                return;


            if (this.Application.ActiveDocument != ctx.Document)
            {
                AnnotationUtility.PushLocalTraitSystemMode(this.Document);
            }

            // A window resize only changes dependent data, not the position, unlike the camera
            // handler.
            this.UpdateGraphics(UpdateFlags.DirtyDependentData);

            if (this.Application.ActiveDocument != ctx.Document)
            {
                AnnotationUtility.PopLocalTraitSystemMode(this.Document);
            }
        }

        private void DocumentEvents_OnDocumentEventActivated(DocumentEventContext context)
        {
            // Only the change phase of activation is handled, and only for the owning document.
            if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.WhenChanged)
            {
                if (context.Document != this.Document) 
                    return;

                if (!this.ShowElbow) 
                    return;

                this.UpdateGraphics(UpdateFlags.DirtyDependentData);
            }
        }

        private void AnchorPoint_OnPositionChanged(AnchorPointPositionChangeContext context)
        {
            AnchorPoint sender = context.Sender;
            // Disabled anchors are ignored so that moving them does not drag the dimension.
            if (sender == null) return;

            if (!sender.Enabled) return;

            // A null transform means the anchor is not associated with an arc; the dimension is
            // then left where it is.
            Matrix3d? currentTransform = this.GetTargetTransform();
            if (!currentTransform.HasValue) return;

            // mTargetTransform is set at construction, in the camera handler or from storage; when
            // it is still empty, the current placement is recorded and the dimension is left as is.
            if (!this.mTargetTransform.HasValue)
            {
                this.mTargetTransform = currentTransform;
                return;
            }
            Matrix3d toTargetTransform = this.mTargetTransform.Value;
            toTargetTransform.invert();
            // Delta from the old world placement of the target to the new one: undo the old
            // transform, then apply the current one, so the dimension moves by exactly the change
            // of its target.
            Matrix3d fromTargetTransform = currentTransform.Value * toTargetTransform;

            // Store the new transform before moving, so the next position change measures its
            // delta from this placement and not from the first one.
            this.mTargetTransform = currentTransform;
            TransferTo(fromTargetTransform);
        }
        #endregion
        
        #region Implementation of StorageObject
        /// <summary>
        /// Subscribes to camera, window size and document activation events; UnAdvise removes the
        /// same handlers in reverse before calling the base.
        /// </summary>
        protected override void Advise()
        {
            base.Advise();

            //Advise the camera change event which need to update the graphics
            CameraEvents cameraEvents = this.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameraEvents != null)
            {
                cameraEvents.OnCameraEventChange += CameralEvents_OnCameraEventChange;
            }
                        
            //Advise the window change event
            this.Application.EventManager.WindowEvents.OnWindowEventSizeChanged += WindowEvents_OnWindowEventSizeChanged;
            this.Application.EventManager.DocumentEvents.OnDocumentEventActivated += DocumentEvents_OnDocumentEventActivated;
        }

        protected override void UnAdvise()
        {
            //Unadvise the camera change event
            CameraEvents cameraEvents = this.Application.EventManager["Catalyst-Events-Camera"] as CameraEvents;
            if (cameraEvents != null)
            {
                cameraEvents.OnCameraEventChange -= CameralEvents_OnCameraEventChange;
            }

            //Unadvise the window change event
            this.Application.EventManager.WindowEvents.OnWindowEventSizeChanged -= WindowEvents_OnWindowEventSizeChanged;
            this.Application.EventManager.DocumentEvents.OnDocumentEventActivated -= DocumentEvents_OnDocumentEventActivated;
            base.UnAdvise();
        }

        public override void CheckSickState()
        {
            // The dimension is sick whenever its anchor no longer resolves to a line with a
            // circular arc curve.
            if (this.GetAssociatedObject() == null)
            {
                this.IsSick = true;
                return;
            }
            this.IsSick = false;
        }

        /// <summary>
        /// Delete the subobject, the translation behaviour
        /// </summary>
        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();

            // Child objects share the deleted state of the dimension so that undoing a delete
            // restores all of them; restoring runs in reverse order.
            this.AnchorPoint._StorageChangeState(StorageObjectStates.Deleted);
            this.DimensionLine._StorageChangeState(StorageObjectStates.Deleted);
            this.WitnessLine._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            this.WitnessLine._StorageChangeState(StorageObjectStates.Normal);
            this.DimensionLine._StorageChangeState(StorageObjectStates.Normal);
            this.AnchorPoint._StorageChangeState(StorageObjectStates.Normal);
        }

        /// <summary>
        /// Save member variables
        /// </summary>
        /// <param name="context"></param>
        public override void Save(IStorageContext context)
        {
            //Save base 
            context.CurrentStream.PushBase("AnnotativeDimension");
            base.Save(context);
            context.CurrentStream.PopBase();
            //Save member variables owned by this specific base
            context.CurrentStream.SaveDouble("Radius", this.mRadius);
            context.CurrentStream.SaveByte("Type", (byte)this.mRadiusType);
            context.CurrentStream.SaveBoolean("ShowElbow", this.mShowElbow);
            context.CurrentStream.SaveDouble("ElbowLength", this.mElbowLength);
            // The key "AchorPoint" is used by both Save and Load; changing the spelling on one
            // side only would break loading of saved drawings.
            context.CurrentStream.SaveStorageObject<AnchorPoint>("AchorPoint", this.mAnchorPoint);
            context.CurrentStream.SaveStorageObject<DimensionLine>("DimensionLine", this.mDimensionLine);
            context.CurrentStream.SaveStorageObject<RadiusWitnessLine>("WitnessLine", this.mWitnessLine);

            // A flag is written first because the transform is optional; Load reads the matrix
            // only when the flag is set.
            bool hasTargetTransform = this.mTargetTransform.HasValue;
            context.CurrentStream.SaveBoolean("HasTargetTransform", hasTargetTransform);
            if (hasTargetTransform) context.CurrentStream.SaveMatrix3d("TargetTransform", this.mTargetTransform.Value);
        }

        /// <summary>
        /// Load member variables
        /// </summary>
        /// <param name="context"></param>
        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // Only storage version 0 is read; for other versions the fields keep their defaults
            // but anchor events are still subscribed.
            if (0 == version)
            {
                //Load base 
                context.CurrentStream.PushBase("AnnotativeDimension");
                base.Load(context);
                context.CurrentStream.PopBase();
                //Load member variables owned by this specific base
                context.CurrentStream.LoadDouble("Radius", out this.mRadius);
                byte type = 0x00;
                context.CurrentStream.LoadByte("Type", out type);
                // The stored byte is cast straight back to the enum; 0 is Radius and 1 is
                // Diameter.
                this.mRadiusType = (RadiusDimensionType)type;
                context.CurrentStream.LoadBoolean("ShowElbow", out this.mShowElbow);
                context.CurrentStream.LoadDouble("ElbowLength", out this.mElbowLength);
                context.CurrentStream.LoadStorageObject<AnchorPoint>("AchorPoint", out this.mAnchorPoint);
                context.CurrentStream.LoadStorageObject<DimensionLine>("DimensionLine", out this.mDimensionLine);
                context.CurrentStream.LoadStorageObject<RadiusWitnessLine>("WitnessLine", out this.mWitnessLine);
                bool hasTargetTransform = false;
                context.CurrentStream.LoadBoolean("HasTargetTransform", out hasTargetTransform);
                if (hasTargetTransform)
                {
                    Matrix3d result = default(Matrix3d);
                    context.CurrentStream.LoadMatrix3d("TargetTransform", out result);
                    this.mTargetTransform = result;
                }
            }

            this.AdviseAnchorPointEvents();
        }
        #endregion

        #region Utility
        /// <summary>
        /// Add event to the anchor point
        /// </summary>
        private void AdviseAnchorPointEvents()
        {
            if (this.AnchorPoint != null)
            {
                this.AnchorPoint.OnPositionChanged += AnchorPoint_OnPositionChanged;
            }
        }

        /// <summary>
        /// After the dimension were dragged, the anchorpoint were moved to another place, we need to calculate
        /// the transformation and transfrom the whole dimensions to the right space
        /// </summary>
        /// <param name="transform"></param>
        private void TransferTo(Matrix3d transform)
        {
            // Drawing is held back while all parts are moved, so no half moved state is drawn;
            // DrawResume must be reached.
            this.Document.DrawSuspend();
            // Transform Witness Line
            if (this.WitnessLine != null && this.WitnessLine.Curve != null)
            {
                // The result of transformBy is cast with as, so the witness curve becomes null if
                // it is not a Curve3d.
                this.WitnessLine.Curve = this.WitnessLine.Curve.transformBy(transform) as Curve3d;
            }

            //Transform Dimension Line
            this.DimensionLine.StartCurve = this.DimensionLine.StartCurve.transformBy(transform) as Curve3d;
            if (this.DimensionLine.EndCurve != null)
            {
                this.DimensionLine.EndCurve = this.DimensionLine.EndCurve.transformBy(transform) as Curve3d;
            }

            //Transform Text Positioning Point
            this.DimensionProperties.TextPosition = transform * this.DimensionProperties.TextPosition;
                        
            // The plane is rebuilt through the moved anchor with the turned normal, so the plane
            // follows both the translation and the rotation.
            if (this.AnchorPoint.Enabled)
            {
                Vector3d newNormal = transform * this.DimensionPlane.Location.normal;
                this.DimensionPlane.Location = new BoundedPlane(this.AnchorPoint.Position, newNormal);
            }

            // Text is refreshed before the graphics update, so the new label is drawn in the moved
            // place.
            this.UpdateText();

            //Update the graphics
            this.Update(UpdateFlags.DirtyPosition);
            this.Document.DrawResume(false);
        }

        private Matrix3d? GetTargetTransform()
        {
            // Only an associated anchor on a line whose curve is a circular arc gives a transform;
            // any other target gives null.
            if (this.AnchorPoint == null || !this.AnchorPoint.Associated) return null;

            PathedObject anchorPointTarget = this.AnchorPoint.AssociatedObject;
            if (anchorPointTarget == null) return null;
            
            Line line = anchorPointTarget.Object as Line;
            if (line == null) return null;

            //For circle
            CircArc3d circArc = line.Curve as CircArc3d;
            if (circArc == null) return null;

            Matrix3d transform = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(anchorPointTarget);
            return transform;
        }

        /// <summary>
        /// Adjust the dimension line to a new position
        /// </summary>
        /// <param name="position"></param>
        /// <param name="immediateUpdate"></param>
        /// <returns></returns>
        public bool AdjustDimensionLine(Point3d position, bool immediateUpdate = true)
        {
            RadiusDimension dimension = this;

            // Needs an existing leader; without a start curve the move is refused.
            if (this.mDimensionLine == null || dimension.DimensionLine.StartCurve == null) return false;

            Point3d arrowHeadPnt = dimension.DimensionLine.StartPntOfStartCurve;
            Point3d elbowPnt = dimension.DimensionLine.EndPntOfStartCurve;
            double radius = dimension.Radius;
            // Arc center in world space, found in order from the live arc, from the leader for a
            // radius, or from the witness arc for a diameter.
            Point3d arcCenter = Point3d.kOrigin;

            CircArc3d circArc = this.GetAssociatedObject() as CircArc3d;
            if (circArc != null)
            {
                Matrix3d transformToWorlds = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(this.AnchorPoint.AssociatedObject);
                circArc = circArc.transformBy(transformToWorlds) as CircArc3d;
                arcCenter = circArc.center;
            }
            else if (dimension.Type == RadiusDimensionType.Radius)
            {
                //This works with following assumptions:
                //1) In modeling space, elbow points to arc center
                //2) In layout viewport/display coordinate space, elbow points to arc center, but may be offset in z due to depth bias
                if (dimension.ShowElbow)
                {
                    Vector3d radialVec = new Vector3d(elbowPnt, arrowHeadPnt);
                    radialVec.normalize();
                    // With an elbow the arrow head lies on the arc, so the center is one radius
                    // past it along the direction from the elbow. Example: arrow head at (10,0,0),
                    // elbow at (15,0,0), radius 10 gives center (0,0,0).
                    arcCenter = arrowHeadPnt + (radialVec * radius);
                }
                else
                {
                    // Without an elbow the radius leader ends at the center, so the end of the
                    // start curve is the center.
                    arcCenter = elbowPnt;
                }
            }
            else if (dimension.Type == RadiusDimensionType.Diameter)
            {
                CircArc3d arc = this.WitnessLine.Curve as CircArc3d;

                if (arc == null) return false;

                arcCenter = arc.center;
            }
            
            //Do nothing if the target point is the arc center
            double dist = position.distanceTo(arcCenter);
            // A drop on the center gives no direction, so the move is refused.
            if (dist < Tol.defaultTol.equalPoint)
                return false;

            //Update this dimension
            bool showElbow = dimension.ShowElbow;

            // if the new position is beyond the arc, we need to show an elbow
            if (dist > radius)
                dimension.ShowElbow = true;
            else if (dimension.Type == RadiusDimensionType.Radius)
                dimension.ShowElbow = false;

            // Relative text position along the old leader, kept so the text stays at the same
            // fraction when the leader turns.
            double dimLineParam = -1.0;

            // radial dimension without elbow, currently
            if (showElbow == false && dimension.ShowElbow == false && dimension.Type == RadiusDimensionType.Radius)
            {
                LineSeg3d dimCurve = new LineSeg3d(arrowHeadPnt, elbowPnt);
                dimLineParam = dimCurve.paramOf(dimension.DimensionProperties.TextPosition);
            }
            
            //Calculate the normal vector with arrow head and arc center
            Vector3d normalVec = new Vector3d(arcCenter, position);
            normalVec.normalize();

            if (dimension.ShowElbow)
            {
                #region Show Elbow and Modify the Dimension Line Curves

                //Update the dimension line center, the dimension line will be a linear shape
                Point3d startPnt = arcCenter + (normalVec * dimension.Radius);
                this.DimensionLine.StartCurve = new LineSeg3d(startPnt, position);
                this.DimensionLine.EndCurve = null;
                #endregion
            }
            else if (dimension.Type == RadiusDimensionType.Radius)
            {
                #region Hide Elbow and Modify the Dimension Line Curves

                // The leader runs from the point on the circle back to the center; the text sits
                // on it and the end curve links the center to the text.
                Point3d startPnt = arcCenter + (normalVec * radius);
                this.DimensionLine.StartCurve = new LineSeg3d(startPnt, arcCenter);
                if (!showElbow)
                {
                    // Reuses the saved fraction; example: text halfway along the old leader gives
                    // parameter 0.5 and the new text at the middle of the new leader.
                    Point3d endPnt = this.DimensionLine.PointOnStartCurve(dimLineParam);
                    dimension.DimensionProperties.TextPosition = endPnt;
                    this.DimensionLine.EndCurve = new LineSeg3d(arcCenter, endPnt);
                }
                else
                {
                    // Coming from an elbow there is no earlier fraction, so the text goes to the
                    // middle of the leader.
                    dimension.DimensionProperties.TextPosition = this.DimensionLine.PointOnStartCurve(0.5);
                    this.DimensionLine.EndCurve = null;
                }

                #endregion
            }
            
            // Called with the old arrow head so the witness arc can grow by the angle the leader
            // has turned.
            this.UpdateWitnessLine(arrowHeadPnt, position);

            if (immediateUpdate)
            {
                this.UpdateGraphics(UpdateFlags.DirtyDependentData);
                this.Document.Draw();
            }
            return true;
        }

        /// <summary>
        /// Update the Witness Line when the dimension line has been modifed
        /// </summary>
        /// <param name="originalPnt"></param>
        /// <param name="newPnt"></param>
        private void UpdateWitnessLine(Point3d originalPnt, Point3d newPnt)
        {
            if (this.WitnessLine == null) return;

            //Calculate the param if in the layout space
            double pIn = 0.0;
            CircArc3d circArc = this.GetAssociatedObject() as CircArc3d;
            if (circArc != null)
            {
                Matrix3d toWorld = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(this.AnchorPoint.AssociatedObject);
                circArc = circArc.transformBy(toWorld) as CircArc3d;
                pIn = circArc.paramOf(newPnt, Tol.defaultTol);
                // A position inside the angle span of the arc needs no extension, so the witness
                // arc is removed.
                if (pIn >= circArc.startAng && pIn <= circArc.endAng) 
                {
                    this.WitnessLine.Curve = null;
                    return;
                }
            }

            Point3d center = Point3d.kOrigin;
            Vector3d normal = Vector3d.kZeroVec;
            Vector3d refVector = Vector3d.kZeroVec;
            double radius = 0;
            double startAngle = 0;
            double endAngle = 0;

            CircArc3d arc = this.WitnessLine.Curve as CircArc3d;
            if (arc != null)
            {
                //if original point and new point are equal, it's creation
                //we don't create a witness when the two points are on the same direction
                //but what we have then is a very small curve, do not like that visully
                center = arc.center;

                Vector3d vecOriginal = new Vector3d(center, originalPnt);
                Vector3d vecNew = new Vector3d(center, newPnt);
                // No change when the new point is the center or lies in the same direction as
                // before; that would only make a tiny arc.
                if (center.isEqualTo(newPnt, Tol.defaultTol) || vecOriginal.isCodirectionalTo(vecNew, Tol.defaultTol)) return;

                normal = arc.normal;
                refVector = arc.refVec;
                radius = arc.radius;
                startAngle = arc.startAng;
                endAngle = arc.endAng;

                //calculate the angle between the vec from center to original point
                //and the vec from center to new point, and change the end angle of the
                //original witness line
                double angle = Vector3d.getAngleBetweenVectors(vecNew, vecOriginal, normal);
                // Maps the angle into (-PI, PI] so the arc grows or shrinks by the shorter way.
                // Example: 3PI/2 becomes -PI/2.
                if (angle > Math.PI)// this angle can't be bigger than 2PI
                    angle -= Math.PI * 2;
                endAngle += angle;
                // Keeps the end angle below a full turn after growing.
                if (endAngle >= Math.PI * 2)
                    endAngle -= Math.PI * 2;

            }
            else if (circArc != null)
            {
                center = circArc.center;
                
                // if the new point is the same as the arc center, we don't set a curve
                if (center.isEqualTo(newPnt, Tol.defaultTol)) return;
                
                normal = circArc.normal;

                radius = circArc.radius;
                
                Point3d startPoint = Point3d.kOrigin;
                // Picks the arc end nearer to the new point; the normal is flipped when starting
                // from the start point so the arc sweeps away from the measured arc.
                double midAngle = Math.PI + 0.5 * (circArc.startAng + circArc.endAng);
                if (pIn > midAngle)
                {
                    startPoint = circArc.startPoint;
                    normal = -normal;
                }
                else
                {
                    startPoint = circArc.endPoint;
                }

                refVector = (startPoint - center).normal();
                startAngle = 0;

                Vector3d vecCenterToNewPoint = new Vector3d(center, newPnt);
                endAngle = startAngle;
                double addAngle = Vector3d.getAngleBetweenVectors(vecCenterToNewPoint, refVector, normal);
                //a bit longer as the original that dotted line is curving
                endAngle += addAngle + 0.1;
            }
            else 
            {
                return;
            }

            // create the new witness line
            this.WitnessLine.Curve = new CircArc3d(center, normal, refVector,
                                                   radius, startAngle, endAngle);
        }
        
        /// <summary>
        /// Get the curve which is identified by the anchor point
        /// </summary>
        /// <returns></returns>
        private Curve3d GetAssociatedObject()
        {
            // Returns the arc curve in the target's own space; callers move it to world space.
            if (this.AnchorPoint != null && this.AnchorPoint.AssociatedObject != null)
            {
                PathedObject pathObject = this.AnchorPoint.AssociatedObject;
                Line line = pathObject.Object as Line;
                if (line != null && line.Curve is CircArc3d)
                {
                    return line.Curve;
                }
            }
            return null;
        }

        /// <summary>
        /// Change the type of this radius dimension
        /// </summary>
        /// <param name="type"></param>
        public void ChangeRadiusDimensionType(RadiusDimensionType type)
        {
            if (this.Type == type) 
                return;

            Point3d arrowHeadPnt = this.DimensionLine.StartPntOfStartCurve;
            Point3d elbowPnt = this.DimensionLine.EndPntOfStartCurve;
            double radius = this.Radius;
            
            CircArc3d circArc = this.GetAssociatedObject() as CircArc3d;
            if (circArc != null)
            {
                Matrix3d transformToWorlds = PathedObjectUtility.CalculateTransformFromObjectPathToWorld(this.AnchorPoint.AssociatedObject);
                circArc = circArc.transformBy(transformToWorlds) as CircArc3d;
                Point3d arcCenter = circArc.center;

                // Outside the circle the elbow stays for both types; inside, a diameter gets an
                // elbow leader ending at half the radius and a radius gets a leader to the center
                // with the text midway.
                bool showElbow = arcCenter.distanceTo(elbowPnt) > radius;

                if (showElbow)
                {
                    this.ShowElbow = true;
                }
                else if (type == RadiusDimensionType.Diameter)
                {
                    this.ShowElbow = true;

                    Vector3d normalVec = new Vector3d(arcCenter, arrowHeadPnt);
                    normalVec.normalize();

                    this.DimensionLine.StartCurve = new LineSeg3d(arrowHeadPnt, arcCenter + (0.5 * radius * normalVec));
                    this.DimensionLine.EndCurve = null;
                }
                else if (type == RadiusDimensionType.Radius)
                {
                    this.ShowElbow = false;

                    // Example: arrow head at (10,0,0) and center at (0,0,0) put the text at
                    // (5,0,0).
                    Point3d textPnt = new Point3d((arrowHeadPnt.x + arcCenter.x) * 0.5,
                                                  (arrowHeadPnt.y + arcCenter.y) * 0.5,
                                                  (arrowHeadPnt.z + arcCenter.z) * 0.5);
                    this.DimensionProperties.TextPosition = textPnt;
                    this.DimensionLine.StartCurve = new LineSeg3d(arrowHeadPnt, textPnt);
                    this.DimensionLine.EndCurve = new LineSeg3d(arcCenter, textPnt);
                }
            }

            //Notice for different models of measuring a circular entity
            //1) In display space, an arc's center point is offset, due to depth bias, from a value based on the area's transformation
            //2) In business logic space, an arc's center point is not offset, due to depth bias
            //This will cause that when a circular entity is under display space, the radius dimention's elbow exists.
            //When a circular entity is under business logic space, the radius dimension will not show elbow entity.
            this.Type = type;
            // Type is changed before the text and graphics are rebuilt, so the new prefix and
            // value are shown.
            this.UpdateText();
            this.UpdateGraphics(UpdateFlags.DirtyDependentData);
            this.Document.Draw();
        }
        
        /// <summary>
        /// Override this obe, because in 3D mode, the witness dotted 
        /// line will overlap with the text
        /// </summary>
        /// <returns></returns>
        public override bool UpdateTextGap()
        {
            //Update the text gap first
            base.UpdateTextGap();

            //Update the graphics of the dimension line
            if (this.DimensionLine != null)
            {
                // Only the dimension line is asked to recull after the base changes the text gap.
                TypedPathedObject<IDisplayNode, IDisplayNode> node = new TypedPathedObject<IDisplayNode, IDisplayNode>(this.DimensionLine);
                DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(node, UpdateFlags.DirtyCulling);
                node.Object.GraphicsFactory.Update(request);
            }

            return true;
        }
        #endregion
    }
}
