// Stand-in for the renderer: the base of the display attributes a scene node carries. It keeps what
// it is given (client, priority, override path, qualification); nothing is drawn from it.

using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Components.Display.Attributes
{
    /// <summary>
    /// How an attribute is applied to the nodes below the one that carries it.
    /// </summary>
    public enum AttributeClassification : byte
    {
        Inherited = 0,
        Local = 1,
        Disabling = 2
    }

    /// <summary>
    /// A display attribute. Each kind answers its own AttributeType; ClientId and Priority tell the
    /// clients that set attributes of one kind on one node apart.
    /// </summary>
    public abstract class Attribute
    {
        /// <summary>
        /// The kinds of attribute. Several names stand for one kind.
        /// </summary>
        public enum AttributeTypes
        {
            None = 0,
            Appearance = 1,
            AppearanceAttribute = Appearance,
            Transform = 2,
            Visibility = 3,
            Hidden = 4,
            Opacity = 5,
            Alpha = 6,
            Transparency = 7,
            LineAppearance = 8,
            LineAppearanceAttribute = LineAppearance,
            PixelScaling = 9,
            PixelScalingAttribute = PixelScaling,
            Billboarding = 10,
            DepthLayer = 11,
            DepthPriority = 12,
            Selectability = 13,
            PICKABILITY_ATTRIBUTE = 14,
            Clipability = 15,
            ClippingPlane = 16,
            ClippingRectangle = 17,
            ViewPlacement = 18,
            Longevity = 19,
            OcclusionGroup = 20,
            Shader = 21,
            ObjectId = 22,
            Traversal = 23,
            ShadowCast = 24,
            ShadowReceive = 25,
            ColorBlend = 26,
            Qualification = 27,
            Disabled = 28,
            Color = 29,
            RenderStyle = 30,
            Render = 31,
            Switching = 32,
            WireframeWeighted = 33,
            ReflectionAttribute = 34,
            Shaded = 35,
            KnockOut = 36
        }

        private byte mClientId;
        private byte mPriority;
        private NodePath mOverridePath;
        private ushort mQualifiedNodes;
        private AttributeTypes mQualifyWith;

        /// <summary>
        /// The kind of this attribute.
        /// </summary>
        public abstract AttributeTypes AttributeType { get; }

        public virtual AttributeClassification AttributeClassification
        {
            get { return AttributeClassification.Inherited; }
        }

        public byte ClientId
        {
            get { return mClientId; }
            set { mClientId = value; }
        }

        public byte Priority
        {
            get { return mPriority; }
            set { mPriority = value; }
        }

        /// <summary>
        /// The node path the attribute applies to, or null for every path through its node.
        /// </summary>
        public NodePath OverridePath
        {
            get { return mOverridePath; }
            set { mOverridePath = value; }
        }

        /// <summary>
        /// A mask of the node kinds the attribute is limited to; zero means all.
        /// </summary>
        public ushort QualifiedNodes
        {
            get { return mQualifiedNodes; }
            set { mQualifiedNodes = value; }
        }

        public AttributeTypes QualifyWith
        {
            get { return mQualifyWith; }
            set { mQualifyWith = value; }
        }

        public bool HasQualifications
        {
            get { return mQualifiedNodes != 0; }
        }
    }
}
