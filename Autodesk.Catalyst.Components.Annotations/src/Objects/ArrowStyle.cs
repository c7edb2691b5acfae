/*
 * Defines an annotation style for arrows that adds a double-headed flag to the settings it
 * inherits from AnnotationStyle. Trait queries are answered for seven arrow trait types by
 * building fresh trait objects from the style's current property values. The flag is copied, read
 * from XML, saved and loaded alongside the base data. UpdateDescription rebuilds a readable
 * summary from colors, weight and the optional flags. Save and Load each wrap the base call in a
 * PushBase/PopBase pair named "AnnotationStyle" and then handle "DoubleHeaded", so both must keep
 * the same order for stored data to read back.
 */
namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using System.Drawing;

    using Autodesk.Catalyst.Components.Annotations.Properties;
    using static Autodesk.Catalyst.Components.Annotations.Traits.ArrowTraits;
    using Autodesk.Catalyst.Components.Core.Utility;
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.PlugIn;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Traits;
    using Autodesk.Catalyst.Components.Interfaces.Types;
    using Autodesk.Catalyst.Components.Model.Objects;

    using Globals = Autodesk.Catalyst.Components.Interfaces.PlugIn.Globals;
    using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

    /// <summary>
    /// The Arrow style.
    /// </summary>
    public class ArrowStyle : AnnotationStyle
    {
        /// <summary>
        /// The DEFAULT_TEXT
        /// </summary>
        private static readonly string DEFAULT_TEXT = Resources.DefaultText;

        /// <summary>
        /// The RTF_DEFAULT
        /// </summary>
        private static readonly string RTF_DEFAULT = GetDefaultRTF();

        /// <summary>
        /// If arrow is Double headed.
        /// </summary>
        private bool mDoubleHeaded;

        /// <summary>
        /// Gets default RTF text.
        /// </summary>
        /// <returns>RTF string</returns>
        private static string GetDefaultRTF()
        {
            // Static field initializers run in textual order, so DEFAULT_TEXT is already assigned
            // when RTF_DEFAULT calls this method; declaring RTF_DEFAULT first would pass null
            // here. The template has a single {0} placeholder, and DEFAULT_TEXT is the value
            // supplied for it.
            return RTFConvertor.ApplyText(
                "{{\\rtf1\\ansi\\ansicpg1252\\uc1\\htmautsp\\deff2{{\\fonttbl{{\\f0\\fcharset0 Segoe UI;}}{{\\f2\\fcharset0 Segoe UI;}}}}{{\\colortbl\\red0\\green0\\blue0;\\red255\\green255\\blue255;}}\\loch\\hich\\dbch\\pard\\plain\\ltrpar\\itap0{{\\lang1033\\fs18\\f2\\cf0 \\cf0\\ql{{\\f2 {{\\lang2052\\ltrch {0}}}\\li0\\ri0\\sa0\\sb0\\fi0\\qc\\par}}\r\n}}\r\n}}",
                DEFAULT_TEXT);
        }

        /// <summary>
        /// Initializes a new instance of the ArrowStyle class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ArrowStyle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ArrowStyle class.
        /// </summary>
        /// <param name="styleAsset">The style asset.</param>
        /// <param name="name">The name.</param>
        /// <param name="description">The description.</param>
        public ArrowStyle(IStyleAsset styleAsset, string name, string description) : base(styleAsset, name, description)
        {
            // Only this constructor sets an icon; the activation-context constructor leaves Icon
            // to whatever the base sets. A new Bitmap is made from the resource image for each
            // style.
            this.Icon = new Bitmap(Resources.Arrow_Custom);
        }

        /// <summary>
        /// Gets or sets the value that indicates whether arrow is double-headed.
        /// </summary>
        public bool DoubleHeaded
        {
            get { return this.mDoubleHeaded; }

            set
            {
                if (this.mDoubleHeaded != value)
                {
                    this.mDoubleHeaded = value;
                }
            }
        }

        /// <summary>
        /// Function that gets if the specified attributes is contained in this style
        /// </summary>
        /// <param name="type">The type shall be checked.</param>
        /// <returns>true or false</returns>
        public override bool HasAttribute(ITraitType type)
        {
            // The base result is kept, so any attribute the base already reports stays true; this
            // override only adds the seven arrow trait types below.
            var valueContained = base.HasAttribute(type);

            if (type == ArrowFillColorTraitType.Instance || type == ArrowAlwaysOnTopTraitType.Instance
                || type == ArrowLineColorTraitType.Instance || type == ArrowLineWeightTraitType.Instance
                || type == HaloGapTraitType.Instance || type == ArrowNoBorderTraitType.Instance 
                || type == ArrowDoubleHeadedTraitType.Instance)
            {
                valueContained = true;
            }

            return valueContained;
        }

        /// <summary>
        /// Gets the base trait of current trait
        /// </summary>
        /// <param name="referenceTrait">Reference trait value</param>
        /// <returns>New trait with default value or same value as that of current trait</returns>
        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            // Types other than the seven checked below are not passed to the base, so the caller
            // gets null for them.
            ITrait returnTrait = null;

            var type = referenceTrait.Type;

            if (type == ArrowFillColorTraitType.Instance)
            {
                // Each call builds a new trait owned by the reference trait's owner and holding
                // this style's current value; for example, a line-weight query returns an
                // ArrowLineWeightTrait carrying this.LineWeight.
                returnTrait = new ArrowFillColorTrait(referenceTrait.Owner, this.FillColor);
            }
            else if (type == ArrowAlwaysOnTopTraitType.Instance)
            {
                returnTrait = new ArrowAlwaysOnTopTrait(referenceTrait.Owner, this.OnTop);
            }
            else if (type == ArrowLineColorTraitType.Instance)
            {
                returnTrait = new ArrowLineColorTrait(referenceTrait.Owner, this.OutlineColor);
            }
            else if (type == ArrowLineWeightTraitType.Instance)
            {
                returnTrait = new ArrowLineWeightTrait(referenceTrait.Owner, this.LineWeight);
            }
            else if (type == HaloGapTraitType.Instance)
            {
                returnTrait = new HaloGapTrait(referenceTrait.Owner, this.HaloGap);
            }
            else if (type == ArrowNoBorderTraitType.Instance)
            {
                returnTrait = new ArrowNoBorderTrait(referenceTrait.Owner, this.NoBorder);
            }
            else if (type == ArrowDoubleHeadedTraitType.Instance)
            {
                returnTrait = new ArrowDoubleHeadedTrait(referenceTrait.Owner, this.DoubleHeaded);
            }

            return returnTrait;
        }

        public override string CollectionName
        {
            get
            {
                return Resources.ArrowDefaultName;
            }
        }

        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            return new ArrowStyleHandle(provider, this);
        }

        /// <summary>
        /// The base copy runs first; the flag is taken only when the source is also an ArrowStyle,
        /// and any other Style leaves DoubleHeaded as it was.
        /// </summary>
        public override void CopyFrom(Style sourceStyle)
        {
            base.CopyFrom(sourceStyle);

            ArrowStyle as2 = sourceStyle as ArrowStyle;

            if (as2 != null)
            {
                this.DoubleHeaded = as2.DoubleHeaded;
            }
        }

        protected override Style NewInstance(IStyleAsset styleAsset)
        {
            // The new instance gets only the name and description, so its DoubleHeaded starts as
            // the bool default, false.
            return new ArrowStyle(styleAsset, this.DisplayName, this.Description);
        }

        /// <summary>
        /// Load the data from an XML element.
        /// </summary>
        /// <param name="element">The passed in XML element.</param>
        public override void LoadDataFromXML(System.Xml.XmlElement element)
        {
            base.LoadDataFromXML(element);

            // An absent or empty attribute leaves DoubleHeaded unchanged. Convert.ToBoolean
            // accepts "true"/"false" in any letter case and throws FormatException for other text.
            var s = element.GetAttribute(Globals.StdAStyle_xmlNameDoubleHeaded);

            if (!string.IsNullOrEmpty(s))
            {
                this.DoubleHeaded = System.Convert.ToBoolean(s);
            }
        }

        public override void UpdateDescription()
        {
            // The fill-color fragment always comes first, then the outline fragment with its RGB
            // values and line weight; the optional fragments follow in a fixed order.
            this.Description = string.Format(
                Globals.AStyleDescription_FillColor, 
                this.FillColor.R, 
                this.FillColor.G, 
                this.FillColor.B);
            this.Description += string.Format(
                Globals.AStyleDescription_Outline, 
                this.OutlineColor.R, 
                this.OutlineColor.G, 
                this.OutlineColor.B, 
                this.LineWeight);
            if (this.DoubleHeaded)
            {
                this.Description += Globals.AStyleDescription_DoubleHeaded;
            }

            // The halo gap is described only when Halo is on, even though HaloGap holds a value
            // either way.
            if (this.Halo)
            {
                this.Description += string.Format(Globals.AStyleDescription_HaloGap, this.HaloGap);
            }

            if (this.OnTop)
            {
                this.Description += Globals.AStyleDescription_KeepOnTop;
            }

            // Remove the last comma and blank
            this.Description = this.Description.Remove(this.Description.Length - 2, 2);
            // The closing text is appended only after the trailing separator has been trimmed.
            this.Description += Globals.AStyleDescription_End;
        }

        /// <summary>
        /// Saves current ArrowStyle object
        /// </summary>
        /// <param name="context">Storage Context</param>
        public override void Save(IStorageContext context)
        {
            // The base data goes inside the "AnnotationStyle" scope, and the flag is written after
            // that scope closes, at this object's own level.
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Save(context);
            context.CurrentStream.PopBase();

            // The field is saved directly, not through the property.
            context.CurrentStream.SaveBoolean("DoubleHeaded", this.mDoubleHeaded);
        }

        /// <summary>
        /// Loads current ArrowStyle object
        /// </summary>
        /// <param name="context">Storage Context</param>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Load(context);
            context.CurrentStream.PopBase();

            // The stored value is read straight into the field through the out parameter; this
            // must follow the base scope, matching the order in Save.
            context.CurrentStream.LoadBoolean("DoubleHeaded", out this.mDoubleHeaded);
        }
    }
}
