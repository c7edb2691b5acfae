using System.Drawing;
using Autodesk.Catalyst.Components.Controls;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;
using Autodesk.Windows;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
	#region SupportForRibbonPage

	/// <summary>
	/// The AIR-interface for ISupportForRibbonPage.
	/// </summary>
	internal class SupportForRibbonPage : ISupportForRibbonPage
	{
		#region Members

		/// <summary>
		/// The support-for-ribbon.
		/// </summary>
		SupportForRibbon mSupportForRibbon;
		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of SupportForRibbonPage, using the specified SupportForRibbon.
		/// </summary>
		internal SupportForRibbonPage(SupportForRibbon supportForRibbon)
		{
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
        /// Copies the logical page state onto the tab. Name and Title both take the page text. Tag
        /// points back to the logical page so the tab can be mapped to it.
        /// </summary>
        internal void Update(Components.Controls.Objects.RibbonPage logicalPage, RibbonTab actualPage)
        {
            actualPage.Id = logicalPage.UniqueIdentifier;
            actualPage.Title = logicalPage.Text;
            actualPage.Name = logicalPage.Text;
            actualPage.KeyTip = logicalPage.KeyTip;
            actualPage.IsVisible = logicalPage.Visible;
            actualPage.Tag = logicalPage;
        }
        
        /// <summary>
		/// Create a Drawing/native ribbon-control from a specified Logical/native one. Also
		/// creates and links all the objects that make up the Logical model as well.
		/// </summary>
		internal RibbonTab CreateActualFromLogical(Components.Controls.Objects.RibbonPage logicalPage)
		{
            RibbonTab actualPage = new RibbonTab();

            actualPage.IsVisible = logicalPage.Visible;

            Update(logicalPage, actualPage);

            // The enabled, visible and text accessors below work only on tabs registered here.
            logicalPage.UnderlyingControls.Add(actualPage);

			// Lets create all of our groups and items
			foreach (Components.Controls.Objects.RibbonPageGroup pageGroup in logicalPage.Groups)
			{
				// Each group becomes a panel source. The panel wraps it and takes the group's
				// resize and collapse priorities.
				SupportForRibbonPageGroup supportForRibbonPageGroup = SupportForRibbon.Support.RawSupportForRibbonPageGroup;
				RibbonPanelSource actualSource = supportForRibbonPageGroup.CreateActualFromLogical(pageGroup);

				RibbonPanel panel = new RibbonPanel();
				panel.Source = actualSource;

				panel.ResizeItemWidthPriority = pageGroup.ResizeItemWidthPriority;
				panel.HideTextPriority = pageGroup.HideTextPriority;
				panel.ChangeImageSizePriority = pageGroup.ChangeImageSizePriority;
				panel.CollapseItemPriority = pageGroup.CollapseItemPriority;
				panel.CollapsePanelPriority = pageGroup.CollapsePanelPriority;
				panel.ResizeStyle = pageGroup.ResizeStyle;

				// Panels are added in the same order as the logical groups.
				actualPage.Panels.Add(panel);
			}

			return actualPage;
		}
		#endregion

		#region ISupportForControl Methods

		/// <summary>
		/// Reports the state of the first tab found, and false when none is registered.
		/// </summary>
		bool ISupportForControl.GetEnabled(IControl control)
		{
			foreach (object obj in control.UnderlyingControls)
			{
				RibbonTab actualPage = obj as RibbonTab;
				if (actualPage != null)
				{
					return actualPage.IsEnabled;
				}
			}

			return false;
		}

		/// <summary>
		/// Applies to every registered tab, not just the first.
		/// </summary>
		void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
		{
			foreach (object obj in control.UnderlyingControls)
			{
				RibbonTab actualPage = obj as RibbonTab;
				if (actualPage != null)
				{
					actualPage.IsEnabled = bEnabled;
				}
			}
		}
		#endregion

		#region ISupportForRibbonPage Methods

		/// <summary>
		/// Gets the visible state of the specified control.
		/// </summary>
		public bool GetVisible(IControl control)
		{
			foreach (object obj in control.UnderlyingControls)
			{
				RibbonTab actualPage = obj as RibbonTab;
				if (actualPage != null)
				{
					return actualPage.IsVisible;
				}
			}
			return false;
		}

		/// <summary>
		/// Sets the visible state of the specified control.
		/// </summary>
		public void SetVisible(IControl control, bool bVisibled)
		{
			foreach (object obj in control.UnderlyingControls)
			{
				// When the control is not a logical RibbonPage, nothing changes.
				Components.Controls.Objects.RibbonPage logicalPage = control as Components.Controls.Objects.RibbonPage;
				RibbonTab actualPage = obj as RibbonTab;

				// only modify things if We have both a logical model and ribbon control.
				if (actualPage != null && logicalPage != null)
				{
					// Contextaul pages need to be handled differently when you need to show them.
					if (logicalPage.IsContextualPage)
					{
						// Contextual tabs are shown and hidden through the ribbon rather than
						// through IsVisible.
						if (bVisibled)
						{
							SupportForRibbon.Ribbon.ShowContextualTab(actualPage, logicalPage.IsMergedContextualPage, true);
						}
						else
						{
							SupportForRibbon.Ribbon.HideContextualTab(actualPage);
						}
					}
					else
					{
						actualPage.IsVisible = bVisibled;
					}

					// Repaints the ribbon after each change.
					SupportForRibbon.Ribbon.InvalidateVisual();
				}
			}
		}

		/// <summary>
		/// Gets the title of the ribbon tab of the specified control.
		/// </summary>
		public string GetText(IControl control)
		{
			// Returns the first tab's title, or an empty string when no tab is registered.
			foreach (object obj in control.UnderlyingControls)
			{
				RibbonTab actualPage = obj as RibbonTab;
				if (actualPage != null)
					return actualPage.Title;
				
			}
			return string.Empty;
		}

		/// <summary>
		/// Sets the title of the ribbon tabs of the specified control.
		/// </summary>
		public void SetText(IControl control, string text)
		{
			// Changes Title only. Name keeps the text copied in Update.
			foreach (object obj in control.UnderlyingControls)
			{
				RibbonTab actualPage = obj as RibbonTab;
				if (actualPage != null)
					actualPage.Title = text;

			}
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void SetIcon(IControl control, Icon icon)
		{
			// nothing to do yet.
		}
		#endregion
	}
	#endregion
}
