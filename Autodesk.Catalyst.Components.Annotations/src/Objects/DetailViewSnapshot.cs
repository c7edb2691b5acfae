using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Annotations.Events;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The state of the model that a detail view shows: a snapshot that starts as a copy of the
    /// snapshot the detail view was made in, with the mask that frames the detailed region while
    /// the detail view is edited. Making and deleting one is told through the detail view events.
    /// </summary>
    public class DetailViewSnapshot : Snapshot
    {
        private StorageObjectHandle<DetailView> mDetailView;
        private StorageObjectHandle<DetailViewMask> mDetailViewMask;

        public DetailViewSnapshot(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// A detail view snapshot of the main snapshot, whose mask of the shape and size stands at
        /// the leader's anchor in the window.
        /// </summary>
        public DetailViewSnapshot(Snapshot mainSnapshot, DetailView detailView, Guid shapeGuid, Size size, Point2d leaderDevicePosition)
            : base(detailView.Document)
        {
            mDetailView = detailView;
            if (mainSnapshot != null)
                mainSnapshot.CopyTo(this);
            mDetailViewMask = new DetailViewMask(detailView.Document, leaderDevicePosition, size, shapeGuid);
            FireCreated();
        }

        /// <summary>
        /// A copy of another detail view snapshot for another detail view.
        /// </summary>
        public DetailViewSnapshot(DetailView detailView, DetailViewSnapshot detailViewSnapshot)
            : base(detailView.Document)
        {
            mDetailView = detailView;
            if (detailViewSnapshot != null)
            {
                detailViewSnapshot.CopyTo(this);
                if (detailViewSnapshot.DetailViewMask != null)
                    mDetailViewMask = new DetailViewMask(detailViewSnapshot.DetailViewMask);
            }
            FireCreated();
        }

        public DetailView DetailView
        {
            get { return mDetailView == null ? null : mDetailView.Target; }
        }

        public DetailViewMask DetailViewMask
        {
            get { return mDetailViewMask == null ? null : mDetailViewMask.Target; }
        }

        /// <summary>
        /// Takes the traits of another layer, except those of the detail views themselves.
        /// </summary>
        public void Sync(TraitLayer traitLayer)
        {
            foreach (ITrait trait in traitLayer)
            {
                if (!DetailViewUtility.IsDetailViewTrait(trait))
                    Replace(trait.Clone(trait.Owner));
            }
            Dirty = true;
        }

        protected override void _StorageStateChangedToDeleted()
        {
            base._StorageStateChangedToDeleted();
            FireEvent(false);
        }

        protected override void _StorageStateChangedFromDeleted()
        {
            base._StorageStateChangedFromDeleted();
            FireCreated();
        }

        private void FireCreated()
        {
            FireEvent(true);
        }

        private void FireEvent(bool created)
        {
            DetailViewEvents events = PlugIn.PlugIn.gDetailViewEvents;
            if (events == null || DetailView == null)
                return;
            var context = new DetailViewEventContexts(Application.ApplicationInstance, this, Document, DetailView, this);
            if (created)
                events.FireDetailViewSnapshotCreated(context);
            else
                events.FireDetailViewSnapshotDeleted(context);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Snapshot");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("DetailView", mDetailView);
            context.CurrentStream.SaveHandle("DetailViewMask", mDetailViewMask);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Snapshot");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("DetailView", out mDetailView);
            context.CurrentStream.LoadHandle("DetailViewMask", out mDetailViewMask);
        }
    }

    /// <summary>
    /// The state of the model that the preview of a row of a visual parts list shows.
    /// </summary>
    public class PreviewDetailViewSnapshot : Snapshot
    {
        public PreviewDetailViewSnapshot(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public PreviewDetailViewSnapshot(Document document)
            : base(document)
        {
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("Snapshot");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("Snapshot");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
