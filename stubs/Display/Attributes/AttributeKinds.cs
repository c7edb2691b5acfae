// Stand-in for the renderer: the kinds of display attribute. Each keeps the values it is given so
// that code which reads them back gets them; the renderer stand-in draws nothing from them.

using System;
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Display.Style;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    /// <summary>
    /// Client ids by display mode, passed as the client of an attribute.
    /// </summary>
    public enum DisplayMode : byte
    {
        Normal = 0,
        Highlight = 200,
        Select = 201
    }

    /// <summary>
    /// Depth layers an attribute may place a node in.
    /// </summary>
    public enum DepthPlacement : byte
    {
        Under = 0,
        Normal = 128,
        Over = 255
    }

    public enum DepthPriorityLevel : byte
    {
        Default = 0,
        Component = 10,
        Annotation = 20
    }

    /// <summary>
    /// Named depth layers.
    /// </summary>
    public static class DepthLayer
    {
        public const byte MainPage1 = 130;
        public const byte Overlay0 = 200;
    }

    public enum OpacityBlendingMode
    {
        Normal = 0,
        Alpha = Normal,
        Multiply = 1,
        Multiplied = Multiply,
        Override = 2,
        AttributeOverride = 4,
        OpacityAttribute = 8,
        Pattern = 16
    }

    public enum Selectability : byte
    {
        Undefined = 0,
        Selectable = 1,
        Unselectable = 2
    }

    [Flags]
    public enum TraversalFlags
    {
        None = 0,
        TRANS_HIT = 1,
        TRANS_DRAW = 2,
        TRANS_PREDRAW = 4
    }

    public class AppearanceAttribute : Attribute
    {
        private Appearance mAppearance;

        public AppearanceAttribute(Appearance appearance)
        {
            mAppearance = appearance;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Appearance; } }

        public Appearance Appearance
        {
            get { return mAppearance; }
            set { mAppearance = value; }
        }
    }

    public class TransformAttribute : Attribute
    {
        private Matrix3d mTransform;

        public TransformAttribute(Matrix3d transform)
        {
            mTransform = transform;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Transform; } }

        public Matrix3d Transform
        {
            get { return mTransform; }
            set { mTransform = value; }
        }
    }

    /// <summary>
    /// Turns off, below its node, the attributes of one kind, of one client, or of one render path.
    /// </summary>
    public class DisabledAttribute : Attribute
    {
        private readonly AttributeTypes mDisabledType;
        private readonly byte mDisabledClientId;
        private readonly bool mByClient;
        private readonly DisplayRenderPath mRenderPath;

        /// <summary>
        /// Disables every attribute.
        /// </summary>
        public DisabledAttribute()
        {
        }

        public DisabledAttribute(AttributeTypes disabledType)
        {
            mDisabledType = disabledType;
        }

        public DisabledAttribute(byte disabledClientId)
        {
            mDisabledClientId = disabledClientId;
            mByClient = true;
        }

        public DisabledAttribute(DisplayRenderPath renderPath)
        {
            mRenderPath = renderPath;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Disabled; } }

        public override AttributeClassification AttributeClassification
        {
            get { return AttributeClassification.Disabling; }
        }

        /// <summary>
        /// True when the other disables what this one disables.
        /// </summary>
        public bool Matches(DisabledAttribute other)
        {
            return other != null && other.mDisabledType == mDisabledType && other.mByClient == mByClient
                && other.mDisabledClientId == mDisabledClientId && other.mRenderPath == mRenderPath;
        }

        /// <summary>
        /// True when this one turns the attribute off.
        /// </summary>
        public bool Disables(Attribute attribute)
        {
            if (attribute == null || attribute is DisabledAttribute)
            {
                return false;
            }
            if (mByClient)
            {
                return attribute.ClientId == mDisabledClientId;
            }
            return mDisabledType == AttributeTypes.None || attribute.AttributeType == mDisabledType;
        }
    }

    public class VisibilityAttribute : Attribute
    {
        private bool mVisible;

        public VisibilityAttribute(bool visible)
        {
            mVisible = visible;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Visibility; } }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }
    }

    /// <summary>
    /// What is drawn under it clears what lies beneath it first (the knockout of a bubble drawn
    /// over other overlays).
    /// </summary>
    public class KnockOutAttribute : Attribute
    {
        public static KnockOutAttribute Default { get { return new KnockOutAttribute(); } }

        public override AttributeTypes AttributeType { get { return AttributeTypes.KnockOut; } }
    }

    public class OpacityAttribute : Attribute
    {
        public static readonly OpacityBlendingMode CUT_TEXTURE_MODE = OpacityBlendingMode.Override | OpacityBlendingMode.Pattern;
        public static readonly OpacityBlendingMode DIRTY_TEXTURE_MODE = OpacityBlendingMode.Multiply | OpacityBlendingMode.Pattern;

        public static OpacityAttribute AbsoluteOpaque { get { return new OpacityAttribute(1.0f, OpacityBlendingMode.Override); } }
        public static OpacityAttribute AbsoluteEightyPercentage { get { return new OpacityAttribute(0.8f, OpacityBlendingMode.Override); } }
        public static OpacityAttribute AbsoluteHalf { get { return new OpacityAttribute(0.5f, OpacityBlendingMode.Override); } }
        public static OpacityAttribute AbsoluteTenPercentage { get { return new OpacityAttribute(0.1f, OpacityBlendingMode.Override); } }

        private float mOpacity;
        private OpacityBlendingMode mBlendingMode;

        public OpacityAttribute(float opacity)
            : this(opacity, OpacityBlendingMode.Normal)
        {
        }

        public OpacityAttribute(float opacity, OpacityBlendingMode blendingMode)
        {
            mOpacity = opacity;
            mBlendingMode = blendingMode;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Opacity; } }

        public float Opacity
        {
            get { return mOpacity; }
            set { mOpacity = value; }
        }

        public OpacityBlendingMode BlendingMode
        {
            get { return mBlendingMode; }
        }
    }

    public class BillboardingAttribute : Attribute
    {
        public enum BillboardingStyle
        {
            Front_Facing_Screen = 0,
            ALWAYS_CAMERA_FACING = 1,
            DYNAMIC_CREATION = 2
        }

        private readonly Vector3d mAxis;
        private readonly bool mAroundAxis;

        /// <summary>
        /// Keeps the node facing the screen.
        /// </summary>
        public BillboardingAttribute()
        {
        }

        /// <summary>
        /// Turns the node about the axis towards the camera.
        /// </summary>
        public BillboardingAttribute(Vector3d axis)
        {
            mAxis = axis;
            mAroundAxis = true;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Billboarding; } }

        public Vector3d Axis { get { return mAxis; } }

        public bool AroundAxis { get { return mAroundAxis; } }
    }

    public class ViewPlacementAttribute : Attribute
    {
        public override AttributeTypes AttributeType { get { return AttributeTypes.ViewPlacement; } }
    }

    public class PixelScalingAttribute : Attribute
    {
        private float mPixelScaling;

        public PixelScalingAttribute(float pixelScaling)
        {
            mPixelScaling = pixelScaling;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.PixelScaling; } }

        public float PixelScaling
        {
            get { return mPixelScaling; }
            set { mPixelScaling = value; }
        }
    }

    public class ClippingRectangleAttribute : Attribute
    {
        private Rectangle mRectangle;

        public ClippingRectangleAttribute(Rectangle rectangle)
        {
            mRectangle = rectangle;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.ClippingRectangle; } }

        public Rectangle Rectangle
        {
            get { return mRectangle; }
            set { mRectangle = value; }
        }
    }

    public class DepthLayerAttribute : Attribute
    {
        private byte mDepthLayer;

        public DepthLayerAttribute(byte depthLayer)
        {
            mDepthLayer = depthLayer;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.DepthLayer; } }

        public byte DepthLayer
        {
            get { return mDepthLayer; }
            set { mDepthLayer = value; }
        }
    }

    public class DepthPriorityAttribute : Attribute
    {
        private byte mDepthPriority;

        public DepthPriorityAttribute(byte depthPriority)
        {
            mDepthPriority = depthPriority;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.DepthPriority; } }

        public byte DepthPriority
        {
            get { return mDepthPriority; }
            set { mDepthPriority = value; }
        }
    }

    public class LongevityAttribute : Attribute
    {
        public enum Durations
        {
            OneFrame = 0,
            shortTerm = 1,
            Interaction = 2,
            StandardDraw = 3,
            Persist = 4
        }

        private Durations mLongevity;

        public LongevityAttribute(Durations longevity)
        {
            mLongevity = longevity;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Longevity; } }

        public Durations Longevity
        {
            get { return mLongevity; }
            set { mLongevity = value; }
        }
    }

    public class LineAppearanceAttribute : Attribute
    {
        private LineAppearance mLineAppearance;

        public LineAppearanceAttribute(LineAppearance lineAppearance)
        {
            mLineAppearance = lineAppearance;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.LineAppearance; } }

        public LineAppearance LineAppearance
        {
            get { return mLineAppearance; }
            set { mLineAppearance = value; }
        }
    }

    /// <summary>
    /// Puts a node in an occlusion group: nodes of one group stamp or test one stencil.
    /// </summary>
    public class OcclusionGroupAttribute : Attribute
    {
        public enum Mode : byte
        {
            None = 0,
            Stamp = 1,
            Test = 2,
            StampInverse = 3,
            TestInverse = 4
        }

        private readonly Mode mOcclusionType;
        private readonly Guid mGroupId;

        public OcclusionGroupAttribute(Mode occlusionType, Guid groupId)
        {
            mOcclusionType = occlusionType;
            mGroupId = groupId;
        }

        /// <summary>
        /// Takes the mode as its number (a render queue category).
        /// </summary>
        public OcclusionGroupAttribute(byte occlusionType, Guid groupId)
            : this((Mode)occlusionType, groupId)
        {
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.OcclusionGroup; } }

        public Guid GroupId { get { return mGroupId; } }

        public Mode OcclusionType { get { return mOcclusionType; } }
    }

    public class ClipabilityAttribute : Attribute
    {
        private bool mClipable;

        public ClipabilityAttribute(bool clipable)
        {
            mClipable = clipable;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Clipability; } }

        public bool Clipable
        {
            get { return mClipable; }
            set { mClipable = value; }
        }
    }

    public class SelectabilityAttribute : Attribute
    {
        private Selectability mSelectability;

        public SelectabilityAttribute(Selectability selectability)
        {
            mSelectability = selectability;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Selectability; } }

        public Selectability Selectability
        {
            get { return mSelectability; }
            set { mSelectability = value; }
        }
    }

    /// <summary>
    /// Clips the nodes below by one or more planes, capping the cut.
    /// </summary>
    public class ClippingPlaneAttribute : Attribute
    {
        private readonly List<Plane> mPlanes = new List<Plane>();

        public ClippingPlaneAttribute(Plane plane)
        {
            mPlanes.Add(plane);
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.ClippingPlane; } }

        public List<Plane> Planes { get { return mPlanes; } }

        public void AddPlane(Plane plane)
        {
            mPlanes.Add(plane);
        }

        public bool UnionPlanes { get; set; }

        public bool Cap { get; set; }

        public bool CapPerBody { get; set; }

        public bool NeedsResiliency { get; set; }

        public bool BlendAppearnceWithBody { get; set; }

        public Appearance Appearance { get; set; }
    }

    public class ShaderAttribute : Attribute
    {
        private readonly Dictionary<string, object> mProperties = new Dictionary<string, object>();
        private readonly string mShaderId;

        public ShaderAttribute(string shaderId)
        {
            mShaderId = shaderId;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Shader; } }

        public string ShaderId { get { return mShaderId; } }

        public Dictionary<string, object> Properties { get { return mProperties; } }

        public bool DynamicComposite { get; set; }
    }

    /// <summary>
    /// Ties the nodes below to an object id of a class, for picking and highlighting.
    /// </summary>
    public class ObjectIdAttribute : Attribute
    {
        private readonly uint mObjectId;
        private readonly Guid mObjectIdClass;
        private readonly Guid mOffsetClass;

        public ObjectIdAttribute(uint objectId, Guid objectIdClass, Guid offsetClass)
        {
            mObjectId = objectId;
            mObjectIdClass = objectIdClass;
            mOffsetClass = offsetClass;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.ObjectId; } }

        public uint ObjectId { get { return mObjectId; } }

        public Guid ObjectIdClass { get { return mObjectIdClass; } }

        public Guid OffsetClass { get { return mOffsetClass; } }

        /// <summary>
        /// When set, a node may carry several of these at once.
        /// </summary>
        public bool CanCoexist { get; set; }
    }

    /// <summary>
    /// Limits the traversals named by the flags to one node path below its node.
    /// </summary>
    public class TraversalAttribute : Attribute
    {
        private readonly NodePath mPath;
        private readonly TraversalFlags mFlags;

        public TraversalAttribute(NodePath path, TraversalFlags flags)
        {
            mPath = path;
            mFlags = flags;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Traversal; } }

        public NodePath Path { get { return mPath; } }

        public TraversalFlags Flags { get { return mFlags; } }
    }

    public class ShadowCastAttribute : Attribute
    {
        public ShadowCastAttribute(bool shadowCast)
        {
            ShadowCast = shadowCast;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.ShadowCast; } }

        public bool ShadowCast { get; set; }
    }

    public class ShadowReceiveAttribute : Attribute
    {
        public ShadowReceiveAttribute(bool shadowReceive)
        {
            ShadowReceive = shadowReceive;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.ShadowReceive; } }

        public bool ShadowReceive { get; set; }
    }

    public class ColorBlendAttribute : Attribute
    {
        public ColorBlendAttribute(Color color, float factor)
        {
            Color = color;
            Factor = factor;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.ColorBlend; } }

        public Color Color { get; set; }

        public float Factor { get; set; }
    }

    public class QualificationAttribute : Attribute
    {
        public QualificationAttribute(uint bits)
        {
            Bits = bits;
        }

        public override AttributeTypes AttributeType { get { return AttributeTypes.Qualification; } }

        public uint Bits { get; set; }
    }

    /// <summary>
    /// Attribute ids that a client passes as a byte.
    /// </summary>
    public enum AttributeIDs : byte
    {
        Shaded = 35,
        RenderStyle = 30
    }
}
