/*
 * Registers an IGES translator that offers only file opening and ties the lifetime of a native
 * resource library to the host's activation cycle. OnActivate stores the host application and
 * loads the library through IGESIOMethods, keeping the returned module handle in m_resInstance.
 * OnDeactivate and Dispose both release that handle with FreeLibrary and reset it to zero, so
 * whichever runs first frees it and the later call does nothing.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

using ITranslator = Autodesk.Catalyst.Components.Interfaces.Framework.ITranslator;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using IApplication = Autodesk.Catalyst.Components.Interfaces.Framework.IApplication;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using ITranslatorImport = Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorImport;
using ITranslatorExport = Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorExport;
using ITranslatorOpen = Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorOpen;
using ITranslatorSave = Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorSave;
using ITranslatorUpdate = Autodesk.Catalyst.Components.Interfaces.Framework.ITranslatorUpdate;
using TranslatorCapabilities = Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorCapabilities;
using BaseTranslatorOpen = Autodesk.Catalyst.Novastar.PlugIns.BaseTranslator.BaseTranslatorOpen;
using IGESIOMethods = IGES.IGESIOMethods;

namespace Autodesk.Catalyst.Novastar.PlugIns.Iges
{
	public class CIgesTranslator : BaseTranslatorOpen, ITranslator, IDisposable
	{     
        private Application m_application;
        /// <summary>
        /// Native module handle for the IGES resource library; IntPtr.Zero means no library is
        /// currently held.
        /// </summary>
        private IntPtr m_resInstance;

        [DllImport("kernel32.dll", SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool FreeLibrary(IntPtr hModule);

        private void LoadIGESPluginResourceDLLIfNeeded()
        {
            m_resInstance = IGESIOMethods.LoadIGESPluginResourceDLLIfNeeded();
        }

        private void UnloadIGESPluginResourceDLLIfNeeded()
        {
            // The zero check plus the reset below make unloading repeatable, e.g. OnDeactivate
            // followed by Dispose calls FreeLibrary once.
            if (!IntPtr.Zero.Equals(m_resInstance))
            {
                FreeLibrary(m_resInstance);
                m_resInstance = IntPtr.Zero;
            }            
        }

		#region ITranslator Interface
		public virtual void OnActivate(IApplication application) 
        {
            // The 'as' cast yields null when the host passes an IApplication that is not the
            // framework's Application class.
            m_application = application as Application;
            // The handle stays loaded until OnDeactivate or Dispose releases it.
            LoadIGESPluginResourceDLLIfNeeded();
        }
		public virtual void OnDeactivate() 
        {
            //ensure this library is freed on deactivate.
            UnloadIGESPluginResourceDLLIfNeeded();
        }

		public virtual string UniqueIdentifier 
        {
			get {return Names.Translators.IGES.UniqueIdentifier;}
		}
		public virtual TranslatorCapabilities Capabilities
        {
            // Only opening is offered, so the open and insert dialogs list it among the 3D files.
            get { return TranslatorCapabilities.FileOpen3D; }
		}
		public virtual string FileFilterDescription
        {
            get { return "IGES Files (*.igs;*.iges)"; }
		}
		public virtual string FileFilterExtensions
        {
            get { return "*.igs;*.iges"; }
		}
		/// <summary>
		/// The open operation is supplied by the BaseTranslatorOpen base class, so the translator
		/// returns itself, while the save, import, export and update accessors return null.
		/// </summary>
		public virtual ITranslatorOpen TranslatorForOpen
        {
            get { return this; }
		}
		public virtual ITranslatorSave TranslatorForSave
        {
            get { return null; }
		}
		public virtual Catalyst.Components.Interfaces.Framework.ITranslatorImport TranslatorForImport
        {
            get{return null;}
		}
		public virtual Catalyst.Components.Interfaces.Framework.ITranslatorExport TranslatorForExport
        {
            get { return null; }
		}
		public virtual ITranslatorUpdate TranslatorForUpdate
        { 
            get { return null; } 
		}
		#endregion

		#region IDisposable Implementation
		[HandleProcessCorruptedStateExceptions]
		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool h)
        {
			// Only an explicit Dispose(true) unloads; a call with false returns without touching
			// the handle.
			if (h == false)
				return;
            //ensure that it is fresed no matter the exception is thrown
            try
            {
            }
            finally
            {
                // The unload sits in the finally block of an empty try, so it is the code that
                // runs whenever disposing is requested.
                UnloadIGESPluginResourceDLLIfNeeded();
            }
		}

		public override sealed void Dispose()
        {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		#endregion
	}
}
