using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Storage.TableFramework
{
	/// <summary>
	/// Named sets of attributes (name to value) that a sheet keeps for its tables.
	/// </summary>
	public class AttributeSets : Dictionary<string, Dictionary<string, object>>
	{
	}
}
