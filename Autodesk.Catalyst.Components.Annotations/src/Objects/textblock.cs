#region using Directives

using System.Drawing;

using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Geometry;
using Autodesk.Catalyst.Components.Display.Graph;
using Autodesk.Catalyst.Components.Display.Renderer;
using static Autodesk.Catalyst.Components.Framework.Objects.Application;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using static Autodesk.Catalyst.Components.Annotations.Traits.TextBlockTraits;
using Autodesk.Catalyst.Components.Profiles;
using Autodesk.Catalyst.Components.Shapes;
using Autodesk.Catalyst.Components.Annotations.Traits;
using Autodesk.Catalyst.Components.Annotations.Migrators;

#endregion

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
  public class TextBlock : StorageObjectIdentified, IDisplayNode, ITraitOwner
  {
    private StorageObjectHandle<IStorageObject> mGraphicsCache;
    private Text mText;
    private bool mLockPosition;
    private PositionTrait mPositionTrait;
    private Position2dTrait mPosition2dTrait;
    private TraitDictionary mTraits;
    private Size mSize = Size.Empty;
    private Size mEnvelope = Size.Empty;

    public TextBlock(Shape shape, Point3d position, Size envelope)
      : base(shape._StorageProvider)
    {
      mTraits = new TraitDictionary(this);
      mPositionTrait = new PositionTrait(this, position);
      mPosition2dTrait = new Position2dTrait(this, Point2d.kOrigin);
      mEnvelope = envelope;
      mText = new Text(shape._StorageProvider);
      Editing = false;
    }

    public TextBlock(IStorageProvider strorageProvider, string sMessage)
      : base(strorageProvider)
    {
      mText = new Text(strorageProvider, sMessage);
      Editing = false;
      mTraits = new TraitDictionary(this);
      mPositionTrait = new PositionTrait(this, Point3d.kOrigin);
      mPosition2dTrait = new Position2dTrait(this, Point2d.kOrigin);
    }

    public TextBlock(IRegisteredTypeActivationContext context)
        : base(context)
    {
      Editing = false;
    }

    public string Message { get { return mText.Message; } internal set { mText.Message = value; } }

    public bool Editing { get; set; }

    public bool LockPosition
    {
      get
      {
        return mLockPosition;
      }
      set
      {
        mLockPosition = value;
      }
    }

    public Text Text
    { 
      get 
      { 
        return mText; 
      } 
    }

    public Point3d Position
    {
      get { return mPositionTrait.ActiveValue; }
      set { mPositionTrait.ActiveValue = value;}
    }

    public Point2d Position2d
    {
      get { return mPosition2dTrait.ActiveValue; }
      set { mPosition2dTrait.ActiveValue = value; }
    }

    /// <summary>
    /// Gets the document.
    /// </summary>
    /// <value>The document.</value>
    public ModelDocument Document
    {
      get
      {
        return ApplicationInstance.ActiveDocument as ModelDocument;
      }
    }

    /// <summary>
    /// The size of the text node in tesselation space.
    /// This is computed based on the envelope width/height and actual text.
    /// </summary>
    public Size Size
    {
      get
      {
        // With no active document there is no renderer to measure with, so the last computed size
        // is returned unchanged.
        if (ApplicationInstance.ActiveDocument == null)
          return mSize;

        Size tempSize;

        // We have this backwards so that the size will lay the text out the way it wants and set the envelope to the 
        // proper size.  We then put the envelope back and end up with a 0 or near 0 height and a precise width.
        Size storeEnvelope = mText.Envelope;
        // The text is measured against this block's own envelope, then its previous envelope is
        // restored in the finally block, so a failing ComputeSize never leaves the text with a
        // changed envelope.
        mText.Envelope = Envelope;

        try
        {
          tempSize = (ApplicationInstance.ActiveDocument as ModelDocument).DefaultModelWindow.Renderer.ComputeSize(mText).Size;
        }
        finally
        {
          mText.Envelope = storeEnvelope;
        }
        // If the docUnitsFactor is way off we can end up needing properties larger than a short.  When that 
        // happens we need to prevent a crash so we make it 0 because that's what would happen if the
        // Envelope is really small
        if (tempSize.Height < 0 || tempSize.Width < 0)
          tempSize = new Size(0, 0);

        // Needed consistently for table blocks so the cell boundaries do not hug too closely to the characters
        tempSize.Width += PaddingWidth;
        // Padding is added after clamping; a measured 100 by 20 becomes 113 by 30.
        tempSize.Height += PaddingHeight;

        // Each read of Size stores its result, so Save writes the most recently measured size.
        mSize = tempSize;
        return tempSize;
      }
    }
    /// <summary>
    /// These padding values are shared by Size and RecomputeSizeWithoutRenderer, so both report the
    /// same padded dimensions.
    /// </summary>
    private static int PaddingWidth = 13;
    private static int PaddingHeight = 10;

    static Renderer _kTextComputeRenderer = null;

    /// <summary>
    /// Calculate the size of the Text using a very low quality renderer to avoid
    /// a lot of memory thrashing of creating a .NET specific renderer
    /// </summary>
    internal void RecomputeSizeWithoutRenderer()
    {

      // The measuring renderer is created lazily once and shared by every TextBlock until
      // ShutdownTextSizeRenderer disposes it.
      if (_kTextComputeRenderer == null)
      {
        var rendererFactory = Singletons.RendererFactory;
        _kTextComputeRenderer = rendererFactory.CreateRenderer(RendererType.eCameraSys, null) as Renderer;
      }

      // We want the size of the text that fits on 1 line or all of the lines
      this.mText.Envelope = Size.Empty;

      var size = _kTextComputeRenderer.ComputeSize(mText);
      mSize = size.Size;

      // Needed consistently for table blocks so the cell boundaries do not hug too 
      // closely to the characters
      mSize.Width += PaddingWidth;
      mSize.Height += PaddingHeight;

      // The empty envelope lets the text take its natural unwrapped extent; the block's envelope
      // is put back afterwards so later layout wraps as before.
      this.mText.Envelope = Envelope;
    }

    /// <summary>
    /// After this runs, the next RecomputeSizeWithoutRenderer call creates a new renderer.
    /// </summary>
    internal static void ShutdownTextSizeRenderer()
    {
      if (_kTextComputeRenderer != null)
      {
        _kTextComputeRenderer.Dispose();
        _kTextComputeRenderer = null;
      }
    }

    public Size Envelope
    {
      get
      {
        return mEnvelope;
      }
      set
      {
        // Both copies are kept equal so the stored envelope and the text's own envelope agree
        // outside of measurement.
        mEnvelope = value;
        mText.Envelope = value;
      }
    }
    
    public virtual IStorageObject GraphicsCache
    {
      get
      {
        return mGraphicsCache != null ? mGraphicsCache.Target : null;
      }

      set
      {
        // A null value drops the handle; a new handle is made only when the target object differs,
        // so assigning the same cache again keeps the existing handle.
        if (value == null)
        {
          if (mGraphicsCache != null)
            mGraphicsCache = null;
        }
        else
        {
          if (mGraphicsCache == null || mGraphicsCache.Target != value)
            mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
        }
      }
    }

    public IDisplayNodeGraphicsFactory GraphicsFactory
    {
      get { return TextBlockGraphicsFactory.Instance; }
    }

    public override void Save(IStorageContext context)
    {
      // The base state is saved inside its own "StorageObjectIdentified" scope; Load for versions
      // 3 and later reads it back in that same scope, so the push/pop order must match.
      context.CurrentStream.PushBase("StorageObjectIdentified");
      base.Save(context);
      context.CurrentStream.PopBase();

      // The field names and their order here are the layout read back by the version 6 branch of
      // Load.
      context.CurrentStream.SaveHandle<IStorageObject>("GraphicsCache", mGraphicsCache);
      context.CurrentStream.SaveSize("Envelope", mEnvelope);
      context.CurrentStream.SaveStorageObject("Text", mText);
      context.CurrentStream.SaveSize("Size", mSize);
      context.CurrentStream.SaveBoolean("Lock Position", mLockPosition);
      context.CurrentStream.SaveTrait("PositionTrait", mPositionTrait);
      context.CurrentStream.SaveTrait("Position2dTrait", mPosition2dTrait);
    }

    public override void Load(IStorageContext context)
    {
      Point3d pos = Point3d.kOrigin;
      Point2d pos2d = Point2d.kOrigin;

      ulong storageVersionRead = context.CurrentObject.StorageObjectVersion;

      // Each case reads the field layout written by that storage version; an unlisted version
      // loads nothing and leaves the fields unset.
      switch (storageVersionRead)
      {
        case 0:
          {
            // Versions 0 to 2 stored no base data, so a new identifier is acquired instead of
            // loading one.
            base.AcquireIdentifier();

            StorageObject tObject;
            context.CurrentStream.LoadStorageObject<StorageObject>("GraphicsCache", out tObject);
            // Version 0 stored the cache object itself; only a DisplayNodeGraphicsCache yields a
            // handle, anything else is left null for later resolution.
            if (tObject is DisplayNodeGraphicsCache)
              mGraphicsCache = (tObject as DisplayNodeGraphicsCache).NodeHandle;
            else // resolve graphics cache will create it later
              mGraphicsCache = null;

            context.CurrentStream.LoadPoint3d("Position", out pos);
            context.CurrentStream.LoadSize("Envelope", out mEnvelope);
            context.CurrentStream.LoadStorageObject<Text>("Text", out mText);
            context.CurrentStream.LoadSize("Size", out mSize);

            // Versions 0 and 1 had no lock flag, so blocks from them always load unlocked.
            mLockPosition = false;

            // Set this text block as a trait to the position and position2d
            mPositionTrait = new PositionTrait(this, pos);
            // The 2D position was not stored in these versions, so it starts at the origin.
            mPosition2dTrait = new Position2dTrait(this, pos2d);

            // Every version before 6 is flagged for the internal alignment migration; version 6
            // data is already in the current form.
            context.RequiresMigration(TextBlockInternalAlignmentMigrator.Instance);
            break;
          }
        case 1:
          {
            base.AcquireIdentifier();

            context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadPoint3d("Position", out pos);
            context.CurrentStream.LoadSize("Envelope", out mEnvelope);
            context.CurrentStream.LoadStorageObject<Text>("Text", out mText);
            context.CurrentStream.LoadSize("Size", out mSize);

            mLockPosition = false;

            // Set this text block as a trait to the position and position2d
            mPositionTrait = new PositionTrait(this, pos);
            mPosition2dTrait = new Position2dTrait(this, pos2d);

            context.RequiresMigration(TextBlockInternalAlignmentMigrator.Instance);
            break;
          }
        case 2:
          {
            base.AcquireIdentifier();

            context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadPoint3d("Position", out pos);
            context.CurrentStream.LoadSize("Envelope", out mEnvelope);
            context.CurrentStream.LoadStorageObject<Text>("Text", out mText);
            context.CurrentStream.LoadSize("Size", out mSize);
            context.CurrentStream.LoadBoolean("Lock Position", out mLockPosition);

            // Set this text block as a trait to the position and position2d
            mPositionTrait = new PositionTrait(this, pos);
            mPosition2dTrait = new Position2dTrait(this, pos2d);

            context.RequiresMigration(TextBlockInternalAlignmentMigrator.Instance);
            break;
          }
        case 3:
        case 4:
        case 5:
          {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadSize("Envelope", out mEnvelope);
            context.CurrentStream.LoadStorageObject<Text>("Text", out mText);
            context.CurrentStream.LoadSize("Size", out mSize);
            context.CurrentStream.LoadBoolean("Lock Position", out mLockPosition);
            // From version 3 on, positions are stored as traits rather than as a plain point.
            context.CurrentStream.LoadTrait<PositionTrait>("PositionTrait", out mPositionTrait);
            context.CurrentStream.LoadTrait<Position2dTrait>("Position2dTrait", out mPosition2dTrait);

            context.RequiresMigration(TextBlockInternalAlignmentMigrator.Instance);
            break;
          }
        // This fixes a backwards compatibility issue causing a bunch of bad data that crashes
        // around size traits when passing to .net 
        case 6:
          {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();

            context.CurrentStream.LoadHandle<IStorageObject>("GraphicsCache", out mGraphicsCache);
            context.CurrentStream.LoadSize("Envelope", out mEnvelope);
            context.CurrentStream.LoadStorageObject<Text>("Text", out mText);
            context.CurrentStream.LoadSize("Size", out mSize);
            context.CurrentStream.LoadBoolean("Lock Position", out mLockPosition);
            context.CurrentStream.LoadTrait<PositionTrait>("PositionTrait", out mPositionTrait);
            context.CurrentStream.LoadTrait<Position2dTrait>("Position2dTrait", out mPosition2dTrait);

            break;
          }
      }
    }

    public virtual TraitSystem TraitSystem
    {
        get { return TraitSystem.GetTraitSystem(this); }
    }

    public virtual TraitDictionary Traits
    {
        get
        {
            // mTraits is null after loading through the activation-context constructor, so the
            // dictionary is built here on first access from whichever position traits exist.
            if (mTraits == null)
            {
                mTraits = new TraitDictionary(this);
                if (mPositionTrait != null)
                    mTraits.Add(mPositionTrait);

                if (mPosition2dTrait != null)
                    mTraits.Add(mPosition2dTrait);
            }
            return mTraits;
        }
    }

    public virtual void OnTraitChanged(TraitChangedContext context)
    {
        // The graphics are updated only after the change has been applied, never in the pre-change
        // phase.
        if (context.Timing == ValueChangedTiming.ePost)
        {
            UpdateFlags flags = 0;  // clear to 0
            // Only position and 2D position changes set the transform flag; any other trait still
            // sends an update request, with no flags.
            if (mPositionTrait != null && context.Trait.Type == mPositionTrait.Type)
            {
                flags |= UpdateFlags.eTransform;
            }
            else if (mPosition2dTrait != null && context.Trait.Type == mPosition2dTrait.Type)
            {
                flags |= UpdateFlags.eTransform;
            }

            TypedPathedObject<IDisplayNode, IDisplayNode> targetNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            DisplayNodeGraphicsFactoryUpdateRequest request = new DisplayNodeGraphicsFactoryUpdateRequest(targetNode, flags);
            targetNode.Object.GraphicsFactory.Update(request);
        }
    }
  }
}
