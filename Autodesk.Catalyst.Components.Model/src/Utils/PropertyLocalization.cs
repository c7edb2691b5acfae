using System;
using System.Globalization;
using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Model.Utils
{
    /// <summary>
    /// The names and values of component properties as the user reads them.
    /// </summary>
    public static class PropertyLocalization
    {
        /// <summary>
        /// The name shown for a property key: the key itself, which is the property's name.
        /// </summary>
        public static string GetPropertyDisplayName(string propertyKey)
        {
            return propertyKey ?? string.Empty;
        }

        /// <summary>
        /// The value of a property as text: its current value, or the value read from the source
        /// when original is set. Numbers and dates are written in the current culture.
        /// </summary>
        public static string GetPropertyDisplayValue(Property property, bool original)
        {
            if (property == null)
                return string.Empty;
            object value = original ? property.OriginalValue : property.Value;
            if (value == null)
                return string.Empty;
            IFormattable formattable = value as IFormattable;
            return formattable != null ? formattable.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
        }
    }
}
