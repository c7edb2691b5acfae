/*
 * Holds the default settings for callouts and hands them out as traits. HasAttribute reports the
 * eleven callout trait types this style can answer, and GetAttributeValue builds a trait of the
 * requested type for the reference trait's owner, filled from the style's current value. The same
 * settings move in three other ways: CopyFrom copies them between styles, Save and Load pass them
 * through a storage stream with the base-class data nested under an "AnnotationStyle" scope, and
 * LoadDataFromXML reads them from a style element, after which UpdateDescription can append a
 * readable summary. Load branches on the stored object version, so data saved before the size
 * existed still reads.
 */
using System;
using System.Drawing;
using System.Xml;
using static Autodesk.Catalyst.Components.Annotations.Traits.CalloutTraits;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Utils;
using Autodesk.Catalyst.Components.Shapes.Objects.Arrowheads;
using Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes;
using AnnotationGlobals = Autodesk.Catalyst.Components.Annotations.PlugIn.Globals;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// This class defines a template of Callout.  
    /// It contains a set of properties of Callout.
    /// </summary>
    public class CalloutStyle : AnnotationStyle
    {
        /// <summary>
        /// Static initializers run in textual order, so this field must stay above RTF_DEFAULT; if
        /// it were moved below, GetDefaultRTF would read null.
        /// </summary>
        private static readonly string DEFAULT_TEXT = Properties.Resources.DefaultText;
        /// <summary>
        /// Built once and then used as the starting RTF for every instance through mRTFString.
        /// </summary>
        private static readonly string RTF_DEFAULT = GetDefaultRTF();

        private bool mAutoFit = true;
        /// <summary>
        /// New callout styles start with the rectangle shape and a filled arrow on a simple-line
        /// leader.
        /// </summary>
        private Guid mShapeGuid = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Rectangle.gUniqueIdentifier;
        private string mRTFString = RTF_DEFAULT;
        private Guid mArrowHeadGuid = FilledArrow.gUniqueIdentifier;
        private LeaderType mLeaderType = LeaderType.SimpleLine;
        /// <summary>
        /// Size.Empty (0 by 0) means no fixed size. Load resets to it for data saved before the
        /// size key existed, and LoadDataFromXML replaces it only when autosize is off.
        /// </summary>
        private Size mSize = Size.Empty;

        /// <summary>
        /// Intialization from the trait creation process, or StorageCreator.
        /// </summary>
        /// <param name="context">Registered type activation context.</param>
        public CalloutStyle(IRegisteredTypeActivationContext context) : base(context)
        {
        }

        /// <summary>
        /// Use this constructor to create new callout style templates.       
        /// </summary>
        /// <param name="styleAsset">style asset.</param>
        /// <param name="name">Style name.</param>
        /// <param name="description">Style description.</param>
        public CalloutStyle(IStyleAsset styleAsset, string name, string description)
            : base(styleAsset, name, description)
        {
            // Only this constructor sets Icon; the activation-context constructor leaves it as the
            // base class has it.
            Icon = new Bitmap(Properties.Resources.Callout_Custom);
        }

        /// <summary>
        /// Shape Guid associated with this style.  Set to Rectangle by default.
        /// </summary>
        public Guid ShapeGuid
        {
            get { return mShapeGuid; }
            set { mShapeGuid = value; }
        }

        /// <summary>
        /// RTF String associated with this style.
        /// </summary>
        public string RTFString
        {
            get { return mRTFString; }
            set { mRTFString = value; }
        }

        /// <summary>
        /// Auto fit flag style.
        /// </summary>
        public bool AutoFit
        {
            get { return mAutoFit; }
            set { mAutoFit = value; }
        }

        /// <summary>
        /// ArrowHead Guid associated with this style.
        /// </summary>
        public Guid ArrowHeadGuid
        {
            get { return mArrowHeadGuid; }
            set { mArrowHeadGuid = value; }
        }

        /// <summary>
        /// Leader type associated with this style.
        /// </summary>
        public LeaderType LeaderType
        {
            get { return mLeaderType; }
            set { mLeaderType = value; }
        }

        /// <summary>
        /// Bounding box size (if not speciifed it will be calculated
        /// automatically.
        /// </summary>
        public Size BoundingBoxSize
        {
            get { return mSize; }
            set { mSize = value; }
        }

        /// <summary>
        /// Query if this style contains a specific attribute or not.
        /// </summary>
        /// <param name="type">Trait type.</param>
        /// <returns>True if this attribute is recorded in this style.</returns>
        public override bool HasAttribute(ITraitType type)
        {
            // The base result is kept and can only be widened: a type the base already reports
            // stays true, and the eleven callout trait types below are added. They are compared by
            // reference against their singleton Instance objects, and the list must stay in step
            // with the branches in GetAttributeValue.
            var hasAttr = base.HasAttribute(type);
            if (type == CalloutFillColorTraitType.Instance
                || type == CalloutAlwaysOnTopTraitType.Instance
                || type == CalloutLineColorTraitType.Instance
                || type == CalloutLineWeightTraitType.Instance
                || type == HaloGapTraitType.Instance 
                || type == CalloutNoBorderTraitType.Instance
                || type == CalloutAutoFitTraitType.Instance
                || type == CalloutShapeGuidTraitType.Instance
                || type == CalloutRTFStringTraitType.Instance
                || type == CalloutArrowHeadGuidTraitType.Instance
                || type == CalloutLeaderTypeTraitType.Instance
                )
            {
                hasAttr = true;
            }           
            return hasAttr;
        }

        /// <summary>
        /// Create instance of the style attribute according the trait name.
        /// </summary>
        /// <param name="referenceTrait">Reference trait instance</param>
        /// <returns>New style attribute instance.</returns>
        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            // Returns null for any type other than the eleven handled here; unlike HasAttribute,
            // this method does not ask the base class.
            ITrait styleAttr = null;
            var refTraitType = referenceTrait.Type;
            // Each branch wraps the style's current value in a new trait for the reference trait's
            // owner. For example, a CalloutAutoFitTrait request on a style whose AutoFit is false
            // yields a new trait carrying false. Fill colour, on-top, line colour, line weight,
            // halo gap and no-border come from inherited members.
            if (refTraitType ==  CalloutFillColorTraitType.Instance)
            {
                styleAttr = new CalloutFillColorTrait(referenceTrait.Owner, FillColor);
            }
            else if (refTraitType == CalloutAlwaysOnTopTraitType.Instance)
            {
                styleAttr = new CalloutAlwaysOnTopTrait(referenceTrait.Owner, OnTop);
            }
            else if (refTraitType == CalloutLineColorTraitType.Instance)
            {
                styleAttr = new CalloutLineColorTrait(referenceTrait.Owner, OutlineColor);
            }
            else if (refTraitType == CalloutLineWeightTraitType.Instance)
            {
                styleAttr = new CalloutLineWeightTrait(referenceTrait.Owner, LineWeight);
            }
            else if (refTraitType == HaloGapTraitType.Instance)
            {
                styleAttr = new HaloGapTrait(referenceTrait.Owner, HaloGap);
            }
            else if (refTraitType == CalloutNoBorderTraitType.Instance)
            {
                styleAttr = new CalloutNoBorderTrait(referenceTrait.Owner, NoBorder);
            }
            else if (refTraitType == CalloutAutoFitTraitType.Instance)
            {
                styleAttr = new CalloutAutoFitTrait(referenceTrait.Owner, AutoFit);
            }
            else if (refTraitType == CalloutShapeGuidTraitType.Instance)
            {
                styleAttr = new CalloutShapeGuidTrait(referenceTrait.Owner, ShapeGuid);
            }
            else if (refTraitType == CalloutRTFStringTraitType.Instance)
            {
                styleAttr = new CalloutRTFStringTrait(referenceTrait.Owner, RTFString);
            }
            else if (refTraitType == CalloutArrowHeadGuidTraitType.Instance)
            {
                styleAttr = new CalloutArrowHeadGuidTrait(referenceTrait.Owner, ArrowHeadGuid);
            }
            else if (refTraitType == CalloutLeaderTypeTraitType.Instance)
            {
                styleAttr = new CalloutLeaderTypeTrait(referenceTrait.Owner, LeaderType);
            }
            return styleAttr;
        }

        /// <summary>
        /// The name is read from the localized resources on every get.
        /// </summary>
        public override string CollectionName 
        {
            get {
                return Properties.Resources.CalloutDefaultName;
            }
        }

        /// <summary>
        /// Creates a handle for this callout style.
        /// </summary>
        /// <param name="provider">storage provider.</param>
        /// <returns>handle for CalloutStyle.</returns>
        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            // The handle is given both the storage provider and this instance.
            return new CalloutStyleHandle(provider, this);
        }

        public override void CopyFrom(Style sourceStyle)
        {
            // Base members are copied first. The callout fields follow only when the source is
            // itself a CalloutStyle, so any other Style leaves them unchanged. LockPosition is
            // inherited but is also copied here.
            base.CopyFrom(sourceStyle);
            var calloutStyle = sourceStyle as CalloutStyle;
            if (calloutStyle != null)
            {
                LockPosition = calloutStyle.LockPosition;
                ShapeGuid = calloutStyle.ShapeGuid;
                RTFString = calloutStyle.RTFString;
                AutoFit = calloutStyle.AutoFit;
                ArrowHeadGuid = calloutStyle.ArrowHeadGuid;
                LeaderType = calloutStyle.LeaderType;
                BoundingBoxSize = calloutStyle.BoundingBoxSize;
            }
        }
        protected override Style NewInstance(IStyleAsset styleAsset)
        {
            // Goes through the asset constructor, so the new style gets the callout icon and this
            // style's name and description; every other field starts from its default.
            return new CalloutStyle(styleAsset, DisplayName, Description);
        }

        #region STD A related...

        public override void LoadDataFromXML(XmlElement element)
        {
            //Name and description are loaded by the base class
            base.LoadDataFromXML(element);
            // XmlElement.GetAttribute returns an empty string for a missing attribute. Each
            // setting below is therefore replaced only when its attribute is present and
            // non-empty; otherwise the current value stays.
            var attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameShape);
            if (!string.IsNullOrEmpty(attributeString))
            {
                ShapeGuid = StdStyleReaderUtility.ConvertToShapeStyle(attributeString);
            }
            
            //Load RTFString
            StdStyleReaderUtility.ApplyFontStyles(element, ref mRTFString);

            //Load ArrowHeadGuid
            attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameArrowhead);
            if (!string.IsNullOrEmpty(attributeString))
            {
                ArrowHeadGuid = StdStyleReaderUtility.ConvertToArrowheadGuid(attributeString); ;
            }
            
            //Load leader
            attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameLeader);
            if (!string.IsNullOrEmpty(attributeString))
            {
                // ApplyCalloutLeaderType ignores names it does not know, which leaves the current
                // leader type in place.
                ApplyCalloutLeaderType(attributeString);
            }
            
            //Load autosize
            attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameAutosize);
            if (!string.IsNullOrEmpty(attributeString))
            {
                // Convert.ToBoolean accepts only True or False, in any letter case, and throws
                // FormatException for other text. The size is read only when autosize is present
                // and false. With autosize="False" and a size attribute, mSize is set; with
                // autosize missing, both AutoFit and the size stay as they were.
                AutoFit = Convert.ToBoolean(attributeString);
                if (!AutoFit)
                {
                    //Load Size
                    attributeString = element.GetAttribute(Globals.StdAStyle_xmlNameSize);
                    if (!string.IsNullOrEmpty(attributeString))
                    {
                        // Writing the field directly has the same effect as setting
                        // BoundingBoxSize.
                        mSize = StdStyleReaderUtility.ConvertStringToSize(attributeString);
                    }
                }
            }
        }

        /// <summary>
        /// Appends to whatever Description already holds instead of replacing it, so calling it
        /// twice repeats every fragment.
        /// </summary>
        public override void UpdateDescription()
        {
            // shape
            string shapeName = StdStyleReaderUtility.GetShapeDisplayName(ShapeGuid);
            // Each fragment comes from a format string in Globals. Colours are written as their
            // red, green and blue bytes, and the outline fragment also carries the line weight.
            // After base.UpdateDescription, the closing Remove drops the last two characters
            // before AStyleDescription_End is added; Remove throws if Description is shorter than
            // two characters.
            Description += string.Format(
                Globals.AStyleDescription_Shape, shapeName);  

            // Colors           
            Description +=
                string.Format(
                    Globals.AStyleDescription_FillColor,
                    FillColor.R, FillColor.G, FillColor.B);
            Description +=
                string.Format(
                    Globals.AStyleDescription_Outline,
                    OutlineColor.R, OutlineColor.G, OutlineColor.B, LineWeight);

            // Text style
            Description += StdStyleReaderUtility.GetFontDescriptions(RTFString);

            // ArrowHead
            Description +=
                string.Format(
                    Globals.AStyleDescription_Arrowhead,
                    StdStyleReaderUtility.GetArrowheadDisplayName(ArrowHeadGuid));

            //Leader
            Description +=
                string.Format(
                    Globals.AStyleDescription_Leader,
                    GetLeaderTypeName(LeaderType));

            //Auto size
            if (AutoFit)
            {
                // Auto size adds a fragment only when it is on; no fragment is written for a fixed
                // bounding-box size.
                Description += Globals.AStyleDescription_AutoSize;
            }

            // Halo and on top
            base.UpdateDescription();

            // Remove anyExtra _,_
            Description = Description.Remove(Description.Length - 2, 2);

            // End description
            Description += Globals.AStyleDescription_End;
        }

        #endregion STD A related...
        /// <summary>
        /// Save the object to stream.
        /// </summary>
        /// <param name="context">Storage context.</param>
        public override void Save(IStorageContext context)
        {
            // The base class writes inside its own "AnnotationStyle" scope. That scope is pushed
            // before base.Save and popped after it, so its keys stay apart from the ones written
            // next, and Load must open the same scope.
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveBoolean("AutoFit", mAutoFit);
            context.CurrentStream.SaveGuid("Guid", mShapeGuid);
            context.CurrentStream.SaveString("RTFString", mRTFString);
            context.CurrentStream.SaveGuid("ArrowHeadGuid", mArrowHeadGuid);
            // The leader type is stored as its numeric value in 16 bits and is cast back in Load.
            context.CurrentStream.SaveUInt16("LeadType", (ushort)mLeaderType);
            // Size is the last key. Data written before it existed is recognized by its version in
            // Load.
            context.CurrentStream.SaveSize("Size", mSize);
        }

        /// <summary>
        /// Load the object from stream.
        /// </summary>
        /// <param name="context">Storage context.</param>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Load(context);
            context.CurrentStream.PopBase();
            // The stored object version decides which keys exist. Initial data has no Size key, so
            // mSize is set to Size.Empty, while AddSize reads every key that Save writes. Any
            // other version reads nothing here, and the fields keep the values they already hold.
            var version = (AnnotationGlobals.RegisteredTypeVersions.CalloutStyle)context.CurrentObject.StorageObjectVersion;
            switch (version)
            {
                case AnnotationGlobals.RegisteredTypeVersions.CalloutStyle.Initial:
                    context.CurrentStream.LoadBoolean("AutoFit", out mAutoFit);
                    context.CurrentStream.LoadGuid("Guid", out mShapeGuid);
                    context.CurrentStream.LoadString("RTFString", out mRTFString);
                    context.CurrentStream.LoadGuid("ArrowHeadGuid", out mArrowHeadGuid);
                    ushort leadType = 0;
                    context.CurrentStream.LoadUInt16("LeadType", out leadType);
                    mLeaderType = (LeaderType)leadType;
                    mSize = Size.Empty; 
                    break;
                case AnnotationGlobals.RegisteredTypeVersions.CalloutStyle.AddSize:
                    context.CurrentStream.LoadBoolean("AutoFit", out mAutoFit);
                    context.CurrentStream.LoadGuid("Guid", out mShapeGuid);
                    context.CurrentStream.LoadString("RTFString", out mRTFString);
                    context.CurrentStream.LoadGuid("ArrowHeadGuid", out mArrowHeadGuid);
                    ushort leaderType = 0;
                    context.CurrentStream.LoadUInt16("LeadType", out leaderType);
                    mLeaderType = (LeaderType)leaderType;
                    context.CurrentStream.LoadSize("Size", out mSize);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds the default RTF content holding the default callout text.
        /// </summary>
        /// <returns>Default RTF string.</returns>
        private static string GetDefaultRTF()
        {
            // The template is written as a composite format string: doubled braces become literal
            // RTF braces, and {0} is the single slot, which the call fills from DEFAULT_TEXT. It
            // declares a Segoe UI font table, a black and white colour table and one centred
            // paragraph.
            return RTFConvertor.ApplyText(
                "{{\\rtf1\\ansi\\ansicpg1252\\uc1\\htmautsp\\deff2{{\\fonttbl{{\\f0\\fcharset0 Segoe UI;}}{{\\f2\\fcharset0 Segoe UI;}}}}{{\\colortbl\\red0\\green0\\blue0;\\red255\\green255\\blue255;}}\\loch\\hich\\dbch\\pard\\plain\\ltrpar\\itap0{{\\lang1033\\fs18\\f2\\cf0 \\cf0\\ql{{\\f2 {{\\lang2052\\ltrch {0}}}\\li0\\ri0\\sa0\\sb0\\fi0\\qc\\par}}\r\n}}\r\n}}",
                DEFAULT_TEXT);
        }

        /// <summary>
        /// Matches only the four exact, case-sensitive names below; any other text leaves
        /// LeaderType as it was.
        /// </summary>
        private void ApplyCalloutLeaderType(string leaderName)
        {
            if (leaderName == "Simple Line")
            {
                LeaderType = LeaderType.SimpleLine;
            }
            else if (leaderName == "Elbow")
            {
                LeaderType = LeaderType.Elbow;
            }
            else if (leaderName == "Cone")
            {
                LeaderType = LeaderType.Cone;
            }
            else if (leaderName == "None")
            {
                LeaderType = LeaderType.None;
            }
     
        }

        /// <summary>
        /// Maps a leader type to its localized display name for the description. A value outside
        /// the four known ones returns an empty string.
        /// </summary>
        protected string GetLeaderTypeName(LeaderType type)
        {
            string returnStr = string.Empty;
            if (type == LeaderType.SimpleLine)    
            {
                returnStr = Properties.Resources.StyleLeaderName_SimpleLine;
            }
            else if (type == LeaderType.Elbow)
            {
                returnStr = Properties.Resources.StyleLeaderName_Elbow;
            }
            else if (type == LeaderType.Cone)
            {
                returnStr = Properties.Resources.StyleLeaderName_Cone;
            }
            else if (type == LeaderType.None)
            {
                returnStr = Properties.Resources.StyleLeaderName_None;
            }

            return returnStr;
        }
    }
}
