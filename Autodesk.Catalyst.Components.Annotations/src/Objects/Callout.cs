/*
 * Builds a callout annotation: a text shape plus leaders that run from the shape to a 3D anchor
 * point, with each visual setting held in its own trait object. Three constructors fill those
 * traits in different ways. One takes explicit style settings. One uses the object's callout style
 * and falls back to the global settings. One copies an existing callout, either as a transient
 * copy or tied to a style. Each of these then builds the shape and leaders, converts the callout
 * position to window coordinates inside a write-to-object push/pop, refreshes the associate
 * property and calls Advise last. The LeaderType and AlwaysOnTop setters write their trait only
 * when the value actually changes.
 */
using System.Drawing;

using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Interface;
using Autodesk.Catalyst.Components.Annotations.PlugIn;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.States;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Evaluators;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Properties;

using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public partial class Callout : Components.Model.Objects.Annotation,
                           IActionOwner, IBillboardAnnotation, IDisplayNode, ISickObject, IStyleOwner
    {
        #region Propterties

        /// <summary>
        /// Fixed identifier that is the same for every callout, unlike the group ID on the next
        /// line, which is generated per instance.
        /// </summary>
        private Guid mOcclusionGUID = new Guid("0E6026E1-F010-4736-85C4-0F7E9265C701");
        /// <summary>
        /// A new GUID is drawn for each instance, so every callout gets its own leader-and-shape
        /// group.
        /// </summary>
        private Guid mOcclussionLeaderAndShapeGroupID = Guid.NewGuid();
        private Guid mOcclussionLeaderAndShapeBlockGroupID = new Guid("F2DED0C8-4652-4d30-BDA0-F132E22AE2C7");
        /// <summary>
        /// The leaders and shape are created by the constructors that take a component definition
        /// or a source callout; the activation-context constructor leaves both null.
        /// </summary>
        private Leaders mLeaders;
        private Shape mShape;

        /// <summary>
        /// Each trait stores one persisted setting and is created with this callout as its owner
        /// and an initial value. Property getters read the trait's ActiveValue or Value.
        /// </summary>
        private CalloutFillColorTrait mCalloutFillColorTrait;
        private CalloutLineColorTrait mCalloutLineColorTrait;
        private CalloutLineWeightTrait mCalloutLineWeightTrait;
        private CalloutShapeGuidTrait mCalloutShapeGuidTrait;
        private CalloutArrowHeadGuidTrait mCalloutArrowHeadGuidTrait;
        private CalloutRTFStringTrait mCalloutRtfStringTrait;
        /// <summary>
        /// The two bounding box traits are optional: they exist only when AutoFit starts off in the
        /// style constructor, or when the source callout had them in the copy constructor. Code
        /// that reads them must check for null first.
        /// </summary>
        private CalloutInscribedBoundingBoxTrait mCalloutInscribedBoundingBoxTrait;
        private CalloutCircumscribedBoundingBoxTrait mCalloutCircumscribedBoundingBoxTrait;
        private CalloutAutoFitTrait mCalloutAutoFitTrait;
        private CalloutEnableAssociatePropertyTrait mCalloutEnableAssociateProperty;
        private CalloutAssociatePropertyTrait mCalloutAssociateProperty;
        private CalloutNoBorderTrait mCalloutNoBorder;
        private CalloutManualTextTrait mCalloutManualText;
        private CalloutLeaderTypeTrait mCalloutLeaderType;
        private CalloutAlwaysOnTopTrait mCalloutAlwaysOnTopTrait;
        private HiddenWithAssociatedObjectTrait mHiddenWithAssociatedObject;
        private PositionTrait mPositionTrait;
        private HaloGapTrait mHaloGapTrait;

        private CalloutEvents mCalloutEvents;
        /// <summary>
        /// Both constants hold the same text.
        /// </summary>
        private const string ASSOCIATEPROPERTY_DEFAULT = "Manual Text";
        private const string ASSOCIATEPROPERTY_MANUAL = "Manual Text";
        private bool mbSick;
        private bool mbIgnoreSick;

        public const string INTERNAL_PREFIX_USERDEFINED = "_User Defined_";
        /// <summary>
        /// Starts at the origin and is replaced by the anchor argument, or by the source's anchor,
        /// in every constructor except the activation-context one.
        /// </summary>
        private Point3d mAnchorPosition = Point3d.kOrigin; // 3d Anchor of Callout

        /// <summary>
        /// The braces are doubled and there is a single {0} slot, so the string becomes valid RTF
        /// only after string.Format collapses the braces and inserts the text.
        /// </summary>
        public const string RTF_DEFAULT_STYLE = "{{\\rtf1\\ansi\\ansicpg1252\\uc1\\htmautsp\\deff2{{\\fonttbl{{\\f0\\fcharset0 Segoe UI;}}{{\\f2\\fcharset0 Segoe UI;}}}}{{\\colortbl\\red0\\green0\\blue0;\\red255\\green255\\blue255;}}\\loch\\hich\\dbch\\pard\\plain\\ltrpar\\itap0{{\\lang1033\\fs18\\f2\\cf0 \\cf0\\ql{{\\f2 {{\\lang2052\\ltrch {0}}}\\li0\\ri0\\sa0\\sb0\\fi0\\qc\\par}}\r\n}}\r\n}}";

        #endregion Propterties

        #region Public Properties

        private Point2d mPreviousScreenPosition;

        bool mIsInOnTraitChange;

        /// <summary>
        /// Nullable, so "no earlier value recorded" stays distinct from a recorded false.
        /// </summary>
        private System.Nullable<bool> mPreviousLockPosition = null;

        private List<PropertyValueEvaluator> mEvaluators = new List<PropertyValueEvaluator>();

        public Shape Shape
        {
            get { return mShape; }
        }

        public Leaders Leaders
        {
            get { return mLeaders; }
        }

        public LeaderType LeaderType
        {
            get
            {
                // The trait stores the leader type as a ushort, so it is cast back to the enum
                // here.
                return (LeaderType)mCalloutLeaderType.ActiveValue;
            }
            set
            {
                // The short cast and the ushort trait value are both widened to int for the
                // comparison, so setting the current type again does nothing.
                if ((short)value != mCalloutLeaderType.ActiveValue)
                {
                    mCalloutLeaderType.ActiveValue = (ushort) value;

                    // This re-reads through the getter, so it tests the newly stored type. Only a
                    // change to Elbow touches the leaders; changing to any other type leaves
                    // existing leaders as they are.
                    if (LeaderType == LeaderType.Elbow)
                    {
                        foreach (Leader leader in Leaders)
                        {
                            // Each leader first learns its new type, and only then recomputes its
                            // middle point.
                            leader.OnLeaderTypeChange((LeaderType)mCalloutLeaderType.ActiveValue);
                            leader.UpdateMiddlePoint();
                        }
                    }
                }
            }
        }

        public bool AlwaysOnTop
        {
            get
            {
                return mCalloutAlwaysOnTopTrait.ActiveValue;
            }
            set
            {
                // The equality check skips the write, so the trait sees no change when the value
                // is the same.
                if (value != mCalloutAlwaysOnTopTrait.ActiveValue)
                {
                    mCalloutAlwaysOnTopTrait.ActiveValue = value;
                }
            }
        }
         
        #endregion Public Properties

        #region Constructors

        /// <summary>
        /// Creates only the event helper. Every trait, the shape and the leaders stay unassigned
        /// here.
        /// </summary>
        public Callout(IRegisteredTypeActivationContext context)
            : base(context)
        {
            mCalloutEvents = new CalloutEvents(Application);
        }


        /// <summary>
        /// Seeds every trait straight from the given settings, with no callout style lookup.
        /// </summary>
        protected Callout(ComponentDefinition componentDefinition, Point3d anchorPosition, Point3d calloutPosition, BaseCalloutStyleSettings settings)
            : base(componentDefinition)
        {
            mCalloutEvents = new CalloutEvents(Application);
            mCalloutFillColorTrait = new CalloutFillColorTrait(this, settings.FillColor);
            mCalloutLineColorTrait = new CalloutLineColorTrait(this, settings.LineColor);
            mCalloutLineWeightTrait = new CalloutLineWeightTrait(this, settings.LineWeight);
            mCalloutShapeGuidTrait = new CalloutShapeGuidTrait(this, settings.ShapeGuid);
            mCalloutArrowHeadGuidTrait = new CalloutArrowHeadGuidTrait(this, settings.ArrowHeadGuid);
            // DEFAULT_TEXT is inserted into the settings' RTF template, so a new callout shows the
            // default text.
            mCalloutRtfStringTrait = new CalloutRTFStringTrait(this, RTFConvertor.ApplyText(settings.RTFString,DEFAULT_TEXT));
            mCalloutManualText = new CalloutManualTextTrait(this, Resources.DefaultText); 

            // AutoFit is forced on, so no bounding box traits are created here, and SetText below
            // also passes true.
            mCalloutAutoFitTrait = new CalloutAutoFitTrait(this, true);
            mCalloutEnableAssociateProperty = new CalloutEnableAssociatePropertyTrait(this,settings.AssociateProperty);
            mCalloutAssociateProperty = new CalloutAssociatePropertyTrait(this, settings.AssociatedPropertyString);
            mCalloutNoBorder = new CalloutNoBorderTrait(this, settings.NoBorder);
            mCalloutLeaderType = new CalloutLeaderTypeTrait(this, settings.LeaderType);
            mPositionTrait = new PositionTrait(this, calloutPosition);
            mAnchorPosition = anchorPosition;

            // Initialize leaders and shape
            mLeaders = new Leaders(this);
            mShape = new Shape(this, calloutPosition, ShapeType.Text);
            // ShapeGuid reads the shape trait, which is why that trait is created before this
            // call.
            mShape.SetText(mCalloutRtfStringTrait.ActiveValue, true, ShapeGuid);

            // The explicit cast turns the arrowhead trait into its GUID value. The first leader
            // runs from the anchor to the callout position.
            mLeaders.AddLeader(anchorPosition, calloutPosition, settings.LeaderType,
                               (Guid)mCalloutArrowHeadGuidTrait);

            mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, settings.OnTop);

            // Picks a default display name that is checked against the annotations already in the
            // component definition.
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, DEFAULT_NAME);
            // The Position2d write is wrapped in a write-to-object mode push and pop, and the two
            // calls must stay paired.
            AnnotationUtility.PushWriteToObjectMode(Document);
            Position2d = Document.ActiveModelSheet.Scene.View.WorldToWindow(calloutPosition);
            AnnotationUtility.PopWriteToObjectMode(Document);

            // LockPosition and Halo are set only after Position2d has been computed.
            LockPosition = settings.LockPosition; 
            Halo = settings.Halo;
            mHaloGapTrait = new HaloGapTrait(this, settings.HaloGap);
            // Called once the traits it may read exist. The halo gap trait is created just above
            // this call.
            UpdateAssociateProperty(); 

            // Advise runs last, after the object is fully built.
            Advise();
        }

        public Callout(ComponentDefinition componentDefinition, Point3d anchorPosition, Point3d calloutPosition)
            : base(componentDefinition)
        {
            // The global settings supply the associate property values. Everything else comes
            // from the callout style, or from the settings when there is no callout style.
            BaseCalloutStyleSettings settings = CalloutStyleSettings.Instance;
            // For each setting, a trait takes the callout style's value when a style is present,
            // and the global settings' value otherwise.
            mCalloutEvents = new CalloutEvents(Application);

            CalloutStyle calloutStyle = null;
            // StyleHandle comes from the base class. When it is null, or its style is not a
            // CalloutStyle, calloutStyle stays null.
            if (StyleHandle != null)
                calloutStyle = StyleHandle.Style as CalloutStyle;

            mCalloutFillColorTrait = new CalloutFillColorTrait(this, calloutStyle != null ? calloutStyle.FillColor : settings.FillColor);
            mCalloutLineColorTrait = new CalloutLineColorTrait(this, calloutStyle != null ? calloutStyle.OutlineColor : settings.LineColor);
            mCalloutLineWeightTrait = new CalloutLineWeightTrait(this, calloutStyle != null ? calloutStyle.LineWeight : settings.LineWeight);
            mCalloutShapeGuidTrait = new CalloutShapeGuidTrait(this, calloutStyle != null ? calloutStyle.ShapeGuid : settings.ShapeGuid);
            mCalloutArrowHeadGuidTrait = new CalloutArrowHeadGuidTrait(this, calloutStyle != null ? calloutStyle.ArrowHeadGuid : settings.ArrowHeadGuid);
            mCalloutRtfStringTrait = new CalloutRTFStringTrait(this,
                                                               RTFConvertor.ApplyText(calloutStyle != null ? calloutStyle.RTFString : settings.RTFString,
                                                                                      DEFAULT_TEXT));
            mCalloutManualText = new CalloutManualTextTrait(this, Resources.DefaultText);
            // With no style this is true. AutoFit can therefore be false only when calloutStyle is
            // non-null, so the calloutStyle dereferences in the block below are reached only with
            // a style.
            mCalloutAutoFitTrait = new CalloutAutoFitTrait(this, calloutStyle == null || calloutStyle.AutoFit);
            mCalloutEnableAssociateProperty = new CalloutEnableAssociatePropertyTrait(this, settings.AssociateProperty);
            mCalloutAssociateProperty = new CalloutAssociatePropertyTrait(this, settings.AssociatedPropertyString);
            mCalloutNoBorder = new CalloutNoBorderTrait(this, calloutStyle != null ? calloutStyle.NoBorder : settings.NoBorder);
            mCalloutLeaderType = new CalloutLeaderTypeTrait(this, calloutStyle != null ? calloutStyle.LeaderType : settings.LeaderType);
            mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, calloutStyle != null ? calloutStyle.OnTop : settings.OnTop);
            mPositionTrait = new PositionTrait(this, calloutPosition);
            mAnchorPosition = anchorPosition;

            // Initialize leaders and shape
            mLeaders = new Leaders(this);
            mShape = new Shape(this, calloutPosition, ShapeType.Text);
            mShape.SetText(mCalloutRtfStringTrait.ActiveValue, AutoFit, ShapeGuid);
            // With AutoFit off, both bounding box traits start from the style's BoundingBoxSize.
            // The shape is then resized to the circumscribed box, replacing the auto-fitted size
            // set by SetText.
            if (!AutoFit)
            {
                mCalloutCircumscribedBoundingBoxTrait = new CalloutCircumscribedBoundingBoxTrait(this,
                                                                                                 calloutStyle.
                                                                                                     BoundingBoxSize);
                mCalloutInscribedBoundingBoxTrait = new CalloutInscribedBoundingBoxTrait(this,
                                                                                         calloutStyle.
                                                                                             BoundingBoxSize);
                mShape.UpdateShape(CircumscribedBoundingBox, AutoFit, ShapeGuid);
            }

            // The leader type is chosen by the same style-or-settings rule as the leader type
            // trait, so the first leader matches that trait.
            mLeaders.AddLeader(anchorPosition, calloutPosition, calloutStyle != null ? calloutStyle.LeaderType : settings.LeaderType,
                               (Guid)mCalloutArrowHeadGuidTrait);

            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, DEFAULT_NAME);
            AnnotationUtility.PushWriteToObjectMode(Document);
            Position2d = Document.ActiveModelSheet.Scene.View.WorldToWindow(calloutPosition);
            AnnotationUtility.PopWriteToObjectMode(Document);
            // The halo gap comes from the style when one exists, and from the global settings
            // otherwise.
            mHaloGapTrait = new HaloGapTrait(this, calloutStyle != null ? calloutStyle.HaloGap : settings.HaloGap);
            UpdateAssociateProperty();

            // Only this constructor calls InitializeNonTraitProps.
            InitializeNonTraitProps();

            Advise();
        }

        /// <summary>
        /// Copies another callout. The isTransient flag and the presence of a callout style decide
        /// where each value is taken from.
        /// </summary>
        protected Callout(Callout callout, bool isTransient)
            : base(callout, isTransient)
        {
            mCalloutEvents = new CalloutEvents(Application);

            Color fillColor;
            Color lineColor;
            float lineWeight;
            Guid shapeGuid;
            Guid arrowHeadGuid;
            // These defaults stay Size.Empty when the source has no bounding box trait, and they
            // are passed on like that to UpdateEnvelop and UpdateShape.
            Size inscribedBoundingBox = Size.Empty;
            String rtfString;
            string manualText;
            Size circumscribedBoundingBox = Size.Empty;
            bool autoFit;
            bool enableAssociateProperty;
            string associateProperty;
            bool noBorder;
            bool alwaysOnTop;
            ushort leaderType;
            Point3d position;
            float haloGap;
            // The style is looked up on this new object's StyleHandle, which the base copy
            // constructor has already set up.
            CalloutStyle callStyle = StyleHandle == null ? null : StyleHandle.Style as CalloutStyle;

            // For a non-transient copy with a style, style-level values come from the style.
            // Per-instance values (the bounding boxes, manual text, associate property settings
            // and position) come from the source's traits. In every other case, all values come
            // from the source's public properties.
            if (!isTransient && callStyle != null)
            {
                fillColor = callStyle.FillColor;
                lineColor = callStyle.OutlineColor;
                lineWeight = callStyle.LineWeight;
                shapeGuid = callStyle.ShapeGuid;
                arrowHeadGuid = callStyle.ArrowHeadGuid;
                rtfString = callStyle.RTFString;
                if (callout.mCalloutInscribedBoundingBoxTrait != null)
                    inscribedBoundingBox = callout.mCalloutInscribedBoundingBoxTrait.Value;
                manualText = callout.ManualText;
                if (callout.mCalloutCircumscribedBoundingBoxTrait != null)
                    circumscribedBoundingBox = callout.mCalloutCircumscribedBoundingBoxTrait.Value;
                autoFit = callStyle.AutoFit;
                enableAssociateProperty = callout.mCalloutEnableAssociateProperty.Value;
                associateProperty = callout.mCalloutAssociateProperty.Value;
                noBorder = callStyle.NoBorder;
                alwaysOnTop = callStyle.OnTop;
                leaderType = (ushort)callStyle.LeaderType;
                position = callout.mPositionTrait.Value;
                haloGap = callStyle.HaloGap;
            }
            else
            {
                fillColor = callout.FillColor;
                lineColor = callout.LineColor;
                lineWeight = callout.LineWeight;
                shapeGuid = callout.ShapeGuid;
                arrowHeadGuid = callout.ArrowHeadGuid;
                rtfString = callout.RTFString;
                if (callout.mCalloutInscribedBoundingBoxTrait != null)
                    inscribedBoundingBox = callout.InscribedBoundingBox;
                manualText = callout.ManualText;
                if (callout.mCalloutCircumscribedBoundingBoxTrait != null)
                    circumscribedBoundingBox = callout.CircumscribedBoundingBox;
                autoFit = callout.AutoFit;
                enableAssociateProperty = callout.EnableAssociateProperty;
                associateProperty = callout.AssociateProperty;
                noBorder = callout.NoBorder;
                alwaysOnTop = callout.AlwaysOnTop;
                leaderType = (ushort)callout.LeaderType;
                position = callout.Position;
                haloGap = callout.HaloGap;
            }
            // Visibility is copied straight from the source.
            Visibility = callout.Visibility;
            mCalloutFillColorTrait = new CalloutFillColorTrait(this, fillColor);
            mCalloutLineColorTrait = new CalloutLineColorTrait(this, lineColor);
            mCalloutLineWeightTrait = new CalloutLineWeightTrait(this, lineWeight);
            mCalloutShapeGuidTrait = new CalloutShapeGuidTrait(this, shapeGuid);
            mCalloutArrowHeadGuidTrait = new CalloutArrowHeadGuidTrait(this, arrowHeadGuid);
            mCalloutRtfStringTrait = new CalloutRTFStringTrait(this, rtfString);
            // A bounding box trait is created only when the source has one, so a null trait on the
            // source stays null on the copy.
            if (callout.mCalloutInscribedBoundingBoxTrait != null)
                mCalloutInscribedBoundingBoxTrait = new CalloutInscribedBoundingBoxTrait(this, inscribedBoundingBox);
            mCalloutManualText = new CalloutManualTextTrait(this, manualText);
            if (callout.mCalloutCircumscribedBoundingBoxTrait != null)
                mCalloutCircumscribedBoundingBoxTrait = new CalloutCircumscribedBoundingBoxTrait(this,
                                                                                                 circumscribedBoundingBox);
            mCalloutAutoFitTrait = new CalloutAutoFitTrait(this, autoFit);
            mCalloutEnableAssociateProperty = new CalloutEnableAssociatePropertyTrait(this, enableAssociateProperty);
            mCalloutAssociateProperty = new CalloutAssociatePropertyTrait(this, associateProperty);
            mCalloutNoBorder = new CalloutNoBorderTrait(this,noBorder);
            mCalloutLeaderType = new CalloutLeaderTypeTrait(this, leaderType);
            mCalloutAlwaysOnTopTrait = new CalloutAlwaysOnTopTrait(this, alwaysOnTop);
            mPositionTrait = new PositionTrait(this, position);
            // The anchor is copied directly; it is not a trait.
            mAnchorPosition = callout.mAnchorPosition;
            mHaloGapTrait = new HaloGapTrait(this, haloGap);

            mLeaders = new Leaders(this);
            mShape = new Shape(this, position, callout.Shape.ShapeType);
            // ShapeType is treated as bit flags, and the text setup runs only when the Text bit is
            // set.
            if ((callout.Shape.ShapeType & ShapeType.Text) != 0)
            {
                // The envelope is set to the inscribed box before SetText lays out the text.
                mShape.UpdateEnvelop(inscribedBoundingBox);
                mShape.SetText(mCalloutRtfStringTrait.Value, autoFit, shapeGuid);
                // The text block's position lock is copied only when both the new shape and the
                // source shape have a text block.
                if (mShape.TextBlock != null && callout.Shape.TextBlock != null)
                {
                    mShape.TextBlock.LockPosition = callout.Shape.TextBlock.LockPosition;
                }
            }

            AnnotationUtility.PushWriteToObjectMode(Document);
            // The window position is copied from the source instead of being recomputed from the
            // world position.
            Position2d = callout.Position2d;
            AnnotationUtility.PopWriteToObjectMode(Document);

            LockPosition = callout.LockPosition;
            
            // With autoFit on and no source box, this is called with Size.Empty.
            mShape.UpdateShape(circumscribedBoundingBox, autoFit, shapeGuid);

            // deep copy leaders
            foreach (Leader copyLeader in callout.Leaders)
            {
                Leader myLeader = new Leader(this, copyLeader.StartPoint, copyLeader.EndPoint, arrowHeadGuid);
                // Leaders are added with false as the second argument.
                mLeaders.AddLeader(myLeader, false);
            }
            UpdateAssociateProperty(); 

            // Everything in this block runs only when the copy has a callout style.
            if (callStyle != null)
            {
                // don't apply the style here - needed transient copy for spans which has style set.  
                // shouldn't be any harm skipping this step in these instances
                // however for virtual spans we want to apply the style.
                if (!isTransient)
                {
                    // The traits were seeded from the style above, so each check copies the
                    // source's own value back through its property setter wherever it differs. For
                    // example, if the style's fill is red and the source trait is blue, FillColor
                    // is first seeded red and then set to blue here.
                    if (callStyle.FillColor != callout.mCalloutFillColorTrait.Value)
                        FillColor = callout.mCalloutFillColorTrait.Value;
                    if (callStyle.OutlineColor != callout.mCalloutLineColorTrait.Value)
                        LineColor = callout.mCalloutLineColorTrait.Value;
                    if (callStyle.LineWeight != callout.mCalloutLineWeightTrait.Value)
                        LineWeight = callout.mCalloutLineWeightTrait.Value;
                    if (callStyle.ShapeGuid != callout.mCalloutShapeGuidTrait.Value)
                        ShapeGuid = callout.mCalloutShapeGuidTrait.Value;
                    if (callStyle.AutoFit != callout.mCalloutAutoFitTrait.Value)
                        AutoFit = callout.mCalloutAutoFitTrait.Value;
                    if (callStyle.NoBorder != callout.mCalloutNoBorder.Value)
                        NoBorder = callout.mCalloutNoBorder.Value;
                    if (callStyle.OnTop != callout.mCalloutAlwaysOnTopTrait.Value)
                        AlwaysOnTop = callout.mCalloutAlwaysOnTopTrait.Value;
                    if (callStyle.HaloGap != callout.mHaloGapTrait.Value)
                        HaloGap = callout.mHaloGapTrait.Value;
                    if (callStyle.RTFString != callout.mCalloutRtfStringTrait.Value)
                        RTFString = callout.mCalloutRtfStringTrait.Value;
                    // The static Equals compares the two GUID values.
                    if (!Guid.Equals(callStyle.ArrowHeadGuid, callout.mCalloutArrowHeadGuidTrait.Value))
                        ArrowHeadGuid = callout.mCalloutArrowHeadGuidTrait.Value;

                    // The leader type goes through the LeaderType setter, so a change to Elbow
                    // also updates the copied leaders.
                    if ((ushort) callStyle.LeaderType != callout.mCalloutLeaderType.Value)
                        LeaderType = (LeaderType) callout.mCalloutLeaderType.Value;
                }

                // override / stack feature - copy overrides from source callout, to preserve any 
                // individual properties that differ to the underlying style object.
                if (callout.OverriddenProperties != null)
                    OverriddenProperties = new Dictionary<string, bool>(callout.OverriddenProperties);
                if (callout.StackSettingOverridden != null)
                    StackSettingOverridden = new Stack<bool>(new Stack<bool>(callout.StackSettingOverridden));
            }

            // ensure that the calculated, readonly, boundingboxes are set properly in case a pasted callout has anything other than default settings 
            if (callout.mCalloutCircumscribedBoundingBoxTrait != null)
                CircumscribedBoundingBox = circumscribedBoundingBox;
            if (callout.mCalloutInscribedBoundingBoxTrait != null)
                InscribedBoundingBox = inscribedBoundingBox;             
            // Advise runs last, after every trait, leader and override has been copied.
            Advise();

        }

        #endregion Constructors

    }
}
