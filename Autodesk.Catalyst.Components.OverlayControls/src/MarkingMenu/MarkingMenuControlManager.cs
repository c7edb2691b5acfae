/*
 * Loads marking menus lazily and wires them to the application's air-menu events. The builder
 * created in the constructor fills the name-to-menu dictionary the first time it is needed or when
 * the application reports ready, and is then dropped so the build happens once. Advise subscribes
 * the air-menu and application handlers and UnAdvise removes them; a theme change clears the menus
 * and rebuilds them with a fresh builder. The showing and invoke handlers act only for the active
 * document and take their menu from GetCurrentMenu, which returns null in this class, so they do
 * nothing unless a derived class overrides it.
 */
using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.MarkingMenuLink;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using Autodesk.Catalyst.Components.OverlayControls.Menus;

namespace Autodesk.Catalyst.Components.OverlayControls.MarkingMenu
{
	public class MarkingMenuItemInfo
	{
		protected string mName;
		protected string mType;
		public string Name
		{
			get
			{
				return mName;
			}
			set
			{
				mName = value;
			}
		}

		public string Type
		{
			get
			{
				return mType;
			}
			set
			{
				mType = value;
			}
		}
	}

	/// <summary>
	/// Describes an item of the menu structure: its Position plus the icon files for the normal,
	/// highlighted and disabled states.
	/// </summary>
	public class MarkingMenuStructItemInfo : MarkingMenuItemInfo
	{
		private Position mPosition;
		private string mIconFile;
		private string mHighlightIconFile;
		private string mDisableIconFile;

		public Position Position
		{
			get
			{
				return mPosition;
			}
			set
			{
				mPosition = value;
			}
		}

		public string IconFile
		{
			get
			{
				return mIconFile;
			}
			set
			{
				mIconFile = value;
			}
		}

		public string HighlightIconFile
		{
			get
			{
				return mHighlightIconFile;
			}
			set
			{
				mHighlightIconFile = value;
			}
		}

		public string DisableIconFile
		{
			get
			{
				return mDisableIconFile;
			}
			set
			{
				mDisableIconFile = value;
			}
		}
	}

	/// <summary>
	/// Layout data for an item: a region color, a location and a center point.
	/// </summary>
	public class MarkingMenuItemLayoutInfo : MarkingMenuItemInfo
	{
		private System.Drawing.Color mRegionColor;
		private System.Drawing.Point mLocation;
		private System.Drawing.Point mCenterLocation;

		public System.Drawing.Color RegionColor
		{
			get
			{
				return mRegionColor;
			}
			set
			{
				mRegionColor = value;
			}
		}

		public System.Drawing.Point Location
		{
			get
			{
				return mLocation;
			}
			set
			{
				mLocation = value;
			}
		}

		public System.Drawing.Point Center
		{
			get
			{
				return mCenterLocation;
			}
			set
			{
				mCenterLocation = value;
			}
		}
	}

	public class MarkingMenuControlManager
	{
		/// <summary>
		/// Menus keyed by name; null until the first build, emptied by RemoveControls and set back
		/// to null on a theme change.
		/// </summary>
		protected Dictionary<string, AirMarkingMenu> mMenus;
		protected Application mApplication;
		/// <summary>
		/// Set in InitializeBuilder and set to null after one build, which is what keeps BuildMenus
		/// from building twice.
		/// </summary>
		protected MarkingMenuBuilder mBuilder;
		protected string mMenuStructConfig = string.Empty;

		public MarkingMenuControlManager(Application application, string menuStructConfig)
		{
			this.mApplication = application;
			this.mMenuStructConfig = menuStructConfig;
			InitializeBuilder();
		}

		protected Dictionary<string, AirMarkingMenu> MenuDictionary
		{
			// Reading this property builds the menus on demand; once the builder is gone, an empty
			// dictionary stays empty.
			get
			{
				if (mMenus != null && mMenus.Count > 0)
				{
					return mMenus;
				}

				BuildMenus();

				return mMenus;
			}
		}

		public void CreateControls()
		{
			Advise();
		}

		private void BuildMenus()
		{
			// Builds only when there is no dictionary yet and a builder is waiting; after
			// RemoveControls the dictionary is empty but not null, so no rebuild happens here.
			if (null == mMenus && mBuilder != null)
			{
				mMenus = new Dictionary<string, AirMarkingMenu>();
				mBuilder.BuildControls(mMenus);
				mBuilder = null;
			}
		}

		public void RemoveControls()
		{
			// Empties the menus and removes the handlers that Advise added.
			if (null != mMenus)
			{
				mMenus.Clear();
				UnAdvise();
			}
		}

