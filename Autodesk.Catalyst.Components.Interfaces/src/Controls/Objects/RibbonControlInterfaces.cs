namespace Autodesk.Catalyst.Components.Interfaces.Controls.Objects
{
	/// <summary>
	/// A control shown on the ribbon, in a ribbon panel, the status bar or the quick access bar.
	/// </summary>
	public interface IRibbonControl : IControl
	{
	}

	public interface IRibbonControlComboBox : IRibbonControl
	{
	}

	public interface IRibbonControlComboBoxItem : IRibbonControl
	{
	}

	public interface IRibbonControlGallery : IRibbonControl
	{
	}

	public interface IRibbonControlGalleryItem : IRibbonControl
	{
	}

	public interface IRibbonControlLabel : IRibbonControl
	{
	}

	public interface IRibbonControlListButton : IRibbonControl
	{
	}

	public interface IRibbonControlMenuItem : IRibbonControl
	{
	}

	public interface IRibbonControlRadioButtonGroup : IRibbonControl
	{
	}

	public interface IRibbonControlSlider : IRibbonControl
	{
	}

	public interface IRibbonControlSpinner : IRibbonControl
	{
	}

	public interface IRibbonControlTextBox : IRibbonControl
	{
	}

	/// <summary>
	/// A tab of the ribbon.
	/// </summary>
	public interface IRibbonPage : IControl
	{
	}

	/// <summary>
	/// A group of contextual ribbon tabs.
	/// </summary>
	public interface IRibbonPageCategory : IControl
	{
	}

	/// <summary>
	/// The menu of the application button.
	/// </summary>
	public interface IApplicationMenu : IControl
	{
	}

	public interface IToolTip
	{
	}

	public interface ITaskDialog : IControl
	{
	}

	public interface IToolboxPanel : IControl
	{
	}

	public interface IToolboxPanes : IControl
	{
	}
}
