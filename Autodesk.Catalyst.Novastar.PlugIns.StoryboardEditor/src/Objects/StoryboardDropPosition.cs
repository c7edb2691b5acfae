/*
 * Defines a byte-backed enum for three places to drop something relative to a storyboard target:
 * after it, before it, or in it.
 */
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.Core;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.OverlayControls;

using Autodesk.Catalyst.Components.Display;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Annotations;


using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Properties;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.ScopeEditManager;
using Autodesk.Catalyst.Novastar.Components.Documents;

using Autodesk.Catalyst.Novastar.Components.Dimensions;

namespace Autodesk.Catalyst.Novastar.PlugIns.StoryboardEditor.Objects
{
	/// <summary>
	/// The members take the values 0, 1 and 2 in their declared order, so After is the default, and
	/// reordering the members changes their numeric values.
	/// </summary>
	public enum StoryboardDropPosition : byte
	{
		After,
		Before,
		In
	}
}
