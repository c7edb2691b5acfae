namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
	/// <summary>
	/// The loaded plug-ins of the application.
	/// </summary>
	public interface IPlugIns
	{
	}

	/// <summary>
	/// The recipe an IRecipeDriven object is built from.
	/// </summary>
	public interface IRecipe
	{
	}
}
