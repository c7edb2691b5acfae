/*
 * Holds constants for the plug-in: UniqueIdentifier is read once from the executing assembly's
 * name when the class is first used, and three nested classes are declared with no members.
 */
namespace Autodesk.Catalyst.Components.IO.PlugIn
{
	/// <summary>
	/// Collection of global constants and types.
	/// </summary>
	public class Globals
	{
		///////////////////////////////////////////////////////////////////////
		//Public methods
		///////////////////////////////////////////////////////////////////////

		//Constructor
		public Globals() {}

		///////////////////////////////////////////////////////////////////////
		//Public variables
		///////////////////////////////////////////////////////////////////////
		static public readonly string UniqueIdentifier = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;

		///////////////////////////////////////////////////////////////////////
		//Public types
		///////////////////////////////////////////////////////////////////////
		public class RegisteredTypeFactories
		{
		}
		/// <summary>
		/// RegisteredTypes and RegisteredTypeVersions, like RegisteredTypeFactories, declare no
		/// members.
		/// </summary>
		public class RegisteredTypes
		{
		}
		public class RegisteredTypeVersions
		{
		}
   }
}
