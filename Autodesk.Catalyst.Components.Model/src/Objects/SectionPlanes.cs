/*
 * Keeps a component definition's section groups as an ordered list of storage handles, each group
 * at most once, and tells listeners through the plug-in's section group events when one is added
 * or removed. Add, Remove and Contains find a group by comparing each handle's target with it.
 * Events are raised only when the plug-in's global event object is set. Enumeration wraps the
 * handle list's enumerator so that callers get the groups themselves. Save and Load write and read
 * the owner and the handles under fixed keys.
 */
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.PlugInImplementation;

namespace Autodesk.Catalyst.Components.Model.Objects
{
    /// <summary>
    /// The section groups of a component definition, in the order they were added. Adding or
    /// removing a group raises the section group events.
    /// </summary>
    public class SectionPlanes : StorageObject, IEnumerable<SectionGroup>
    {
        private StorageObjectHandle<ComponentDefinition> mOwner;
        /// <summary>
        /// Filled here so that an object made by the activation constructor has an empty list
        /// before Load replaces it.
        /// </summary>
        private List<StorageObjectHandle<SectionGroup>> mSectionGroups = new List<StorageObjectHandle<SectionGroup>>();

        public SectionPlanes(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public SectionPlanes(ComponentDefinition owner)
            : base(owner._StorageProvider)
        {
            mOwner = owner;
        }

        public ComponentDefinition Owner
        {
            get { return mOwner; }
        }

        public ModelDocument Document
        {
            get { return Owner != null ? Owner.Document : null; }
        }

        public Application Application
        {
            get { return Application.ApplicationInstance; }
        }

        public int Count
        {
            get { return mSectionGroups.Count; }
        }

        public bool Contains(SectionGroup sectionGroup)
        {
            // Matches on each handle's target, so a group counts as present whatever handle was
            // stored for it.
            return mSectionGroups.Exists(handle => handle.Target == sectionGroup);
        }

        /// <summary>
        /// Adds a group once; the added event fires after the group is in the list.
        /// </summary>
        public void Add(SectionGroup sectionGroup)
        {
            if (Contains(sectionGroup))
                return;
            // The group is stored as a handle through the conversion the list's element type
            // takes.
            mSectionGroups.Add(sectionGroup);
            SectionGroupEvents events = PlugIn.gSectionGroupEvents;
            if (events != null)
            {
                events.FireSectionPlaneAdded(new SectionGroupEventContexts(Application, this, Document, sectionGroup));
            }
        }

        /// <summary>
        /// The removed event fires while the group is still in the list.
        /// </summary>
        public void Remove(SectionGroup sectionGroup)
        {
            if (!Contains(sectionGroup))
                return;
            SectionGroupEvents events = PlugIn.gSectionGroupEvents;
            if (events != null)
            {
                events.FireSectionPlaneRemoved(new SectionGroupEventContexts(Application, this, Document, sectionGroup));
            }
            // Runs after the event, so listeners can still find the group through Contains or
            // enumeration while they handle it.
            mSectionGroups.RemoveAll(handle => handle.Target == sectionGroup);
        }

        public IEnumerator<SectionGroup> GetEnumerator()
        {
            return new StorageObjectHandleEnumerator<SectionGroup>(mSectionGroups.GetEnumerator());
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.SaveHandle("Owner", mOwner);
            context.CurrentStream.SaveListHandles("SectionGroups", mSectionGroups);
        }

        public override void Load(IStorageContext context)
        {
            // Any other version leaves the owner unset and the list empty.
            if (context.CurrentObject.StorageObjectVersion == 0)
            {
                context.CurrentStream.LoadHandle("Owner", out mOwner);
                context.CurrentStream.LoadListHandles("SectionGroups", out mSectionGroups);
            }
        }
    }
}
