using System;

namespace Autodesk.Catalyst.Components.Interfaces.Display
{
    /// <summary>
    /// Used to define render cache aspects that must get updated when the representation node updates.
    /// </summary>
    [Flags]
    public enum RenderCacheDirtyFlags : byte
    {
        /// <summary>
        /// None of the render cahce is dirty.
        /// </summary>
        None = 0x0,

        /// <summary>
        /// The Front Triangle vertex buffer cache information is no longer valid.
        /// </summary>
        FrontVertexBufferCacheDirty = 0x01,

        /// <summary>
        /// The Back Triangle vertex buffer cache information is no longer valid.
        /// </summary>
        BackVertexBufferCacheDirty = 0x02,

        /// <summary>
        /// The index buffer cache information is no longer valid.
        /// </summary>
        IndexBufferCacheDirty = 0x04,

        /// <summary>
        /// the texture cache informatio is no longer valid.
        /// </summary>
        TextureCacheDirty = 0x08,

        /// <summary>
        /// The protein cache information is no longer valid.
        /// </summary>
        ProteinCacheDirty = 0x10,

        /// <summary>
        /// All cahce information should be considered dirty.
        /// </summary>
        All = 0xFF
    }

    /// <summary>
    /// Defines the unit type of a IText height.
    /// </summary>
    public enum SizeUnitEnum : byte
    {
        /// <summary>
        /// Height is measured in font size.
        /// </summary>
        FontSize = 0,

        /// <summary>
        /// Height is measured in MText.
        /// </summary>
        MText = 1,

        /// <summary>
        /// Height is measured in standard Autocad.
        /// </summary>
        AcadHeight = 2,

        /// <summary>
        /// Height is measured by the width of the text.
        /// </summary>
        width = 3,
    }

    /// <summary>
    /// Defines the alignment within the bounds of the IText that the text is drawn in.
    /// </summary>
    public enum TextAlignment : byte
    {
        /// <summary>
        /// Text is left aligned.
        /// </summary>
        Left = 0,

        /// <summary>
        /// Text is center aligned.
        /// </summary>
        Center = 1,

        /// <summary>
        /// Text is right aligned.
        /// </summary>
        Right = 2,
    }

    /// <summary>
    /// Defines the formatting of the String text of IText.
    /// </summary>
    public enum TextFormat : byte
    {
        /// <summary>
        /// The text format is unknown or not specified.
        /// </summary>
        NotSpecified = 0,

        /// <summary>
        /// The text contains special formatting codes and RTF formatting tags.
        /// </summary>
        RTF = 1
    }

    /// <summary>
    /// Defines the vertical alignment of the IText draws within its defined bounds.
    /// </summary>
    public enum TextVerticalAlignment : byte
    {
        /// <summary>
        /// The text is aligned to the upper edge of the bounds.
        /// </summary>
        Top = 0,

        /// <summary>
        /// The text is aligned centered, or around, the vertical midpoint of the bounds.
        /// </summary>
        Center = 1,

        /// <summary>
        /// The text is aligned so the bottom of its bounding information is on the bottom edge of the bounds.
        /// </summary>
        Bottom = 2,

        /// <summary>
        /// The text is aligned so the text baseline, or a line all the text would truly rest upon, is on the bottom edge of the bounds.
        /// </summary>
        Baseline = 3
    }

    /// <summary>
    /// Defines triangle formats for the display library.
    /// </summary>
    public enum TriangleFormat
    {
        /// <summary>
        /// Specifies a triangle list. Every 3 vertices will form a new triangle.
        /// </summary>
        List,

        Standard = List,

        /// <summary>
        /// Specifies a triangle strip. The first 3 vertices will form a triangle. 
        /// Every new vertex will form a new triangle with the two vertices directly before it.
        /// </summary>
        Strip,

        /// <summary>
        /// Specifies a triangle fan.  An initial vertex will be used to form triangles with every 
        /// pair of remaining vertices
        /// </summary>
        Fan,

        /// <summary>
        /// No ordering is present. This means the Index Buffer will be used, or that there are no connectivity between the triangles
        /// </summary>
        None,

        /// <summary>
        /// A triangle list whose indices are 16 bits wide.
        /// </summary>
        Format016,

        /// <summary>
        /// A triangle list whose indices are 32 bits wide.
        /// </summary>
        Format32BitIndices,
    }

