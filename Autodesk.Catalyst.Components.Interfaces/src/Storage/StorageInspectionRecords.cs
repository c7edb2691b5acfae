namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
	/// <summary>A stream of a provider, as an IStorageProviderInspector shows it.</summary>
	public class StreamInspectionRecord
	{
	}

	/// <summary>A stored object of a provider.</summary>
	public class ObjectInspectionRecord
	{
	}

	/// <summary>A registered type that the provider's objects use.</summary>
	public class TypeInspectionRecord
	{
	}

	/// <summary>An import of another provider.</summary>
	public class ImportInspectionRecord
	{
	}

	/// <summary>An identification record handed out by the provider.</summary>
	public class IdentifierInspectionRecord
	{
	}

	/// <summary>A named marker within an object's data.</summary>
	public class MarkerInspectionRecord
	{
	}

	/// <summary>An embedded child storage of the provider.</summary>
	public class StorageInspectionRecord
	{
	}
}
