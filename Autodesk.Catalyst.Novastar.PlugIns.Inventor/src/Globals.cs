namespace Autodesk.Catalyst.Novastar.PlugIns.Inventor
{
    using System;
    using System.Runtime.ExceptionServices;
    using System.Runtime.InteropServices;
    using System.Reflection;

    /// <summary>
    /// This static class is used to provide global access to read-only
    /// explicit (using-statement compatible) data that must be initialized
    /// before the <see cref="Autodesk.Catalyst.Components.Framework.Objects.Application"/>
    /// object is constructed.  Any explicit data that may not inherently rely
    /// on the singleton instance of the application should be stored here.
    /// </summary>
    public class Globals : System.IDisposable
    {
        /// <summary>
        /// Read once, when the class is first used. It is the assembly's simple name, so renaming
        /// the assembly changes the plug-in identifier. An assembly named "Foo.Bar" yields
        /// "Foo.Bar".
        /// </summary>
        public static readonly string UniqueIdentifier = Assembly.GetExecutingAssembly().GetName().Name;

        public Globals()
        {
        }

        /// <summary>
        /// This class stores the string unique identifying keys of all of the
        /// types that are registered during activation of the
        /// <see cref="PlugIn"/>.
        /// </summary>
        public class RegisteredTypes
        {
        }

        /// <summary>
        /// This class stores the enumerated keys of all of the version ids for
        /// all of the versions of the types that are registered by the plug-in.
        /// </summary>
        public class RegisteredTypeVersions
        {
        }

        /// <summary>
        /// This class stores wrappers (factory methods) for constructing types
        /// of classes implemented by the plug-in.
        /// </summary>
        public class RegisteredTypeFactories
        {
        }

        private void InitializeObject()
        {
        }

        private void TerminateObject()
        {
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Dispose() passes true, so a call from there runs nothing here.
            if (!disposing)
            {
                // Cleanup any unmanaged resources that are allocated by this object.
                // When the garbage collector calls the finalizer, clean up any
                // resources that are being held by stuff implemented internally.
                this.TerminateObject();
            }
        }

        /// <summary>
        /// The finalizer is suppressed after cleanup so it cannot run TerminateObject a second
        /// time.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            System.GC.SuppressFinalize(this);
        }
    }
}
