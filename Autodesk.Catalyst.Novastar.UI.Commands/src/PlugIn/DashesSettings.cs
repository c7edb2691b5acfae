using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using DashLineStyle = Autodesk.Catalyst.Components.Display.Common.LineAppearance.DashLineStyle;

namespace Autodesk.Catalyst.Novastar.UI.Commands.PlugIn
{
    /// <summary>
    /// The user's settings of this plug-in ("Novastar-Settings-Dashes"): the dash styles most
    /// recently given to trail elbows and lines, newest first, kept in the user settings folder
    /// between runs.
    /// </summary>
    public class DashesSettings : IFrameworkSettings
    {
        public static readonly string UniqueId = "Novastar-Settings-Dashes";

        /// <summary>
        /// As many recent dashes as the trail elbow menu has buttons for.
        /// </summary>
        public const int MaxRecentlyUsedDashes = 4;

        private List<DashLineStyle> mRecentlyUsedDashes = new List<DashLineStyle>();

        /// <summary>
        /// The settings read by the plug-in; null until the plug-in's settings were first asked for.
        /// </summary>
        public static DashesSettings Instance { get; set; }

        public List<DashLineStyle> RecentlyUsedDashes
        {
            get { return mRecentlyUsedDashes; }
            set { mRecentlyUsedDashes = value ?? new List<DashLineStyle>(); }
        }

        /// <summary>
        /// Puts the dash first in the recent list, once, and drops the oldest beyond the limit.
        /// </summary>
        public void AddRecentlyUsedItem(DashLineStyle dash)
        {
            mRecentlyUsedDashes.Remove(dash);
            mRecentlyUsedDashes.Insert(0, dash);
            if (mRecentlyUsedDashes.Count > MaxRecentlyUsedDashes)
            {
                mRecentlyUsedDashes.RemoveRange(MaxRecentlyUsedDashes, mRecentlyUsedDashes.Count - MaxRecentlyUsedDashes);
            }
        }

        [XmlIgnore]
        public string UniqueIdentifier
        {
            get { return UniqueId; }
        }

        [XmlIgnore]
        public object this[string settingName]
        {
            get { return settingName == "RecentlyUsedDashes" ? mRecentlyUsedDashes : null; }
            set
            {
                if (settingName == "RecentlyUsedDashes")
                {
                    RecentlyUsedDashes = value as List<DashLineStyle>;
                }
            }
        }
    }
}
