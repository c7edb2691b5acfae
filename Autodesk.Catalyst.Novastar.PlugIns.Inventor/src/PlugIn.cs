namespace Autodesk.Catalyst.Novastar.PlugIns.Inventor
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using Autodesk.Catalyst.Components.Interfaces.Framework;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// This class implements the Autodesk NovaStar framework plug-in interface
    /// to report the necessary information about a Inventor translator plug-in
    /// to the framework.
    /// </summary>
    public class PlugIn : IPlugIn, IDisposable
    {
        public PlugIn()
        {
        }

        private void InitializeObject()
        {
        }

        private void TerminateObject()
        {
        }

        // ------------------------------------------------------------------
        // IPlugIn Framework Implementation
        // ------------------------------------------------------------------
        // ReSharper disable ReturnTypeCanBeNotNullable
        /// <summary>
        /// Gets the string unique identifier for this plug-in, as defined by
        /// the global value specified in the Globals class of the plug-in.
        /// </summary>
        public virtual string UniqueIdentifier
        {
            get
            {
                // This is the assembly name from Globals. It is separate from the translator's
                // UniqueIdentifier, which comes from the shared Names table.
                return Globals.UniqueIdentifier;
            }
        }

        public virtual PlugInFlags Flags
        {
            get
            {
                // Marks this plug-in as a translator only. No commands, UI or properties pages are
                // created, and the hooks below are left empty.
                return PlugInFlags.Translator;
            }
        }

        public virtual RegisteredTypeFactories RegisteredTypeFactories
        {
            get
            {
                // No factories and no settings are supplied, so callers of these two getters must
                // handle null.
                return null;
            }
        }

        public virtual IFrameworkSettings Settings
        {
            get
            {
                return null;
            }
        }

        // ------------------------------------------------------------------
        //  Framework Life Cycle Management Implementation
        // -------------------------------------------------------------------
        public virtual void OnActivate(IApplication application)
        {
        }

        public virtual void OnDeactivate()
        {
        }

        public virtual void OnCreateUI()
        {
        }

        public virtual void OnDestroyUI()
        {
        }

        public virtual void OnCreateCommands()
        {
        }

        public virtual void OnDestroyCommands()
        {
        }

        public virtual void OnCreatePropertiesUI(IPropertyUI propUI)
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Only the finalizer path would reach TerminateObject, and that method is empty.
            if (!disposing)
            {
                // Cleanup any unmanaged resources that are allocated by this object.
                // When the garbage collector calls the finalizer, clean up any
                // resources that are being held by stuff implemented internally.
                this.TerminateObject();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
