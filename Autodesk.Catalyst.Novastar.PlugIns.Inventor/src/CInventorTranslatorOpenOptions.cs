namespace Autodesk.Catalyst.Novastar.PlugIns.Inventor
{
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using Autodesk.Catalyst.Components.Interfaces.Framework;

    /// <summary>
    /// Enhance TranslatorOpenOptions to support Inventor translator specific functionalities.
    /// </summary>
    public class CInventorTranslatorOpenOptions : TranslatorOpenOptions, System.IDisposable
    {
        public CInventorTranslatorOpenOptions()
        {
            // Default the import precision to zero
            this.ImportPrecision = 0.0;
        }

        private void InitializeObject()
        {
        }

        private void TerminateObject()
        {
        }

        // Extra Inventor Properties
        // ------------------------------------------------------------
        private string m_projectFilePath;

        /// <summary>
        /// Null until set. WriteOpenOptions clears only the dialog field, not this one.
        /// </summary>
        public string ProjectFilePath
        {
            get
            {
                return m_projectFilePath;
            }

            set
            {
                m_projectFilePath = value;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both branches call empty methods, so disposing in either mode currently releases
            // nothing.
            if (disposing)
            {
                // Perform any code necessary to clean up the managed resources on
                // Dispose.  This may include dereferencing managed objects and
                // detaching events.
                this.InitializeObject();
            }
            else
            {
                // Cleanup any unmanaged resources that are allocated by this object.
                // When the garbage collector calls the finalizer, clean up any
                // resources that are being held by stuff implemented internally.
                this.TerminateObject();
            }
        }

        /// <summary>
        /// Sealed so that subclasses change cleanup through Dispose(bool) rather than replacing
        /// this entry point.
        /// </summary>
        public sealed override void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
