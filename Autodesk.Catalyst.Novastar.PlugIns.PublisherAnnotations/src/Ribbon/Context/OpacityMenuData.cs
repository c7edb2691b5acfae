/*
 * Supplies the fixed entries for an opacity menu. GetDataItems builds eleven entries whose Opacity
 * falls from 1 to 0 in steps of 0.1, and takes each entry's Display text and Icon from resources.
 * Several adjacent entries share one icon resource: 0.8 and 0.7 both use T70, and 0.2 and 0.1 both
 * use T15. Icon therefore does not identify a level; use Opacity or the list index for that.
 * BaseIcon is a single static icon shared by every instance and is not placed on any entry.
 */
using System.Collections.Generic;
using System.Drawing;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Properties;

namespace Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context
{
    public class OpacityMenuData
    {
        /// <summary>
        /// Read from resources once, when the type is initialized, and shared by all instances.
        /// </summary>
        public static readonly Icon BaseIcon = Resources.Opacity;
        public string Display { get; set; }
        /// <summary>
        /// A fraction from 0 to 1. The literals are floats, so 0.9f and the like are not exact
        /// decimals; compare with a tolerance, not with ==.
        /// </summary>
        public float Opacity { get; set; }
        public Icon Icon { get; set; }

        /// <summary>
        /// Builds a new list on every call, so a caller can change or reorder its copy without
        /// affecting the list any other caller gets.
        /// </summary>
        public static List<OpacityMenuData> GetDataItems()
        {
            // Entries are in descending Opacity: index 0 holds 1f and index 10 holds 0f, so index
            // i holds roughly 1 minus i times 0.1, e.g. index 3 is 0.7f.
            var list = new List<OpacityMenuData>
                           {
                               new OpacityMenuData
                                   {
                                       // The display strings Opacity1 to Opacity11 follow the same
                                       // order as the values, one per step.
                                       Display = Resources.Opacity1,
                                       Opacity = 1f,
                                       Icon = Resources.T100
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity2,
                                       Opacity = 0.9f,
                                       Icon = Resources.T90
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity3,
                                       Opacity = 0.8f,
                                       Icon = Resources.T70
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity4,
                                       Opacity = 0.7f,
                                       Icon = Resources.T70
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity5,
                                       Opacity = 0.6f,
                                       Icon = Resources.T60
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity6,
                                       Opacity = 0.5f,
                                       Icon = Resources.T60
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity7,
                                       Opacity = 0.4f,
                                       Icon = Resources.T30
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity8,
                                       Opacity = 0.3f,
                                       Icon = Resources.T30
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity9,
                                       Opacity = 0.2f,
                                       Icon = Resources.T15
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity10,
                                       Opacity = 0.1f,
                                       Icon = Resources.T15
                                   },
                               new OpacityMenuData
                                   {
                                       Display = Resources.Opacity11,
                                       Opacity = 0f,
                                       Icon = Resources.TTotal
                                   }                               
                           };
            // The caller receives the list itself; nothing here keeps a reference to it.
            return list;
        }
    }
}
