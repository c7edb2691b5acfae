/*
 * Declares an empty abstract base type with no members of its own.
 */
namespace Autodesk.Catalyst.Components.Core.Math
{
	public abstract class GeomEnt
	{
	}
}
