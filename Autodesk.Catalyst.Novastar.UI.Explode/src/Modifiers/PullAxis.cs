/*
 * Draws and updates the arrow handle used to pull along the explode modifier's direction.
 * CreateNode builds one Group containing a disc and cylinder for the shaft and a disc and tapered
 * cylinder for the head, starting sphereRadius out from Position. UpdateNode recolours the arrow
 * only when its highlight membership changes, and DeleteNode detaches it. Each geometry instance
 * carries this component as its UserData.
 */
using System;
using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;

namespace Autodesk.Catalyst.Novastar.UI.Explode.Modifiers
{
	/// <summary>
	/// An axis for use when pulling in a given direction.
	/// </summary>
	class PullAxis : PullModifierComponent
	{
		/// <summary>
		/// Starts false, which matches the default colour given at creation, so the first
		/// UpdateNode call does nothing until the arrow is highlighted.
		/// </summary>
		private bool mLastHighlightState;

		public PullAxis(ExplodeModifier modifier)
			: base(modifier)
		{
			this.ToolTipIdentifier = "Autodesk.Catalyst.Novastar.UI.Explode.Modifiers.PullAxis";
		}

		/// <summary>
		/// Default color for Arrow
		/// </summary>
		public Color ColorAxisDefault
		{
			get { return Color.FromArgb(0x1945F8); }
		}

		/// <summary>
		/// Create node for arrow
		/// </summary>
		/// <param name="topNode">the top node of a group which includes arrow's group</param>
		/// <param name="wholeNode">arrow's group</param>
		public override void CreateNode(Group topNode, Group wholeNode)
		{
			Node = new Group(wholeNode._StorageProvider);
			StdMaterial material = new StdMaterial(wholeNode._StorageProvider);
			material.AmbientColor = ColorAxisDefault;
			material.DiffuseColor = material.AmbientColor;
			material.Opacity = Opacity;
			Node.Attributes.Add(new AppearanceAttribute(material));
			Matrix3d transform = wholeNode.Attributes.Transform;
			// The modifier's direction is mapped through the group's transform and normalised, so
			// the sizes below are measured in that group's units.
			Vector3d direction = transform * this.ExplodeModifier.Direction;
			direction.normalize();
			// The shaft starts on the sphere's surface rather than at its centre, and the disc
			// caps the shaft's base.
			Point3d pos = Position + direction * sphereRadius;
			Instance instance = new Instance(Geometry.CreateDisc(Node._StorageProvider, pos, direction, arrowBodyRadius));
			// Each instance refers back to this component, so any of the four pieces leads to the
			// same PullAxis.
			instance.UserData = this;
			Node.AddNode(instance);
			instance = new Instance(Geometry.CreateCylinder(Node._StorageProvider, pos, direction, arrowBodyRadius, arrowBodyRadius, arrowBodyLength));
			instance.UserData = this;
			Node.AddNode(instance);
			// The head sits where the shaft ends. Its cylinder narrows from arrowHeadRadiusBottom
			// to arrowHeadRadiusTop over arrowHeadLength.
			Point3d baseposition = pos + direction * arrowBodyLength;
			instance = new Instance(Geometry.CreateDisc(Node._StorageProvider, baseposition, direction, arrowHeadRadiusBottom));
			instance.UserData = this;
			Node.AddNode(instance);
			instance = new Instance(Geometry.CreateCylinder(Node._StorageProvider, baseposition, direction, arrowHeadRadiusTop, arrowHeadRadiusBottom, arrowHeadLength));
			instance.UserData = this;
			Node.AddNode(instance);
			wholeNode.AddNode(Node);
		}

		/// <summary>
		/// Update node of arrow when axis is highlighted / unhighlighted
		/// </summary>
		/// <param name="topNode"></param>
		/// <param name="wholeNode"></param>
		public override void UpdateNode(Group topNode, Group wholeNode)
		{
			if (Node == null)
				return;
			PathedObject pathedObject = new PathedObject(this);
			// Highlight is judged by whether a PathedObject wrapping this component is in the
			// document's HighlightSet.
			bool highlight = this.ExplodeModifier.Document.HighlightSet.Contains(pathedObject);
			if (highlight == mLastHighlightState)
				return;
			// The state is stored before the appearance checks, so if the node lacks a StdMaterial
			// the change is not retried until the highlight flips again.
			mLastHighlightState = highlight;
			AppearanceAttribute appearance = Node.Attributes.AppearanceAttribute;
			if(appearance == null)
				return;
			StdMaterial material = appearance.Appearance as StdMaterial;
			if (material == null)
				return;
			if(highlight)
				material.AmbientColor = ColorHighlight;
			else
				material.AmbientColor = ColorAxisDefault;
			material.DiffuseColor = material.AmbientColor;
			// After the material is changed in place, it is wrapped in a new AppearanceAttribute
			// and added to the node again.
			appearance = new AppearanceAttribute(material);
			Node.Attributes.Add(appearance);
		}

		/// <summary>
		/// Delete the arrow node
		/// </summary>
		/// <param name="topNode"></param>
		/// <param name="wholeNode"></param>
		public override void DeleteNode(Group topNode, Group wholeNode)
		{
			// Repeated calls are harmless. Clearing Node also makes later UpdateNode calls return
			// early.
			if (topNode == null || wholeNode == null || Node == null)
				return;
			if (wholeNode.ContainsNode(Node))
				wholeNode.RemoveNode(Node);
			Node = null;
		}
	}
}
