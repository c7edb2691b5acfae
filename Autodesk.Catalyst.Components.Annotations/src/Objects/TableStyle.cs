/*
 * Describes a table style, with its fill colour, line colour, line weight, always-on-top flag and
 * halo gap. It answers trait queries for these five trait types and builds its description text
 * from them. Its storage holds only the base annotation style data.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using static Autodesk.Catalyst.Components.Annotations.Traits.TableAnnotationTraits;
using Globals = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The style of tables (parts lists): their fill, their lines and their halo.
    /// </summary>
    public class TableStyle : AnnotationStyle
    {
        public TableStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TableStyle(IStyleAsset styleAsset, string name, string description)
            : base(styleAsset, name, description)
        {
            // The icon is a new Bitmap made from the resource image.
            Icon = new Bitmap(Properties.Resources.PartList_Custom);
        }

        public override bool HasAttribute(ITraitType type)
        {
            // Claims the five table trait types, and otherwise whatever the base style claims.
            return type == TableAnnotationFillColorTraitType.Instance || type == TableAnnotationLineColorTraitType.Instance
                || type == TableAnnotationLineWeightTraitType.Instance || type == TableAnnotationAlwaysOnTopTraitType.Instance
                || type == HaloGapTraitType.Instance || base.HasAttribute(type);
        }

        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            // Each claimed type gets a new trait owned by the reference trait's owner and holding
            // this style's current value. Any other type returns null.
            ITraitType type = referenceTrait.Type;
            if (type == TableAnnotationFillColorTraitType.Instance)
                return new TableAnnotationFillColorTrait(referenceTrait.Owner, FillColor);
            if (type == TableAnnotationLineColorTraitType.Instance)
                return new TableAnnotationLineColorTrait(referenceTrait.Owner, OutlineColor);
            if (type == TableAnnotationLineWeightTraitType.Instance)
                return new TableAnnotationLineWeightTrait(referenceTrait.Owner, LineWeight);
            if (type == TableAnnotationAlwaysOnTopTraitType.Instance)
                return new TableAnnotationAlwaysOnTopTrait(referenceTrait.Owner, OnTop);
            if (type == HaloGapTraitType.Instance)
                return new HaloGapTrait(referenceTrait.Owner, HaloGap);
            return null;
        }

        public override string CollectionName
        {
            get { return Properties.Resources.TableStyleCollectionName; }
        }

        /// <summary>
        /// Gives a table-specific handle that binds this style to the given storage provider.
        /// </summary>
        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new TableStyleHandle(provider, this);
        }

        protected override Style NewInstance(IStyleAsset styleAsset)
        {
            // A fresh style for another asset, carrying the same display name and description.
            return new TableStyle(styleAsset, DisplayName, Description);
        }

        public override void UpdateDescription()
        {
            // Colours are written as their separate R, G and B components. The outline part also
            // takes the line weight.
            Description = string.Format(Globals.AStyleDescription_FillColor, FillColor.R, FillColor.G, FillColor.B);
            Description += string.Format(Globals.AStyleDescription_Outline, OutlineColor.R, OutlineColor.G, OutlineColor.B, LineWeight);
            // The halo gap appears only when the halo is on, and the keep-on-top text only when
            // OnTop is set.
            if (Halo)
                Description += string.Format(Globals.AStyleDescription_HaloGap, HaloGap);
            if (OnTop)
                Description += Globals.AStyleDescription_KeepOnTop;
            // Cuts the last two characters of the built text before the closing part is added. The
            // text must be at least two characters long here, or Remove throws.
            Description = Description.Remove(Description.Length - 2, 2);
            Description += Globals.AStyleDescription_End;
        }

        public override void Save(IStorageContext context)
        {
            // Only the base style data is stored, nested under the base name, and Load reads it
            // the same way.
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
