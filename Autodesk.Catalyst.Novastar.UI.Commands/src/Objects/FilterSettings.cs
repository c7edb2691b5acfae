/*
 * Holds the two property-filter options and persists them under Globals.PropertyFilterSettings
 * through the user-settings serializer. ComponentFilter.OnApply calls SaveSettings after it
 * updates its targets. LoadSettings reads the same entry back.
 */
using System.Linq;
using Autodesk.Catalyst.Novastar.UI.Commands.PlugIn;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Novastar.UI.Commands.Objects
{
    public class FilterSettings
    {
        #region Constructor
        public FilterSettings()
            : base()
        {
        }
        #endregion
        #region Define
        private bool mTop;
        public bool Top
        {
            get { return mTop; }
            set { mTop = value; }
        }

        private bool mValued;
        public bool Valued
        {
            get { return mValued; }
            set { mValued = value; }
        }
        #endregion
        #region Helper Routines
        /// <summary>
        /// Writes this whole object, so both flags are saved together.
        /// </summary>
        public void SaveSettings()
        {
            // save settings to file
            Globals.SerializeUserSettings<FilterSettings>(Globals.PropertyFilterSettings, this);
        }
        /// <summary>
        /// Passes back whatever the deserializer yields, with no default of its own, so the caller
        /// deals with a failed read.
        /// </summary>
        public static FilterSettings LoadSettings()
        {
            // load setting from files
            FilterSettings settings = Globals.DeserializeUserSettings<FilterSettings>(Globals.PropertyFilterSettings);

            // just return if successful
            return settings;
        }
        #endregion
    }
}
