namespace Autodesk.Catalyst.Components.Core.BoundingGeometry
{
	/// <summary>
	/// A node of the bounding tree: the object whose bounds it stands for.
	/// </summary>
	public class BGTreeNode
	{
		private object m_object;

		public BGTreeNode(object obj)
		{
			m_object = obj;
		}

		public object getObject()
		{
			return m_object;
		}
	}
}
