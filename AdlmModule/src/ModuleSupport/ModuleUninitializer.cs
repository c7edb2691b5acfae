/*
 * Runs registered EventHandler callbacks when the current AppDomain unloads or the process exits.
 * The static constructor creates the shared lock and the single instance, which subscribes to both
 * events. AddHandler pushes callbacks onto this stack under that lock, and SingletonDomainUnload
 * invokes them under it, newest first.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using Microsoft.VisualC;
using Microsoft.Win32;

namespace ModuleSupport
{
	internal class ModuleUninitializer : System.Collections.Stack
	{
		[System.Security.SecuritySafeCritical]
		internal void AddHandler(EventHandler handler)
		{
			bool flag = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				// The flag shows whether the lock was taken, so the finally block releases only a
				// lock that was acquired.
				Monitor.Enter(ModuleUninitializer.@lock, ref flag);
				// Prepares the handler for a constrained execution region so it is ready to run at
				// unload.
				RuntimeHelpers.PrepareDelegate(handler);
				this.Push(handler);
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}

		[System.Security.SecurityCritical]
		static ModuleUninitializer()
		{
			ModuleUninitializer.@lock = new object();
			ModuleUninitializer._ModuleUninitializer = new ModuleUninitializer();
		}

		private static object @lock;

		internal static ModuleUninitializer _ModuleUninitializer;

		[System.Security.SecuritySafeCritical]
		private ModuleUninitializer()
		{
			EventHandler handler = new EventHandler(this.SingletonDomainUnload);
			// One handler serves both events, so the callbacks may run once for each event that
			// fires.
			AppDomain.CurrentDomain.DomainUnload += handler;
			AppDomain.CurrentDomain.ProcessExit += handler;
		}

		[System.Runtime.ConstrainedExecution.PrePrepareMethod]
		[System.Security.SecurityCritical]
		private void SingletonDomainUnload(object source, EventArgs arguments)
		{
			bool flag = false;
			RuntimeHelpers.PrepareConstrainedRegions();
			try
			{
				RuntimeHelpers.PrepareConstrainedRegions();
				Monitor.Enter(ModuleUninitializer.@lock, ref flag);
				System.Collections.IEnumerator enumerator = this.GetEnumerator();
				try {
					// Handlers stay on the stack after running; a throwing handler ends the loop,
					// but the lock is still released.
					while (enumerator.MoveNext())
					{
						((EventHandler)enumerator.Current).Invoke(source, arguments);
					}
				} finally {
					System.Collections.IEnumerator enumerator2 = enumerator;
					IDisposable disposable = enumerator2 as IDisposable;
					if (disposable != null)
					{
						disposable.Dispose();
					}
				}
			}
			finally
			{
				if (flag)
				{
					Monitor.Exit(ModuleUninitializer.@lock);
				}
			}
		}
	}
}
