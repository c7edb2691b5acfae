/*
 * Shows a list of object ids as a tree node, with one ObjectIdDiagnosticsNode child per id when
 * its children are loaded.
 */
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Display.Common;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
	class ObjectIdsDiagnosticsNode : DiagnosticsNode
	{
		private List<ObjectId> mObjectIds;

		public override void LoadChildren()
		{
			Nodes.Clear();
			// A null list leaves the node empty.
			if (mObjectIds != null)
			{
				foreach (var objectId in mObjectIds)
				{
					Nodes.Add(new ObjectIdDiagnosticsNode(objectId));
				}
			}
		}


		public ObjectIdsDiagnosticsNode(List<Components.Display.Common.ObjectId> ids ) : base("ObjectIds") {
			mObjectIds = ids;
		}
	}
}
