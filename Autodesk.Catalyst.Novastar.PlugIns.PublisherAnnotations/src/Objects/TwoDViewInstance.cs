using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Profiles.Objects;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Interface;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Graphics;
using static Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits.TwoDTraits;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
    /// <summary>
    /// A 2D view of a drawing placed on the sheet: the view's block of its asset drawn inside a
    /// frame at a position, scaled to fit the frame less its padding, with a style per layer.
    /// Its placement and frame are traits, so that they change as steps of the snapshots.
    /// </summary>
    public class TwoDViewInstance : Annotation, IAnnotationNodeProvider
    {
        /// <summary>
        /// The smallest frame a view is drawn in.
        /// </summary>
        public static readonly Size MINSIZE = new Size(20, 20);

        /// <summary>
        /// Set while the view is removed, so that showing it again rebuilds its graphics.
        /// </summary>
        public bool beenDeleted;

        private StorageObjectHandle<View2DAsset> mAsset;
        private Dictionary<string, TwoDStyleInstance> mLayerStyles = new Dictionary<string, TwoDStyleInstance>();
        private TwoDPositionTrait mPositionTrait;
        private TwoDBoundingBoxTrait mBoundingBoxTrait;
        private TwoDInscribedBoundingBoxTrait mInscribedBoundingBoxTrait;
        private TwoDPaddingTrait mPaddingTrait;
        private TwoDConstantSizeTrait mConstantSizeTrait;
        private TwoDAlwaysOnTopTrait mAlwaysOnTopTrait;
        private TwoDFillColorTrait mFillColorTrait;
        private TwoDLineColorTrait mLineColorTrait;
        private TwoDLineWeightTrait mLineWeightTrait;
        private TwoDNoBorderTrait mNoBorderTrait;
        private TwoDShapeGuidTrait mShapeGuidTrait;
        private HaloGapTrait mHaloGapTrait;
        private Profile mProfile;
        private bool mUseLineStyles = true;
        private readonly Guid mHaloOcclusionGroupID = Guid.NewGuid();
        private readonly RenderTools mTools = new RenderTools();
        private readonly Dictionary<string, Group> mGroups = new Dictionary<string, Group>();
        private readonly Dictionary<string, Group> mCustomGroups = new Dictionary<string, Group>();
        private readonly Dictionary<string, Group> mTextGroups = new Dictionary<string, Group>();
        private LabelEvents mLabelEvents;

        public TwoDViewInstance(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A view of the asset's block in the definition, its frame at the position, in the view
        /// style's padding.
        /// </summary>
        public TwoDViewInstance(ComponentDefinition owner, View2DAsset asset, Point3d position, int padding)
            : base(owner)
        {
            mAsset = new StorageObjectHandle<View2DAsset>(asset);
            Size frame = FrameOf(asset.Model.Block);
            mPositionTrait = new TwoDPositionTrait(this, position);
            mBoundingBoxTrait = new TwoDBoundingBoxTrait(this, frame);
            mInscribedBoundingBoxTrait = new TwoDInscribedBoundingBoxTrait(this, frame);
            mPaddingTrait = new TwoDPaddingTrait(this, padding);
            mConstantSizeTrait = new TwoDConstantSizeTrait(this, true);
            mAlwaysOnTopTrait = new TwoDAlwaysOnTopTrait(this, false);
            mFillColorTrait = new TwoDFillColorTrait(this, Color.Empty);
            mLineColorTrait = new TwoDLineColorTrait(this, Color.Black);
            mLineWeightTrait = new TwoDLineWeightTrait(this, 1.0f);
            mNoBorderTrait = new TwoDNoBorderTrait(this, true);
            mShapeGuidTrait = new TwoDShapeGuidTrait(this, Guid.Empty);
            mHaloGapTrait = new HaloGapTrait(this, 0.0f);
            mLabelEvents = new LabelEvents(Application);
            ResetLayerStyles(asset.Model.Layers);
        }

        /// <summary>
        /// The frame a block is shown in at first: its extents, no smaller than the smallest frame.
        /// </summary>
        private static Size FrameOf(ViewBlockData block)
        {
            if (block == null || block.BoundingBox == null)
            {
                return MINSIZE;
            }
            Point3d low = Point3d.kOrigin, high = Point3d.kOrigin;
            block.BoundingBox.getMinMaxPoints(ref low, ref high);
            return new Size(Math.Max(MINSIZE.Width, (int)Math.Ceiling(high.x - low.x)), Math.Max(MINSIZE.Height, (int)Math.Ceiling(high.y - low.y)));
        }

        #region The drawing

        public View2DAsset Asset
        {
            get { return mAsset == null ? null : mAsset.Target; }
        }

        public string Key
        {
            get { return Asset.Key; }
        }

        public ViewBlockData RootBlock
        {
            get { return Asset.Model.Block; }
        }

        /// <summary>
        /// The style of each layer of the drawing, by the layer's name.
        /// </summary>
        public Dictionary<string, TwoDStyleInstance> LayerStyles
        {
            get { return mLayerStyles; }
        }

        /// <summary>
        /// Takes up the block and layers of an updated drawing: each layer is styled as it is
        /// drawn there again, and the view's graphics are rebuilt whole.
        /// </summary>
        public void ResetInstance(ViewBlockData block, IEnumerable<ViewLayerData> layers)
        {
            if (layers != null)
            {
                ResetLayerStyles(layers);
            }
            FullGeometryUpdate = true;
            if (GraphicsFactory != null && Document != null)
            {
                GraphicsFactory.Update(new DisplayNodeGraphicsFactoryUpdateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(this), UpdateFlags.Geometry));
            }
        }

        private void ResetLayerStyles(IEnumerable<ViewLayerData> layers)
        {
            mLayerStyles.Clear();
            foreach (ViewLayerData layer in layers)
            {
                mLayerStyles[layer.Name] = new TwoDStyleInstance(this, layer);
            }
        }

        /// <summary>
        /// Whether lines are drawn in the line types of their layers (else all continuous).
        /// </summary>
        public bool UseLineStyles
        {
            get { return mUseLineStyles; }
            set { mUseLineStyles = value; }
        }

        #endregion

        #region Placement and frame

        public Point3d Position
        {
            get { return mPositionTrait.ActiveValue; }
            set
            {
                if (mPositionTrait.ActiveValue.isEqualTo(value, Tol.defaultTol))
                {
                    return;
                }
                mPositionTrait.ActiveValue = value;
                Position2d = Document.ActiveModelSheet.Scene.View.WorldToWindow(value);
            }
        }

        public Size CircumscribedBoundingBox
        {
            get { return mBoundingBoxTrait.ActiveValue; }
            set
            {
                value = new Size(Math.Max(value.Width, MINSIZE.Width), Math.Max(value.Height, MINSIZE.Height));
                if (value == mBoundingBoxTrait.ActiveValue)
                {
                    return;
                }
                mBoundingBoxTrait.ActiveValue = value;
                SetProfile(true);
            }
        }

        public Size InscribedBoundingBox
        {
            get { return mInscribedBoundingBoxTrait.ActiveValue; }
            set { mInscribedBoundingBoxTrait.ActiveValue = value; }
        }

        /// <summary>
        /// The share of the frame, in percent, that the drawing fills.
        /// </summary>
        public int Padding
        {
            get { return mPaddingTrait.ActiveValue; }
            set { mPaddingTrait.ActiveValue = value; }
        }

        public bool ConstantSize
        {
            get { return mConstantSizeTrait.ActiveValue; }
        }

        public bool AlwaysOnTop
        {
            get { return mAlwaysOnTopTrait.ActiveValue; }
            set { mAlwaysOnTopTrait.ActiveValue = value; }
        }

        public Color FillColor
        {
            get { return mFillColorTrait.ActiveValue; }
            set { mFillColorTrait.ActiveValue = value; }
        }

        public Color LineColor
        {
            get { return mLineColorTrait.ActiveValue; }
            set { mLineColorTrait.ActiveValue = value; }
        }

        public float LineWeight
        {
            get { return mLineWeightTrait.ActiveValue; }
            set { mLineWeightTrait.ActiveValue = value; }
        }

        public bool NoBorder
        {
            get { return mNoBorderTrait.ActiveValue; }
            set { mNoBorderTrait.ActiveValue = value; }
        }

        public Guid ShapeGuid
        {
            get { return mShapeGuidTrait.ActiveValue; }
            set { mShapeGuidTrait.ActiveValue = value; }
        }

        public float HaloGap
        {
            get { return mHaloGapTrait.ActiveValue; }
        }

        public Guid HaloOcclusionGroupID
        {
            get { return mHaloOcclusionGroupID; }
        }

        public Profile Profile
        {
            get { return mProfile; }
        }

        /// <summary>
        /// Rebuilds the frame's outline in its shape about the frame (circumscribed) or inside it;
        /// the other box follows the outline.
        /// </summary>
        public void SetProfile(bool circumscribed)
        {
            ShapeService shapes = Application.ServiceManager.GetService(ShapeService.gShapeServiceType) as ShapeService;
            Size other;
            mProfile = shapes.CreateShape(circumscribed ? CircumscribedBoundingBox : InscribedBoundingBox, out other, ShapeGuid, circumscribed, _StorageProvider);
            if (circumscribed)
            {
                InscribedBoundingBox = other;
            }
        }

        public LabelEvents LabelEvents
        {
            get { return mLabelEvents ?? (mLabelEvents = new LabelEvents(Application)); }
        }

        #endregion

        #region Graphics

        public RenderTools Tools
        {
            get { return mTools; }
        }

        public Group TopNode { get; set; }

        public Group BackgroundNode { get; set; }

        public Group GeometgryNode { get; set; }

        public Group LayerNode { get; set; }

        public Dictionary<string, Group> Groups
        {
            get { return mGroups; }
        }

        public Dictionary<string, Group> CustomGroups
        {
            get { return mCustomGroups; }
        }

        public Dictionary<string, Group> TextGroups
        {
            get { return mTextGroups; }
        }

        /// <summary>
        /// Set when the next geometry update must rebuild the view's nodes whole.
        /// </summary>
        public bool FullGeometryUpdate { get; set; }

        /// <summary>
        /// The browser the view's node is shown in, once it has been shown.
        /// </summary>
        public BrowserHUD Browser { get; set; }

        /// <summary>
        /// The view's node, in the browser's group of 2D views.
        /// </summary>
        public ModelNode GetModelNode(BrowserHUD browser, AnnotationGroupNode groupNode)
        {
            groupNode.EnsureAnnotationGroup(GetType(), this);
            return new PublisherAnnotations.Browser.TwoDViewNode(browser, this);
        }

        public MockNode CreateParentNode(BrowserHUD browserHud)
        {
            return new MockNode(browserHud) { Text = Properties.Resources.Text2DViewGroup, Icon = Plugin.Globals.Icon2Dview };
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return TwoDViewGraphicsFactory.Instance; }
        }

        #endregion

        #region Copy

        public override Annotation CloneForCopy(bool isTransient)
        {
            TwoDViewInstance copy = new TwoDViewInstance(Owner, Asset, Position, Padding);
            copy.UseLineStyles = UseLineStyles;
            return copy;
        }

        #endregion
    }
}
