/*
 * Defines the trait kinds a table annotation can carry, each as a pair of nested classes. One
 * class describes the kind: it derives from a typed trait-type base, passes a qualified name and a
 * short label to that base, and keeps one shared object in a static Instance field. The other
 * class holds a value of that kind for an owner and reports the shared descriptor through its Type
 * property. Its newInstance override builds a duplicate with the same owner through the (owner,
 * value) constructor. The container class holds no state; every pair stands on its own.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    /// <summary>
    /// Only a namespace for the nested trait pairs. It has no fields, and no nested class refers to
    /// it.
    /// </summary>
    public class TableAnnotationTraits
    {
        /// <summary>
        /// An empty constructor; nothing here needs setup.
        /// </summary>
        public TableAnnotationTraits()
        {
        }

        #region Trait Layout

        /// <summary>
        /// Describes the layout trait kind. It derives from the plain TraitType because its value
        /// is a TableAnnotationLayout object, not one of the typed bases used below.
        /// </summary>
        public class TableAnnotationLayoutTraitType : TraitType
        {
            /// <summary>
            /// The first argument is the qualified name, with a
            /// "Components-Annotations-TableAnnotation-" prefix, and the second is the short label.
            /// Every pair in this class follows the same pattern.
            /// </summary>
            public TableAnnotationLayoutTraitType() : base("Components-Annotations-TableAnnotation-Layout", "Layout")
            {
            }

            /// <summary>
            /// Made once, when the class is first used, by the static field initializer. Every
            /// layout trait returns this same object from Type, so all of them report one shared
            /// descriptor.
            /// </summary>
            internal static TableAnnotationLayoutTraitType Instance = new TableAnnotationLayoutTraitType();
        }

        /// <summary>
        /// Holds the layout for one owner, using the generic Trait base with TableAnnotationLayout
        /// as its value type.
        /// </summary>
        public class TableAnnotationLayoutTrait : Trait<TableAnnotationLayout>
        {
            /// <summary>
            /// The constructor for activation through a registered-type context. Owner and value
            /// are set up by the base from that context, not here.
            /// </summary>
            public TableAnnotationLayoutTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            /// <summary>
            /// The constructor newInstance uses. It binds the trait directly to an owner and a
            /// starting layout.
            /// </summary>
            public TableAnnotationLayoutTrait(ITraitOwner owner, TableAnnotationLayout value) : base(owner, value)
            {
            }

            /// <summary>
            /// Duplicates the trait for the same Owner. Here the value passed on is a newly
            /// constructed layout, not the current object itself.
            /// </summary>
            protected override Trait<TableAnnotationLayout> newInstance()
            {
                // Because `new TableAnnotationLayout(...)` is called with the current value, the
                // duplicate never holds the same layout reference as this trait. Changing one
                // trait's layout object afterwards leaves the other's alone.
                return new TableAnnotationLayoutTrait(Owner, new TableAnnotationLayout(base.Value));
            }

            /// <summary>
            /// Returns the shared descriptor, not a new one, so the kind is the same for every
            /// layout trait.
            /// </summary>
            public override ITraitType Type => TableAnnotationLayoutTraitType.Instance;
        }

        #endregion

        #region Trait FillColor

        /// <summary>
        /// The fill colour kind builds on ColorTraitType. Its constructor is internal, so only this
        /// assembly can create another descriptor besides Instance.
        /// </summary>
        public class TableAnnotationFillColorTraitType : ColorTraitType
        {
            internal TableAnnotationFillColorTraitType() : base("Components-Annotations-TableAnnotation-FillColor", "FillColor")
            {
            }

            internal static TableAnnotationFillColorTraitType Instance = new TableAnnotationFillColorTraitType();
        }

        /// <summary>
        /// Reuses FillColorTrait for colour storage and only binds it to the table annotation's own
        /// kind.
        /// </summary>
        public class TableAnnotationFillColorTrait : FillColorTrait
        {
            public TableAnnotationFillColorTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationFillColorTrait(ITraitOwner owner, Color value) : base(owner, value)
            {
            }

            protected override Trait<Color> newInstance()
            {
                // Color from System.Drawing is a struct, so passing Value gives the duplicate its
                // own copy.
                return new TableAnnotationFillColorTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationFillColorTraitType.Instance;
        }

        #endregion

        #region Trait LineColor

        /// <summary>
        /// The line colour kind mirrors the fill colour one, with its own qualified name so the two
        /// colours stay separate kinds.
        /// </summary>
        public class TableAnnotationLineColorTraitType : ColorTraitType
        {
            internal TableAnnotationLineColorTraitType() : base("Components-Annotations-TableAnnotation-LineColor", "LineColor")
            {
            }

            internal static TableAnnotationLineColorTraitType Instance = new TableAnnotationLineColorTraitType();
        }

        /// <summary>
        /// Reuses LineColorTrait for colour storage and reports the line colour descriptor through
        /// Type.
        /// </summary>
        public class TableAnnotationLineColorTrait : LineColorTrait
        {
            public TableAnnotationLineColorTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationLineColorTrait(ITraitOwner owner, Color value) : base(owner, value)
            {
            }

            protected override Trait<Color> newInstance()
            {
                return new TableAnnotationLineColorTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationLineColorTraitType.Instance;
        }

        #endregion

        #region Trait LineWeight

        /// <summary>
        /// The line weight kind holds a float. It is internal to construct, like the two colour
        /// kinds.
        /// </summary>
        public class TableAnnotationLineWeightTraitType : FloatTraitType
        {
            internal TableAnnotationLineWeightTraitType() : base("Components-Annotations-TableAnnotation-LineWeight", "LineWeight")
            {
            }

            internal static TableAnnotationLineWeightTraitType Instance = new TableAnnotationLineWeightTraitType();
        }

        /// <summary>
        /// Stores the weight as a float through FloatTrait. No range is enforced here, so zero or
        /// negative weights pass through unchanged.
        /// </summary>
        public class TableAnnotationLineWeightTrait : FloatTrait
        {
            public TableAnnotationLineWeightTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationLineWeightTrait(ITraitOwner owner, float value) : base(owner, value)
            {
            }

            protected override Trait<float> newInstance()
            {
                // A float is copied by value, so the duplicate is independent of this trait.
                return new TableAnnotationLineWeightTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationLineWeightTraitType.Instance;
        }

        #endregion

        #region Trait AlwaysOnTop

        /// <summary>
        /// A bool trait kind. Unlike the colour and weight kinds, its constructor is public, though
        /// its Instance field is still internal.
        /// </summary>
        public class TableAnnotationAlwaysOnTopTraitType : BoolTraitType
        {
            public TableAnnotationAlwaysOnTopTraitType() : base("Components-Annotations-TableAnnotation-AlwaysOnTop", "AlwaysOnTop")
            {
            }

            internal static TableAnnotationAlwaysOnTopTraitType Instance = new TableAnnotationAlwaysOnTopTraitType();
        }

        /// <summary>
        /// Holds the flag through BoolTrait. Duplicating it copies the bool as is.
        /// </summary>
        public class TableAnnotationAlwaysOnTopTrait : BoolTrait
        {
            public TableAnnotationAlwaysOnTopTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationAlwaysOnTopTrait(ITraitOwner owner, bool value) : base(owner, value)
            {
            }

            protected override Trait<bool> newInstance()
            {
                return new TableAnnotationAlwaysOnTopTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationAlwaysOnTopTraitType.Instance;
        }

        #endregion

        #region Trait PublishOffCanvas

        public class TableAnnotationPublishOffCanvasTraitType : BoolTraitType
        {
            /// <summary>
            /// The second argument, "Publish Off Canvas", contains spaces, while the qualified name
            /// in the first argument does not.
            /// </summary>
            public TableAnnotationPublishOffCanvasTraitType() : base("Components-Annotations-TableAnnotation-PublishOffCanvas", "Publish Off Canvas")
            {
            }

            /// <summary>
            /// This Instance is public, so code outside the assembly can reach this descriptor
            /// directly. The same holds for the position, column height, size scale and dock area
            /// kinds.
            /// </summary>
            public static TableAnnotationPublishOffCanvasTraitType Instance = new TableAnnotationPublishOffCanvasTraitType();
        }

        public class TableAnnotationPublishOffCanvasTrait : BoolTrait
        {
            public TableAnnotationPublishOffCanvasTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationPublishOffCanvasTrait(ITraitOwner owner, bool value) : base(owner, value)
            {
            }

            protected override Trait<bool> newInstance()
            {
                return new TableAnnotationPublishOffCanvasTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationPublishOffCanvasTraitType.Instance;
        }

        #endregion

        #region Trait Position
        /// <summary>
        /// The position kind builds on Point2dTraitType, with the point type from the Core.Math
        /// namespace.
        /// </summary>
        public class TableAnnotationPositionTraitType : Point2dTraitType
        {
            public TableAnnotationPositionTraitType() : base("Components-Annotations-TableAnnotation-Position", "Position")
            {
            }

            public static TableAnnotationPositionTraitType Instance = new TableAnnotationPositionTraitType();
        }

        /// <summary>
        /// Holds the annotation position as a Point2d. newInstance passes it along unchanged to the
        /// duplicate.
        /// </summary>
        public class TableAnnotationPositionTrait : Point2dTrait
        {
            public TableAnnotationPositionTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationPositionTrait(ITraitOwner owner, Point2d value) : base(owner, value)
            {
            }

            protected override Trait<Point2d> newInstance()
            {
                return new TableAnnotationPositionTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationPositionTraitType.Instance;
        }

        #endregion

        #region Trait ColumnHeight

        /// <summary>
        /// A float kind for column height, set up the same way as line weight but with a public
        /// Instance.
        /// </summary>
        public class TableAnnotationColumnHeightTraitType : FloatTraitType
        {
            public TableAnnotationColumnHeightTraitType() : base("Components-Annotations-TableAnnotation-ColumnHeight", "ColumnHeight")
            {
            }

            public static TableAnnotationColumnHeightTraitType Instance = new TableAnnotationColumnHeightTraitType();
        }

        /// <summary>
        /// Stores the height through FloatTrait. As with line weight, no range is enforced here, so
        /// zero or negative heights pass through unchanged.
        /// </summary>
        public class TableAnnotationColumnHeightTrait : FloatTrait
        {
            public TableAnnotationColumnHeightTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationColumnHeightTrait(ITraitOwner owner, float value) : base(owner, value)
            {
            }

            protected override Trait<float> newInstance()
            {
                return new TableAnnotationColumnHeightTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationColumnHeightTraitType.Instance;
        }

        #endregion

        #region Trait SizeScale

        /// <summary>
        /// The size scale kind uses SizeFTraitType, so both dimensions are floats. This differs
        /// from the dock area below, which uses whole-number Size.
        /// </summary>
        public class TableAnnotationSizeScaleTraitType : SizeFTraitType
        {
            public TableAnnotationSizeScaleTraitType() : base("Components-Annotations-TableAnnotation-SizeScale", "SizeScale")
            {
            }

            public static TableAnnotationSizeScaleTraitType Instance = new TableAnnotationSizeScaleTraitType();
        }

        public class TableAnnotationSizeScaleTrait : SizeFTrait
        {
            public TableAnnotationSizeScaleTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationSizeScaleTrait(ITraitOwner owner, SizeF value) : base(owner, value)
            {
            }

            protected override Trait<SizeF> newInstance()
            {
                // base.Value and Value name the same property here. The SizeF struct is copied
                // into the duplicate.
                return new TableAnnotationSizeScaleTrait(Owner, base.Value);
            }

            public override ITraitType Type => TableAnnotationSizeScaleTraitType.Instance;
        }

        #endregion

        #region Trait DockArea

        /// <summary>
        /// The dock area kind uses SizeTraitType, so its width and height are integers.
        /// </summary>
        public class TableAnnotationDockAreaTraitType : SizeTraitType
        {
            public TableAnnotationDockAreaTraitType() : base("Components-Annotations-TableAnnotation-DockArea", "DockArea")
            {
            }

            public static TableAnnotationDockAreaTraitType Instance = new TableAnnotationDockAreaTraitType();
        }

        /// <summary>
        /// Holds the dock area as a System.Drawing Size. Because Size is a struct, the duplicate
        /// gets its own copy.
        /// </summary>
        public class TableAnnotationDockAreaTrait : SizeTrait
        {
            public TableAnnotationDockAreaTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationDockAreaTrait(ITraitOwner owner, Size value) : base(owner, value)
            {
            }

            protected override Trait<Size> newInstance()
            {
                return new TableAnnotationDockAreaTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationDockAreaTraitType.Instance;
        }

        #endregion

        #region Trait ThumbnailProperties

        /// <summary>
        /// Like the layout kind, this one derives from the plain TraitType, because its value is a
        /// TableAnnotationThumbnailProperties object.
        /// </summary>
        public class TableAnnotationThumbnailPropertiesTraitType : TraitType
        {
            public TableAnnotationThumbnailPropertiesTraitType() : base("Components-Annotations-TableAnnotation-ThumbnailProperties", "ThumbnailProperties")
            {
            }

            internal static TableAnnotationThumbnailPropertiesTraitType Instance = new TableAnnotationThumbnailPropertiesTraitType();
        }

        /// <summary>
        /// Holds the thumbnail settings for one owner using the generic Trait base.
        /// </summary>
        public class TableAnnotationThumbnailPropertiesTrait : Trait<TableAnnotationThumbnailProperties>
        {
            public TableAnnotationThumbnailPropertiesTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationThumbnailPropertiesTrait(ITraitOwner owner, TableAnnotationThumbnailProperties value) : base(owner, value)
            {
            }

            protected override Trait<TableAnnotationThumbnailProperties> newInstance()
            {
                // Unlike the layout trait, this passes Value as is instead of constructing a new
                // object around it.
                return new TableAnnotationThumbnailPropertiesTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationThumbnailPropertiesTraitType.Instance;
        }

        #endregion

        #region Trait PageIndex

        /// <summary>
        /// An int kind for the page index, built on IntTraitType, with an internal Instance.
        /// </summary>
        public class TableAnnotationPageIndexTraitType : IntTraitType
        {
            public TableAnnotationPageIndexTraitType() : base("Components-Annotations-TableAnnotation-PageIndex", "PageIndex")
            {
            }

            internal static TableAnnotationPageIndexTraitType Instance = new TableAnnotationPageIndexTraitType();
        }

        /// <summary>
        /// Stores the page index through IntTrait. No bounds are checked here, so negative values
        /// are accepted as given.
        /// </summary>
        public class TableAnnotationPageIndexTrait : IntTrait
        {
            public TableAnnotationPageIndexTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationPageIndexTrait(ITraitOwner owner, int value) : base(owner, value)
            {
            }

            protected override Trait<int> newInstance()
            {
                return new TableAnnotationPageIndexTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationPageIndexTraitType.Instance;
        }

        #endregion

        #region Trait DisplayRowCount

        public class TableAnnotationDisplayRowCountTraitType : TraitType
        {
            public TableAnnotationDisplayRowCountTraitType() : base("Components-Annotations-TableAnnotation-DisplayRowCount", "DisplayRowCount")
            {
            }

            internal static TableAnnotationDisplayRowCountTraitType Instance = new TableAnnotationDisplayRowCountTraitType();
        }

        /// <summary>
        /// Stores the row count as an int through IntTrait and reports the descriptor above, which
        /// derives from the plain TraitType.
        /// </summary>
        public class TableAnnotationDisplayRowCountTrait : IntTrait
        {
            public TableAnnotationDisplayRowCountTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public TableAnnotationDisplayRowCountTrait(ITraitOwner owner, int value) : base(owner, value)
            {
            }

            protected override Trait<int> newInstance()
            {
                // The int is copied by value into the duplicate, which has the same Owner.
                return new TableAnnotationDisplayRowCountTrait(Owner, Value);
            }

            public override ITraitType Type => TableAnnotationDisplayRowCountTraitType.Instance;
        }

        #endregion

        #region Trait HaloGap

        /// <summary>
        /// The halo gap kind, a float. Its class names have no TableAnnotation prefix, and its
        /// qualified name is passed exactly as written.
        /// </summary>
        public class HaloGapTraitType : FloatTraitType
        {
            public HaloGapTraitType() : base("Components-Annotation-TableAnnotation-HaloGap", "HaloGap")
            {
            }

            /// <summary>
            /// The shared descriptor, created once by the static field initializer. HaloGapTrait
            /// returns it from its Type property.
            /// </summary>
            internal static HaloGapTraitType Instance = new HaloGapTraitType();
        }

        /// <summary>
        /// Stores the gap as a float through FloatTrait, with the same two constructors as the
        /// other traits.
        /// </summary>
        public class HaloGapTrait : FloatTrait
        {
            public HaloGapTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }
            public HaloGapTrait(ITraitOwner owner, float value) : base(owner, value)
            {
            }

            protected override Trait<float> newInstance()
            {
                // Duplicates the trait for the same owner and copies the float value.
                return new HaloGapTrait(Owner, Value);
            }

            public override ITraitType Type => HaloGapTraitType.Instance;
        }

        #endregion

    }
}
