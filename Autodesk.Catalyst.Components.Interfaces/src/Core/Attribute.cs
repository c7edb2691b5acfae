namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// This class holds a simple key/value pair.
    /// </summary>
    public class Attribute
    {
        /// <summary>
        /// The key of the attribute.
        /// </summary>
        public object Key
        {
            get
            {
                return mKey;
            }
            set
            {
                mKey = value;
            }
        }

        /// <summary>
        /// The value of the attribute.
        /// </summary>
        public object Value
        {
            get
            {
                return mValue;
            }
            set
            {
                mValue = value;
            }
        }

        /// <summary>
        /// No equality is defined, so two Attributes with equal keys and values stay distinct. Both
        /// fields may be null.
        /// </summary>
        private object mKey;
        private object mValue;
    }
}
