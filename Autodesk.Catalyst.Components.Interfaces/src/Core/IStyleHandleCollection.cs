using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// Interface for a DefinitionCollection
    /// </summary>
    /// <remarks>
    /// This interface is inherited by Style Definition Collections that maintain a list of sources and their corresponding targets for identification purposes
    /// </remarks>
    public interface IStyleHandleCollection : IStorageObject, IEnumerable<IStyleHandle>
    {
		/// <summary>
		/// Gets the type of the style owner.
		/// </summary>
		/// <value>The type of the style owner.</value>
        Type StyleOwnerType { get;}

        /// <summary>
        /// Adds an IStyleHandle to the IStyleHandleCollection
        /// </summary>
        /// <param name="styleHandle"></param>
        /// <returns>True if the style was added</returns>
        /// <remarks>Returns false if a style with the same name already exists in the collection</remarks>
        bool Add(IStyleAsset styleAsset, IStyleHandle styleHandle);

        /// <summary>
        /// Removes an IStyleHandle from the IStyleHandleCollection
        /// </summary>
        /// <param name="styleHandle"></param>
        /// <returns>True if the style was removed</returns>
        bool Remove(IStyleHandle styleHandle);

        /// <summary>
        /// Checks to see if the IStyleHandleCollection has an IStyleHandle
        /// </summary>
        /// <param name="styleHandle"></param>
        /// <returns></returns>
        bool Contains(IStyleHandle styleHandle);

        /// <summary>
        /// Checks to see if the IStyleHandleCollection has an IStyleHandle whose name is given.
        /// </summary>
        /// <param name="name"></param>
        /// <returns>True if the collection has a style handle with the given name.</returns>
        bool Contains(string name);

		/// <summary>
		/// Gets the style handle with the given name.
		/// </summary>
		/// <param name="name">The name to find.</param>
		/// <returns>The Style Handle with the given name or null if the collection does not have one.</returns>
        IStyleHandle Get(string name);

        /// <summary>
        /// Gets the localized display name of the StyleDefinitionsCollection for use in the user interface
        /// </summary>
        string DisplayName { get;}

		/// <summary>
		/// Gets or sets the default style handle.
		/// </summary>
		/// <value>The default style handle.</value>
        IStyleHandle DefaultStyleHandle { get; set; }

		/// <summary>
		/// Gets the count of how many Style Handles are in the collection.
		/// </summary>
		/// <value>The count.</value>
		int Count { get; }
    }

}
