using System;
using System.Drawing;
using System.Xml;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;
using Resources = Autodesk.Catalyst.Novastar.Components.Dimensions.Properties.Resources;
using UIResources = Autodesk.Catalyst.UI.CommonResources.Properties.Resources;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    /// <summary>
    /// Stores the properties of a Dimension.
    /// </summary>
    public class DimensionStyle : Style
    {
        #region Constants

        /// <summary>
        /// Template passed to String.Format with the text at {0}, so every literal RTF brace is
        /// doubled; a single brace here would make Format throw or misplace the text.
        /// </summary>
        private const string RTF_DEFAULT_STYLE = @"{{\rtf1\ansi\ansicpg1252\uc1\htmautsp\deff2{{\fonttbl{{\f0\fcharset0 Segoe UI;}}{{\f2\fcharset0 Segoe UI;}}}}" +
            @"{{\colortbl\red0\green0\blue0;\red255\green255\blue255;}}\loch\hich\dbch\pard\plain\ltrpar\itap0{{\lang1033\fs18\f2\cf0 \cf0\ql{{\f2 " +
            @"{{\lang1033\ltrch {0}}}\li0\ri0\sa0\sb0\fi0\qc\par}}" + "\r\n" +
            @"}}" + "\r\n" +
            @"}}";

        #endregion Constants

        #region Member Variables

        private bool mHalo = false;
        /// <summary>
        /// Starts as the same format template as RTF_DEFAULT_STYLE; ApplyFontStyles edits this
        /// field in place by ref, so it must stay a field rather than be read through the property.
        /// </summary>
        private string mTextRTFString = @"{{\rtf1\ansi\ansicpg1252\uc1\htmautsp\deff2{{\fonttbl{{\f0\fcharset0 Segoe UI;}}{{\f2\fcharset0 Segoe UI;}}}}" +
            @"{{\colortbl\red0\green0\blue0;\red255\green255\blue255;}}\loch\hich\dbch\pard\plain\ltrpar\itap0{{\lang1033\fs18\f2\cf0 \cf0\ql{{\f2 " +
            @"{{\lang1033\ltrch {0}}}\li0\ri0\sa0\sb0\fi0\qc\par}}" + "\r\n" +
            @"}}" + "\r\n" +
            @"}}";

        private Color mDimensionLineColor = Color.Black;
        private Color mArrowHeadColor = Color.Black;
        private Guid mArrowHeadStyle = FilledArrow.gUniqueIdentifier;
        /// <summary>
        /// Codes 3 to 10 are the linear values GetUnitAndUnitType writes and GetUnitName reads; any
        /// new code must be added to both or it loads silently and shows an empty unit name.
        /// </summary>
        private byte mLinearUnitType = 6; // Linear unit type: inch
        /// <summary>
        /// Only 3 and 4 are recognised by the XML reader and the description.
        /// </summary>
        private byte mAngleUnitType = 3; // Angle unit type: degree
        private bool mUnitDisplayed = true;
        private byte mUnitPrecision = 2;
        private bool mKeepOnTop = true;
        private float mLineThickness = 1f;
        private float mHaloGap = 1f;

        #endregion Member Variables

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionStyle"/> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public DimensionStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DimensionStyle"/> class.
        /// </summary>
        /// <param name="asset">The asset.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        public DimensionStyle(IStyleAsset asset, string name, string description)
            : base(asset, name, description)
        {
            Icon = new Bitmap(Resources.Dimension_Custom);
        }

        #endregion Constructor

        #region DimensionStyle Properties for User

        /// <summary>
        /// Gets or sets the text RTF string.
        /// </summary>
        /// <value>
        /// The text RTF string.
        /// </value>
        public string TextRTFString
        {
            get
            {
                return mTextRTFString;
            }
            set
            {
                mTextRTFString = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the dimension line.
        /// </summary>
        /// <value>
        /// The color of the dimension line.
        /// </value>
        public Color DimensionLineColor
        {
            get
            {
                return mDimensionLineColor;
            }
            set
            {
                mDimensionLineColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the arrow head style.
        /// </summary>
        /// <value>
        /// The arrow head style.
        /// </value>
        public Guid ArrowHeadStyle
        {
            get
            {
                return mArrowHeadStyle;
            }
            set
            {
                mArrowHeadStyle = value;
            }
        }

        /// <summary>
        /// Gets or sets the color of the arrow head.
        /// </summary>
        /// <value>
        /// The color of the arrow head.
        /// </value>
        public Color ArrowHeadColor
        {
            get
            {
                return mArrowHeadColor;
            }
            set
            {
                mArrowHeadColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the linear unit.
        /// </summary>
        /// <value>
        /// The type of the linear unit.
        /// </value>
        public byte LinearUnitType
        {
            get
            {
                return mLinearUnitType;
            }
            set
            {
                mLinearUnitType = value;
            }
        }

        /// <summary>
        /// Gets or sets the type of the angle unit.
        /// </summary>
        /// <value>
        /// The type of the angle unit.
        /// </value>
        public byte AngleUnitType
        {
            get
            {
                return mAngleUnitType;
            }
            set
            {
                mAngleUnitType = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the unit is displayed.
        /// </summary>
        /// <value>
        /// <c>true</c> if unit is displayed; otherwise, <c>false</c>.
        /// </value>
        public bool UnitDisplayed
        {
            get
            {
                return mUnitDisplayed;
            }
            set
            {
                mUnitDisplayed = value;
            }
        }

        /// <summary>
        /// Gets or sets the precision of the unit.
        /// </summary>
        /// <value>
        /// The precision of the unit.
        /// </value>
        public byte UnitPrecision
        {
            get
            {
                return mUnitPrecision;
            }
            set
            {
                mUnitPrecision = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [keeps on top].
        /// </summary>
        /// <value>
        /// <c>true</c> if [keeps on top]; otherwise, <c>false</c>.
        /// </value>
        public bool KeepOnTop
        {
            get
            {
                return mKeepOnTop;
            }
            set
            {
                mKeepOnTop = value;
            }
        }

        /// <summary>
        /// Gets or sets the width of the dimension line.
        /// </summary>
        /// <value>
        /// The width of the dimension line.
        /// </value>
        public float LineThickness
        {
            get
            {
                return mLineThickness;
            }
            set
            {
                mLineThickness = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="DimensionStyle"/> has a halo.
        /// </summary>
        /// <value>
        ///   <c>true</c> if halo; otherwise, <c>false</c>.
        /// </value>
        public bool Halo
        {
            get
            {
                return mHalo;
            }
            set
            {
                mHalo = value;
            }
        }

        /// <summary>
        /// Gets or sets the halo gap.
        /// </summary>
        /// <value>
        /// The halo gap.
        /// </value>
        public float HaloGap
        {
            get
            {
                return mHaloGap;
            }
            set
            {
                mHaloGap = value;
            }
        }

        #endregion DimensionStyle Properties for User

        #region Public Methods

        /// <summary>
        /// Creates a new instance of the style.
        /// </summary>
        /// <param name="asset">The asset that contains the style to be created.</param>
        /// <returns>The new style.</returns>
        protected override Style NewInstance(IStyleAsset asset)
        {
            return new DimensionStyle(asset, DisplayName, Description);
        }

        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new DimensionStyleHandle(provider, this);
        }

        /// <summary>
        /// Copies the settings of the source style.
        /// </summary>
        /// <param name="sourceStyle">The source style.</param>
        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);
            DimensionStyle style = sourceStyle as DimensionStyle;

            if (style != null)
            {
                TextRTFString = style.TextRTFString;
                DimensionLineColor = style.DimensionLineColor;
                ArrowHeadStyle = style.ArrowHeadStyle;
                ArrowHeadColor = style.ArrowHeadColor;
                LinearUnitType = style.LinearUnitType;
                AngleUnitType = style.AngleUnitType;
                UnitDisplayed = style.UnitDisplayed;
                UnitPrecision = style.UnitPrecision;
                KeepOnTop = style.KeepOnTop;
                LineThickness = style.LineThickness;
                Halo = style.Halo;
                HaloGap = style.HaloGap;   
            }
        }

        /// <summary>
        /// Gets the value of the material attribute represented by the reference trait.
        /// </summary>
        /// <param name="referenceTrait">The reference trait.</param>
        /// <returns>
        /// The value of the trait or <c>null</c> if not found.
        /// </returns>
        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            return null;
        }

        /// <summary>
        /// Gets the name of the collection.
        /// </summary>
        /// <value>
        /// The name of the collection.
        /// </value>
        public override string CollectionName
        {
            get
            {
                return Resources.DimensionDefaultName;
            }
        }

        /// <summary>
        /// Determines whether a given attribute is defined in the style.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>If the style has the requested attribute.</returns>
        public override bool HasAttribute(ITraitType type)
        {
            return false;
        }

        public override void LoadDataFromXML(XmlElement element)
        {
            base.LoadDataFromXML(element);

            string outlineColor = element.GetAttribute(Globals.StdAStyle_xmlNameOutlineColor);//字符转成颜色
            if (!string.IsNullOrEmpty(outlineColor))
            {                
                DimensionLineColor = StdStyleReaderUtility.ConvertStringToRGB(outlineColor);                
            }    
            string lineThickness = element.GetAttribute(Globals.StdAStyle_xmlNameOutlineWidth); //线宽
            if (!string.IsNullOrEmpty(lineThickness))
            {
                // Parsed as a float with the invariant culture, so a fractional width such as
                // "1.5" loads as written.
                LineThickness = Convert.ToSingle(lineThickness, System.Globalization.CultureInfo.InvariantCulture);
            }

            string arrowheadStyle = element.GetAttribute(Globals.StdAStyle_xmlNameArrowhead); //箭头样式
            if (!string.IsNullOrEmpty(arrowheadStyle))
            {
                ArrowHeadStyle = StdStyleReaderUtility.ConvertToArrowheadGuid(arrowheadStyle);//字符转成guid
            }
            
            // Font attributes from the element are merged into the RTF template directly, so this
            // runs before UpdateDescription reads TextRTFString.
            StdStyleReaderUtility.ApplyFontStyles(element, ref mTextRTFString);

            string precision = element.GetAttribute(Globals.StdAStyle_xmlNamePrecision);// 小数后有几位
            if (!string.IsNullOrEmpty(precision))
            {
                // Convert.ToByte throws on values outside 0 to 255 or on non-numeric text, which
                // aborts the rest of this load.
                UnitPrecision = Convert.ToByte(precision);
            }
            
            string unitType = element.GetAttribute(Globals.StdAStyle_xmlNameUnitType); //单位类型(角度或线性)
            string unit = element.GetAttribute(Globals.StdAStyle_xmlNameUnit);//单位
            // Both attributes are needed together; a unit without its type, or an unrecognised
            // pair, leaves the current unit codes unchanged.
            if (!string.IsNullOrEmpty(unitType) && !string.IsNullOrEmpty(unit))
            {
                GetUnitAndUnitType(unitType, unit);
            }

            string keepOnTop = element.GetAttribute(Globals.StdAStyle_xmlNameKeepOnTop);
            if (!string.IsNullOrEmpty(keepOnTop))
            {
                // Accepts only "True" or "False" in any case; other text throws FormatException.
                KeepOnTop = Convert.ToBoolean(keepOnTop);
            }
            string haloGap = element.GetAttribute(Globals.StdAStyle_xmlNameHaloGap);
            if (!string.IsNullOrEmpty(haloGap))
            {
                // A zero gap means no halo and leaves the previous HaloGap value in place; any
                // other number, including a negative one, turns the halo on with that gap.
                float halogap = Convert.ToSingle(haloGap, System.Globalization.CultureInfo.InvariantCulture);
                if (halogap != 0)
                {
                    Halo = true;
                    HaloGap = halogap;
                }
                else
                {
                    Halo = false;
                }
            } 
        }
        #endregion Public Methods
        public override void UpdateDescription()
        {
            // Each appended fragment is expected to end with a two character separator; the
            // trailing one is stripped below before the end text is added.
            Description = String.Format(Globals.AStyleDescription_Outline, DimensionLineColor.R,
                DimensionLineColor.G, DimensionLineColor.B, LineThickness);

            Description += StdStyleReaderUtility.GetFontDescriptions(TextRTFString);
            Description += String.Format(Globals.AStyleDescription_Arrowhead, StdStyleReaderUtility.GetArrowheadDisplayName(ArrowHeadStyle));
            Description += GetUnitName();
            Description += String.Format(Globals.AStyleDescription_DimPrecision, UnitPrecision);

            if (Halo)
            {
                Description += String.Format(Globals.AStyleDescription_HaloGap, HaloGap);
            }   

            // removing the last comma.
            Description = Description.Remove(Description.Length - 2, 2);
            Description += Globals.AStyleDescription_End;
        }
        #region StorageObject Overrides

        /// <summary>
        /// Called when the object needs to be saved.  An example of when this would execute would be after an Save As command is issued.
        /// </summary>
        /// <param name="context">The component context mechanism for storage.</param>
        public override void Save(IStorageContext context)
        {
            // The base class fields are written inside their own named scope so Load can read them
            // back under the same scope name.
            context.CurrentStream.PushBase("Style");
            {
                base.Save(context);
            }
            context.CurrentStream.PopBase();

            // Field names and order must match the version 0 branch of Load exactly.
            context.CurrentStream.SaveString("TextRTFString", mTextRTFString);
            context.CurrentStream.SaveColor("DimensionLineColor", mDimensionLineColor);
            context.CurrentStream.SaveGuid("ArrowHeadStyle", mArrowHeadStyle);
            context.CurrentStream.SaveColor("ArrowHeadColor", mArrowHeadColor);
            context.CurrentStream.SaveByte("LinearUnitType", mLinearUnitType);
            context.CurrentStream.SaveByte("AngleUnitType", mAngleUnitType);
            context.CurrentStream.SaveBoolean("UnitDisplayed", mUnitDisplayed);
            context.CurrentStream.SaveByte("UnitPrecision", mUnitPrecision);
            context.CurrentStream.SaveBoolean("KeepOnTop", mKeepOnTop);
            context.CurrentStream.SaveFloat("LineThickness", mLineThickness);
            context.CurrentStream.SaveBoolean("Halo", mHalo);
            context.CurrentStream.SaveFloat("HaloGap", mHaloGap);
        }

        /// <summary>
        /// Initializes the object by depersisting from storage.
        /// </summary>
        /// <param name="context">A storage context.</param>
        public override void Load(IStorageContext context)
        {
            UInt64 savedVersion = context.CurrentObject.StorageObjectVersion;

            // Only version 0 is read; any other saved version leaves every field, and the base
            // state, at its constructor defaults.
            switch (savedVersion)
            {
                case 0:
                    {
                        context.CurrentStream.PushBase("Style");
                        {
                            base.Load(context);
                        }
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadString("TextRTFString", out mTextRTFString);
                        context.CurrentStream.LoadColor("DimensionLineColor", out mDimensionLineColor);
                        context.CurrentStream.LoadGuid("ArrowHeadStyle", out mArrowHeadStyle);
                        context.CurrentStream.LoadColor("ArrowHeadColor", out mArrowHeadColor);
                        context.CurrentStream.LoadByte("LinearUnitType", out mLinearUnitType);
                        context.CurrentStream.LoadByte("AngleUnitType", out mAngleUnitType);
                        context.CurrentStream.LoadBoolean("UnitDisplayed", out mUnitDisplayed);
                        context.CurrentStream.LoadByte("UnitPrecision", out mUnitPrecision);
                        context.CurrentStream.LoadBoolean("KeepOnTop", out mKeepOnTop);
                        context.CurrentStream.LoadFloat("LineThickness", out mLineThickness);
                        context.CurrentStream.LoadBoolean("Halo", out mHalo);
                        context.CurrentStream.LoadFloat("HaloGap", out mHaloGap);
                    }
                    break;
            }
        }
        #endregion

        #region Private Method
        //Get UnitType and  to set UnitType and Angle/LinearUnitType
        private void GetUnitAndUnitType(string unitType, string unit)
        {
            // The type and unit strings are compared case-sensitively; "line" or "IN" are ignored
            // and leave the current code unchanged.
            if (unitType == "Line")
            {
                if (unit == "in")
                {
                    mLinearUnitType = 6;
                }
                else if (unit == "mm")
                {
                    mLinearUnitType = 4;
                }
                else if (unit == "cm")
                {
                    mLinearUnitType = 3;
                }
                else if (unit == "m")
                {
                    mLinearUnitType = 5;
                }
                else if (unit == "ft")
                {
                    mLinearUnitType = 7;
                }
                else if (unit == "yd")
                {
                    mLinearUnitType = 8;
                }
                else if (unit == "um")
                {
                    mLinearUnitType = 9;
                }
                else if (unit == "mil")
                {
                    mLinearUnitType = 10;
                }
            }
            else if (unitType == "Angle")
            {
                if (unit == "deg")
                {
                    mAngleUnitType = 3;
                }
                else if (unit == "rad")
                {
                    mAngleUnitType = 4;
                }
            }
        }
        private string GetUnitName()
        {
             // Stays empty for a code not listed here, so the description then shows no linear
             // unit.
             string linearUnit=string.Empty;    // Linear unit display in dimension style description
             if (mLinearUnitType == 6)
             {
                linearUnit = UIResources.IDS_COMMON_INCH;
             }
             else if (mLinearUnitType == 4)
             {
                linearUnit = UIResources.IDS_COMMON_MM;
             }
             else if (mLinearUnitType == 3)
             {
                linearUnit = UIResources.IDS_COMMON_CM;
             }
             else if (mLinearUnitType == 5)
             {
                linearUnit = UIResources.IDS_COMMON_M;
             }
             else if (mLinearUnitType == 7)
             {
                linearUnit = UIResources.IDS_COMMON_FT;
             }
             else if (mLinearUnitType == 8)
             {
                linearUnit = UIResources.IDS_COMMON_YD;
             }
             else if (mLinearUnitType == 9)
             {
                linearUnit = UIResources.IDS_COMMON_MICRONS;
             }
             else if(mLinearUnitType == 10)
             {
                 linearUnit = UIResources.IDS_COMMON_MIL;
             }
             string angleUnit = string.Empty;// Angle unit display in dimension style description
            if (mAngleUnitType == 3)
            {
                angleUnit = UIResources.IDS_COMMON_DEG;
            }
            else if (mAngleUnitType == 4)
            {
                angleUnit = UIResources.IDS_COMMON_RAD;
            }
            // Both names are always formatted in, even though a single dimension uses either a
            // linear or an angular unit.
            return string.Format(Globals.AStyleDescription_DimUnit, linearUnit,angleUnit);  
        }
        #endregion
    } // class DimensionStyle
} // end namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
