/*
 * Defines a two-member enum for the storyboard editor controls that marks a duration as either
 * Normal or Overridden.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Annotations;

using Autodesk.Catalyst.Novastar.Components.Dimensions;


namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Controls
{
	public enum DurationState
	{
		/// <summary>
		/// Normal is the first member, so its value is 0 and it is the default of this type.
		/// </summary>
		Normal,
		Overridden
	}
}
