/*
 * Stands for the trail of one component occurrence, reached by a path and held as both the path
 * and a handle to the occurrence. The trail points themselves live on the occurrence as a trait.
 * Adding or removing a point reads a copy of that list, changes it and writes the whole list back
 * along the same path. The annotation's own look lives in four trait objects that start from the
 * trail style, or from defaults when there is none. These traits are added to the trait dictionary
 * and stored with the annotation.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The trail of a component occurrence: the line along which it was moved away from its place.
    /// The annotation names the occurrence by its path and gives the trail its look (colour,
    /// weight, dashes and halo gap) from the trail style.
    /// </summary>
    public class TrailAnnotation : Annotation, IActionOwner, IDisplayNode, IStyleOwner
    {
        /// <summary>
        /// The path is kept because trait reads and writes on the occurrence go through it.
        /// </summary>
        private PathedObject mPathTargetComponentInstance;
        /// <summary>
        /// Stays null when there is no path, or when the path's object is not a ComponentInstance.
        /// </summary>
        private StorageObjectHandle<ComponentInstance> mTargetComponentInstance;
        /// <summary>
        /// These four traits are null after the activation-context constructor until Load reads
        /// them.
        /// </summary>
        private TrailElbowTraits.ColorTrait mColorTrait;
        private TrailElbowTraits.WeightTrait mWeightTrait;
        private TrailElbowTraits.DashesTrait mDashesTrait;
        private TrailElbowTraits.HaloGapTrait mHaloGapTrait;

        public TrailAnnotation(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A trail of the occurrence at the end of the path, with the look of the trail style.
        /// </summary>
        public TrailAnnotation(ComponentDefinition componentDefinition, PathedObject pathTargetComponentInstance)
            : base(componentDefinition)
        {
            mPathTargetComponentInstance = pathTargetComponentInstance;
            if (pathTargetComponentInstance != null)
            {
                mTargetComponentInstance = pathTargetComponentInstance.Object as ComponentInstance;
            }
            // The style handle comes from the base constructor. Without a trail style the look
            // falls back to black, weight 1.0, no dashes and the halo gap of TrailManager.
            TrailStyle style = StyleHandle == null ? null : StyleHandle.Style as TrailStyle;
            mColorTrait = new TrailElbowTraits.ColorTrait(this, style != null ? style.OutlineColor : Color.Black);
            mWeightTrait = new TrailElbowTraits.WeightTrait(this, style != null ? style.LineWeight : 1.0f);
            mDashesTrait = new TrailElbowTraits.DashesTrait(this, style != null ? style.Dash : 0);
            mHaloGapTrait = new TrailElbowTraits.HaloGapTrait(this, style != null ? style.HaloGap : TrailManager.Instance.HaloGap);
            Halo = TrailManager.Instance.Halo;
            // The name is made unique among the definition's annotations, so componentDefinition
            // must not be null.
            DisplayName = DefaultNameGenerator.GetDefaultName(componentDefinition.Annotations, Properties.Resources.TrailAnnotationDefaultName);
        }

        protected TrailAnnotation(TrailAnnotation trail, bool isTransient)
            : base(trail, isTransient)
        {
            // The copy shares the path and the target occurrence. It gets new trait objects owned
            // by itself, set to the source's current values, so later edits to one do not reach
            // the other.
            mPathTargetComponentInstance = trail.mPathTargetComponentInstance;
            mTargetComponentInstance = trail.TargetComponentInstance;
            mColorTrait = new TrailElbowTraits.ColorTrait(this, trail.Color);
            mWeightTrait = new TrailElbowTraits.WeightTrait(this, trail.Weight);
            mDashesTrait = new TrailElbowTraits.DashesTrait(this, trail.Dashes);
            mHaloGapTrait = new TrailElbowTraits.HaloGapTrait(this, trail.HaloGap);
        }

        /// <summary>
        /// The occurrence whose trail this is.
        /// </summary>
        public ComponentInstance TargetComponentInstance
        {
            get { return mTargetComponentInstance == null ? null : mTargetComponentInstance.Target; }
        }

        /// <summary>
        /// The path from the sheet to the occurrence.
        /// </summary>
        public PathedObject PathTargetComponentInstance
        {
            get { return mPathTargetComponentInstance; }
        }

        public Color Color
        {
            get { return mColorTrait.ActiveValue; }
            // Writes only when the value differs; the other three setters do the same.
            set { if (mColorTrait.ActiveValue != value) mColorTrait.ActiveValue = value; }
        }

        public float Weight
        {
            get { return mWeightTrait.ActiveValue; }
            set { if (mWeightTrait.ActiveValue != value) mWeightTrait.ActiveValue = value; }
        }

        public int Dashes
        {
            get { return mDashesTrait.ActiveValue; }
            set { if (mDashesTrait.ActiveValue != value) mDashesTrait.ActiveValue = value; }
        }

        public float HaloGap
        {
            get { return mHaloGapTrait.ActiveValue; }
            set { if (mHaloGapTrait.ActiveValue != value) mHaloGapTrait.ActiveValue = value; }
        }

        /// <summary>
        /// Bends the trail where the occurrence stands now: its present place becomes the last
        /// point of its trail.
        /// </summary>
        public void AddCurrentPositionAsTrailPoint()
        {
            SequenceList<Matrix3d> points = TrailPoints;
            // Requires a target occurrence. The occurrence's transform, read along the path, is
            // appended to a copy of the points, and the full list is written back. Points [M1, M2]
            // with transform T become [M1, M2, T].
            points.Add((Matrix3d)TargetComponentInstance.GetTraitValue(ComponentInstanceTraitName.Transform, mPathTargetComponentInstance));
            TargetComponentInstance.SetTraitValue(ComponentInstanceTraitName.TrailPoints, mPathTargetComponentInstance, points);
        }

        /// <summary>
        /// Takes the last bend off the trail, if there is one.
        /// </summary>
        public void PopLastTrailPoint()
        {
            SequenceList<Matrix3d> points = TrailPoints;
            // An empty trail is left untouched and nothing is written back.
            if (points.Count == 0)
                return;
            points.RemoveAt(points.Count - 1);
            // [M1, M2, T] becomes [M1, M2] and is written back along the path.
            TargetComponentInstance.SetTraitValue(ComponentInstanceTraitName.TrailPoints, mPathTargetComponentInstance, points);
        }

        /// <summary>
        /// A copy of the points of the occurrence's trail.
        /// </summary>
        private SequenceList<Matrix3d> TrailPoints
        {
            get
            {
                var points = TargetComponentInstance.GetTraitValue(ComponentInstanceTraitName.TrailPoints, mPathTargetComponentInstance) as SequenceList<Matrix3d>;
                // A missing value, or one of another type, reads as an empty list. Otherwise a new
                // list is returned, so changes reach the occurrence only through SetTraitValue.
                return points == null ? new SequenceList<Matrix3d>() : new SequenceList<Matrix3d>(points);
            }
        }

        public override bool ShowInBrowser
        {
            get { return false; }
        }

        public override Annotation CloneForCopy(bool isTransient)
        {
            return new TrailAnnotation(this, isTransient);
        }

        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return TrailAnnotationGraphicsFactory.Instance; }
        }

        public override TraitDictionary Traits
        {
            get
            {
                TraitDictionary traits = base.Traits;
                // A trait is added only when the base dictionary has no entry of its type, so base
                // entries win. Null traits are skipped.
                foreach (ITrait trait in new ITrait[] { mColorTrait, mWeightTrait, mDashesTrait, mHaloGapTrait })
                {
                    if (trait != null && !traits.Contains(trait.Type))
                        traits.Add(trait);
                }
                return traits;
            }
        }

        string IActionOwner.DisplayName
        {
            get { return DisplayName; }
        }

        Bitmap IActionOwner.DisplayImage
        {
            get { return PlugIn.Statics.IconTrail; }
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Annotation");
            base.Save(context);
            context.CurrentStream.PopBase();
            // The path is turned into its storage form before writing. Load reads it back as the
            // same typed form, and the field order must match in both methods.
            context.CurrentStream.SavePathedObject("PathTargetComponentInstance",
                (TypedPathedStorageObject<IStorageObjectIdentified>)PathedStorageObject.FromPathedObject(null, mPathTargetComponentInstance));
            context.CurrentStream.SaveHandle("TargetComponentInstance", mTargetComponentInstance);
            context.CurrentStream.SaveTrait("Color", mColorTrait);
            context.CurrentStream.SaveTrait("Weight", mWeightTrait);
            context.CurrentStream.SaveTrait("Dashes", mDashesTrait);
            context.CurrentStream.SaveTrait("HaloGap", mHaloGapTrait);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Annotation");
            base.Load(context);
            context.CurrentStream.PopBase();
            TypedPathedStorageObject<IStorageObjectIdentified> path;
            context.CurrentStream.LoadPathedObject("PathTargetComponentInstance", out path);
            mPathTargetComponentInstance = path;
            context.CurrentStream.LoadHandle("TargetComponentInstance", out mTargetComponentInstance);
            context.CurrentStream.LoadTrait("Color", out mColorTrait);
            context.CurrentStream.LoadTrait("Weight", out mWeightTrait);
            context.CurrentStream.LoadTrait("Dashes", out mDashesTrait);
            context.CurrentStream.LoadTrait("HaloGap", out mHaloGapTrait);
        }
    }
}
