/*
 * Holds the settings used when opening a DWG file through the translator framework: how imported
 * content is organized, whether views are imported, and whether blocks are used. The settings are
 * plain read-write properties.
 */
using System;

namespace Autodesk.Catalyst.Novastar.PlugIns.DWG
{
  public class CDWGTranslatorOpenOptions : Autodesk.Catalyst.Components.Interfaces.Framework.TranslatorOpenOptions, IDisposable
  {
    OrganizeByType mOrganizeBy;
    bool mIsImportViews;
    bool mUseBlocks;
    string m_blockName; 
    #region Constructors
    /// <summary>
    /// Defaults to organizing by groups with blocks off; IsImportViews keeps the bool default of
    /// false.
    /// </summary>
    public CDWGTranslatorOpenOptions()
    {
      mOrganizeBy = OrganizeByType.oGroups;
      mUseBlocks = false;
    }
    #endregion

    #region Destructors

    private void ReleaseManaged()
    {
    }

    private void ReleaseUnmanaged()
    {
    }

    /// <summary>
    /// Runs exactly one branch, the managed release when disposing is true and the unmanaged
    /// release otherwise; both release methods are empty.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if(disposing)
      {
        ReleaseManaged();
      }
      else
      {
        ReleaseUnmanaged();
      }
    }

    /// <summary>
    /// Sealed, so subclasses extend cleanup by overriding Dispose(bool) rather than this method.
    /// </summary>
    public sealed override void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    public OrganizeByType OrganizeBy
    {
      set{ mOrganizeBy = value; }
      get{ return mOrganizeBy; }
    }

    public bool IsImportViews
    {
      set{ mIsImportViews = value; }
      get{ return mIsImportViews; }
    }

    public bool UseBlocks
    {
      set { mUseBlocks = value; }
      get { return mUseBlocks; }
    }
  }
}