    /// <summary>
    /// Determines how a given renderable object should be updated in which the update methods are invoked.
    /// Due to recipe dependencies the object may change with respect to time, but if the transform of that object changes
    /// over time is not a valid way to determine if that object may changed.
    /// </summary>
    [Flags]
    public enum UpdateFlags : uint
    {
        /// <summary>
        /// There are no updates.
        /// </summary>
        None = 0,

        /// <summary>
        /// There is an update on the transformation of the IGraphic or some data in the IRenderable
        /// that implements ITransformSupport.
        /// </summary>
        Transform = 0x1,

        /// <summary>
        /// There is an update on the visual appearance of the IGraphic or some data in the IRenderable
        /// that implements IAppearanceSupport.
        /// </summary>
        Appearance = 0x2,

        /// <summary>
        /// There is an update on the geometry of the IGraphic or some data in the IRenderable
        /// that implements IGeometrySupport.
        /// </summary>
        Geometry = 0x4,

        /// <summary>
        /// There is an update on the visibility of the IGraphic or some data in the IRenderable
        /// that is visibility controled. This is true of all IRenderables.
        /// </summary>
        Visibility = 0x8,

        /// <summary>
        /// There is an update on whether the IGraphic is mouse pickable or some data in the IRenderable
        /// that is pickability controlled. This is true of all IRenderable.
        /// </summary>
        Pickability = 0x10,

        /// <summary>
        /// There is an update on the texture of the IGraphic or some data in the IRenderable
        /// that implements ITextureSupport.
        /// </summary>
        Texture = 0x20,

        /// <summary>
        /// There is an update on the highlight state of the IGraphic or some data in the IRenderable
        /// that is mouse pickability controlled. Mouse pickability is used to recieve mouse events. For more information,
        /// view IDisplayHighlightManager.
        /// </summary>
        Highlight = 0x40,

        /// <summary>
        /// There is an update on the highlight state of the IGraphic or some data in the IRenderable
        /// that is mouse pickability controlled. Mouse pickability is used to recieve mouse events. For more information,
        /// view IDisplayHighlightManager.
        /// </summary>
        Unhighlight = 0x80,

        /// <summary>
        /// There is an update on the selection state of the IGraphic or some data in the IRenderable
        /// that is mouse pickability controlled. Mouse pickability is used to recieve mouse events. For more information,
        /// view IDisplayHighlightManager.
        /// </summary>
        Select = 0x100,

        /// <summary>
        /// There is an update on the selection state of the IGraphic or some data in the IRenderable
        /// that is mouse pickability controlled. Mouse pickability is used to recieve mouse events. For more information,
        /// view IDisplayHighlightManager.
        /// </summary>
        Unselect = 0x200,

        /// <summary>
        /// There is an update on the adornment state of the IGraphic or some data in the IRenderable
        /// that implements IDrawableAdorner.
        /// </summary>
        Adornment = 0x400,

        /// <summary>
        /// Flags used by renderable to request a special update for custom needs
        /// </summary>
        CustomFlags = 0x8000,

        /// <summary>
        /// There is an update to the IGraphic because the bodies of its IRenderable or its IRenderable's node link changed.
        /// </summary>
        Bodies = 0x10000,

        /// <summary>
        /// There is an update to the IGraphic because it was marked to pixel scale.
        /// </summary>
        PixelScaling = 0x20000,

        /// <summary>
        /// There is an update on the damped position representation of the IGraphic or some data in the ComponentDefinitionRepresentationNode.
        /// </summary>
        ComponentDefinition = 0x40000,

        /// <summary>
        /// Semantic update to indicate that all areas should be updated
        /// </summary>
        All = 0xFFFF,
        /// <summary>
        /// Names the model's factories use: aliases of the flags above, and flags of their own
        /// where one switch tells them apart (an image's content, its key cache, ...).
        /// </summary>
        UpdateAll = All,
        UpdateTransform = Transform,
        UpdateSelection = Select,
        Selected = Select,
        Selection = Select,
        Paint = Appearance,
        Selectability = Pickability,
        Pick = Pickability,
        Content = Geometry,
        Refresh = All,
        RebuildGraphics = All,
        HidesStatusChanged = Visibility,
        Child = 0x800,
        ChildCollection = 0x1000,
        AppearanceAsset = 0x2000,
        ComputeBoundingBody = 0x4000,
        KeyCache = 0x80000,
        MetadataChanged = 0x100000,
        NameChanged = 0x200000,
        Reset = 0x400000,
        ResizeCamera = 0x800000,
        StoreLoaded = 0x1000000,

