/*
 * Keeps an ordered list of section plane handles for a component definition and turns the visible
 * planes into clipping adorners in the owner's document. Adding or removing a plane, IncludeAll,
 * ExcludeAll and trait changes to visibility or united all end in UpdateClipping, which removes
 * every adorner this group added and builds a new set. A null included-instance selection gives
 * one adorner over all the owner's referenced component instances; a non-null selection gives one
 * adorner per entry. Save and Load persist the owner, plane handles, name, both traits and the
 * selection, and Load picks fields by stored version.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces.Cloning;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;
using Autodesk.Catalyst.Components.Model.Traits.SectionPlaneTraits;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Model.Objects
{
  public class SectionGroup : StorageObjectIdentified, IStorageObjectCloneable,
                              IEnumerable<SectionPlane>, ITraitOwner
  {
    /// <summary>
    /// Null after the activation constructor until Load reads it; Document returns null while it is
    /// null.
    /// </summary>
    protected StorageObjectHandle<ComponentDefinition> mOwner;
    /// <summary>
    /// The order matters: AddClipping takes the cap material for every adorner from the first
    /// plane.
    /// </summary>
    protected LinkedList<StorageObjectHandle<SectionPlane>> mSectionPlanes;
    private VisibilityTrait mVisibility;
    private UnitedTrait mUnited;
    private TraitDictionary mTraits;
    /// <summary>
    /// Adorners this group has added to the document's adorner collection; RemoveClipping sets it
    /// to null, and AddClipping replaces it with a new list.
    /// </summary>
    protected List<ClippingAdorner> mClippingAdorners;

    // Represents the list of instances included in section cutting
    private SavedSelection mIncludedInstances;

    private string mName = string.Empty;

    /// <summary>
    /// Used when loading: the traits and the trait dictionary stay null here, so Visibility reads
    /// false and United reads true until Load or a setter creates them.
    /// </summary>
    public SectionGroup(IRegisteredTypeActivationContext context) : base(context)
    {
      mOwner = null;
      mSectionPlanes = new LinkedList<StorageObjectHandle<SectionPlane>>();

      mIncludedInstances = null; 
    }

    /// <summary>
    /// Both traits start false and only visibility is then switched on, so a new group is visible
    /// with United false.
    /// </summary>
    public SectionGroup(ComponentDefinition componentDefinition) : base(componentDefinition._StorageProvider)
    {
      mOwner = componentDefinition;
      mSectionPlanes = new LinkedList<StorageObjectHandle<SectionPlane>>();

      mTraits = new TraitDictionary(this);
      mVisibility = new VisibilityTrait(this, false);
      mUnited = new UnitedTrait(this, false);
      // use property here so events are raised
      Visibility = true;

      mIncludedInstances = null;
    }

    /// <summary>
    /// This(cd) runs first, so the group is already visible before the selection limits clipping to
    /// the given objects.
    /// </summary>
    public SectionGroup(ComponentDefinition cd,List<PathedStorageObject> selectionSet):this(cd)
    {
      mIncludedInstances = new SavedSelection(Document,
                                             selectionSet);

    }

    /// <summary>
    /// Parent is set before the handle is appended, and the added event fires only after the
    /// adorners have been rebuilt with the new plane.
    /// </summary>
    public void Add(SectionPlane sectionPlane)
    {
      sectionPlane.Parent = this;
      mSectionPlanes.AddLast(sectionPlane);
      UpdateClipping();
      var context = new SectionPlaneEventContexts(Application, this, Document,
                                                  sectionPlane);
      PlugIn.gSectionPlaneEvents.FireSectionPlaneAdded(context);
    }

    /// <summary>
    /// Unlike Add, the removed event fires while the plane is still in the list, before clipping is
    /// rebuilt without it.
    /// </summary>
    public void Remove(SectionPlane sectionPlane)
    {
      var context = new SectionPlaneEventContexts(Application, this, Document,
                                                  sectionPlane);
      PlugIn.gSectionPlaneEvents.FireSectionPlaneRemoved(context);
      mSectionPlanes.Remove(sectionPlane);
      UpdateClipping();
    }

    /// <summary>
    /// The first call turns a null selection (meaning every instance) into a selection of just this
    /// object; repeated objects are skipped. Neither clipping nor any event is updated here, so the
    /// change shows only after a later UpdateClipping.
    /// </summary>
    public void Add(PathedStorageObject pathedStorageObject)
    {
      if (mIncludedInstances == null)
      {
        mIncludedInstances = new SavedSelection(Document);
      }
      if(!mIncludedInstances.Contains(pathedStorageObject))
      mIncludedInstances.Add(pathedStorageObject);
    }

    /// <summary>
    /// A null selection makes AddClipping fall back to one adorner over all referenced instances of
    /// the owner.
    /// </summary>
    public void IncludeAll()
    {
      mIncludedInstances = null;
      UpdateClipping();
      var context = new SectionGroupIncludedInstanceContext(Application, this, Document,
                                                  this, null, SectionGroupIncludedInstanceContext.OperationType.InCludeAll);
      PlugIn.gSectionGroupIncludedInstanceEvents.FireSectionGroupInstancesChanged(context);
    }

    /// <summary>
    /// A new selection is assigned, and AddClipping builds one adorner per entry, so a selection
    /// with no entries gets no adorners.
    /// </summary>
    public void ExcludeAll()
    {
      mIncludedInstances = new SavedSelection(Document);
      UpdateClipping();
      var context = new SectionGroupIncludedInstanceContext(Application, this, Document,
                                                  this, null, SectionGroupIncludedInstanceContext.OperationType.ExcludeAll);
      PlugIn.gSectionGroupIncludedInstanceEvents.FireSectionGroupInstancesChanged(context);
    }

    public Application Application
    {
      get
      {
          return Application.ApplicationInstance;
      }
    }

    public ModelDocument Document
    {
      get
      {
        if (mOwner == null)
          return null;
        // just using this will create a problem with not always having a document
        // because this sectiongroup is owned by a componentdefinition, which could
        // be stored in a palette, or in a structure library catalog, or in many other
        // types of usages. Also when it's copied to the clipboard it would also always
        // have a document. All of of this would cause it this SectionGroup to serializes.
        return mOwner.Target.Document;
      }
    }

    public ComponentDefinition Owner
    {
      get { return mOwner; }
    }

    public string DisplayName
    {
      get { return mName; }
      set { mName = value;}
    }

    /// <summary>
    /// With no trait yet, the setter creates one holding the value and returns; otherwise it
    /// assigns only when the value differs, so setting the same value does not touch the trait.
    /// </summary>
    public bool Visibility
    {
      get { return mVisibility != null ? mVisibility.ActiveValue : false; }
      set 
      {
        if (mVisibility == null)
        {
          mVisibility = new VisibilityTrait(this, value);
          return;
        }
        else
          if (mVisibility.ActiveValue != value)
            mVisibility.ActiveValue = value;
      }
    }

    /// <summary>
    /// Reads true when the trait is missing, whereas Visibility reads false in the same case.
    /// </summary>
    public bool United
    {
      get { return mUnited != null ? mUnited.ActiveValue : true; }
      set 
      {
        if (mUnited == null)
        {
          mUnited = new UnitedTrait(this, value);
          return;
        }
        else
          if (mUnited.ActiveValue != value)
            mUnited.ActiveValue = value;
      }
    }

    public int Count { get { return mSectionPlanes.Count; } }

    /// <summary>
    /// Assigning here does not rebuild clipping, unlike IncludeAll and ExcludeAll.
    /// </summary>
    public SavedSelection IncludedInstances
    {
      get { return mIncludedInstances; }
      set { mIncludedInstances = value; }
    }

    /// <summary>
    /// The owner handle is still needed after the list is cleared: it is used to drop this group
    /// from the owner's collection and, through Document, to remove the adorners.
    /// </summary>
    protected override void _StorageStateChangedToDeleted()
    {
      base._StorageStateChangedToDeleted();
      mSectionPlanes.Clear();
      mOwner.Target.SectionPlanes.Remove(this);
      RemoveClipping();
    }

    /// <summary>
    /// The base state is written inside a "StorageObjectIdentified" block, which Load reads back
    /// with the same push and pop before the fields.
    /// </summary>
    public override void Save(IStorageContext context)
    {
      context.CurrentStream.PushBase("StorageObjectIdentified");
      base.Save(context);
      context.CurrentStream.PopBase();

      context.CurrentStream.SaveHandle("ComponentDefinition", mOwner);
      context.CurrentStream.SaveLinkedListHandles("sectionPlanes", mSectionPlanes);
      context.CurrentStream.SaveString("Name", mName);
      context.CurrentStream.SaveTrait("Visibility", mVisibility);
      context.CurrentStream.SaveTrait("United", mUnited);
      context.CurrentStream.SaveStorageObject("Instances", mIncludedInstances);
    }

    public override void Load(IStorageContext context)
    {
      ulong versionNumber = context.CurrentObject.StorageObjectVersion;
      context.CurrentStream.PushBase("StorageObjectIdentified");
      base.Load(context);
      context.CurrentStream.PopBase();

      // Version 0 streams have no "Instances" entry, so the selection is set to null and all
      // instances are clipped; for any version other than 0 or 1 only the base state is loaded and
      // the fields keep their constructed values.
      switch (versionNumber)
      {
        case 0:
          context.CurrentStream.LoadHandle("ComponentDefinition", out mOwner);
          context.CurrentStream.LoadLinkedListHandles("sectionPlanes", out mSectionPlanes);
          context.CurrentStream.LoadString("Name", out mName);
          context.CurrentStream.LoadTrait("Visibility", out mVisibility);
          context.CurrentStream.LoadTrait("United", out mUnited);
          mIncludedInstances = null;
          break;
        case 1:
          context.CurrentStream.LoadHandle("ComponentDefinition", out mOwner);
          context.CurrentStream.LoadLinkedListHandles("sectionPlanes", out mSectionPlanes);
          context.CurrentStream.LoadString("Name", out mName);
          context.CurrentStream.LoadTrait("Visibility", out mVisibility);
          context.CurrentStream.LoadTrait("United", out mUnited);
          context.CurrentStream.LoadStorageObject("Instances", out mIncludedInstances);
          break;
        default:
          break;
      }

    }

    /// <summary>
    /// Both enumerators wrap the handle list so callers iterate SectionPlane objects in list order.
    /// </summary>
    IEnumerator<SectionPlane> IEnumerable<SectionPlane>.GetEnumerator()
    {
      var enumerator = mSectionPlanes.GetEnumerator();
      var typedEnumerator = new StorageObjectHandleEnumerator<SectionPlane>(enumerator);
      return typedEnumerator;
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      var enumerator = mSectionPlanes.GetEnumerator();
      var typedEnumerator = new StorageObjectHandleEnumerator<SectionPlane>(enumerator);
      return typedEnumerator;
    }

    /// <summary>
    /// Only the After notification is handled; a visibility change fires the group event and then
    /// rebuilds clipping, while a united change only rebuilds.
    /// </summary>
    void ITraitOwner.OnTraitChanged(TraitChangedContext context)
    {
      if (context.Timing == ValueChangedTiming.After)
      {
        if(mVisibility != null && context.Trait.Type == mVisibility.Type)
        {
          PlugIn.gSectionGroupEvents.FireSectionPlaneVisibilityChanged(new SectionGroupEventContexts(Application, this, Document, this));
          UpdateClipping();
        }

        if(mUnited != null && context.Trait.Type == mUnited.Type)
        {
          UpdateClipping();
        }
      }
    }

    /// <summary>
    /// Removing first means adorners from the previous build never stay in the document alongside
    /// the new ones; the returned list is the one now held in mClippingAdorners.
    /// </summary>
    public virtual List<ClippingAdorner> UpdateClipping()
    {
      RemoveClipping(); 
      return AddClipping();
    }

    /// <summary>
    /// When no plane is visible, or the list is empty, this returns an empty list rather than null
    /// and adds nothing to the document.
    /// </summary>
    public virtual List<ClippingAdorner> AddClipping()
    {
      mClippingAdorners = new List<ClippingAdorner>();
      bool visible = false;
      foreach (SectionPlane section in mSectionPlanes) {
          if (section.Visibility)
          {
              visible = true;
              break;
          }
      }
      if (this.mSectionPlanes != null && this.mSectionPlanes.Count > 0)
      {
          if (visible)
          {
              // Without an active model sheet the adorners are created with a null scene.
              Scene scene =
                  this.Document.ActiveModelSheet != null ? this.Document.ActiveModelSheet.Scene : null;
              // The first plane's cap material serves every adorner; it is null if that handle or
              // its target is null.
              Appearance capMaterial = this.mSectionPlanes.First.Value != null && this.mSectionPlanes.First.Value.Target != null ? this.mSectionPlanes.First.Value.Target.CapMaterial : null;
              // A null selection falls through to one adorner over all referenced
              // component instances.
              if (this.mIncludedInstances != null)
              {
                  foreach (
                      TypedPathedStorageObject<IStorageObjectIdentified> p in this.mIncludedInstances)
                  {
                      // Each selection entry becomes its own adorner, so three selected objects
                      // with two visible planes give three adorners with two planes each.
                      PathedObject storageObject = p;
                      ClippingAdorner clippingAdorner = new ClippingAdorner(storageObject,
                                                                this.mUnited,
                                                                capMaterial, scene);
                      foreach (StorageObjectHandle<SectionPlane> s in this.mSectionPlanes)
                      {
                          SectionPlane section = s;
                          if (section.Visibility)
                          {
                              // A flipped plane gets its normal negated, so a normal of (0, 0, 1)
                              // becomes (0, 0, -1) and the clipped side is swapped; hidden planes
                              // are left out of the adorner.
                              Plane pln = new Plane(section.Position,
                                                    section.Flipped
                                                        ? -1*section.Normal
                                                        : section.Normal);
                              clippingAdorner.AddPlane(pln);
                          }
                      }

                      // Each adorner goes both into this group's list and into the document's
                      // collection, so RemoveClipping can take it back out later.
                      this.mClippingAdorners.Add(clippingAdorner);
                      this.Document.Adorners.Add(clippingAdorner);
                  }
              }
              else
              {
                      // One adorner covers every instance that references the owning component
                      // definition.
                      var clippingAdorner = new ClippingAdorner(new PathedObject(this.mOwner.Target.ReferencedComponentInstances), this.mUnited, capMaterial, scene);
                      foreach (StorageObjectHandle<SectionPlane> s in this.mSectionPlanes)
                      {
                          SectionPlane section = s;
                          if (section.Visibility)
                          {
                              Plane pln = new Plane(section.Position,
                                                    section.Flipped
                                                        ? -1*section.Normal
                                                        : section.Normal);
                              clippingAdorner.AddPlane(pln);
                          }
                      }
                      this.mClippingAdorners.Add(clippingAdorner);
                      this.Document.Adorners.Add(clippingAdorner);
              }
          }
      }
      return this.mClippingAdorners;
    }

    /// <summary>
    /// Relies on Document being reachable to remove each adorner; the list is cleared to null even
    /// when it was already empty.
    /// </summary>
    public virtual void RemoveClipping()
    {
      if(mClippingAdorners != null && mClippingAdorners.Count > 0)
      {
        foreach (Adorner adorner in mClippingAdorners)
        {
          Document.Adorners.Remove(adorner);
        }
      }
      mClippingAdorners = null;
    }

    public virtual TraitSystem TraitSystem 
    { 
      get { return TraitSystem.GetTraitSystem(this); }
    }

    /// <summary>
    /// Built on first use for groups loaded through the activation constructor, filled with
    /// whichever two traits exist at that time.
    /// </summary>
    public virtual TraitDictionary Traits 
    {
      get
      {
        if(mTraits == null)
        {
          mTraits = new TraitDictionary(this);
          mTraits.Add(mVisibility);
          mTraits.Add(mUnited);
        }
        return mTraits;
      }
    }

    /// <summary>
    /// Planes, both traits and the dictionary are prepared for cloning in the same order that
    /// PostPasteFixup later fixes them up.
    /// </summary>
    public override void PrepareForCloning(ClonePreparationContext context)
    {
      context.PrepareForCloning<SectionPlane>(mSectionPlanes);
      context.PrepareForCloning(mVisibility);
      context.PrepareForCloning(mUnited);
      context.PrepareForCloning(mTraits);
    }

    public override void PostPasteFixup(PasteContainerContext context)
    {
      context.PostPasteFixup<SectionPlane>(mSectionPlanes);
      context.PostPasteFixup(mVisibility);
      context.PostPasteFixup(mUnited);
      context.PostPasteFixup(mTraits);
      // The base fixup runs last, after the planes and traits have been fixed up.
      base.PostPasteFixup(context);
    }
  }
}
