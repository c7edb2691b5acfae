/*
 * Holds the display settings of one annotative dimension: its text, line and arrowhead look,
 * units, layering, thickness and halo. Each setting is resolved against the dimension's
 * DimensionStyle. Most getters return the style's value unless the dimension marks that property
 * as overridden or no style exists; in either of those cases the locally stored field is used.
 * Most setters store the field and then mark the property overridden, so later changes to the
 * style no longer reach it. The override flags are kept on the dimension and reached through
 * IsPropertyOverridden and SetPropertyOverridden. Save and Load persist only the raw local fields,
 * and setting the RTF text also pushes it into the dimension's text block through UpdateRTFText.
 */
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using static Autodesk.Catalyst.Components.Display.Geometry.Text;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;
using System;
using System.Drawing;

namespace Autodesk.Catalyst.Novastar.Components.Dimensions.Objects
{
    public class DimensionProperties : StorageObjectIdentified
    {
        /// <summary>
        /// This owner supplies the style handle and the override flags that every resolved getter
        /// depends on. The activation-context constructor leaves it null until Load reads it.
        /// </summary>
        private AnnotativeDimension mDimension;

        /// <summary>
        /// These local values are used whenever no style applies or the property is overridden. The
        /// dimension constructor replaces these initial values with the style's values.
        /// </summary>
        private Point3d mTextPosition = Point3d.kOrigin;
        private string mTextRTFString = string.Empty;

        private Color mDimensionLineColor = Color.Black;

        private Guid mArrowHeadStyle = FilledArrow.gUniqueIdentifier;
        private Color mArrowHeadColor = Color.Black;

        private byte mUnitType = 6;
        private bool mUnitDisplayed = true;
        private byte mUnitPrecision = 2;

        private bool mKeepOnTop = true;

        private float mLineThickness = 1f;

        private bool mHalo = false;
        private float mHaloGap = 1f;
        /// <summary>
        /// One fixed occlusion group id is shared by every instance; it has no setter and is
        /// neither saved nor loaded.
        /// </summary>
        private Guid mHaloGroupID = new Guid("{058B4D90-A51E-438D-B6F7-0B407922D70A}");

        /// <summary>
        /// Padding added around the measured text in UpdateRTFText: it is added twice to the width
        /// but only once to the height.
        /// </summary>
        private const int TEXT_OFFSET = 2;

        /// <summary>
        /// Used by the type-activation path before Load. It leaves mDimension null and keeps every
        /// field at its initializer.
        /// </summary>
        public DimensionProperties(IRegisteredTypeActivationContext context)
          : base(context)
        {
        }

        /// <summary>
        /// The storage provider comes from the dimension. After the dimension and text position are
        /// stored, the fields are seeded from the current style, so a later override starts from
        /// the style's look.
        /// </summary>
        public DimensionProperties(AnnotativeDimension annotativeDimension, Point3d textPosition)
            :base(annotativeDimension._StorageProvider)
        {
            mDimension = annotativeDimension;
            mTextPosition = textPosition;
            
            InitializePropsDefaultValue();
        }

        public Point3d TextPosition
        {
            get { return mTextPosition; }
            set { mTextPosition = value; }
        }

        public string TextRTFString
        {
            get
            {
                // Generated text is used only when the user has not typed their own text, a style
                // exists and the RTF property is not overridden. In that case the measured value,
                // formatted with the resolved precision and unit type, is placed into the style's
                // RTF template.
                if (!mDimension.TextUserOverrided && null != Style && !IsPropertyOverridden(AnnotativeDimension.RTFStringProperty))
                {
                    string content = mDimension.GenerateContent(UnitPrecision, UnitType);
                    return RTFConvertor.ApplyText(Style.TextRTFString, content);
                }

                // Otherwise the stored RTF string is returned unchanged.
                return mTextRTFString;
            }
            set
            {
                if (mTextRTFString != value)
                {
                    // This check is skipped while the dimension is updating its own text, so
                    // regenerated content never counts as a user override.
                    if (null != Style && !mDimension.TextUpdating)
                    {
                        // Both strings carry the same text, taken from the incoming value, so they
                        // differ only in formatting. For example, an incoming 12.50 formatted
                        // unlike the style's template marks the RTF property overridden, while an
                        // incoming string that matches the template's formatting does not.
                        string oldText = RTFConvertor.GetText(value);
                        string oldRTFString = RTFConvertor.ApplyText(Style.TextRTFString, oldText);
                        string newRTFString = RTFConvertor.ApplyText(value, oldText);

                        if (oldRTFString != newRTFString)
                        {
                            SetPropertyOverridden(AnnotativeDimension.RTFStringProperty);
                        }
                    }

                    mTextRTFString = value;                    
                }

                // This runs even when the value is unchanged, because UpdateRTFText itself skips
                // the work when the text block already shows this string.
                UpdateRTFText(value);
            }
        }

