/*
 * Declares three 3D point traits for a leader (start, end and middle), each a pair of a Point3d
 * trait type with a unique key and a trait class reporting that type. Every type is one shared
 * Instance. newInstance builds a new trait of the same class with the same owner and point, so
 * copies keep their concrete class. There is a context constructor for registered-type activation
 * and an owner constructor that takes the point.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Traits.LeaderTraits
{
    public class StartPointTraitType : Point3dTraitType
    {
        internal StartPointTraitType()
            : base("Components-Annotations-Leader-StartPoint", "StartPoint")
        {
        }

        /// <summary>
        /// Built once when the class is first used; all start-point traits return this same object
        /// as their Type.
        /// </summary>
        internal static StartPointTraitType Instance = new StartPointTraitType();
    }

    public class StartPointTrait : Point3dTrait
    {
        public StartPointTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Points are Point3d values; nothing here checks or relates them to the end or middle
        /// points.
        /// </summary>
        public StartPointTrait(ITraitOwner owner, Point3d value)
            : base(owner, value)
        {
        }

        protected override Trait<Point3d> newInstance()
        {
            return new StartPointTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return StartPointTraitType.Instance; }
        }
    }

    public class EndPointTraitType : Point3dTraitType
    {
        internal EndPointTraitType()
            : base("Components-Annotations-Leader-EndPoint", "EndPoint")
        {
        }

        /// <summary>
        /// A distinct key from the start point, although the base type and value type are the same.
        /// </summary>
        internal static EndPointTraitType Instance = new EndPointTraitType();
    }

    public class EndPointTrait : Point3dTrait
    {
        public EndPointTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public EndPointTrait(ITraitOwner owner, Point3d value)
            : base(owner, value)
        {
        }

        protected override Trait<Point3d> newInstance()
        {
            // The copy holds the same point value and owner.
            return new EndPointTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return EndPointTraitType.Instance; }
        }
    }

    /// <summary>
    /// The third point shares Point3dTraitType with the other two and differs only by key and name.
    /// </summary>
    public class MiddlePointTraitType : Point3dTraitType
    {
        internal MiddlePointTraitType()
            : base("Components-Annotations-Leader-MiddlePoint", "MiddlePoint")
        {
        }

        internal static MiddlePointTraitType Instance = new MiddlePointTraitType();
    }

    public class MiddlePointTrait : Point3dTrait
    {
        public MiddlePointTrait(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public MiddlePointTrait(ITraitOwner owner, Point3d value)
            : base(owner, value)
        {
        }

        protected override Trait<Point3d> newInstance()
        {
            return new MiddlePointTrait(base.Owner, base.Value);
        }

        public override ITraitType Type
        {
            get { return MiddlePointTraitType.Instance; }
        }
    }
}
