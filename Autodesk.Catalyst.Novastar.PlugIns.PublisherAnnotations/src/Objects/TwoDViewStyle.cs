/*
 * Holds the settings of a 2D annotation view style: a shape identifier and a padding value added
 * to the inherited annotation-style settings such as colours, line weight, halo and on-top.
 * HasAttribute and GetAttributeValue expose those settings as TwoD trait objects by matching the
 * requested trait type against the shared type instances. Values arrive from XML attributes, from
 * CopyFrom or from a storage stream, and UpdateDescription turns them into a readable summary.
 * Save and Load must keep the same order: the base data inside an "AnnotationStyle" base scope,
 * then padding, then the shape guid.
 */
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Traits;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Xml;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects
{
    public class TwoDViewStyle : AnnotationStyle
    {
        public TwoDViewStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public TwoDViewStyle(IStyleAsset provider, string name, string description)
            : base(provider, name, description)
        {
            // The icon is set only by this constructor; the activation-context constructor leaves
            // Icon to the base class.
            Icon = new Bitmap(Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties.Resources.DWG2DBlock_Custom);
        }
        /// <summary>
        /// Starts at 95 and changes only through the Padding setter, CopyFrom, an XML "scale"
        /// attribute or Load.
        /// </summary>
        private int mPadding = 95;
        /// <summary>
        /// Until a shape is assigned, the style points at NoneShape's identifier.
        /// </summary>
        private Guid mShapeGuid = NoneShape.gUniqueIdentifier;

        public System.Guid ShapeGuid
        {
            get
            {
                return this.mShapeGuid;
            }
            set
            {
                this.mShapeGuid = value;
            }
        }

        public int Padding
        {
            get
            {
                return this.mPadding;
            }
            set
            {
                this.mPadding = value;
            }
        }

        public override string CollectionName
        {
            get
            {
                return Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties.Resources.DefaultAcadBlockName;
            }
        }

        /// <summary>
        /// True when the base class supports the type or when it is one of eight TwoD trait types;
        /// because the operands are typed as ITraitType, == compares references, so only the shared
        /// Instance objects match and a separately constructed type object does not.
        /// </summary>
        public override bool HasAttribute(Autodesk.Catalyst.Components.Interfaces.Traits.ITraitType type)
        {
            bool result = base.HasAttribute(type);
            if (type == TwoDTraits.TwoDFillColorTraitType.Instance ||
                type == TwoDTraits.TwoDAlwaysOnTopTraitType.Instance ||
                type == TwoDTraits.TwoDLineColorTraitType.Instance ||
                type == TwoDTraits.TwoDLineWeightTraitType.Instance ||
                type == TwoDTraits.HaloGapTraitType.Instance ||
                type == TwoDTraits.TwoDNoBorderTraitType.Instance ||
                type == TwoDTraits.TwoDPaddingTraitType.Instance ||
                type == TwoDTraits.TwoDShapeGuidTraitType.Instance)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Builds a new trait carrying the reference trait's owner and this style's current value.
        /// The base class is not consulted here, so any type outside the eight listed yields null,
        /// even one that the base HasAttribute reports as supported.
        /// </summary>
        public override Autodesk.Catalyst.Components.Interfaces.Traits.ITrait GetAttributeValue(Autodesk.Catalyst.Components.Interfaces.Traits.ITrait referenceTrait)
        {
            ITrait result = null;
            ITraitType type = referenceTrait.Type;

            if (type == TwoDTraits.TwoDFillColorTraitType.Instance)
            {
                result = new TwoDTraits.TwoDFillColorTrait(referenceTrait.Owner, base.FillColor);
            }
            else if (type == TwoDTraits.TwoDAlwaysOnTopTraitType.Instance)
            {
                result = new TwoDTraits.TwoDAlwaysOnTopTrait(referenceTrait.Owner, base.OnTop);

            }
            else if (type == TwoDTraits.TwoDLineColorTraitType.Instance)
            {
                result = new TwoDTraits.TwoDLineColorTrait(referenceTrait.Owner, base.OutlineColor);

            }
            else if (type == TwoDTraits.TwoDLineWeightTraitType.Instance)
            {
                result = new TwoDTraits.TwoDLineWeightTrait(referenceTrait.Owner, base.LineWeight);
            }
            else if (type == TwoDTraits.HaloGapTraitType.Instance)
            {
                result = new TwoDTraits.HaloGapTrait(referenceTrait.Owner, base.HaloGap);

            }
            else if (type == TwoDTraits.TwoDNoBorderTraitType.Instance)
            {
                result = new TwoDTraits.TwoDNoBorderTrait(referenceTrait.Owner, base.NoBorder);

            }
            else if (type == TwoDTraits.TwoDPaddingTraitType.Instance)
            {
                result = new TwoDTraits.TwoDPaddingTrait(referenceTrait.Owner, this.Padding);

            }
            else if (type == TwoDTraits.TwoDShapeGuidTraitType.Instance)
            {
                result = new TwoDTraits.TwoDShapeGuidTrait(referenceTrait.Owner, this.ShapeGuid);
            }

            return result;
        }

        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new TwoDViewStyleHandle(provider, this);
        }

        /// <summary>
        /// The base copy runs first. The position lock, shape and padding are copied only when the
        /// source is also a TwoDViewStyle; for any other source these keep their current values.
        /// </summary>
        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);

            TwoDViewStyle TwoDStyle = sourceStyle as TwoDViewStyle;
            if (TwoDStyle != null)
            {
                LockPosition = TwoDStyle.LockPosition;
                ShapeGuid = TwoDStyle.ShapeGuid;
                Padding = TwoDStyle.Padding;
            }
        }

        /// <summary>
        /// The new style reuses this style's name and description, but its padding and shape start
        /// from the field defaults (95 and NoneShape) until CopyFrom or Load fills them.
        /// </summary>
        protected override Style NewInstance(IStyleAsset asset)
        {
            return new TwoDViewStyle(asset, DisplayName, Description);
        }

        #region IStdAStyle Members

        public override void LoadDataFromXML(XmlElement element)
        {
            base.LoadDataFromXML(element);

            // Get shape
            string shapeGuidString = element.GetAttribute(Globals.StdAStyle_xmlNameShape);
            // XmlElement.GetAttribute returns an empty string for a missing attribute, so an
            // absent or empty shape leaves ShapeGuid unchanged.
            if (!string.IsNullOrEmpty(shapeGuidString))
            {
                ShapeGuid = StdStyleReaderUtility.ConvertToShapeStyle(shapeGuidString);
            }

            // Set scale
            string scale = element.GetAttribute(Globals.StdAStyle_xmlNameScale);
            if (!string.IsNullOrEmpty(scale))
            {
                // The "scale" attribute feeds padding, the same value UpdateDescription prints as
                // the scale; Convert.ToInt32 throws a FormatException for text that is not a whole
                // number, such as "1.5".
                mPadding = Convert.ToInt32(scale);
            }
        }

        /// <summary>
        /// Appends shape, fill colour, outline with line weight, and scale, then the halo gap only
        /// when Halo is set and the keep-on-top text only when OnTop is set.
        /// </summary>
        public override void UpdateDescription()
        {
            string strShapeName = StdStyleReaderUtility.GetShapeDisplayName(ShapeGuid);
            Description = string.Format(Globals.AStyleDescription_Shape, strShapeName);
            Description = Description + string.Format(Globals.AStyleDescription_FillColor, FillColor.R, FillColor.G, FillColor.B);
            Description = Description + string.Format(Globals.AStyleDescription_Outline, OutlineColor.R, OutlineColor.G, OutlineColor.B, LineWeight);
            Description = Description + string.Format(Globals.AStyleDescription_Scale, this.Padding);
            if (Halo)
            {
                Description = Description + string.Format(Globals.AStyleDescription_HaloGap, HaloGap);
            }
            if (OnTop)
            {
                Description = Description + Globals.AStyleDescription_KeepOnTop;
            }

            // Drops the last two characters of whichever fragment was appended last, whether
            // scale, halo gap or keep-on-top, before adding the ending text; this throws if
            // Description is shorter than two characters.
            Description = Description.Remove(Description.Length - 2, 2);
            Description = Description + Globals.AStyleDescription_End;
        }
        #endregion IStdAStyle Members

        #region IStorageAsset Members

        /// <summary>
        /// Saves the target view style to the storage context.
        /// </summary>
        /// <param name="context">The storage context.</param>
        public override void Save(IStorageContext context)
        {
            // The base state is written inside an "AnnotationStyle" base scope, and the scope is
            // popped before Padding and Guid are written, so they sit at this class's level. Load
            // reads in the same order.
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveInt32("Padding", this.mPadding);
            context.CurrentStream.SaveGuid("Guid", this.mShapeGuid);
        }

        /// <summary>
        /// Loads the target view style from the storage context.
        /// </summary>
        /// <param name="context">The storage context.</param>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Values are read straight into the fields, bypassing the property setters.
            context.CurrentStream.LoadInt32("Padding", out this.mPadding);
            context.CurrentStream.LoadGuid("Guid", out this.mShapeGuid);
        }

        #endregion IStorageAsset Members
    }

}
