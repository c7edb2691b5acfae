/*
 * Defines the annotation style for trails, adding a dash index to the inherited outline colour,
 * line weight and halo settings. The style advertises four trail attributes through HasAttribute
 * and creates matching trait values in GetAttributeValue. The dash index is carried through
 * copying, through binary save and load, and through XML import. Two parallel if-chains connect
 * dash indices with names. ApplyTrailDash turns an imported linetype name into an index from 0 to
 * 45, and GetTrailDashName turns an index into a resource string for the description. Both chains
 * must keep the same index order.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Names;
using Autodesk.Catalyst.Components.Interfaces.PlugIn;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Traits;
using System.Drawing;
using System.Xml;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;
namespace Autodesk.Catalyst.Components.Annotations.Objects
{
	public class TrailStyle : AnnotationStyle
	{
        #region Fields
        /// <summary>
        /// Index into the dash tables below. It starts at 1, and neither constructor resets it.
        /// </summary>
        private int mDash = 1;
        #endregion

        #region Constructors

        /// <summary>
        /// Activate a trail style object as a result of a call to Open, or an Undo/Redo command.
        /// </summary>
        /// <param name="context">The context containing the necessary data for activating the trail style object.</param>
        public TrailStyle(IRegisteredTypeActivationContext context)
            : base(context) { }

        /// <summary>
        /// Creates a new trail style object.
        /// </summary>
        /// <param name="styleAsset">The asset that the trail style represents.</param>
        public TrailStyle(IStyleAsset styleAsset, string name, string description)
            : base(styleAsset, name, description)
        {
            // New styles start with a black outline, a line weight of 1 and the custom trail icon.
            this.OutlineColor = Color.Black;
            this.LineWeight = 1.0f;
            this.Icon = new Bitmap(Properties.Resources.Trail_Custom);
        }

        #endregion

        #region Public methods

        #endregion

        #region Public properties
        /// <summary>
        /// Takes any integer without range checks. Values outside 0 to 45 produce an empty name in
        /// the description.
        /// </summary>
        public int Dash
        {
            get { return mDash; }
            set { mDash = value; }
        }
        
        #endregion

        #region Style

        /// <summary>
        /// Extends the base attribute set with the colour, weight, dashes and halo-gap trail
        /// traits. Any other trait type is answered by the base class alone.
        /// </summary>
        public override bool HasAttribute(ITraitType type)
        {
            bool b = base.HasAttribute(type);
            if (type == TrailElbowTraits.TrailColorTraitType.Instance || type == TrailElbowTraits.WeightTraitType.Instance || type == TrailElbowTraits.DashesTraitType.Instance || type == TrailElbowTraits.HaloGapTraitType.Instance)
            {
                b = true;
            }
            return b;
        }

        /// <summary>
        /// Builds a new trait with the reference trait's owner and this style's current value. For
        /// example, a reference of the dashes type yields a dashes trait holding Dash. Any other
        /// type returns null without consulting the base class.
        /// </summary>
        public override ITrait GetAttributeValue(ITrait referenceTrait)
        {
            ITrait trait = null;
            ITraitType type = referenceTrait.Type;
            if (type == TrailElbowTraits.TrailColorTraitType.Instance)
            {
                // The trail colour attribute is taken from OutlineColor.
                trait = new TrailElbowTraits.ColorTrait(referenceTrait.Owner, OutlineColor);
            }
            else if (type == TrailElbowTraits.WeightTraitType.Instance)
            {
                trait = new TrailElbowTraits.WeightTrait(referenceTrait.Owner, LineWeight);
            }
            else if (type == TrailElbowTraits.DashesTraitType.Instance)
            {
                trait = new TrailElbowTraits.DashesTrait(referenceTrait.Owner, this.Dash);
            }
            else if (type == TrailElbowTraits.HaloGapTraitType.Instance)
            {
                trait = new TrailElbowTraits.HaloGapTrait(referenceTrait.Owner, HaloGap);
            }
            return trait;
        }
        
        #endregion

        #region Public methods

        
        #endregion

        #region Properties

        /// <summary>
        /// Gets the name of the collection.
        /// </summary>
        public override string CollectionName
        {
            // The collection name comes from the trail annotation default-name resource.
            get
            {
                return Resources.TrailAnnotationDefaultName;
            }
        }

        /// <summary>
        /// Creates a new style handle object.
        /// </summary>
        /// <param name="provider">Storage provider.</param>
        /// <returns>Returns a standard style handle object.</returns>
        public override IStyleHandle CreateStyleHandle(IStorageProvider provider)
        {
            // Wraps this style in a trail-specific handle bound to the given storage provider.
            return new TrailStyleHandle(provider, this);
        }

        #endregion

        #region Other
        public override void CopyFrom(Style sourceStyle)
        {
            // Base properties are copied first. Dash is copied only when the source is also a
            // TrailStyle; otherwise the current Dash is kept.
            base.CopyFrom(sourceStyle);
            TrailStyle style = sourceStyle as TrailStyle;
            if (style != null)
            {
                this.Dash = style.Dash;
            }
        }

        #endregion

        #region StyleHandle
        /// <summary>
        /// Create a new instance of the object.
        /// </summary>
        /// <param name="asset">Asset associated with the object.</param>
        /// <returns>Returns a new trail style instance.</returns>
        protected override Style NewInstance(IStyleAsset asset)
        {
            // Creates a fresh trail style on the given asset with this style's name and
            // description. It goes through the public constructor, so the new style gets its
            // default colour, weight and icon.
            return new TrailStyle(asset, DisplayName, Description);
        }
        #endregion


        #region Export & Import

        public override void LoadDataFromXML(XmlElement element)
        {
            base.LoadDataFromXML(element);

            // XmlElement.GetAttribute returns an empty string for a missing attribute, so a
            // missing or empty value leaves Dash unchanged.
            string dashName = element.GetAttribute(Globals.StdAStyle_xmlNamePrecision);
            if (!string.IsNullOrEmpty(dashName))
            {
                this.ApplyTrailDash(dashName);
            }
        }
        #endregion

        #region UpdateDescription
        public override void UpdateDescription()
        {
            // Starts the description from the outline RGB components and line weight.
            this.Description = string.Format(Globals.AStyleDescription_Outline, OutlineColor.R, OutlineColor.G, OutlineColor.B, LineWeight);
            // Adds the dash name; an unknown index contributes an empty name.
            this.Description += string.Format(Globals.AStyleDescription_Dash, this.GetTrailDashName(this.Dash));
            // The halo gap is only described when the halo is on.
            if (this.Halo)
            {
                this.Description += string.Format(Globals.AStyleDescription_HaloGap, this.HaloGap);
            }
            // Cuts the last two characters of the accumulated text before adding the closing
            // fragment. This throws if the text is shorter than two characters.
            this.Description = this.Description.Remove(this.Description.Length - 2, 2);
            this.Description += Globals.AStyleDescription_End;
        }
        #endregion

        #region Save & Load, Copy
        /// <summary>
        /// Saves the trail style.
        /// </summary>
        /// <param name="context">Write context & information.</param>
        public override void Save(IStorageContext context)
        {
            // Base data is written inside a nested "AnnotationStyle" base scope, and Dash is
            // written afterwards. Load reads them in the same order and must stay in step with
            // this method.
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Save(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.SaveInt32("Dash", this.mDash);
        }

        /// <summary>
        /// Loads the trail style.
        /// </summary>
        /// <param name="context">Read context & information.</param>
        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("AnnotationStyle");
            base.Load(context);
            context.CurrentStream.PopBase();

            // Reads straight into the backing field, without going through the Dash setter.
            context.CurrentStream.LoadInt32("Dash", out mDash);
        }     
        #endregion

        #region Apply Traits

        /// <summary>
        /// Exact, case-sensitive match of a linetype name to a dash index. For example, "SOLID"
        /// gives 0 and "DASHED" gives 25. An unrecognised name leaves Dash unchanged.
        /// </summary>
        private void ApplyTrailDash(string dashName)
        {
            if (string.IsNullOrEmpty(dashName))
            {
                return;
            }
            if (dashName == "SOLID")
            {
                Dash = 0;
            }
            else if (dashName == "ACAD_ISO02W100")
            {
                Dash = 1;
            }
            else if (dashName == "ACAD_ISO03W100")
            {
                Dash = 2;
            }
            else if (dashName == "ACAD_ISO04W100")
            {
                Dash = 3;
            }
            else if (dashName == "ACAD_ISO05W100")
            {
                Dash = 4;
            }
            else if (dashName == "ACAD_ISO06W100")
            {
                Dash = 5;
            }
            else if (dashName == "ACAD_ISO07W100")
            {
                Dash = 6;
            }
            else if (dashName == "ACAD_ISO08W100")
            {
                Dash = 7;
            }
            else if (dashName == "ACAD_ISO09W100")
            {
                Dash = 8;
            }
            else if (dashName == "ACAD_ISO10W100")
            {
                Dash = 9;
            }
            else if (dashName == "ACAD_ISO11W100")
            {
                Dash = 10;
            }
            else if (dashName == "ACAD_ISO12W100")
            {
                Dash = 11;
            }
            else if (dashName == "ACAD_ISO13W100")
            {
                Dash = 12;
            }
            else if (dashName == "ACAD_ISO14W100")
            {
                Dash = 13;
            }
            else if (dashName == "ACAD_ISO15W100")
            {
                Dash = 14;
            }
            else if (dashName == "BATTING")
            {
                Dash = 15;
            }
            else if (dashName == "BORDER")
            {
                Dash = 16;
            }
            else if (dashName == "BORDER2")
            {
                Dash = 17;
            }
            else if (dashName == "BORDERX2")
            {
                Dash = 18;
            }
            else if (dashName == "CENTER")
            {
                Dash = 19;
            }
            else if (dashName == "CENTER2")
            {
                Dash = 20;
            }
            else if (dashName == "CENTERX2")
            {
                Dash = 21;
            }
            else if (dashName == "DASHDOT")
            {
                Dash = 22;
            }
            else if (dashName == "DASHDOT2")
            {
                Dash = 23;
            }
            else if (dashName == "DASHDOTX2")
            {
                Dash = 24;
            }
            else if (dashName == "DASHED")
            {
                Dash = 25;
            }
            else if (dashName == "DASHED2")
            {
                Dash = 26;
            }
            else if (dashName == "DASHEDX2")
            {
                Dash = 27;
            }
            else if (dashName == "DIVIDE")
            {
                Dash = 28;
            }
            else if (dashName == "DIVIDE2")
            {
                Dash = 29;
            }
            else if (dashName == "DIVIDEX2")
            {
                Dash = 30;
            }
            else if (dashName == "DOT")
            {
                Dash = 31;
            }
            else if (dashName == "DOT2")
            {
                Dash = 32;
            }
            else if (dashName == "DOTX2")
            {
                Dash = 33;
            }
            else if (dashName == "FENCELINE1")
            {
                Dash = 34;
            }
            else if (dashName == "FENCELINE2")
            {
                Dash = 35;
            }
            else if (dashName == "GAS_LINE")
            {
                Dash = 36;
            }
            else if (dashName == "HIDDEN")
            {
                Dash = 37;
            }
            else if (dashName == "HIDDEN2")
            {
                Dash = 38;
            }
            else if (dashName == "HIDDENX2")
            {
                Dash = 39;
            }
            else if (dashName == "HOT_WATER_SUPPLY")
            {
                Dash = 40;
            }
            else if (dashName == "PHANTOM")
            {
                Dash = 41;
            }
            else if (dashName == "PHANTOM2")
            {
                Dash = 42;
            }
            else if (dashName == "PHANTOMX2")
            {
                Dash = 43;
            }
            else if (dashName == "TRACKS")
            {
                Dash = 44;
            }
            else if (dashName == "ZIGZAG")
            {
                Dash = 45;
            }
        }

        /// <summary>
        /// Reverse lookup from a dash index to its localised resource string, using the same order
        /// as ApplyTrailDash. For example, 25 gives Resources.DASHED. Any index outside 0 to 45
        /// gives an empty string.
        /// </summary>
        private string GetTrailDashName(int dashType)
        {
            string dashName = string.Empty;
            if (dashType == 0)
            {
                dashName = Resources.SOLID;
            }
            else if (dashType == 1)
            {
                dashName = Resources.ACAD_ISO02W100;
            }
            else if (dashType == 2)
            {
                dashName = Resources.ACAD_ISO03W100;
            }
            else if (dashType == 3)
            {
                dashName = Resources.ACAD_ISO04W100;
            }
            else if (dashType == 4)
            {
                dashName = Resources.ACAD_ISO05W100;
            }
            else if (dashType == 5)
            {
                dashName = Resources.ACAD_ISO06W100;
            }
            else if (dashType == 6)
            {
                dashName = Resources.ACAD_ISO07W100;
            }
            else if (dashType == 7)
            {
                dashName = Resources.ACAD_ISO08W100;
            }
            else if (dashType == 8)
            {
                dashName = Resources.ACAD_ISO09W100;
            }
            else if (dashType == 9)
            {
                dashName = Resources.ACAD_ISO10W100;
            }
            else if (dashType == 10)
            {
                dashName = Resources.ACAD_ISO11W100;
            }
            else if (dashType == 11)
            {
                dashName = Resources.ACAD_ISO12W100;
            }
            else if (dashType == 12)
            {
                dashName = Resources.ACAD_ISO13W100;
            }
            else if (dashType == 13)
            {
                dashName = Resources.ACAD_ISO14W100;
            }
            else if (dashType == 14)
            {
                dashName = Resources.ACAD_ISO15W100;
            }
            else if (dashType == 15)
            {
                dashName = Resources.BATTING;
            }
            else if (dashType == 16)
            {
                dashName = Resources.BORDER1;
            }
            else if (dashType == 17)
            {
                dashName = Resources.BORDER2;
            }
            else if (dashType == 18)
            {
                dashName = Resources.BORDERX2;
            }
            else if (dashType == 19)
            {
                dashName = Resources.CENTER;
            }
            else if (dashType == 20)
            {
                dashName = Resources.CENTER2;
            }
            else if (dashType == 21)
            {
                dashName = Resources.CENTERX2;
            }
            else if (dashType == 22)
            {
                dashName = Resources.DASHDOT;
            }
            else if (dashType == 23)
            {
                dashName = Resources.DASHDOT2;
            }
            else if (dashType == 24)
            {
                dashName = Resources.DASHDOTX2;
            }
            else if (dashType == 25)
            {
                dashName = Resources.DASHED;
            }
            else if (dashType == 26)
            {
                dashName = Resources.DASHED2;
            }
            else if (dashType == 27)
            {
                dashName = Resources.DASHEDX2;
            }
            else if (dashType == 28)
            {
                dashName = Resources.DIVIDE;
            }
            else if (dashType == 29)
            {
                dashName = Resources.DIVIDE2;
            }
            else if (dashType == 30)
            {
                dashName = Resources.DIVIDEX2;
            }
            else if (dashType == 31)
            {
                dashName = Resources.DOT;
            }
            else if (dashType == 32)
            {
                dashName = Resources.DOT2;
            }
            else if (dashType == 33)
            {
                dashName = Resources.DOTX2;
            }
            else if (dashType == 34)
            {
                dashName = Resources.FENCELINE1;
            }
            else if (dashType == 35)
            {
                dashName = Resources.FENCELINE2;
            }
            else if (dashType == 36)
            {
                dashName = Resources.GAS_LINE;
            }
            else if (dashType == 37)
            {
                dashName = Resources.HIDDEN;
            }
            else if (dashType == 38)
            {
                dashName = Resources.HIDDEN2;
            }
            else if (dashType == 39)
            {
                dashName = Resources.HIDDENX2;
            }
            else if (dashType == 40)
            {
                dashName = Resources.HOT_WATER_SUPPLY;
            }
            else if (dashType == 41)
            {
                dashName = Resources.PHANTOM;
            }
            else if (dashType == 42)
            {
                dashName = Resources.PHANTOM2;
            }
            else if (dashType == 43)
            {
                dashName = Resources.PHANTOMX2;
            }
            else if (dashType == 44)
            {
                dashName = Resources.TRACKS;
            }
            else if (dashType == 45)
            {
                dashName = Resources.ZIGZAG;
            }
            return dashName;
        }

	    #endregion
	}
}
