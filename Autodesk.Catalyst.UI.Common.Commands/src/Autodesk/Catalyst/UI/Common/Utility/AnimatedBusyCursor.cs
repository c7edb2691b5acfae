using System;
using System.IO;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Core.Win32;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.UI.Common.Utility
{
  /// <summary>
  /// Swaps in an animated busy cursor and restores the previous one; Start and Stop are idempotent,
  /// and repeated Starts do not nest.
  /// </summary>
  public class AnimatedBusyCursor : IDisposable
  {
    #region Public Method
    public AnimatedBusyCursor(Document contextDoc)
    {
      mContextDocument = contextDoc;
    }

    public AnimatedBusyCursor()
    {
      mContextDocument = null;
    }

    /// <summary>
    /// Gets or sets the context document
    /// </summary>
    public Document ContextDocument
    {
      get { return mContextDocument; }
      set { mContextDocument = value; }
    }

    /// <summary>
    /// Gets the system busy cursor
    /// </summary>
    public Cursor BusyCursor
    {
      get
      {
        return mAnimatedBusyCursor;
      }
    }

    /// <summary>
    /// Gets the original cursor
    /// </summary>
    public Cursor OriginalCursor
    {
      get
      {
        return mOriginalBusyCursor;
      }
    }

    /// <summary>
    /// Start Busy Cursor
    /// Set the mContextDocument.MDIChild.Cursor to simulate one more busy process
    /// </summary>
    public bool Start()
    {
      //already started
      if (mStarted)
      {
        return true;
      }
      //not started, create busy cursor
      if (mAnimatedBusyCursor == null)
      {
        // Returns false without changing any state when the cursor file cannot be loaded.
        if (GetCursorHandle() == IntPtr.Zero)
        {
          return false;
        }

        mAnimatedBusyCursor = new Cursor(GetCursorHandle());
        if (mAnimatedBusyCursor == null)
        {
          return false;
        }
      }

      mStarted = true;
      // if there is no context doc, use the Cursor.Current
      if (mContextDocument == null)
      {
        // With no document the process-wide current cursor is replaced; otherwise only that
        // document's window cursor.
        mOriginalBusyCursor = Cursor.Current;
        Cursor.Current = mAnimatedBusyCursor;
        Cursor.Show();
        return true;
      }

      // if there is context doc, use the context MDIChild window cursor
      mOriginalBusyCursor = mContextDocument.MDIChild.Cursor;
      mContextDocument.MDIChild.Cursor = mAnimatedBusyCursor;
      return true;
    }

    /// <summary>
    /// Stop cursor animation
    /// Restore the cursor to mContextDocument.MDIChild.Cursor to indicate the busy process is done
    /// </summary>
    public void Dispose()
    {
      Stop();
    }

    public bool Stop()
    {
      //if it is not stared, just return
      if (!mStarted)
      {
        return true;
      }
      mStarted = false;

      //if there is no context, set Cursor.Current
      if (null == mContextDocument)
      {
        if (mOriginalBusyCursor != null)
        {
          Cursor.Current = mOriginalBusyCursor;
        }
        return true;
      }

      //if there is context, set the context MDIChild window 
      if (mOriginalBusyCursor != null)
      {
        mContextDocument.MDIChild.Cursor = mOriginalBusyCursor;
      }
      // After Stop the document is dropped, so a later Start on this object uses Cursor.Current
      // unless ContextDocument is set again.
      mContextDocument = null;
      return true;
    }
    #endregion

    #region Native Method
    /// <summary>
    /// The handle is loaded once and shared by every instance; a failed load, or a system that
    /// cannot load cursor files, leaves it zero, and it is retried on the next call.
    /// </summary>
    private static IntPtr GetCursorHandle()
    {
      if (IntPtr.Zero == mCurorHandler)
      {
        string cursorPath = Path.Combine(Configuration.ApplicationLocation.FullName, "BusyLoader.ani");
        mCurorHandler = User32.LoadCursorFromFile(cursorPath);
      }
      return mCurorHandler;
    }

    #endregion

    #region Member Variables
    private Document mContextDocument;
    private bool mStarted;
    private Cursor mOriginalBusyCursor;
    private Cursor mAnimatedBusyCursor = null;

    private static IntPtr mCurorHandler = IntPtr.Zero;
    #endregion
  }
}
