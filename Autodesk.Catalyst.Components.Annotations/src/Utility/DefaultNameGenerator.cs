using System.Collections.Generic;
using Autodesk.Catalyst.Components.Model.Objects;


namespace Autodesk.Catalyst.Components.Annotations.Utility
{
    /// <summary>
    /// Utility class to generate valid default names.
    /// </summary>
    public  class DefaultNameGenerator
    {
        #region  Methods

        /// <summary>
        /// Gets a default name for the given prefix.
        /// </summary>
        /// <param name="container">The container for IOs with the same type of source.</param>
        /// <param name="prefix">The prefix of the source type.</param>
        /// <returns>a default name</returns>
        public static string GetDefaultName(IEnumerable<Annotation> container, string prefix)
        {
            if (container == null)
            {
                // A null container returns the prefix itself, with no suffix added.
                return prefix;
            }

            var existingNames = CollectExistingNames(container);

            // Names are taken from each annotation's display name, so duplicates and nulls in the
            // container are passed on as they are.
            return Framework.Utilities.DefaultNameGenerator.GetDefaultName(existingNames, prefix,0);
        }


        /// <summary>
        /// Gets a unique target name for handling a copy operation.
        /// </summary>
        /// <param name="container">The container for targets with the same type of source.</param>
        /// <param name="sourceName">The source name of the source.</param>
        /// <returns>a default name</returns>
        public static string GetCopyDefaultName(IEnumerable<Annotation> container, string sourceName)
        {
            // A null container gives an empty name list here, unlike GetDefaultName, which returns
            // the prefix early.
            var existingNames = CollectExistingNames(container);

            return Framework.Utilities.DefaultNameGenerator.GetCopyDefaultName(existingNames, sourceName);
        }

        private static List<string> CollectExistingNames(IEnumerable<Annotation> container)
        {
            var existingNames = new List<string>();

            if (container == null)
                return existingNames;

            foreach (var item in container)
            {
                existingNames.Add(item.DisplayName);
            }

            return existingNames;
        }
        #endregion
    }
}
