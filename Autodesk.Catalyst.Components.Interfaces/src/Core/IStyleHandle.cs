using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
    /// <summary>
    /// This interface provides handles onto a currently existing Style.
    /// </summary>
    /// <remarks>
    /// StyleHandles are managed by the StyleManager. The interface is intentionally virtual to allow use to put a facade on the handle and re-target it to another style if necessary.
    /// </remarks>
    public interface IStyleHandle : IStorageObject
	{
		/// <summary>
		/// Gets the type of the style owner.
		/// </summary>
		/// <value>The type of the style owner.</value>
        Type StyleOwnerType { get;}

		/// <summary>
		/// Gets or sets the displayed name.
		/// </summary>
		/// <value>The name of the displayed.</value>
        String DisplayName { get;set;}

		/// <summary>
		/// Gets or sets the description.
		/// </summary>
		/// <value>The description.</value>
        String Description { get;set;}
 
		/// <summary>
		/// Gets or sets the UniqueId.
		/// </summary>
		/// <value>The GUID that is the UniqueId.</value>
        Guid UniqueId { get;set;}

		/// <summary>
		/// Gets the style.
		/// </summary>
		/// <value>The style.</value>
		Style Style{get;}
	
		/// <summary>
		/// Updates the style with the given Style values..
		/// </summary>
		/// <param name="source">The source.</param>
        void UpdateStyle(Style source);

		/// <summary>
		/// Changes the target of the Style Handle. This allows the caller to swap out the target style without breaking the StyleHandle &lt;-&gt; Target relationship.
		/// </summary>
		/// <param name="source">The source.</param>
		void ChangeTarget(Style source);

		/// <summary>
		/// Gets the users.
		/// </summary>
		/// <value>The users.</value>
		IList<IStyleOwner> Users {get;}

		/// <summary>
		/// Adds the user.
		/// </summary>
		/// <param name="styleOwner">The style owner.</param>
		void AddUser(IStyleOwner styleOwner);

		/// <summary>
		/// Removes the user.
		/// </summary>
		/// <param name="styleOwner">The style owner.</param>
		void RemoveUser(IStyleOwner styleOwner);

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The clone</returns>
		IStyleHandle Clone(IStyleAsset asset);

		/// <summary>
		/// Gets a value indicating whether this instance is default.
		/// </summary>
		/// <value><c>true</c> if this instance is default; otherwise, <c>false</c>.</value>
		bool IsDefault { get;set;}

	}
}
