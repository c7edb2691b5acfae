/*
 * Diagnostics tree node for a scene node's attribute collection. Its label shows the collection's
 * AttributeTypes. LoadChildren rebuilds the child list with one SceneNodeAttributeDiagnosticsNode
 * per attribute.
 */
using Autodesk.Catalyst.Components.Display.Attributes;

namespace Autodesk.Catalyst.Tools.Diagnostics.Nodes
{
	public class SceneNodeAttributesDiagnosticsNode : DiagnosticsNode
	{
		private Attributes mAttributes;

		#region Static Functions

		private static string GetText(Attributes attributes)
		{
			return "Attributes (" + attributes.AttributeTypes.ToString() + ")";
		}

		#endregion

		public SceneNodeAttributesDiagnosticsNode(Attributes attributes): base(GetText(attributes))
		{
			this.mAttributes = attributes;
		}

		public override void LoadChildren()
		{
			// Clearing first keeps repeated loads from duplicating children.
			this.Nodes.Clear();
			foreach (Attribute attr in this.mAttributes)
			{
				SceneNodeAttributeDiagnosticsNode node = new SceneNodeAttributeDiagnosticsNode(attr);
				this.Nodes.Add(node);
			}
		}
	}
}
