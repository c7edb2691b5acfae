/*
 * Lists three corner styles, miter, round and bevel, in lowercase.
 */
namespace Autodesk.Catalyst.Novastar.PlugIns.SVG.Objects
{
	public enum Capping
	{
		miter,
		round,
		bevel
	}
}
