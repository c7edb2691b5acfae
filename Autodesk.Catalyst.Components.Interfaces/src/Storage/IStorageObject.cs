using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Core.ObjectModel;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>
	/// This interface is what defines a generic storage object it gives access to names, guid, type and the model and transaction manager
	/// </summary>
	public partial interface IStorageObject : IPrototype
	{
		/// <summary>
		/// Gets the document.
		/// </summary>
		/// <value>The document.</value>
		IDocument Document{ get;}

		/// <summary>
		/// Gets the parent.
		/// </summary>
		/// <value>The parent.</value>
		IStorageObject Parent{get;}
	}
}
