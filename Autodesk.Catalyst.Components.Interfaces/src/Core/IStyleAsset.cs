using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Style;

namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// The interface to interact with an IStyleAsset
	/// </summary>
	/// <remarks>
	/// This interface provides the properties and apis to work with an IStyleAsset. The IStyleAsset interface under the covers is a service that provides apis to add and remove Styles.
	/// </remarks>
	public interface IStyleAsset
	{
		/// <summary>
		/// Gets the Style Provider service that implements IStyleProvider
		/// </summary>
		IStorageProvider StyleProvider { get;}

		/// <summary>
		/// Gets the Style Handle Provider service that implements IStyleHandleProvider
		/// </summary>
		IStorageProvider StyleHandleProvider { get; }

		/// <summary>
		/// Adds a Style to the IStyleProvider.
		/// </summary>
		/// <param name="styleHandle">The IStyleHandle to associate with the IStyle</param>
		/// <param name="style">The IStyle to add</param>
		void AddStyle(IStyleHandle styleHandle, Style style);

		/// <summary>
		/// Removes a Style from the IStyleProvider
		/// </summary>
		/// <param name="styleHandle">The IStyleHandle attached to the IStyle from which the IStyle is to removed</param>
		/// <returns></returns>
		/// <remarks>
		/// The IStyleHandle that was used to add the Style must be the IStyleHandle supplied to remove the Style. 
		/// </remarks>
		bool RemoveStyle(IStyleHandle styleHandle);

		/// <summary>
		/// Checks to see if the IStyleProvider has a Style
		/// </summary>
		/// <param name="styleHandle">The IStyleHandle attached to the IStyle in question.</param>
		/// <returns>Returns true or false.</returns>
		bool HasStyle(IStyleHandle styleHandle);

		/// <summary>
		/// Gets the Style from the Style Provider using the given IStyleHandle
		/// </summary>
		/// <param name="styleHandle">The IStyleHandle asssociated with the Style.</param>
		/// <param name="style">The Style that feteched, if any</param>
		/// <returns>Returns true if the Style was found</returns>
		bool GetStyleFromHandle(IStyleHandle styleHandle, out Style style);
	}
}
