/*
 * Keeps the framework Application passed at construction and implements the standard dispose
 * pattern, whose managed release step does nothing.
 */
using System;

using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
  public class CDwgBlockData : IDisposable
  {
    #region Constructors

    public CDwgBlockData(Application application) 
    { 
      mApplication = application; 
    }

    #endregion

    #region Destructors

    private void ReleaseManaged()
    {
    }

    protected virtual void Dispose(bool disposing)
    {
      if (disposing) 
      {
        ReleaseManaged();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region Data Members

    /// <summary>
    /// Application supplied to the constructor; disposal does not release or clear it.
    /// </summary>
    Application mApplication;

    #endregion
  }
}
