/*
 * Implements the framework plug-in contract through explicit interface members, so they can be
 * reached only through an IPlugIn reference. Its identifier comes from Globals, that is, from the
 * assembly name. OnActivate keeps the application it is given, and every other hook is empty. The
 * plug-in reports no flags and returns null for its type factories and settings.
 */
using System;

namespace Autodesk.Catalyst.Components.IO.PlugIn
{
	/// <summary>
	/// Summary description for PlugIn.
	/// </summary>
	public class PlugIn : Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn
	{
		#region PlugIn Implementations

		///////////////////////////////////////////////////////////////////////
		//Methods
		///////////////////////////////////////////////////////////////////////
		//Constructor
		public PlugIn()
		{
		}//end PlugIn()

		string Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.UniqueIdentifier
		{
			get 
			{
				// This is the executing assembly's name, read once in Globals' static initializer,
				// so every call returns the same string.
				return Globals.UniqueIdentifier;
			}//end get()
		}

		Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.Flags
		{
			get
			{
				return Autodesk.Catalyst.Components.Interfaces.Framework.PlugInFlags.None;
			}
		}

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnActivate(Autodesk.Catalyst.Components.Interfaces.Framework.IApplication application)
		{
			// OnDeactivate leaves this reference in place, so a later OnActivate simply replaces
			// it.
			mApplication = application;
		}//end OnActivate()

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnDeactivate()
		{
		}//end OnDeactivate();

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnCreateCommands()
		{
		}//end OnCreateCommands();

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnDestroyCommands()
		{
		}//end OnDestroyCommands()

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnCreateUI()
		{
		}//end OnCreateUI()

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnDestroyUI()
		{
		} //end OnDestroyUI();

		Autodesk.Catalyst.Components.Interfaces.Types.RegisteredTypeFactories Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.RegisteredTypeFactories
		{
			get 
			{
				// Returns null rather than an empty collection, so callers receive no factories
				// from this plug-in.
				return null;
			}//end get()
		}

		void Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.OnCreatePropertiesUI(Autodesk.Catalyst.Components.Interfaces.Framework.IPropertyUI propUI)
		{
		} //end OnCreatePropertiesUI()

		Autodesk.Catalyst.Components.Interfaces.Framework.IFrameworkSettings Autodesk.Catalyst.Components.Interfaces.Framework.IPlugIn.Settings
		{
			get
			{
				// Null here means the plug-in offers no framework settings.
				return null;
			}
		}
		#endregion
		///////////////////////////////////////////////////////////////////////
		//Members
		///////////////////////////////////////////////////////////////////////

		private Autodesk.Catalyst.Components.Interfaces.Framework.IApplication mApplication = null;

	} //end PlugIn
	
	

} //end namespace PlugIn
