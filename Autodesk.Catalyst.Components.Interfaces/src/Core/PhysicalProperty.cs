/*
 * Holds physical material values (density, moduli, strengths, thermal values) with a display name
 * and a default-material internal name. All values are set through plain properties that do no
 * validation. GetXMLString turns the names and numbers into a single XML opening tag, writing
 * doubles in the invariant culture. CopyFrom copies every field, including ProteinName, which the
 * XML leaves out.
 */
using System;
using System.Text;
using System.Globalization;
using Autodesk.Catalyst.Components.Interfaces.Properties;


namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Physical material data for a style; all numbers default to 0.0 until they are set.
    /// </summary>
    public class PhysicalProperty
    {
        /// <summary>
        /// Both names are stored exactly as given. A null display name is written as an empty
        /// attribute value by GetXMLString, because concatenating a string with null gives an empty
        /// string.
        /// </summary>
        public PhysicalProperty(string dispName, string defaultMaterialInternalName)
        {
            mDisplayName = dispName;
            mDefaultMaterialInternalName = defaultMaterialInternalName;
        }

        /// <summary>
        /// Uses the localized default-material label as the display name; the internal name stays
        /// empty.
        /// </summary>
        public PhysicalProperty()
        {
            // The internal name keeps its empty-string field initializer.
            mDisplayName = Resource.IDS_DEFAULT_MATERIAL;
        }

        #region Public Members
        public string DisplayName
        {
            get
            {
                return mDisplayName;
            }
        }

        public string DefaultMaterialInternalName
        {
            get
            {
                return mDefaultMaterialInternalName;
            }
        }

        /// <summary>
        /// Written to XML with plain ToString, unlike the doubles, which use the invariant culture.
        /// </summary>
        public int EditFlag
        {
            get
            {              
                return mEditFlag;
            }
            set
            {                
                mEditFlag = value;
            }
        }
        /// <summary>
        /// Any double is accepted, including negative values or NaN. NaN would be written as "NaN".
        /// </summary>
        public double Density
        {
            get
            {                              
                return mDensity;
            }
            set
            {                               
                mDensity = value;
            }
        }
        public double YoungsModulus
        {
            get
            {                              
                return mYoungsModulus;
            }
            set
            {                              
                mYoungsModulus = value;
            }
        }
        /// <summary>
        /// Stored under the attribute name PoissonsRatio in the XML.
        /// </summary>
        public double PoissonRatio
        {
            get
            {                               
                return mPoissonRatio;
            }
            set
            {                              
                mPoissonRatio = value;
            }
        }
        public double YieldStrength
        {
            get
            {                             
                return mYieldStrength;
            }
            set
            {                              
                mYieldStrength = value;
            }
        }
        public double UltimateTensileStrength
        {
            get
            {                               
                return mUltimateTensileStrength;
            }
            set
            {                              
                mUltimateTensileStrength = value;
            }
        }
        public double ThermalConductivity
        {
            get
            {                               
                return mThermalConductivity;
            }
            set
            {                               
                mThermalConductivity = value;
            }
        }
        public double LinearExpansion
        {
            get
            {                               
                return mLinearExpansion;
            }
            set
            {
                mLinearExpansion = value;
            }
        }
        public double SpecificHeat
        {
            get
            {                               
                return mSpecificHeat;
            }
            set
            {                               
                mSpecificHeat = value;
            }
        }
        /// <summary>
        /// Typed as double like the other values, and written out as a number in GetXMLString.
        /// </summary>
        public double WeldmentMaterial
        {
            get
            {                               
                return mWeldmentMaterial;
            }
            set
            {                               
                mWeldmentMaterial = value;
            }
        }
        /// <summary>
        /// Copied by CopyFrom but not written by GetXMLString.
        /// </summary>
        public string ProteinName
        {
            get
            {              
                return mProteinName;
            }
            set
            {               
                mProteinName = value;
            }
        }
        /// <summary>
        /// Builds only the opening tag of a Style element, with no closing tag. Values are not
        /// escaped, so a quote in the name produces broken XML.
        /// </summary>
        public string GetXMLString()
        {
            // For example, new PhysicalProperty("Steel", "S") with Density 7.85 gives a tag
            // beginning <Style InternalName="Steel" EditFlag="0" Density="7.85" YoungsModulus="0",
            // with every later value also "0".
            StringBuilder sb = new StringBuilder();
            // Every attribute value is wrapped in this double quote character.
            char delim = '"';
            sb.Append("<Style");            
            // The display name, not DefaultMaterialInternalName, is what gets written as
            // InternalName.
            sb.Append(" InternalName=" + delim + mDisplayName + delim);
            sb.Append(" EditFlag=" + delim + mEditFlag.ToString() + delim);
            // Numbers are written with the invariant culture, so for example 7.85 is always
            // written as "7.85".
            sb.Append(" Density=" + delim + mDensity.ToString(CultureInfo.InvariantCulture) + delim);
            sb.Append(" YoungsModulus=" + delim + mYoungsModulus.ToString(CultureInfo.InvariantCulture) + delim);
            // The attribute name is PoissonsRatio, while the property is PoissonRatio; readers
            // match the attribute text.
            sb.Append(" PoissonsRatio=" + delim + mPoissonRatio.ToString(CultureInfo.InvariantCulture) + delim);
            sb.Append(" YieldStrength=" + delim + mYieldStrength.ToString(CultureInfo.InvariantCulture) + delim);
            sb.Append(" UltimateTensileStrength=" + delim + mUltimateTensileStrength.ToString(CultureInfo.InvariantCulture) + delim);
            sb.Append(" ThermalConductivity=" + delim + mThermalConductivity.ToString(CultureInfo.InvariantCulture) + delim);
            sb.Append(" LinearExpansion=" + delim + mLinearExpansion.ToString(CultureInfo.InvariantCulture) + delim);
            sb.Append(" SpecificHeat=" + delim + mSpecificHeat.ToString(CultureInfo.InvariantCulture) + delim);
            // WeldmentMaterial is the last attribute; no ProteinName or
            // DefaultMaterialInternalName attribute is written.
            sb.Append(" WeldmentMaterial=" + delim + mWeldmentMaterial.ToString(CultureInfo.InvariantCulture) + delim);            
            // The tag is left open, so the caller must add any child content and the closing
            // </Style>.
            sb.Append(">");

            return sb.ToString();
        }
        /// <summary>
        /// A null argument throws a NullReferenceException on its first member access.
        /// </summary>
        public void CopyFrom(PhysicalProperty physical)
        {
            // The name fields have no setters, so they are assigned directly; every field is
            // copied, including ProteinName.
            mDisplayName = physical.DisplayName;
            // Strings are copied as references, which is harmless because strings are immutable.
            mDefaultMaterialInternalName = physical.DefaultMaterialInternalName;
            this.EditFlag = physical.EditFlag;
            this.Density = physical.Density;
            this.YoungsModulus = physical.YoungsModulus;
            this.PoissonRatio = physical.PoissonRatio;
            this.YieldStrength = physical.YieldStrength;
            this.UltimateTensileStrength = physical.UltimateTensileStrength;
            this.ThermalConductivity = physical.ThermalConductivity;
            this.LinearExpansion = physical.LinearExpansion;
            this.SpecificHeat = physical.SpecificHeat;
            this.WeldmentMaterial = physical.WeldmentMaterial;
            // After this line the two objects hold equal values but share no state, so later
            // changes to either one do not affect the other.
            this.ProteinName = physical.ProteinName;
        }
        #endregion
        #region Private Members
        /// <summary>
        /// These initializers run before either constructor body, so every number starts at 0 and
        /// every string starts at empty.
        /// </summary>
        private int mEditFlag = 0;
        private double mDensity = 0.0;
        private double mYoungsModulus = 0.0;
        private double mPoissonRatio = 0.0;
        private double mYieldStrength = 0.0;
        private double mUltimateTensileStrength = 0.0;
        private double mThermalConductivity = 0.0;
        private double mLinearExpansion = 0.0;
        private double mSpecificHeat = 0.0;
        private double mWeldmentMaterial = 0.0;

        private string mDisplayName = String.Empty;
        private string mDefaultMaterialInternalName = String.Empty;
        /// <summary>
        /// Never null unless set to null, in which case GetXMLString is unaffected because it does
        /// not write this field.
        /// </summary>
        private string mProteinName = String.Empty;

        #endregion
    }
}
