/*
 * Wraps the host program's conversion server. The static start method launches the server once for
 * the process. Each instance holds an application reference and a native resource handle, and
 * disposing an instance clears only the application reference.
 */
using System;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Resources;

using System.Runtime.InteropServices;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;
using Autodesk.Catalyst.Components.Model.Services;
using Autodesk.Catalyst.Components.Model;
using Autodesk.Catalyst.Components.ProteinMaterialUtility;
using Autodesk.Catalyst.Components.Interfaces;
using System.Runtime.ExceptionServices;

namespace InventorOnlyModule
{
public class InventorServerAuthor : IDisposable
{
	private Application m_app;
	
	private unsafe HINSTANCE__ * m_resInstance;
	
	/// <summary>
	/// Starts the host program's conversion server, once per process: a later call finds it running.
	/// </summary>
	public static void StartInventorServer()
	{
		if (!Inventor.InventorServer.IsStarted)
		{
			// Opening a document throws until the server has started, so this must run before any
			// open call.
			Inventor.InventorServer.Start();
		}
	}

	void ReleaseResources() { m_app = null; }
	void ReleaseNativeResources() { }
	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool bDisposing)
	{
		if (bDisposing)
		{
			this.m_app = null;
		}
	}
	public void Dispose()
	{
		this.Dispose(true);
		// Dispose(true) has already released the managed state, so finalization is suppressed.
		GC.SuppressFinalize(this);
	}

}
}
