/*
 * Implements the ribbon drop-down button interface for the AIR ribbon and holds only the
 * SupportForRibbon it was created with, exposed again through an internal property. The enabled
 * and pressed members enumerate the control's UnderlyingControls without acting on any entry. The
 * getters return false, and the setters change nothing. Tooltip updates are ignored. The
 * visibility, text and icon members throw NotImplementedException.
 */
using System.Drawing;
using Autodesk.Catalyst.Components.Interfaces.Controls.Objects;
using Autodesk.Catalyst.Components.Interfaces.Controls.Support;

namespace Autodesk.Catalyst.UI.Controls.Support.External.AIR
{
	#region SupportForRibbonControlDropDownButton

	/// <summary>
	/// The AIR-interface for ISupportForRibbonControlDropDownButton.
	/// </summary>
	internal class SupportForRibbonControlDropDownButton : ISupportForRibbonControlDropDownButton
	{
		#region Members

		/// <summary>
		/// The SupprotForRibbon-object.
		/// </summary>
		SupportForRibbon mSupportForRibbon;
		#endregion

		#region Constructor

		/// <summary>
		/// Creates a new instance of SupportForRibbonControlDropDownButton, using the specified SupportForRibbon.
		/// </summary>
		internal SupportForRibbonControlDropDownButton(SupportForRibbon supportForRibbon)
		{
			// The reference is stored as given with no null check.
			mSupportForRibbon = supportForRibbon;
		}
		#endregion

		#region Internal Properties

		/// <summary>
		/// Gets the SupportForRibbon-object.
		/// </summary>
		internal SupportForRibbon SupportForRibbon
		{
			get
			{
				return mSupportForRibbon;
			}
		}
		#endregion

		#region ISupportForControl Methods

		bool ISupportForControl.GetEnabled(IControl control)
		{
			foreach (object obj in control.UnderlyingControls)
			{
			}

			// The result is false for any control, with one underlying control, several or none.
			return false;
		}

		void ISupportForControl.SetEnabled(IControl control, bool bEnabled)
		{
			foreach (object obj in control.UnderlyingControls)
			{
			}
		}
		#endregion

		#region ISupportForRibbonControlDropDownButton Members

		/// <summary>
		/// Not implemented.
		/// </summary>
		public bool GetVisible(IControl control)
		{
			// Each of the five public members throws, so any visibility, text or icon call through
			// this interface fails with NotImplementedException.
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void SetVisible(IControl control, bool bVisibled)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public string GetText(IControl control)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void SetText(IControl control, string text)
		{
			throw new System.NotImplementedException();
		}

		/// <summary>
		/// Not implemented.
		/// </summary>
		public void SetIcon(IControl control, Icon icon)
		{
			throw new System.NotImplementedException();
		}
		#endregion

		#region ISupportForRibbonControlButton Members

		bool ISupportForRibbonControlButton.GetPressed(IRibbonControlButton control)
		{
			foreach (object obj in control.UnderlyingControls)
			{
			}

			// Pressed state is likewise reported as false for every button.
			return false;
		}

		void ISupportForRibbonControlButton.SetPressed(IRibbonControlButton control, bool bPressed)
		{
			foreach (object obj in control.UnderlyingControls)
			{
			}
		}

		void ISupportForRibbonControlButton.UpdateToolTips(IControl control)
		{
		}
		#endregion
	}
	#endregion
}
