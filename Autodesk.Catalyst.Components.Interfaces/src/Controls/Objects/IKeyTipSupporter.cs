namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// This interface is used to define an object that supports having key tip text defined for it and then displaying that key tip text in a control UI.
	/// </summary>
	public interface IKeyTipSupporter
	{
		/// <summary>
		/// This property represents a textual string to display for a single character that when pressed allows the user to query help for a particular
		/// part of the user interface.  On a ribbon UI the subset of ribbon controls in the subset of tabs being traversed in key tip mode are highlighted
		/// showing the associated tip during the process of help.
		/// </summary>
		string KeyTip { get; set; }

	}
}
