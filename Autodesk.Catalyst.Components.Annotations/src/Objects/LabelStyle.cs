/*
 * Holds the label-specific parts of an annotation style: the shape's Guid, the RTF text, auto-fit
 * and a fixed bounding size, on top of the colors, line weight and other settings inherited from
 * AnnotationStyle. HasAttribute and GetAttributeValue answer label trait types with new trait
 * objects built from the style's current values. CopyFrom, LoadDataFromXML and Load fill those
 * values from another style, a standard-style XML element or storage, and UpdateDescription
 * composes a readable summary from them. Save writes the AnnotationStyle section followed by the
 * label fields, and Load reads them back according to the stored version.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Shapes.Objects;
using LabelTraits = Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class LabelStyle : AnnotationStyle
    {
        #region Static members

        /// <summary>
        /// Must stay declared before RTF_DEFAULT: static field initializers run in textual order,
        /// so GetDefaultRTF would otherwise see a null DEFAULT_TEXT.
        /// </summary>
        private static readonly string DEFAULT_TEXT = Properties.Resources.DefaultText;

        private static string GetDefaultRTF()
        {
            // The RTF template has a single {0} slot; RTFConvertor.ApplyText receives it together
            // with DEFAULT_TEXT to produce the default label text.
            return RTFConvertor.ApplyText(
                @"{{\rtf1\ansi\ansicpg1252\uc1\htmautsp\deff2{{\fonttbl{{\f0\fcharset0 Segoe UI;}}{{\f2\fcharset0 Segoe UI;}}}}{{\colortbl\red0\green0\blue0;\red255\green255\blue255;}}\loch\hich\dbch\pard\plain\ltrpar\itap0{{\lang1033\fs18\f2\cf0 \cf0\ql{{\f2 {{\lang2052\ltrch {0}}}\li0\ri0\sa0\sb0\fi0\qc\par}}
}}
}}", DEFAULT_TEXT);
        }

        /// <summary>
        /// Computed once when the class is initialized and used as the starting RTF text of every
        /// new LabelStyle.
        /// </summary>
        private static readonly string RTF_DEFAULT = GetDefaultRTF();

        #endregion

        #region Private Member Data

        private bool autoFit = true;
        /// <summary>
        /// New styles start as rectangles that auto-fit, with the default RTF and an empty size,
        /// until they are loaded or copied.
        /// </summary>
        private Guid shapeGuid = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Rectangle.gUniqueIdentifier;
        private string rtfString = RTF_DEFAULT;
        /// <summary>
        /// Size.Empty is 0 by 0; it is also the value kept when the stored version has no size.
        /// </summary>
        private System.Drawing.Size size = System.Drawing.Size.Empty;

        #endregion

        #region Constructors

        public LabelStyle(Interfaces.Types.IRegisteredTypeActivationContext context) : base(context) { }

        public LabelStyle(IStyleAsset provider, string name, string description) : base(provider, name, description)
        {
            // Default the label icon.
            Icon = new System.Drawing.Bitmap(Properties.Resources.Label_Custom);
        }

        #endregion

        #region Public External Member Data

        public Guid ShapeGuid
        {
            get { return shapeGuid; }
            set { shapeGuid = value; }
        }

        public string RTFString
        {
            get { return rtfString; }
            set { rtfString = value; }
        }

        public bool AutoFit
        {
            get { return autoFit; }
            set { autoFit = value; }
        }

        public System.Drawing.Size BoundingBoxSize
        {
            get { return size; }
            set { size = value; }
        }

        #region Style trait overrides

        public override bool HasAttribute(ITraitType type)
        {
            bool rValue = base.HasAttribute(type);
            // Adds nine label trait types to whatever AnnotationStyle already reports.
            if (type == LabelTraits.LabelFillColorTraitType.Instance
                || type == LabelTraits.LabelAlwaysOnTopTraitType.Instance
                || type == LabelTraits.LabelLineColorTraitType.Instance
                || type == LabelTraits.LabelLineWeightTraitType.Instance
                || type == LabelTraits.HaloGapTraitType.Instance
                || type == LabelTraits.LabelNoBorderTraitType.Instance
                || type == LabelTraits.LabelAutoFitTraitType.Instance
                || type == LabelTraits.LabelShapeGuidTraitType.Instance
                || type == LabelTraits.LabelRTFStringTraitType.Instance)
            {
                rValue = true;
            }
            return rValue;
        }

        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            // Each known label trait type is answered by a new trait for the requesting owner
            // carrying the matching style value; any other type returns null without asking the
            // base class.
            ITrait rTrait = null;
            ITraitType type = referenceTrait.Type;
            if (type == LabelTraits.LabelFillColorTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelFillColorTrait(referenceTrait.Owner, FillColor);
            }
            else if (type == LabelTraits.LabelAlwaysOnTopTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelAlwaysOnTopTrait(referenceTrait.Owner, OnTop);
            }
            else if (type == LabelTraits.LabelLineColorTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelLineColorTrait(referenceTrait.Owner, OutlineColor);
            }
            else if(type == LabelTraits.LabelLineWeightTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelLineWeightTrait(referenceTrait.Owner, LineWeight);
            }
            else if(type == LabelTraits.HaloGapTraitType.Instance)
            {
                rTrait = new LabelTraits.HaloGapTrait(referenceTrait.Owner, HaloGap);
            }
            else if(type == LabelTraits.LabelNoBorderTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelNoBorderTrait(referenceTrait.Owner, NoBorder);
            }
            else if(type == LabelTraits.LabelAutoFitTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelAutoFitTrait(referenceTrait.Owner, AutoFit);
            }
            else if (type == LabelTraits.LabelShapeGuidTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelShapeGuidTrait(referenceTrait.Owner, ShapeGuid);
            }
            else if (type == LabelTraits.LabelRTFStringTraitType.Instance)
            {
                rTrait = new LabelTraits.LabelRTFStringTrait(referenceTrait.Owner, RTFString);
            }
            return rTrait;
        }

        #endregion

        #endregion

        #region Public Members

        
        public override string CollectionName
        {
            get
            {
                return Properties.Resources.LabelDefaultName;
            }
        }

        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new LabelStyleHandle(provider, this);
        }
        
        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);

            // A source that is not a LabelStyle has only its base fields copied.
            LabelStyle sourceLabelStyle = sourceStyle as LabelStyle;

            if (sourceLabelStyle != null)
            {
                // LockPosition is copied here along with the label fields, and BoundingBoxSize is
                // copied even when AutoFit is true.
                LockPosition = sourceLabelStyle.LockPosition;
                ShapeGuid = sourceLabelStyle.ShapeGuid;
                RTFString = sourceLabelStyle.RTFString;
                AutoFit = sourceLabelStyle.AutoFit;
                BoundingBoxSize = sourceLabelStyle.BoundingBoxSize;
            }
        }

        protected override Style NewInstance(IStyleAsset asset)
        {
            // Creates a plain LabelStyle with the label icon; ImageLabelStyle overrides this to
            // create its own type.
            return new LabelStyle(asset, DisplayName, Description);
        }
        
        public override void LoadDataFromXML(System.Xml.XmlElement element)
        {
            base.LoadDataFromXML(element);

            string shape = element.GetAttribute(Interfaces.PlugIn.Globals.StdAStyle_xmlNameShape);
            // An absent or empty shape attribute keeps the current ShapeGuid.
            if (!(string.IsNullOrEmpty(shape)))
            {
                ShapeGuid = StdStyleReaderUtility.ConvertToShapeStyle(shape);
            }

            // rtfString is passed by reference so that font settings from the element can replace
            // the stored RTF text.
            StdStyleReaderUtility.ApplyFontStyles(element, ref rtfString);

            string autosize = element.GetAttribute(Interfaces.PlugIn.Globals.StdAStyle_xmlNameAutosize);
            // Size is read only when auto-size is present and false: autosize "false" with a size
            // attribute sets AutoFit false and replaces size, while a missing autosize leaves both
            // as they were. Convert.ToBoolean accepts only true or false, in any case, and throws
            // FormatException otherwise.
            if (!(string.IsNullOrEmpty(autosize)))
            {
                this.AutoFit = Convert.ToBoolean(autosize);

                if (!AutoFit)
                {
                    string strSize = element.GetAttribute(Interfaces.PlugIn.Globals.StdAStyle_xmlNameSize);
                    if (!(string.IsNullOrEmpty(strSize)))
                    {
                        this.size = StdStyleReaderUtility.ConvertStringToSize(strSize);
                    }
                }
            }
        }
        
        public override void UpdateDescription()
        {
            // Pieces are appended in a fixed order (shape, fill, outline, fonts, then auto-size),
            // after which the base UpdateDescription runs on the text built so far, before the
            // final trim.
            string shapeStyleName = StdStyleReaderUtility.GetShapeDisplayName(this.ShapeGuid);
            Description = string.Format(Interfaces.PlugIn.Globals.AStyleDescription_Shape, shapeStyleName);

            Description += string.Format(Interfaces.PlugIn.Globals.AStyleDescription_FillColor, FillColor.R, FillColor.G, FillColor.B);

            Description += string.Format(Interfaces.PlugIn.Globals.AStyleDescription_Outline, OutlineColor.R, OutlineColor.G, OutlineColor.B, LineWeight);

            Description += StdStyleReaderUtility.GetFontDescriptions(this.RTFString);

            if (AutoFit)
            {
                Description += Interfaces.PlugIn.Globals.AStyleDescription_AutoSize;
            }

            base.UpdateDescription();

            //Remove trailing comma and whitespace
            Description = Description.Remove(Description.Length - 2, 2);

            // The closing text is appended after the last two characters are cut; Remove throws if
            // Description is shorter than two characters at that point.
            Description += Interfaces.PlugIn.Globals.AStyleDescription_End;
        }

        public override void Save(IStorageContext context)
        {
            // The AnnotationStyle section is written first, then the label fields in the order
            // AutoFit, Guid, RTFString, Size; Load reads the same names back.
            context.CurrentStream.PushBase("AnnotationStyle");

            base.Save(context);

            context.CurrentStream.PopBase();

            context.CurrentStream.SaveBoolean("AutoFit", this.autoFit);
            context.CurrentStream.SaveGuid("Guid", this.shapeGuid);
            context.CurrentStream.SaveString("RTFString", this.rtfString);
            context.CurrentStream.SaveSize("Size", this.size);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotationStyle");

            base.Load(context);

            context.CurrentStream.PopBase();

            PlugIn.Globals.RegisteredTypeVersions.LabelStyle thisVersion = (PlugIn.Globals.RegisteredTypeVersions.LabelStyle)context.CurrentObject.StorageObjectVersion;

            // A version other than Initial or AddSize reads no label fields, so they keep their
            // initializer defaults.
            switch (thisVersion)
            {
                case PlugIn.Globals.RegisteredTypeVersions.LabelStyle.Initial:
                    {
                        context.CurrentStream.LoadBoolean("AutoFit", out this.autoFit);
                        context.CurrentStream.LoadGuid("Guid", out this.shapeGuid);
                        context.CurrentStream.LoadString("RTFString", out this.rtfString);

                        // Initial data has no stored size, so the size is reset to empty.
                        this.size = System.Drawing.Size.Empty;
                    }
                    break;
                case PlugIn.Globals.RegisteredTypeVersions.LabelStyle.AddSize:
                    {
                        context.CurrentStream.LoadBoolean("AutoFit", out this.autoFit);
                        context.CurrentStream.LoadGuid("Guid", out this.shapeGuid);
                        context.CurrentStream.LoadString("RTFString", out this.rtfString);
                        // AddSize adds the Size entry after the three fields it shares with
                        // Initial.
                        context.CurrentStream.LoadSize("Size", out this.size);
                    }
                    break;
            }
        }
        
        #endregion
    }
}
