using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Interfaces.Names;

namespace Autodesk.Catalyst.Components.Model.Objects
{
  /// <summary>
  /// Camera settings for a document. Only PerspWithOrthoFaces and the document handle are
  /// persisted. The pivot, its flag and arrow pan reset on load.
  /// </summary>
  public class CameraSettings : DocumentSettings
  {
    private bool mPerspWithOrthoFaces = false;
    /// <summary>
    /// The default pivot is the origin until scene bounds or a caller set it.
    /// </summary>
    internal Point3d mRotationCenter = Point3d.kOrigin;
    private bool mArrowPanEnable = true;
    private bool mIsSetPivot = false;
    private StorageObjectHandle<Document> mDocument = null;

    // This integer is used to freeze the process of automatically setting the
    // pivot point, until AuthoringEnvironmentControl like; NavigationWheel in 2D only
    // can set the pivoPoint, which then will never be set automatically.
    private int mFreezeComputeCount = 0;


    // 1-26-2010: For Serialization 
    public CameraSettings(IRegisteredTypeActivationContext context) : base(context)
    {}

    /// <summary>
    /// Keeps a handle to the document so the pivot can later be computed from its active sheet.
    /// </summary>
    public CameraSettings(Document doc) : base(doc)
    {
      mDocument = doc;
    }

    public override string UniqueIdentifier
    {
      get { return Autodesk.Catalyst.Components.Interfaces.Names.Settings.CameraSettings.UniqueIdentifier; }
    }

    public bool PerspWithOrthoFaces
    {
      get { return mPerspWithOrthoFaces; }
      set { mPerspWithOrthoFaces = value; }
    }

    public Point3d RotationCenter
    {
      get { return mRotationCenter; }
      set { mRotationCenter = value; }
    }

    public bool IsSetPivot
    {
      get { return mIsSetPivot; }
      set { mIsSetPivot = value; }
    }

    public bool ArrowPanEnable
    {
      get { return mArrowPanEnable; }
      set { mArrowPanEnable = value; }
    }

    // This is called by UI code when zoom/pan etc is done.
    // This is not called for any other method so we can assume it is validly being used
    public bool SetDefaultPivot()
    {
      ModelDocument doc = mDocument.Target as ModelDocument;
      if (doc != null)
        if ((!mIsSetPivot) && (mFreezeComputeCount == 0))
        {
          ModelSheet3D modelSheet = doc.ActiveModelSheet as ModelSheet3D;
          if (modelSheet != null && modelSheet.Scene != null)
          {
            Bounds bounds = modelSheet.Scene.ComputeBounds(true, true);

            //reset pivot point only when bounds is valid.
            if (bounds.IsEmpty == false)
            {
              // The pivot is the centre of the scene bounds. For example, (0,0,0)-(10,4,2) gives
              // (5,2,1).
              mRotationCenter = bounds.Center;
              mIsSetPivot = true;
            }
          }
        }
      return mIsSetPivot;
    }

    /// <summary>
    /// Set Default Pivot Point
    /// </summary>
    /// <param name="isForceSetPivot">
    /// True: Force set pivot point no matter the default pivot point is set or not
    /// </param>
    /// <returns>true: pivot point is set</returns>
    public bool SetDefaultPivot(bool isForceSetPivot)
    {
      // False clears the flag so the pivot is recomputed if not frozen. True marks it set and
      // returns true without recomputing.
      mIsSetPivot = isForceSetPivot;
      return  SetDefaultPivot();
    }

    // This is called by appearance dialog
    // so it stops zoom pan behaviors from effecting 
    // where the rotation center will be
    internal void FreezePivotCompute()
    {
        // Freezes nest. Each call needs a matching thaw before automatic pivoting resumes.
        lock (this)
        {
          ++mFreezeComputeCount;
        }
    }

    // This is called when preview is stopped
    // so the next zoom or pan will effect where
    // the rotation center is
    internal void ThawPivotCompute()
    {
       lock (this)
       {
          // The count must return to exactly zero. Any nonzero value, negative included, blocks
          // the computation.
          --mFreezeComputeCount;
       }
    }

    public override void Save(IStorageContext context)
    {
      context.CurrentStream.PushBase("Settings");
      base.Save(context);
      context.CurrentStream.PopBase();

      context.CurrentStream.SaveBoolean("PerspWithOrthoFaces", mPerspWithOrthoFaces);
      // The key order must match Load.
      context.CurrentStream.SaveHandle("Document", mDocument);
    }

    public override void Load(IStorageContext context)
    {
      // See if we're upgrading an old version
      ulong oldVersion = context.CurrentObject.StorageObjectVersion;
      // Only version 0 is read. Other versions keep the constructor defaults and a null document
      // handle.
      if (0 == oldVersion)
      {
        context.CurrentStream.PushBase("Settings");
        base.Load(context);
        context.CurrentStream.PopBase();

        context.CurrentStream.LoadBoolean("PerspWithOrthoFaces", out mPerspWithOrthoFaces);
        context.CurrentStream.LoadHandle("Document", out mDocument);
      }
    }
  }
}