        /// <summary>
        /// Names the annotations' factories use: aliases where they mean one of the flags above,
        /// and values of their own (steps of 0x2000000) where one switch tells them apart.
        /// </summary>
        FlagGeometry = Geometry,
        FlagMaterial = Appearance,
        FlagEnable = Transform,
        FlagCPGraphicalAttrs = Visibility,
        Position = Transform,
        TransformDirty = Transform,
        eTransform = Transform,
        Translation = Transform,
        UncommittedTransform = Transform,
        Shape = Geometry,
        ShapeChanged = Geometry,
        Text = Geometry,
        Size = Geometry,
        VisibleChanged = Visibility,
        Presence = Visibility,
        StyleAppearance = Appearance,
        Attributes = Appearance,
        DisplayStyle = Appearance,
        Render = Appearance,
        eDisplayFlagPixelScaling = PixelScaling,
        kGraphics = All,
        UpdateGraphics = All,
        ForceUpdate = All,
        StateUpdate = All,
        Edit = All,
        Context = All,
        Graph = All,
        Dependent = 0x2000000,
        ViewChanged = 0x4000000,
        DependentAndViewChanged = Dependent | ViewChanged,
        Visual = 0x8000000,
        Style = 0xA000000,
        Vertices = 0xC000000,
        LineType = 0xE000000,
        LineWeight = LineType,
        LineFormat = LineType,
        FillColor = 0x10000000,
        OverlayFillColor = 0x12000000,
        OnTop = 0x14000000,
        Overlay = OnTop,
        OnTopChanged = OnTop,
        AlwaysOnTop = OnTop,
        OnTopOff = 0x16000000,
        Zoom = 0x18000000,
        Active = 0x1A000000,
        Inactive = 0x1C000000,
        UPDATE_FROM_CHILD = 0x1E000000,

        /// <summary>
        /// Names the dimensions use: a dimension is drawn anew unless only its visibility or
        /// appearance changed.
        /// </summary>
        GeometryAndAttributes = Geometry | Appearance,
        Graphics = All,
        Redraw = All,
        kUpdateFlagModel = All,
        UpdateCullable = All,
        UpdateUncullable = All,
        DirtyCulling = All,
        UpdateModifyExtents = Geometry,
        TemporaryGraphics = Geometry,
        Input = Geometry,
        DirtyPosition = Transform,
        // The names the annotation tools give.
        PositionChanged = Transform,
        kGeometry = Geometry,
        Geometric = Geometry,
        UpdateGeometry = Geometry,
        GeometryChanged = Geometry,
        NodeGraphicsOnly = Geometry,
        ApproximationRebuid = Geometry,
        GraphicPropertiesChanged = Appearance,
        GraphicAttributes = Appearance,
        StyleChanged = Style,
        VisualProperties = Visual,
        CHILD = Child,
        Children = ChildCollection,
        SHAPE_SET = ChildCollection,
        PICKLIST = Pickability,
        Cached = KeyCache,
        CONTEXT_IMPLICIT = All,
        eGraphics = All,
        eModifier = All,
        kDraw = All,
        DirtyDependentData = Dependent,

        /// <summary>
        /// Names the dimension handles use.
        /// </summary>
        UpdateDisplay = All,
        UpdateModelCommand = All,
        Body = Bodies,
        Xform = Transform,
        kGraphicsDataFlag = Geometry,
        kCacheFlag = KeyCache,

        /// <summary>
        /// Names the canvases use: a canvas drawn behind or see-through changes its appearance,
        /// a new picture its content.
        /// </summary>
        UpdateRenderPass = Appearance,
        Image = Content,
        kUpdateGraphics = All,
        kUpdateTransform = Transform,
        ForceFull = All,
        DepthLayer = 0x20000000,
        EnableOrder = 0x22000000,
        Order = 0x24000000,
        IsSwap = 0x26000000,
        PostModificationRequested = 0x28000000,
        NoCategory = 0x2A000000,
    }

    /// <summary>
    /// Timing of updates
    /// </summary>
    public enum UpdateTiming : uint
    {
        /// <summary>
        /// Do not update
        /// </summary>
        None = 0,

        /// <summary>
        /// Before the object is updated in the rendering engine
        /// </summary>
        Before = 1,

        /// <summary>
        /// After the object is updated in the rendering engine
        /// </summary>
        After = 2,

        /// <summary>
        /// Before the others of the same time (the same as Before).
        /// </summary>
        Prior = Before,
    }
}