		public virtual void Advise()
		{
			// Creates and registers the air-menu event group if no other component has done so
			// yet; from then on right clicks reach it.
			AirMenuEvents airMenuEvents = mApplication.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
			if (null == airMenuEvents)
			{
				airMenuEvents = new AirMenuEvents(mApplication);
				mApplication.EventManager.Add(airMenuEvents);
				airMenuEvents.Advise();
			}

			// Each subscription here has a matching removal in UnAdvise, which uses equal
			// delegates.
			if (null != airMenuEvents)
			{
				airMenuEvents.OnQueryMarkingMenuPermitted += new MarkingMenuQueryContextHandler(this.menuEvents_OnQueryMarkingMenuPermitted);
				airMenuEvents.OnInvokeMarkingMenu += new MarkingMenuInvokeEventHandler(this.menuEvents_OnInvokeMarkingMenu);
				airMenuEvents.OnQueryIsshowing += new MarkingMenuQueryIsshowingEventHandler(this.menuEvents_OnQueryIsshowing);
			}

			mApplication.ApplicationEvents.OnApplicationEventReady += new ApplicationEventContextHandler(this.ApplicationEvents_OnApplicationEventReady);
			mApplication.ApplicationEvents.OnApplicationEventThemeChanged += new ApplicationEventThemeChangedContextHandler(this.ApplicationEvents_OnApplicationEventThemeChanged);
		}

		public virtual void UnAdvise()
		{
			AirMenuEvents airMenuEvents = mApplication.EventManager["Catalyst-Events-AirMenu"] as AirMenuEvents;
			if (null != airMenuEvents)
			{
				airMenuEvents.OnQueryMarkingMenuPermitted -= new MarkingMenuQueryContextHandler(this.menuEvents_OnQueryMarkingMenuPermitted);
				airMenuEvents.OnInvokeMarkingMenu -= new MarkingMenuInvokeEventHandler(this.menuEvents_OnInvokeMarkingMenu);
				airMenuEvents.OnQueryIsshowing -= new MarkingMenuQueryIsshowingEventHandler(this.menuEvents_OnQueryIsshowing);
			}

			mApplication.ApplicationEvents.OnApplicationEventReady -= new ApplicationEventContextHandler(this.ApplicationEvents_OnApplicationEventReady);
			mApplication.ApplicationEvents.OnApplicationEventThemeChanged -= new ApplicationEventThemeChangedContextHandler(this.ApplicationEvents_OnApplicationEventThemeChanged);
		}

		public virtual void menuEvents_OnQueryIsshowing(MarkingMenuQueryIsshowingContext context)
		{
			// Reading MenuDictionary first triggers the lazy build; IsShowing is left unchanged
			// for other documents or when no menu is current.
			if (context != null && context.Document != null && context.Document == mApplication.ActiveDocument && MenuDictionary.Count > 0 && mMenus != null && mMenus.Count > 0)
			{
				CircularMarkingMenu menu = GetCurrentMenu();
				if (menu != null)
				{
					context.IsShowing = menu.IsShowing();
				}
			}
		}

		/// <summary>
		/// A right click on the display that takes the input is the display's (its items show their
		/// own menus).
		/// </summary>
		public virtual void menuEvents_OnQueryMarkingMenuPermitted(MarkingMenuQueryContext context)
		{
			// Only ever sets IsPermitted to false, so a refusal from another handler is never
			// overturned.
			if (context.Document != null && context.Document.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay != null)
				context.IsPermitted = false;
		}

		public virtual void menuEvents_OnInvokeMarkingMenu(Document document, System.Drawing.Point location, Window sender)
		{
			// Same guards as the showing query; the menu gets OnPreShow, then Show at the click
			// location in the sender window, then OnPostShow, in that order.
			if (null != document && document == mApplication.ActiveDocument && MenuDictionary.Count > 0 && mMenus != null && mMenus.Count > 0)
			{
				CircularMarkingMenu menu = GetCurrentMenu();
				if (menu != null)
				{
					menu.OnPreShow();
					menu.Show(location, sender);
					menu.OnPostShow();
				}
			}
		}

		public virtual CircularMarkingMenu GetCurrentMenu()
		{
			// The base answer is no menu, so the showing and invoke handlers skip their work.
			return null;
		}

		public string MenuStructConfig
		{
			get
			{
				return mMenuStructConfig;
			}
		}

		/// <summary>
		/// Virtual and called from the constructor, so an override runs before the derived
		/// constructor's body.
		/// </summary>
		public virtual void InitializeBuilder()
		{
			mBuilder = new MarkingMenuBuilder(mApplication, mMenuStructConfig);
		}

		private void ApplicationEvents_OnApplicationEventReady(ApplicationEventContext context)
		{
			BuildMenus();
		}

		private void ApplicationEvents_OnApplicationEventThemeChanged(ApplicationEventThemeChangedContext context)
		{
			// BuildMenus builds only when mMenus is null, so clearing alone would not trigger a
			// rebuild; a new builder is needed because the old one was dropped.
			if (null != mMenus)
			{
				mMenus.Clear();
			}
			mMenus = null;
			InitializeBuilder();
			BuildMenus();
		}
	}
}
