using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Manages the occurrences of component instances.
    /// </summary>
    public interface IComponentInstanceOccurrenceManager
    {
        /// <summary>
        /// Gets the occurrence for the provided path.
        /// </summary>
        IComponentInstanceOccurrence GetOccurrence(PathedObject pathedObj);

        /// <summary>
        /// Makes an occurrence for the provided path.
        /// </summary>
        IComponentInstanceOccurrence MakeOccurrence(PathedObject pathedObj);

        /// <summary>
        /// Finds the occurrence for the provided path.
        /// </summary>
        IComponentInstanceOccurrence FindOccurrence(PathedObject pathedObj);

        /// <summary>
        /// Removes the provided occurrence.
        /// </summary>
        void RemoveOccurrence(IComponentInstanceOccurrence icio);

        /// <summary>
        /// Determines whether an occurrence is necessary for the provided path.
        /// </summary>
        bool IsOccurrenceNecessary(PathedObject pathedObj);

        /// <summary>
        /// Converts a component instance into a path.
        /// </summary>
        PathedObject ConvertToPathedComponentInstance(IComponentInstance iCI);

        /// <summary>
        /// All occurrences currently managed.
        /// </summary>
        IComponentInstanceOccurrence[] Occurrences
        {
            // The getters differ by name: Get, Make and Find each take a path; only Make is named
            // as creating one.
            get;
        }

        /// <summary>
        /// Suspends the manager.
        /// </summary>
        void Suspend();

        /// <summary>
        /// Resumes the manager.
        /// </summary>
        void Resume();
    }
}
