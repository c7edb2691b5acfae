using System.Drawing;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
	#region SupportForRibbonPageCategory

	/// <summary>
	/// The AIR-interface for ISupportForRibbonPageCategory
	/// </summary>
	internal class SupportForRibbonPageCategory : ISupportForRibbonPageCategory
	{
		#region Members

		/// <summary>
		/// The support-for-ribbon.
		/// </summary>
		SupportForRibbon mSupportForRibbon;
		#endregion

		#region Internal Constructors

		/// <summary>
		/// Creates a new instance of SupportForRibbonPageCategory, using the specified
		/// SupportForRibbon.
		/// </summary>
		internal SupportForRibbonPageCategory(SupportForRibbon supportForRibbon)
		{
			// Stored for later lookup of the page support object and the native ribbon it belongs
			// to.
			mSupportForRibbon = supportForRibbon;
		}
		#endregion

		#region Internal Properties

		/// <summary>
		/// Gets the support-for-ribbon.
		/// </summary>
		internal SupportForRibbon SupportForRibbon
		{
			get
			{
				return mSupportForRibbon;
			}
		}
		#endregion

		#region Internal Methods

		/// <summary>
		/// Create a Drawing/native ribbon-control from a specified Logical/native one. Also
		/// creates and links all the objects that make up the Logical model as well.
		/// </summary>
		internal void CreateActualFromLogical(Autodesk.Windows.RibbonControl ribbon, RibbonPageCategory logicalCategory)
		{
			// Fetched once and reused for every page in the category.
			SupportForRibbonPage supportForRibbonPage = SupportForRibbon.Support.RawSupportForRibbonPage;

			foreach (Components.Controls.Objects.RibbonPage logicalPage in logicalCategory.Pages)
			{
				RibbonTab actualPage = supportForRibbonPage.CreateActualFromLogical(logicalPage);
				actualPage.Id = logicalPage.UniqueIdentifier;

				// The tab is recorded on the category as well as on its page. The page support has
				// already added it to the page's own underlying controls.
				logicalCategory.UnderlyingControls.Add(actualPage);

				if (actualPage != null)
				{
					// Each page is shown as a contextual tab. Whether it is merged comes from the
					// logical page.
					ribbon.ShowContextualTab(actualPage, logicalPage.IsMergedContextualPage, true);

					// Changing above by itself doesnt update the ribbon so do below or page wont show up.
					System.Windows.Input.CommandManager.InvalidateRequerySuggested();
				}
			}
		}
		#endregion

		#region Not Implemented ISupportForControl Methods

		/// <summary>
		/// The category has no native object of its own here, so enabled always reports true and
		/// setting it has no effect.
		/// </summary>
		bool ISupportForControl.GetEnabled(IControl control)
		{
			return true;
		}

		void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
		{
		}
		#endregion

		#region ISupportForRibbonPageCategory Members

		/// <summary>
		/// Gets the visible state of the specified control.
		/// </summary>
		public bool GetVisible(IControl control)
		{
			// Always reports visible. Showing and hiding happens per page through
			// SupportForRibbonPage.SetVisible.
			return true;
		}

		/// <summary>
		/// Sets the visible state of the specified control.
		/// </summary>
		public void SetVisible(IControl control, bool bVisibled)
		{
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public string GetText(IControl control)
		{
			return string.Empty;
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void SetText(IControl control, string text)
		{
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void SetIcon(IControl control, Icon icon)
		{
		}
		#endregion
	}
	#endregion
}
