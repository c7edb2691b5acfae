/*
 * Holds one keyed value with an optional override, a display name and a publish flag. Readers get
 * the effective value through Value, which prefers the override, while OriginalValue keeps the
 * underlying value untouched. Setting the override back to null therefore restores the original.
 */
namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    public class Property
    {
        private string mKey = "";
        private object mValue = null;
        private object mOverrideValue = null;
        private string mDisplayName = null;
        private bool mAllowPublish = true;

        public Property()
        {
        }

        public string Key
        {
            get { return mKey; }
            set { mKey = value; }
        }

        public object OriginalValue
        {
            get { return mValue; }
            set { mValue = value; }
        }

        public object Value
        {
            get
            {
                // A null override means there is no override, so an override can never make Value
                // read as null while OriginalValue is set.
                if (mOverrideValue != null)
                {
                    return mOverrideValue;
                }
                return mValue;
            }
        }

        public object OverrideValue
        {
            get { return mOverrideValue; }
            set { mOverrideValue = value; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value; }
        }

        public bool HasOverride
        {
            get
            {
                if (mOverrideValue != null)
                {
                    return true;
                }

                return false;

            }
        }

        public bool AllowPublish
        {
            get { return mAllowPublish; }
            set { mAllowPublish = value; }
        }

        public Property Copy()
        {
            // This is a shallow copy: the object initializer writes the private fields directly,
            // so both Property instances refer to the same value and override objects.
            return new Property
            {
                mKey = this.mKey,
                mValue = this.mValue,
                mOverrideValue = this.mOverrideValue,
                mDisplayName = this.mDisplayName,
                mAllowPublish = this.mAllowPublish
            };
        }
    }
}
