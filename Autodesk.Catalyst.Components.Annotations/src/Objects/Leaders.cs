/*
 * Keeps a callout's leaders as an ordered list of storage handles, where index 0 is always the
 * primary leader. Every add or remove records the primary leader first and compares it afterwards,
 * so the callout's primary-leader event fires only when that leader really changed. Display
 * children are attached or detached through the graphics factory, but only once a graphics cache
 * has been set. A deleted state is passed on to every leader. Save and Load write the callout, the
 * leader list and the cache under fixed names in the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Graphics;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The leaders of a callout, in order; the first is the primary leader. A change of the
    /// primary leader is told through the callout's events.
    /// </summary>
    public class Leaders : StorageObjectIdentified, IDisplayNode, IEnumerable<Leader>
    {
        /// <summary>
        /// Empty when built from an activation context until Load fills it, so Callout may give
        /// null.
        /// </summary>
        private StorageObjectHandle<Callout> mCallout;
        /// <summary>
        /// Position in this list is the leader order; element 0 is what PrimaryLeader returns.
        /// </summary>
        private List<StorageObjectHandle<Leader>> mLeaders = new List<StorageObjectHandle<Leader>>();
        /// <summary>
        /// Set through GraphicsCache; a non-null cache is the sign that display children must be
        /// attached or detached.
        /// </summary>
        private StorageObjectHandle<IStorageObject> mGraphicsCache;

        public Leaders(Callout callout)
            : base(callout._StorageProvider)
        {
            mCallout = callout;
        }

        public Leaders(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Callout Callout
        {
            get { return mCallout == null ? null : mCallout.Target; }
        }

        public int Count
        {
            get { return mLeaders.Count; }
        }

        public Leader PrimaryLeader
        {
            get { return mLeaders.Count == 0 ? null : mLeaders[0].Target; }
        }

        public bool Contains(Leader leader)
        {
            return IndexOf(leader) >= 0;
        }

        /// <summary>
        /// Makes a leader from the anchor to the callout and adds it last.
        /// </summary>
        public Leader AddLeader(Point3d startPoint, Point3d endPoint, LeaderType leaderType, Guid arrowHead)
        {
            // The leaderType argument is not passed on; the new leader always goes last and never
            // becomes primary.
            Leader leader = new Leader(Callout, startPoint, endPoint, arrowHead);
            AddLeader(leader, false);
            return leader;
        }

        /// <summary>
        /// Adds a leader last, or first when it is to be the primary leader.
        /// </summary>
        public void AddLeader(Leader leader, bool isPrimaryLeader)
        {
            // A leader already in the list is ignored, so it is never stored twice and no event
            // fires.
            if (Contains(leader))
                return;
            // Read before the insert so FirePrimaryLeaderChanged can compare. With leaders [A, B],
            // adding C as primary gives [C, A, B] and an event from A to C. Adding C last gives
            // [A, B, C] and no event.
            Leader oldPrimary = PrimaryLeader;
            if (isPrimaryLeader)
                mLeaders.Insert(0, leader);
            else
                mLeaders.Add(leader);
            AttachLeader(leader);
            FirePrimaryLeaderChanged(oldPrimary);
        }

        /// <summary>
        /// Removes a leader; when it was the primary leader the next one takes its place.
        /// </summary>
        public void RemoveLeader(Leader leader)
        {
            int index = IndexOf(leader);
            if (index < 0)
                return;
            Leader oldPrimary = PrimaryLeader;
            // Detaching must come before RemoveAt while the leader is still a child of this node;
            // it is skipped when no graphics exist yet.
            if (GraphicsCache != null)
            {
                var thisNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
                var childNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
                GraphicsFactory.Detach(new DisplayNodeGraphicsFactoryDetachRequest(thisNode, childNode));
            }
            mLeaders.RemoveAt(index);
            // With [A, B], removing B fires nothing, while removing A makes B primary and fires A
            // to B. Removing the last leader fires A to null.
            FirePrimaryLeaderChanged(oldPrimary);
        }

        /// <summary>
        /// Moves the end of every leader to the callout's new position.
        /// </summary>
        public void UpdateEndPosition(Point3d endPosition)
        {
            foreach (Leader leader in this)
            {
                leader.EndPoint = endPosition;
            }
        }

        private int IndexOf(Leader leader)
        {
            // Compares each handle's target with ==; gives -1 when none matches.
            return mLeaders.FindIndex(handle => handle.Target == leader);
        }

        private void AttachLeader(Leader leader)
        {
            if (GraphicsCache == null)
                return;
            var thisNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(this);
            var childNode = new TypedPathedObject<IDisplayNode, IDisplayNode>(leader);
            GraphicsFactory.Attach(new DisplayNodeGraphicsFactoryAttachRequest(thisNode, childNode));
        }

        private void FirePrimaryLeaderChanged(Leader oldPrimary)
        {
            Callout callout = Callout;
            // Nothing is raised when the primary is unchanged, or when there is no callout or no
            // event source to raise it on.
            if (oldPrimary == PrimaryLeader || callout == null || callout.CalloutEvents == null)
                return;
            callout.CalloutEvents.FirePrimaryLeaderChanged(
                new PrimaryLeaderChangedEventContext(callout.Application, callout, oldPrimary, PrimaryLeader));
        }

        public IEnumerator<Leader> GetEnumerator()
        {
            // Walks a snapshot of the handles, so a loop over the leaders may add or remove
            // leaders without breaking the enumeration.
            foreach (StorageObjectHandle<Leader> handle in mLeaders.ToArray())
            {
                yield return handle.Target;
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region IDisplayNode

        public IStorageObject GraphicsCache
        {
            get { return mGraphicsCache == null ? null : mGraphicsCache.Target; }
            set
            {
                // Null clears the handle; a new handle is made only when the target differs, so
                // setting the same cache again keeps the existing handle.
                if (value == null)
                    mGraphicsCache = null;
                else if (mGraphicsCache == null || mGraphicsCache.Target != value)
                    mGraphicsCache = new StorageObjectHandle<IStorageObject>(value);
            }
        }

        public IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return LeadersGraphicsFactory.Instance; }
        }

        #endregion

        #region IStorageObject

        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            // Deleting the collection also marks each leader deleted, and restoring it resets each
            // leader to None.
            foreach (Leader leader in this)
                leader._StorageChangeState(StorageObjectStates.Deleted);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            foreach (Leader leader in this)
                leader._StorageChangeState(StorageObjectStates.None);
        }

        public override void Save(IStorageContext context)
        {
            // The base class's data is nested under its own name; Load must push the same name,
            // and both methods must keep the field order.
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Callout", mCallout);
            context.CurrentStream.SaveListHandles("Leaders", mLeaders);
            context.CurrentStream.SaveHandle("GraphicsCache", mGraphicsCache);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("StorageObjectIdentified");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Callout", out mCallout);
            // Replaces the whole list, so leaders added before Load are dropped.
            context.CurrentStream.LoadListHandles("Leaders", out mLeaders);
            context.CurrentStream.LoadHandle("GraphicsCache", out mGraphicsCache);
        }

        #endregion
    }
}
