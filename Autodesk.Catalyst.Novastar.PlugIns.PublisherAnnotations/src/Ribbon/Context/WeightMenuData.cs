/*
 * Supplies the fixed line weight choices for a menu. GetDataItems returns a new list of four
 * entries with Weight 1, 2, 4 and 6 in ascending order, each paired with a display string and an
 * icon from resources. Unlike the opacity list, every entry here has its own icon.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
    public class WeightMenuData
    {
        public string Display { get; set; }
        /// <summary>
        /// Holds whole-number values stored as double. There is no 3 or 5, so a weight such as 3
        /// has no matching entry in this list.
        /// </summary>
        public double Weight { get; set; }
        public Icon Icon { get; set; }

        /// <summary>
        /// Creates a fresh list on each call, so edits by one caller never show up in another
        /// caller's list.
        /// </summary>
        public static List<WeightMenuData> GetDataItems()
        {
            var list = new List<WeightMenuData>
                           {
                               new WeightMenuData
                                       {
                                           Display = Resources.LineWeight_OnePT,
                                           Weight = 1,
                                           Icon = Resources.Icon_1_pt
                                       },
                                   new WeightMenuData
                                       {
                                           Display = Resources.LineWeight_TwoPT,
                                           Weight = 2,
                                           Icon = Resources.Icon_2_pt
                                       },
                                new WeightMenuData
                                       {
                                           Display = Resources.LineWeight_FourPt,
                                           Weight = 4,
                                           Icon = Resources.Icon_4_pt
                                       },
                               new WeightMenuData
                                       {
                                           Display = Resources.LineWeight_SixPT,
                                           Weight = 6,
                                           Icon = Resources.Icon_6_pt
                                       }
                               

                           };
            // Index 0 is the lightest weight (1) and index 3 the heaviest (6).
            return list;

        }

    }
}
