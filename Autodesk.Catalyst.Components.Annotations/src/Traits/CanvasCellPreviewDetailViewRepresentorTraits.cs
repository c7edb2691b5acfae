/*
 * Defines two trait kinds for the canvas cell preview detail view representor: an image trait
 * holding a Bitmap and a snapshot trait holding a TraitLayer. Each pairs a trait-type class, whose
 * one shared static Instance carries an identifier and display name, with a trait class whose Type
 * property returns that Instance and whose newInstance builds a new trait from the current Owner
 * and Value.
 */
using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Traits;

namespace Autodesk.Catalyst.Components.Annotations.Traits
{
    /// <summary>
    /// Holds no members of its own; it only groups the nested trait and trait-type classes by
    /// region.
    /// </summary>
    public class CanvasCellPreviewDetailViewRepresentorTraits
    {
        #region Image

        public class CanvasCellPreviewDetailViewRepresentorImageTraitType : BitmapTraitType
        {
            public CanvasCellPreviewDetailViewRepresentorImageTraitType()
                :
                base("Components-Annotations-CanvasCellPreviewDetailViewRepresentor-Image", "Image")
            {
            }

            /// <summary>
            /// Single shared type object, so every image trait reports the same object from Type.
            /// </summary>
            internal static readonly CanvasCellPreviewDetailViewRepresentorImageTraitType Instance = new CanvasCellPreviewDetailViewRepresentorImageTraitType();
        }

        public class CanvasCellPreviewDetailViewRepresentorImageTrait : BitmapTrait
        {
            /// <summary>
            /// The two constructors mirror the base class: one takes only an activation context,
            /// the other an owner and a Bitmap value, which newInstance relies on.
            /// </summary>
            public CanvasCellPreviewDetailViewRepresentorImageTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public CanvasCellPreviewDetailViewRepresentorImageTrait(ITraitOwner owner, Bitmap value)
                : base(owner, value)
            {
            }

            /// <see cref="Resolvable.newInstance"/>>
            protected override Trait<Bitmap> newInstance()
            {
                // Passes the current Owner and Value through as they are; the Bitmap reference is
                // handed to the new trait and not duplicated here.
                return new CanvasCellPreviewDetailViewRepresentorImageTrait(Owner, Value);
            }

            /// <see cref="Trait.Type"/>
            public override ITraitType Type { get { return CanvasCellPreviewDetailViewRepresentorImageTraitType.Instance; } }
        }

        #endregion

        #region Snapshot

        public class CanvasCellPreviewDetailViewRepresentorSnapshotTraitType : TraitLayerTraitType
        {
            public CanvasCellPreviewDetailViewRepresentorSnapshotTraitType()
                :
                base("Components-Annotations-CanvasCellPreviewDetailViewRepresentor-Snapshot", "Snapshot")
            {
            }

            /// <summary>
            /// Same shared-instance pattern as the image type; the snapshot trait's Type property
            /// returns this object.
            /// </summary>
            internal static readonly CanvasCellPreviewDetailViewRepresentorSnapshotTraitType Instance = new CanvasCellPreviewDetailViewRepresentorSnapshotTraitType();
        }

        public class CanvasCellPreviewDetailViewRepresentorSnapshotTrait : TraitLayerTrait
        {
            public CanvasCellPreviewDetailViewRepresentorSnapshotTrait(IRegisteredTypeActivationContext context)
                : base(context)
            {
            }

            public CanvasCellPreviewDetailViewRepresentorSnapshotTrait(ITraitOwner owner, TraitLayer value)
                : base(owner, value)
            {
            }

            /// <see cref="Resolvable.newInstance"/>>
            protected override Trait<TraitLayer> newInstance()
            {
                // As with the image trait, the new snapshot trait receives this trait's Owner and
                // TraitLayer value unchanged.
                return new CanvasCellPreviewDetailViewRepresentorSnapshotTrait(Owner, Value);
            }

            /// <see cref="Trait.Type"/>
            public override ITraitType Type { get { return CanvasCellPreviewDetailViewRepresentorSnapshotTraitType.Instance; } }
        }

        #endregion
    }
}
