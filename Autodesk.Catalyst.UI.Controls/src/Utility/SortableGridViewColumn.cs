/*
 * WPF grid column that also stores, as a dependency property, the name of the property to sort its
 * rows by.
 */
using System.Windows;
using System.Windows.Controls;

namespace Autodesk.Catalyst.UI.Controls.Utility
{
	public class SortableGridViewColumn : GridViewColumn
	{
		/// <summary>
		/// Registered with an empty string as the default, so an unset column reports "" rather
		/// than null.
		/// </summary>
		public static readonly DependencyProperty SortPropertyNameProperty
			= DependencyProperty.Register("SortPropertyName",
				typeof(string),
				typeof(SortableGridViewColumn),
				new UIPropertyMetadata(""));

		public string SortPropertyName
		{
			get { return (string)GetValue(SortPropertyNameProperty); }
			set { SetValue(SortPropertyNameProperty, value); }
		}
	}
}
