using System.Drawing;

namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// This interface is used to define tooltips on controls.  Tooltips are another way to show users help, they are small popup windows that appear
	/// for a brief period of time at the mouse location and go away when the mouse moves.
	/// </summary>
	public interface IToolTipSupporter
	{
		/// <summary>
		/// This property defines the tooltip title text.
		/// </summary>
		[System.Obsolete( "Add a ToolTip object into Control.ToolTips and set ToolTip.Title instead" )]
		string ToolTipTitleText { get; set; }

		/// <summary>
		/// This property defines the tooltip title icon.
		/// </summary>
		[System.Obsolete("Property removed, Try add a ToolTip object into Control.ToolTips")]
		Image ToolTipTitleIcon { get; set; }

		/// <summary>
		/// This property defines the tooltip footer text.
		/// </summary>
		[System.Obsolete( "Property removed, Try add a ToolTip object into Control.ToolTips" )]
		string ToolTipFooterText { get; set; }

		/// <summary>
		/// This property defines the tooltip footer icon.
		/// </summary>
		[System.Obsolete( "Property removed, Try add a ToolTip object into Control.ToolTips" )]
		Image ToolTipFooterIcon { get; set; }

		/// <summary>
		/// This property defines the tooltip content text.
		/// </summary>
		[System.Obsolete( "Add a ToolTip object into Control.ToolTips and set ToolTip.Content instead" )]
		string ToolTipContentText { get; set; }

		/// <summary>
		/// This property defines the tooltip content icon.
		/// </summary>
		[System.Obsolete( "Add a ToolTip object into Control.ToolTips and set ToolTip.ImageUri instead" )]
		Image ToolTipContentIcon { get; set; }

		/// <summary>
		/// This member indicates whether we need to show a separator between the footer and the rest of the tooltip.
		/// </summary>
		[System.Obsolete( "Add a ToolTip object into Control.ToolTips and set ToolTip.IsHelpEnabled instead" )]
		bool ToolTipShowFooterSeperator { get; set; }

		/// <summary>
		/// This is the only member here without an Obsolete mark. The other members point callers
		/// to ToolTip objects in Control.ToolTips instead. Using them produces compiler warnings,
		/// not errors, because no Obsolete mark sets its error flag.
		/// </summary>
		void UpdateTooTip();
	}
}
