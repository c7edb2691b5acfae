/*
 * Builds the set of dash line styles offered in a ribbon context menu, with each choice held as a
 * TypeMenuData that pairs a lookup key with localized menu text from Resources and the
 * LineAppearance.DashLineStyle value to apply. GetDataItems fills a new dictionary in one
 * collection initializer, keying the first entry by the literal "Continuous" and every other entry
 * by Utilities.GetString of its style. It then checks whether the key that Utilities.GetString
 * produces for Continuous is already present, and only if it is missing does it call the private
 * Add helper to insert one more Continuous entry with the Resources.SOLID text. Display text
 * drives both ToString and CompareTo, so what the menu shows and how it sorts follow the UI
 * language, while lookups go through the key.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
    /// <summary>
    /// Menu entry for one dash line style. It pairs the key used in lookups (Value) with the
    /// localized menu text (Display) and the enum value that gets applied.
    /// </summary>
    public class TypeMenuData : System.IComparable
    {
        /// <summary>
        /// Null or empty text is stored as "", so Display and Value are never null after
        /// construction, and ToString and CompareTo can rely on that.
        /// </summary>
        public TypeMenuData(string value, string display, LineAppearance.DashLineStyle enumValue)
        {
            // Only the constructor applies this normalization; the public Display setter below
            // stores whatever it is given, so the non-null guarantee that ToString and CompareTo
            // depend on covers values set here.
            Display = string.IsNullOrEmpty(display) ? "" : display;
            // For every entry that GetDataItems creates, Value is the same string as the
            // dictionary key, so the key can be recovered from an item alone. For example, the
            // first entry has key "Continuous" and Value "Continuous".
            Value = string.IsNullOrEmpty(value) ? "" : value;
            // The enum value is stored as given, without checking that it is a defined member of
            // DashLineStyle; this is what a caller applies after finding an entry by key.
            EnumValue = enumValue;
        }

        /// <summary>
        /// The text the menu shows through ToString and the only field CompareTo looks at, so two
        /// items with the same Display text compare as equal even if their keys differ.
        /// </summary>
        public string Display { get; set; }
        /// <summary>
        /// Not used by ToString or CompareTo; it only carries the lookup key alongside the item.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Callers read this after looking an entry up in the dictionary from GetDataItems; it is
        /// the value that gets applied to the line.
        /// </summary>
        public LineAppearance.DashLineStyle EnumValue { get; set; }

        /// <summary>
        /// Menu controls show items through ToString, so the localized text appears rather than the
        /// key.
        /// </summary>
        public override string ToString()
        {
            // An item built with null or empty display text returns "" here, so the menu gets a
            // blank label rather than a null.
            return Display;
        }

        /// <summary>
        /// Sorting compares the localized Display text, so the menu order can change with the UI
        /// language. Any object that is not a TypeMenuData, including null, returns -1 and sorts
        /// ahead of this item.
        /// </summary>
        public int CompareTo(object obj)
        {
            // The as cast yields null instead of throwing InvalidCastException, which routes a
            // foreign type into the same branch as a null argument. Two items whose Display
            // strings are equal return 0, so their relative order after a sort depends on the sort
            // algorithm used.
            var item = obj as TypeMenuData;
            // This single check covers both a null argument and any object that is not a
            // TypeMenuData, since the cast above gives null for each.
            if(item == null)
                return -1;

            // Uses the culture-sensitive string.CompareTo rather than an ordinal comparison.
            return Display.CompareTo(item.Display); 
        }

        /// <summary>
        /// Builds a new dictionary on every call, keyed by the style name that Utilities.GetString
        /// produces. Callers look up an entry by that name and read EnumValue from it.
        /// </summary>
        public static Dictionary<string, TypeMenuData> GetDataItems()
        {
            // Each key must be unique. The collection initializer calls Dictionary.Add, which
            // throws ArgumentException on a repeated key, so the whole menu fails to build. Check
            // new keys against the literal "Continuous" entry and the GetString results already
            // listed.
            var list = new Dictionary<string, TypeMenuData>
                           {
                               {"Continuous", new TypeMenuData("Continuous", Resources.CONTINUOUS, LineAppearance.DashLineStyle.Continuous)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO02W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO02W100), Resources.ACAD_ISO02W100, LineAppearance.DashLineStyle.ACAD_ISO02W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO03W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO03W100), Resources.ACAD_ISO03W100, LineAppearance.DashLineStyle.ACAD_ISO03W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO04W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO04W100), Resources.ACAD_ISO04W100, LineAppearance.DashLineStyle.ACAD_ISO04W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO05W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO05W100), Resources.ACAD_ISO05W100, LineAppearance.DashLineStyle.ACAD_ISO05W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO06W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO06W100), Resources.ACAD_ISO06W100, LineAppearance.DashLineStyle.ACAD_ISO06W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO07W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO07W100), Resources.ACAD_ISO07W100, LineAppearance.DashLineStyle.ACAD_ISO07W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO08W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO08W100), Resources.ACAD_ISO08W100, LineAppearance.DashLineStyle.ACAD_ISO08W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO09W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO09W100), Resources.ACAD_ISO09W100, LineAppearance.DashLineStyle.ACAD_ISO09W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO10W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO10W100), Resources.ACAD_ISO10W100, LineAppearance.DashLineStyle.ACAD_ISO10W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO11W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO11W100), Resources.ACAD_ISO11W100, LineAppearance.DashLineStyle.ACAD_ISO11W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO12W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO12W100), Resources.ACAD_ISO12W100, LineAppearance.DashLineStyle.ACAD_ISO12W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO13W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO13W100), Resources.ACAD_ISO13W100, LineAppearance.DashLineStyle.ACAD_ISO13W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO14W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO14W100), Resources.ACAD_ISO14W100, LineAppearance.DashLineStyle.ACAD_ISO14W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO15W100), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ACAD_ISO15W100), Resources.ACAD_ISO15W100, LineAppearance.DashLineStyle.ACAD_ISO15W100)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.BATTING), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.BATTING), Resources.BATTING, LineAppearance.DashLineStyle.BATTING)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.BORDER1), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.BORDER1), Resources.BORDER1, LineAppearance.DashLineStyle.BORDER1)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.BORDER2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.BORDER2), Resources.BORDER2, LineAppearance.DashLineStyle.BORDER2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.BORDERX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.BORDERX2), Resources.BORDERX2, LineAppearance.DashLineStyle.BORDERX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.CENTER), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.CENTER), Resources.CENTER, LineAppearance.DashLineStyle.CENTER)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.CENTER2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.CENTER2), Resources.CENTER2, LineAppearance.DashLineStyle.CENTER2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.CENTERX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.CENTERX2), Resources.CENTERX2, LineAppearance.DashLineStyle.CENTERX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DASHDOT), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DASHDOT), Resources.DASHDOT, LineAppearance.DashLineStyle.DASHDOT)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DASHDOT2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DASHDOT2), Resources.DASHDOT2, LineAppearance.DashLineStyle.DASHDOT2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DASHDOTX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DASHDOTX2), Resources.DASHDOTX2, LineAppearance.DashLineStyle.DASHDOTX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DASHED), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DASHED), Resources.DASHED, LineAppearance.DashLineStyle.DASHED)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DASHED2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DASHED2), Resources.DASHED2, LineAppearance.DashLineStyle.DASHED2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DASHEDX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DASHEDX2), Resources.DASHEDX2, LineAppearance.DashLineStyle.DASHEDX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DIVIDE), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DIVIDE), Resources.DIVIDE, LineAppearance.DashLineStyle.DIVIDE)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DIVIDE2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DIVIDE2), Resources.DIVIDE2, LineAppearance.DashLineStyle.DIVIDE2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DIVIDEX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DIVIDEX2), Resources.DIVIDEX2, LineAppearance.DashLineStyle.DIVIDEX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DOT), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DOT), Resources.DOT, LineAppearance.DashLineStyle.DOT)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DOT2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DOT2), Resources.DOT2, LineAppearance.DashLineStyle.DOT2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.DOTX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.DOTX2), Resources.DOTX2, LineAppearance.DashLineStyle.DOTX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.FENCELINE1), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.FENCELINE1), Resources.FENCELINE1, LineAppearance.DashLineStyle.FENCELINE1)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.FENCELINE2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.FENCELINE2), Resources.FENCELINE2, LineAppearance.DashLineStyle.FENCELINE2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.GAS_LINE), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.GAS_LINE), Resources.GAS_LINE, LineAppearance.DashLineStyle.GAS_LINE)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.HIDDEN), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.HIDDEN), Resources.HIDDEN, LineAppearance.DashLineStyle.HIDDEN)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.HIDDEN2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.HIDDEN2), Resources.HIDDEN2, LineAppearance.DashLineStyle.HIDDEN2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.HIDDENX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.HIDDENX2), Resources.HIDDENX2, LineAppearance.DashLineStyle.HIDDENX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.HOT_WATER_SUPPLY), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.HOT_WATER_SUPPLY), Resources.HOT_WATER_SUPPLY, LineAppearance.DashLineStyle.HOT_WATER_SUPPLY)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.PHANTOM), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.PHANTOM), Resources.PHANTOM, LineAppearance.DashLineStyle.PHANTOM)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.PHANTOM2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.PHANTOM2), Resources.PHANTOM2, LineAppearance.DashLineStyle.PHANTOM2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.PHANTOMX2), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.PHANTOMX2), Resources.PHANTOMX2, LineAppearance.DashLineStyle.PHANTOMX2)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.TRACKS), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.TRACKS), Resources.TRACKS, LineAppearance.DashLineStyle.TRACKS)},
                               {Utilities.GetString(LineAppearance.DashLineStyle.ZIGZAG), new TypeMenuData(Utilities.GetString(LineAppearance.DashLineStyle.ZIGZAG), Resources.ZIGZAG, LineAppearance.DashLineStyle.ZIGZAG)}
                           };
            // The initializer keys its first entry by the literal "Continuous", but this check
            // looks for the key that Utilities.GetString gives for the same enum value. If that
            // string is "Continuous", the key is found and nothing more is added. If it is any
            // other string, a second entry is added under that key with the Resources.SOLID text,
            // and the dictionary then holds two entries whose EnumValue is Continuous, one
            // labelled with Resources.CONTINUOUS and one with Resources.SOLID. The ContainsKey
            // guard is what stops the Add call from throwing on a repeated key.
            if (!list.ContainsKey(Utilities.GetString(LineAppearance.DashLineStyle.Continuous)))
                Add(list, LineAppearance.DashLineStyle.Continuous, Resources.SOLID);
            // Dictionary enumeration order is not guaranteed. Sort by Display, through CompareTo,
            // when a stable menu order is needed.
            return list;
        }


        #region List builder

        /// <summary>
        /// Builds the key and the Value from the same GetString call, so the two always match for
        /// an entry added here.
        /// </summary>
        private static void Add(Dictionary<string, TypeMenuData> list, LineAppearance.DashLineStyle type, string displayString)
        {
            // GetString is called once and the result is reused for both the key and the Value, so
            // for entries added here the two cannot differ even if GetString were to return
            // different strings on separate calls.
            var name = Utilities.GetString(type);
            // Dictionary.Add throws ArgumentException if name is already a key, so this helper
            // relies on its caller to check first, as GetDataItems does with ContainsKey before
            // its only call here.
            list.Add(name, new TypeMenuData(name, displayString, type));
        }

        #endregion

    }
}
