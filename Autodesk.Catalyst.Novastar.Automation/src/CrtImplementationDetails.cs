// The C++/CLI runtime's managed support that the automation server's module (Novastar.Automation) was linked with: its load
// state, load exceptions and the handlers run when the application domain unloads.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
    internal class Progress
    {
        internal enum State
        {
            Uninitialized,
            Started,
            NativeInitialized,
            Initialized,
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    internal struct LanguageSupport { }

    internal class ThisModule { }

    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message) : base(message) { }

        public ModuleLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException { get; private set; }
    }

    /// <summary>
    /// The handlers to run once when the domain unloads or the process ends, newest first.
    /// </summary>
    internal class ModuleUninitializer
    {
        internal static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();
        readonly Stack<EventHandler> mHandlers = new Stack<EventHandler>();

        ModuleUninitializer()
        {
            AppDomain.CurrentDomain.DomainUnload += Run;
            AppDomain.CurrentDomain.ProcessExit += Run;
        }

        internal void AddHandler(EventHandler handler)
        {
            lock (mHandlers)
                mHandlers.Push(handler);
        }

        void Run(object source, EventArgs arguments)
        {
            lock (mHandlers)
            {
                while (mHandlers.Count > 0)
                    mHandlers.Pop()(source, arguments);
            }
        }
    }
}