        public Color DimensionLineColor
        {
            get 
            {
                // Same pattern as the other style-backed getters. With no style,
                // IsPropertyOverridden returns true, so the local field is returned.
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.LineColorProperty))
                {
                    return Style.DimensionLineColor;
                }

                return mDimensionLineColor; 
            }
            set 
            { 
                // Setting always marks the property overridden, even when the value equals the
                // style's, so the property stops following the style.
                mDimensionLineColor = value;
                SetPropertyOverridden(AnnotativeDimension.LineColorProperty);
            }
        }

        public Guid ArrowHeadStyle
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.ArrowheadStyleProperty))
                {
                    return Style.ArrowHeadStyle;
                }

                return mArrowHeadStyle;
            }
            set 
            { 
                mArrowHeadStyle = value;
                SetPropertyOverridden(AnnotativeDimension.ArrowheadStyleProperty);
            }
        }

        public Color ArrowHeadColor
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.ArrowheadColorProperty))
                {
                    return Style.ArrowHeadColor;
                }

                return mArrowHeadColor;
            }
            set 
            { 
                mArrowHeadColor = value;
                SetPropertyOverridden(AnnotativeDimension.ArrowheadColorProperty);
            }
        }

        public byte UnitType
        {
            get
            {
                // Angle dimensions resolve against the style's angle unit type and angle override
                // flag, and all other dimensions against the linear ones. One stored byte
                // therefore serves whichever kind this dimension is.
                if (null != Style)
                {
                    if (mDimension.UnitType == Autodesk.Catalyst.Components.Framework.Objects.UnitType.Angle)
                    {
                        if (!IsPropertyOverridden(AnnotativeDimension.AngleUnitTypeProperty))
                        {
                            return Style.AngleUnitType;
                        }
                    }
                    else
                    {
                        if (!IsPropertyOverridden(AnnotativeDimension.LinearUnitTypeProperty))
                        {
                            return Style.LinearUnitType;
                        }
                    }
                }

                return mUnitType;
            }
            set 
            { 
                mUnitType = value;
                // The override flag that gets set matches the dimension's kind, mirroring the
                // choice the getter makes.
                string propertyName = AnnotativeDimension.LinearUnitTypeProperty;

                if (Autodesk.Catalyst.Components.Framework.Objects.UnitType.Angle == mDimension.UnitType)
                {
                    propertyName = AnnotativeDimension.AngleUnitTypeProperty;
                }

                SetPropertyOverridden(propertyName);
            }
        }

        public bool UnitDisplayed
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.UnitDisplayedProperty))
                {
                    return Style.UnitDisplayed;
                }

                return mUnitDisplayed;
            }
            set 
            { 
                mUnitDisplayed = value;
                SetPropertyOverridden(AnnotativeDimension.UnitDisplayedProperty);
            }
        }

        public byte UnitPrecision
        {
            get 
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.UnitPrecisionProperty))
                {
                    return Style.UnitPrecision;
                }

                return mUnitPrecision; 
            }
            set 
            { 
                mUnitPrecision = value;
                SetPropertyOverridden(AnnotativeDimension.UnitPrecisionProperty);
            }
        }

        public bool KeepOnTop
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.KeepOnTopProperty))
                {
                    return Style.KeepOnTop;
                }

                return mKeepOnTop;
            }
            set 
            {
                mKeepOnTop = value;
                SetPropertyOverridden(AnnotativeDimension.KeepOnTopProperty);
            }
        }

        public float LineThickness
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.LineThicknessProperty))
                {
                    return Style.LineThickness;
                }

                return mLineThickness;
            }
            set 
            { 
                mLineThickness = value;

                SetPropertyOverridden(AnnotativeDimension.LineThicknessProperty);
            }
        }

        public bool Halo
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.HaloProperty))
                {
                    return Style.Halo;
                }

                return mHalo;
            }
            set { mHalo = value;
                  SetPropertyOverridden(AnnotativeDimension.HaloProperty);
            }
        }

        public float HaloGap
        {
            get
            {
                if (null != Style && !IsPropertyOverridden(AnnotativeDimension.HaloGapProperty))
                {
                    return Style.HaloGap;
                }

                return mHaloGap;
            }
            set { mHaloGap = value;
                 SetPropertyOverridden(AnnotativeDimension.HaloGapProperty);
            }
        }

        public Guid HaloOcclusionGroupID
        {
            get { return mHaloGroupID; }
        }

        /// <summary>
        /// Writes the base data inside a named section, then the dimension reference and the raw
        /// local fields rather than the style-resolved values. The names and order match the
        /// version 1 branch of Load.
        /// </summary>
        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveStorageObject<AnnotativeDimension>("AnnotativeDimension", mDimension);

            context.CurrentStream.SavePoint3d("TextPosition", mTextPosition);
            context.CurrentStream.SaveString("TextRTFString", mTextRTFString);

            context.CurrentStream.SaveColor("DimensionLineColor", mDimensionLineColor);
            context.CurrentStream.SaveGuid("ArrowHeadStyle", mArrowHeadStyle);
            context.CurrentStream.SaveColor("ArrowHeadColor", mArrowHeadColor);

            context.CurrentStream.SaveByte("UnitType", mUnitType);
            context.CurrentStream.SaveBoolean("UnitDisplayed", mUnitDisplayed);
            context.CurrentStream.SaveByte("UnitPrecision", mUnitPrecision);

            context.CurrentStream.SaveBoolean("KeepOnTop", mKeepOnTop);

            context.CurrentStream.SaveFloat("LineThickness", mLineThickness);

            context.CurrentStream.SaveBoolean("Halo", mHalo);
            context.CurrentStream.SaveFloat("HaloGap", mHaloGap);
        }

        public override void Load(IStorageContext context)
        {
            // Only versions 0 and 1 are read. They share the same layout except for the trailing
            // halo entries.
            ulong version = context.CurrentObject.StorageObjectVersion;

            if (0 == version)
            {
                // The base data must be read inside the same named section that Save pushes, or
                // the stream positions would not line up.
                context.CurrentStream.PushBase("StorageObjectIdentified");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadStorageObject<AnnotativeDimension>("AnnotativeDimension", out mDimension);

                context.CurrentStream.LoadPoint3d("TextPosition", out mTextPosition);
                context.CurrentStream.LoadString("TextRTFString", out mTextRTFString);

                context.CurrentStream.LoadColor("DimensionLineColor", out mDimensionLineColor);
                context.CurrentStream.LoadGuid("ArrowHeadStyle", out mArrowHeadStyle);
                context.CurrentStream.LoadColor("ArrowHeadColor", out mArrowHeadColor);

                context.CurrentStream.LoadByte("UnitType", out mUnitType);
                context.CurrentStream.LoadBoolean("UnitDisplayed", out mUnitDisplayed);
                context.CurrentStream.LoadByte("UnitPrecision", out mUnitPrecision);

                context.CurrentStream.LoadBoolean("KeepOnTop", out mKeepOnTop);

                context.CurrentStream.LoadFloat("LineThickness", out mLineThickness);

                // Version 0 streams end before the halo entries, so these fields take the same
                // defaults as the field initializers.
                mHalo = false;
                mHaloGap = 1f;
            }
            else if (1 == version)
            {
                context.CurrentStream.PushBase("StorageObjectIdentified");
                base.Load(context);
                context.CurrentStream.PopBase();

                context.CurrentStream.LoadStorageObject<AnnotativeDimension>("AnnotativeDimension", out mDimension);

                context.CurrentStream.LoadPoint3d("TextPosition", out mTextPosition);
                context.CurrentStream.LoadString("TextRTFString", out mTextRTFString);

                context.CurrentStream.LoadColor("DimensionLineColor", out mDimensionLineColor);
                context.CurrentStream.LoadGuid("ArrowHeadStyle", out mArrowHeadStyle);
                context.CurrentStream.LoadColor("ArrowHeadColor", out mArrowHeadColor);

                context.CurrentStream.LoadByte("UnitType", out mUnitType);
                context.CurrentStream.LoadBoolean("UnitDisplayed", out mUnitDisplayed);
                context.CurrentStream.LoadByte("UnitPrecision", out mUnitPrecision);

                context.CurrentStream.LoadBoolean("KeepOnTop", out mKeepOnTop);

                context.CurrentStream.LoadFloat("LineThickness", out mLineThickness);

                context.CurrentStream.LoadBoolean("Halo", out mHalo);
                context.CurrentStream.LoadFloat("HaloGap", out mHaloGap);
            }
        }

        /// <summary>
        /// Acts only when a text block exists and shows a different message. It then switches the
        /// block to RTF, sets the message and font size, and resizes the envelope to fit the
        /// measured text.
        /// </summary>
        internal void UpdateRTFText(string refText)
        {
            if (null != mDimension.TextBlock && mDimension.TextBlock.Message != refText)
            {
                mDimension.TextBlock.Text.Format = TextFormat.Rtf;
                mDimension.TextBlock.Text.Message = refText;

                float fontSize = RTFConvertor.GetFontSize(refText);
                // The RTF font size is truncated to a whole number; for example, 10.5 becomes 10.
                mDimension.TextBlock.Text.FontSize = (int)fontSize;

                Size textSize = mDimension.TextBlock.Text.ComputeSize();

                // For example, measured text of 100 by 20 gives an envelope of 104 by 22: the
                // width gets padding on both sides, but the height gets only one offset.
                mDimension.TextBlock.Envelope = new Size(textSize.Width + TEXT_OFFSET + TEXT_OFFSET, textSize.Height + TEXT_OFFSET);
            }
        }

        #region private methods

        private void InitializePropsDefaultValue()
        {
            // The style is read once. The seeded RTF string is the style's template with the
            // template's own text put back in.
            DimensionStyle style = Style;

            mTextRTFString = RTFConvertor.ApplyText(style.TextRTFString, RTFConvertor.GetText(style.TextRTFString));
            mDimensionLineColor = style.DimensionLineColor;
            mArrowHeadStyle = style.ArrowHeadStyle;
            mArrowHeadColor = style.ArrowHeadColor;

            // Chooses the angle or linear unit type by the dimension's kind, matching the UnitType
            // getter.
            if (mDimension.UnitType == Autodesk.Catalyst.Components.Framework.Objects.UnitType.Angle)
            {
                mUnitType = style.AngleUnitType;
            }
            else
            {
                mUnitType = style.LinearUnitType;
            }

            mUnitDisplayed = style.UnitDisplayed;
            mUnitPrecision = style.UnitPrecision;
            mKeepOnTop = style.KeepOnTop;
            mLineThickness = style.LineThickness;
            mHalo = style.Halo;
            mHaloGap = style.HaloGap;
        }

        private DimensionStyle Style
        {
            get 
            {
                // Returns null when there is no dimension, no style handle, or the handle's style
                // is not a DimensionStyle. Every caller treats null as a signal to use the local
                // fields.
                if (null == mDimension)
                {
                    return null;
                }

                IStyleHandle handle = mDimension.GetStyleHandle();

                if (null == handle)
                {
                    return null;
                }

                return (handle.Style as DimensionStyle);
            }
        }

        /// <summary>
        /// With no style, every property counts as overridden, which makes each getter fall back to
        /// its local field.
        /// </summary>
        private bool IsPropertyOverridden(string property)
        {
            if (null == Style)
            {
                return true;
            }
            else
            {
                return mDimension.IsNonTraitPropertyOverridden(property);
            }
        }

        /// <summary>
        /// Without a style there is nowhere to record the flag, so setters only store the local
        /// value. The value parameter defaults to true; passing false would let the style's value
        /// apply again.
        /// </summary>
        private void SetPropertyOverridden(string property, bool value = true)
        {
            if (null == Style)
            {
                return;
            }
            else
            {
                mDimension.SetNonTraitPropertyOverridden(property, value);
            }
        }

        #endregion
    }
}
