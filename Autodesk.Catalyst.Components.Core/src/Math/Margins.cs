namespace Autodesk.Catalyst.Components.Core.Math
{
	/// <summary>
	/// Space in pixels left free on each side of a rectangle.
	/// </summary>
	public struct Margins
	{
		public int Left;
		public int Right;
		public int Top;
		public int Bottom;

		public Margins(int left, int right, int top, int bottom)
		{
			Left = left;
			Right = right;
			Top = top;
			Bottom = bottom;
		}
	}
}
