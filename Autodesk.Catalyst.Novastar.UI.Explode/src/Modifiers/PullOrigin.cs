/*
 * Builds and maintains a white sphere marker in the scene graph, placed at the modifier's start
 * position. It recolors the marker when its highlight state changes, and moves it to the current
 * position while it is highlighted during a drag or once a drag ends. CreateNode must run before
 * UpdateNode, because UpdateNode reads attributes from Node. DeleteNode detaches the marker from
 * the top group. Two cached flags hold the last seen states so that work happens on transitions.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
	class PullOrigin : PullModifierComponent
	{
		/// <summary>
		/// Both flags start false, so the first UpdateNode recolors only if the marker is already
		/// highlighted, and moves it only if it is highlighted while dragging.
		/// </summary>
		private bool mLastHighlightState;
		private bool mLastDraggingState;

		public PullOrigin(PullModifier modifier) : base(modifier) {
			ToolTipIdentifier = "Autodesk.Catalyst.Novastar.UI.Explode.Modifiers.PullOrigin";
		}

		public Color ColorOriginDefault { get { return Color.White; } }

		public override void CreateNode(Group topNode, Group wholeNode) {
			Node = new Group(wholeNode._StorageProvider);

			//--- position
			Matrix3d mat3d = Matrix3d.Identity;
			mat3d.setTranslation(ExplodeModifier.StartPosition);
			Node.Attributes.Add(new TransformAttribute(mat3d));
			Node.Attributes.Add(new PixelScalingAttribute(PullModifierComponent.fPixelScaling));
			Node.Attributes.SetClipability(false, PullModifierComponent.clientID);
			Node.Attributes.SetDepthLayer(255, PullModifierComponent.clientID);
			//--- color
			Autodesk.Catalyst.Components.Display.Common.StdMaterial material = new Autodesk.Catalyst.Components.Display.Common.StdMaterial(topNode._StorageProvider);
			material.AmbientColor = ColorOriginDefault;
			material.DiffuseColor = material.AmbientColor;
			Node.Attributes.Add(new AppearanceAttribute(material));
			//--- geometry
			Instance inst = new Instance(Geometry.CreateSphere(topNode._StorageProvider, Position, PullModifierComponent.sphereRadius));
			inst.UserData = this; // For getting the highlight right

			Node.AddNode(inst);
			topNode.AddNode(Node);
		}

		public override void UpdateNode(Group topNode, Group wholeNode) {
			if (topNode == null || wholeNode == null)
				return;

			Autodesk.Catalyst.Components.Core.Utility.PathedObject pathedObject = new Autodesk.Catalyst.Components.Core.Utility.PathedObject(this);

			bool isHighlight = ExplodeModifier.Document.HighlightSet.Contains(pathedObject);

			//--- Only update the node's appearance if this pullPoint's highlight
			//--- state has changed.
			if (isHighlight != mLastHighlightState) {
				mLastHighlightState = isHighlight;

				AppearanceAttribute appearace = Node.Attributes.AppearanceAttribute;
				// Returning here also skips the dragging logic below, and mLastHighlightState is
				// already updated, so the recolor is not retried until the highlight state flips
				// again.
				if (appearace == null)
					return;

				Autodesk.Catalyst.Components.Display.Common.StdMaterial material = appearace.Appearance as Autodesk.Catalyst.Components.Display.Common.StdMaterial;
				if (material == null)
					return;

				if (isHighlight)
					material.AmbientColor = ColorHighlight;
				else
					material.AmbientColor = ColorOriginDefault;
				material.DiffuseColor = material.AmbientColor;

				appearace = new AppearanceAttribute(material);

				Node.Attributes.Add(appearace);
			}

			//--- Deal with the end of dragging
			bool deal = false;
			// deal becomes true only on the change from dragging to not dragging, so the final
			// position is applied once when a drag ends.
			if (mLastDraggingState != ExplodeModifier.Dragging) {
				mLastDraggingState = ExplodeModifier.Dragging;
				if (ExplodeModifier.Dragging == false)
					deal = true;
			}

			//--- If we're highlighted while dragging, or dragging has just ended,
			//--- move the node to the current position.

			bool updateSnapPointer = isHighlight && ExplodeModifier.Dragging;
			if (updateSnapPointer || deal) {
				TransformAttribute tf = Node.Attributes.TransformAttribute;
				// The old transform is removed before the new one is added; the new matrix holds
				// only a translation to CurrentPosition.
				Node.Attributes.Remove(tf);

				Matrix3d mat3d = Matrix3d.Identity;
				mat3d.setTranslation(this.ExplodeModifier.CurrentPosition);
				tf = new TransformAttribute(mat3d);

				Node.Attributes.Add(tf);
			}
		}

		public override void DeleteNode(Group topNode, Group wholeNode) {
			if (topNode == null || wholeNode == null)
				return;

			// Checking containment first lets a repeated delete do nothing.
			if (topNode.ContainsNode(Node)) {
				topNode.RemoveNode(Node);
			}
		}
	}
}
