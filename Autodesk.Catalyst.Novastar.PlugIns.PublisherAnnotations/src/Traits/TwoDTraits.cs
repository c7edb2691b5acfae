/*
 * Defines trait classes for 2D annotations, each paired with a type class. The trait holds a typed
 * value (bool, int, float, Guid, Color, Size or Point3d) for an owner, and its type carries a
 * "Components-Annotations-TwoD-..." identifier and a short name. Every trait's Type property
 * returns the static Instance of its type class. newInstance returns a new trait of the same class
 * with the same owner and value. TwoDViewStyle matches requested types by reference against these
 * Instance fields, so each Instance object is what identifies its kind of trait.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Core.Math;
using System;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits
{
    /// <summary>
    /// Acts only as a container for the nested trait and type classes and has no state of its own.
    /// </summary>
    public class TwoDTraits
    {
        public TwoDTraits()
        {
        }

        #region TwoDPositionTrait

        /// <summary>
        /// Holds a Point3d position; Type reports TwoDPositionTraitType rather than whatever type
        /// the Point3dTrait base would report.
        /// </summary>
        public class TwoDPositionTrait : Point3dTrait
        {
            public TwoDPositionTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDPositionTrait(ITraitOwner owner, Point3d value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDPositionTraitType.Instance; 
                }
            }

            /// <summary>
            /// Builds a new trait of this class with the same owner and value; the other trait
            /// classes below follow this pattern for their own value kinds.
            /// </summary>
            protected override Trait<Point3d> newInstance()
            {
                return new TwoDTraits.TwoDPositionTrait(Owner, Value);
            }
        }

        /// <summary>
        /// The position trait holds a Point3d, and its type derives from Point3dTraitType; any code
        /// that reads the value kind from the type sees a Point3d kind here.
        /// </summary>
        public class TwoDPositionTraitType : Point3dTraitType
        {
            /// <summary>
            /// The shared static object that Type returns; it is created when the class is first
            /// initialized, and reference comparisons elsewhere depend on it being that same
            /// object.
            /// </summary>
            internal static TwoDPositionTraitType Instance = new TwoDPositionTraitType();

            public TwoDPositionTraitType() : 
                base("Components-Annotations-TwoD-Position", "Position")
            {
            }
        }

        #endregion

        #region TwoDAlwaysOnTopTrait

        /// <summary>
        /// Holds a bool for the always-on-top setting; TwoDViewStyle fills it from its OnTop value.
        /// </summary>
        public class TwoDAlwaysOnTopTrait : BoolTrait
        {
            public TwoDAlwaysOnTopTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDAlwaysOnTopTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDAlwaysOnTopTraitType.Instance;
                }
            }

            protected override Trait<bool> newInstance()
            {
                return new TwoDTraits.TwoDAlwaysOnTopTrait(Owner, Value);
            }
        }

        public class TwoDAlwaysOnTopTraitType : BoolTraitType
        {
            internal static TwoDAlwaysOnTopTraitType Instance = new TwoDAlwaysOnTopTraitType();

            public TwoDAlwaysOnTopTraitType()
                : base("Components-Annotations-TwoD-AlwaysOnTop", "AlwaysOnTop")
            {
            }
        }

        #endregion

        #region TwoDConstantSizeTrait

        /// <summary>
        /// Holds a bool under its own type identifier; it follows the same owner and value pattern
        /// as the other bool traits.
        /// </summary>
        public class TwoDConstantSizeTrait : BoolTrait
        {
            public TwoDConstantSizeTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDConstantSizeTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDConstantSizeTraitType.Instance;
                }
            }

            protected override Trait<bool> newInstance()
            {
                return new TwoDTraits.TwoDConstantSizeTrait(Owner, Value);
            }
        }

        public class TwoDConstantSizeTraitType : BoolTraitType
        {
            internal static TwoDConstantSizeTraitType Instance = new TwoDConstantSizeTraitType();

            public TwoDConstantSizeTraitType()
                : base("Components-Annotations-TwoD-ConstantSize", "ConstantSize")
            {
            }
        }

        #endregion

        #region TwoDBoundingBoxTrait

        /// <summary>
        /// Holds a Size rather than a point pair, so the box carries only a width and height.
        /// </summary>
        public class TwoDBoundingBoxTrait : BoundingBoxTrait
        {
            public TwoDBoundingBoxTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDBoundingBoxTrait(ITraitOwner owner, Size value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDBoundingBoxTraitType.Instance;
                }
            }

            protected override Trait<Size> newInstance()
            {
                return new TwoDTraits.TwoDBoundingBoxTrait(Owner, Value);
            }
        }
        /// <summary>
        /// Derives from BoundingBoxTraitType but uses its own identifier, so it is distinct from
        /// the inscribed box type below.
        /// </summary>
        public class TwoDBoundingBoxTraitType : BoundingBoxTraitType
        {
            internal static TwoDBoundingBoxTraitType Instance = new TwoDBoundingBoxTraitType();

            public TwoDBoundingBoxTraitType() : base("Components-Annotations-TwoD-BoundingBox", "BoundingBox")
            {
            }
        }

        #endregion

        #region TwoDInscribedBoundingBoxTrait

        /// <summary>
        /// Also holds a Size but reports a separate type, so the two box sizes can be told apart by
        /// their type object.
        /// </summary>
        public class TwoDInscribedBoundingBoxTrait : BoundingBoxTrait
        {
            public TwoDInscribedBoundingBoxTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDInscribedBoundingBoxTrait(ITraitOwner owner, Size value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDInscribedBoundingBoxTraitType.Instance;
                }
            }

            protected override Trait<Size> newInstance()
            {
                return new TwoDTraits.TwoDInscribedBoundingBoxTrait(Owner, Value);
            }
        }
        public class TwoDInscribedBoundingBoxTraitType : BoundingBoxTraitType
        {
            internal static TwoDInscribedBoundingBoxTraitType Instance = new TwoDInscribedBoundingBoxTraitType();

            public TwoDInscribedBoundingBoxTraitType() : base("Components-Annotations-TwoD-InscribedBoundingBox", "InscribedBoundingBox")
            {
            }
        }

        #endregion

        #region TwoDFillColorTrait
        /// <summary>
        /// Derives from FillColorTrait, while its type derives from ColorTraitType. TwoDViewStyle
        /// fills it from the inherited FillColor.
        /// </summary>
        public class TwoDFillColorTrait : FillColorTrait
        {
            public TwoDFillColorTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public TwoDFillColorTrait(ITraitOwner owner, Color value) : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDFillColorTraitType.Instance;
                }
            }

            protected override Trait<Color> newInstance()
            {
                return new TwoDTraits.TwoDFillColorTrait(base.Owner, base.Value);
            }
        }
        public class TwoDFillColorTraitType : ColorTraitType
        {
            internal static TwoDFillColorTraitType Instance = new TwoDFillColorTraitType();

            /// <summary>
            /// The constructor is internal, like those of the line colour and line weight types, so
            /// code outside the assembly cannot create a second instance of this type.
            /// </summary>
            internal TwoDFillColorTraitType() : base("Components-Annotations-TwoD-FillColor", "FillColor")
            {
            }
        }

        #endregion

        #region TwoDLineColorTrait

        /// <summary>
        /// Holds a Color; TwoDViewStyle fills it from the inherited OutlineColor.
        /// </summary>
        public class TwoDLineColorTrait : LineColorTrait
        {
            public TwoDLineColorTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDLineColorTrait(ITraitOwner owner, Color value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDLineColorTraitType.Instance;
                }
            }

            protected override Trait<Color> newInstance()
            {
                return new TwoDTraits.TwoDLineColorTrait(base.Owner, base.Value);
            }
        }

        public class TwoDLineColorTraitType : ColorTraitType
        {
            internal static TwoDLineColorTraitType Instance = new TwoDLineColorTraitType();

            internal TwoDLineColorTraitType()
                : base("Components-Annotations-TwoD-LineColor", "LineColor")
            {
            }
        }
        #endregion

        #region TwoDLineWeightTrait

        /// <summary>
        /// Holds a float; TwoDViewStyle fills it from the inherited LineWeight.
        /// </summary>
        public class TwoDLineWeightTrait : FloatTrait
        {
            public TwoDLineWeightTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDLineWeightTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDLineWeightTraitType.Instance;
                }
            }

            protected override Trait<float> newInstance()
            {
                return new TwoDTraits.TwoDLineWeightTrait(base.Owner, base.Value);
            }
        }

        public class TwoDLineWeightTraitType : FloatTraitType
        {
            internal static TwoDLineWeightTraitType Instance = new TwoDLineWeightTraitType();
            
            internal TwoDLineWeightTraitType()
                : base("Components-Annotations-TwoD-LineWeight", "LineWeight")
            {
            }
        }
        #endregion

        #region TwoDNoBorderTrait

        /// <summary>
        /// Holds a bool; TwoDViewStyle fills it from the inherited NoBorder.
        /// </summary>
        public class TwoDNoBorderTrait : BoolTrait
        {
            public TwoDNoBorderTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDNoBorderTrait(ITraitOwner owner, bool value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDNoBorderTraitType.Instance;
                }
            }

            protected override Trait<bool> newInstance()
            {
                return new TwoDTraits.TwoDNoBorderTrait(base.Owner, base.Value);
            }
        }

        public class TwoDNoBorderTraitType : BoolTraitType
        {
            internal static TwoDNoBorderTraitType Instance = new TwoDNoBorderTraitType();

            public TwoDNoBorderTraitType()
                : base("Components-Annotations-TwoD-NoBorderTrait", "NoBorderTrait")
            {
            }
        }

        #endregion

        #region TwoDPaddingTrait

        /// <summary>
        /// Holds an int; TwoDViewStyle fills it from its Padding, which defaults to 95.
        /// </summary>
        public class TwoDPaddingTrait : IntTrait
        {
            public TwoDPaddingTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public TwoDPaddingTrait(ITraitOwner owner, int value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDPaddingTraitType.Instance;
                }
            }

            protected override Trait<int> newInstance()
            {
                return new TwoDTraits.TwoDPaddingTrait(base.Owner, base.Value);
            }
        }

        /// <summary>
        /// The padding trait holds an int, and its type derives from IntTraitType; any code that
        /// reads the value kind from the type sees an int kind.
        /// </summary>
        public class TwoDPaddingTraitType : IntTraitType
        {
            internal static TwoDPaddingTraitType Instance = new TwoDPaddingTraitType();

            public TwoDPaddingTraitType()
                : base("Components-Annotations-TwoD-PaddingTrait", "PaddingTrait")
            {
            }
        }

        #endregion

        #region TwoDShapeGuidTrait

        /// <summary>
        /// Holds a Guid; TwoDViewStyle fills it from its ShapeGuid, which starts as NoneShape's
        /// identifier.
        /// </summary>
        public class TwoDShapeGuidTrait : GuidTrait
        {
            public TwoDShapeGuidTrait(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            public TwoDShapeGuidTrait(ITraitOwner owner, Guid value) : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.TwoDShapeGuidTraitType.Instance;
                }
            }

            protected override Trait<Guid> newInstance()
            {
                return new TwoDTraits.TwoDShapeGuidTrait(base.Owner, base.Value);
            }
        }

        public class TwoDShapeGuidTraitType : GuidTraitType
        {
            internal static TwoDShapeGuidTraitType Instance = new TwoDShapeGuidTraitType();

            public TwoDShapeGuidTraitType() : base("Components-Annotations-TwoD-ShapeGuidTrait", "ShapeGuidTrait")
            {
            }
        }

        #endregion

        #region HaloGapTrait

        /// <summary>
        /// Holds a float; TwoDViewStyle fills it from the inherited HaloGap whether or not Halo is
        /// set.
        /// </summary>
        public class HaloGapTrait : FloatTrait
        {
            public HaloGapTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public HaloGapTrait(ITraitOwner owner, float value)
                : base(owner, value)
            {
            }

            public override ITraitType Type
            {
                get
                {
                    return TwoDTraits.HaloGapTraitType.Instance;
                }
            }

            protected override Trait<float> newInstance()
            {
                return new TwoDTraits.HaloGapTrait(base.Owner, base.Value);
            }
        }

        public class HaloGapTraitType : FloatTraitType
        {
            internal static HaloGapTraitType Instance = new HaloGapTraitType();

            /// <summary>
            /// Uses the same TwoD identifier prefix as the other types, even though the class name
            /// lacks the TwoD prefix.
            /// </summary>
            public HaloGapTraitType()
                : base("Components-Annotations-TwoD-HaloGapTrait", "HaloGapTrait")
            {
            }
        }

        #endregion
    }

}
