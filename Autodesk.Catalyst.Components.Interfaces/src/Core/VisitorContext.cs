namespace Autodesk.Catalyst.Components.Interfaces.Core
{
	/// <summary>
	/// Carries a visitor through an IVisitable structure, that hands each of its parts to it.
	/// </summary>
	public class VisitorContext
	{
		private IVisitor mVisitor;

		public VisitorContext(IVisitor visitor)
		{
			mVisitor = visitor;
		}

		public IVisitor Visitor
		{
			get { return mVisitor; }
		}
	}
}
