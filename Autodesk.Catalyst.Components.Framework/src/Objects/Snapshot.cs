using System;
using System.Drawing;
using Autodesk.Catalyst.Components.Framework.Messages;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Framework.Objects
{
    /// <summary>
    /// A saved state of a document's sheet: a trait layer with the values of the traits when it
    /// was taken (positions, visibility, camera...), shown in the storyboard with its name and a
    /// thumbnail, and held on screen for its duration.
    /// </summary>
    public class Snapshot : TraitLayer
    {
        public delegate void DirtyHandle();

        #region Members

        private static Snapshot mEmptySnapshot;

        private StorageObjectHandle<Document> mDocument;
        private Guid mUniqueID = Guid.NewGuid();
        private string mDisplayName = string.Empty;
        private string mDescription = string.Empty;
        private double mDuration;
        private bool mVisible = true;
        private bool mHidden;
        private bool mDirty;
        private Bitmap mThumbnail;
        private string mTag;
        private bool mPin;
        private bool mShowOnControl;

        #endregion

        public event DirtyHandle OnDirty;

        #region Constructors

        public Snapshot(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public Snapshot(Document document)
            : base(document._StorageProvider)
        {
            mDocument = document;
        }

        /// <summary>
        /// A snapshot of the document made as the supplement for a context (an object, such as
        /// settings, whose traits it holds).
        /// </summary>
        public Snapshot(Document document, StorageObject context)
            : base(context)
        {
            mDocument = document;
        }

        /// <summary>
        /// A copy of another snapshot's traits and properties, as a new snapshot.
        /// </summary>
        public Snapshot(Snapshot snapshot)
            : base(snapshot)
        {
            mDocument = snapshot.Document;
            mDisplayName = snapshot.DisplayName;
            mDescription = snapshot.Description;
            mDuration = snapshot.Duration;
            mVisible = snapshot.Visible;
            mHidden = snapshot.Hidden;
        }

        #endregion

        protected override TraitLayer newInstance()
        {
            return new Snapshot(Document);
        }

        /// <summary>
        /// A snapshot without traits: activating it shows every trait at its base value.
        /// </summary>
        public static Snapshot EmptySnapshot
        {
            get
            {
                if (mEmptySnapshot == null)
                {
                    mEmptySnapshot = new Snapshot(GlobalStorageProvider.Instance as IRegisteredTypeActivationContext);
                }
                return mEmptySnapshot;
            }
        }

        #region Properties

        public Document Document
        {
            get { return mDocument; }
        }

        public Guid UniqueID
        {
            get { return mUniqueID; }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { mDisplayName = value ?? string.Empty; }
        }

        public string Description
        {
            get { return mDescription; }
            set { mDescription = value ?? string.Empty; }
        }

        /// <summary>
        /// Seconds the snapshot is held when the storyboard plays.
        /// </summary>
        public double Duration
        {
            get { return mDuration; }
            set { mDuration = value; }
        }

        public bool Visible
        {
            get { return mVisible; }
            set { mVisible = value; }
        }

        /// <summary>
        /// Whether the snapshot shows; a hidden one is neither listed nor played.
        /// </summary>
        public bool TryVisible
        {
            get { return mVisible && !mHidden; }
        }

        public bool Hidden
        {
            get { return mHidden; }
            set
            {
                mHidden = value;
                if (mHidden)
                {
                    mVisible = false;
                }
            }
        }

        /// <summary>
        /// Set when the snapshot's traits changed since its thumbnail and actions were made;
        /// setting it tells the listeners.
        /// </summary>
        public bool Dirty
        {
            get { return mDirty; }
            set
            {
                mDirty = value;
                if (mDirty && OnDirty != null)
                {
                    OnDirty();
                }
            }
        }

        public Bitmap Thumbnail
        {
            get { return mThumbnail; }
            set { mThumbnail = value; }
        }

        /// <summary>
        /// A pinned snapshot is kept as it is when the model changes (its notice stays up).
        /// </summary>
        public bool Pin
        {
            get { return mPin; }
            set { mPin = value; }
        }

        /// <summary>
        /// Whether the storyboard shows the snapshot's actions on its control.
        /// </summary>
        public bool ShowOnControl
        {
            get { return mShowOnControl; }
            set { mShowOnControl = value; }
        }

        /// <summary>
        /// What a publisher keeps with the snapshot (its place in a published file).
        /// </summary>
        public string Tag
        {
            get { return mTag; }
            set { mTag = value; }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Takes the current state of the document's active sheet into the snapshot, with the
        /// thumbnail of what the window shows.
        /// </summary>
        public void PrepareSavedSnapshot()
        {
            Sheet sheet = Document.ActiveSheet;
            if (sheet != null && sheet.TraitSystem != null && sheet.TraitSystem.ActiveTraitLayer != null
                && sheet.TraitSystem.ActiveTraitLayer != this)
            {
                Clear();
                sheet.TraitSystem.ActiveTraitLayer.CopyTo(this);
            }
            ThumbnailUpdate();
            mDirty = false;
        }

        /// <summary>
        /// Takes the current state under the given name.
        /// </summary>
        public void AddCurrentSnapshot(string name)
        {
            DisplayName = name;
            PrepareSavedSnapshot();
        }

        /// <summary>
        /// Renders the thumbnail now, or once the current message is done.
        /// </summary>
        public void UpdateThumbnail(bool now)
        {
            Window window = Document == null ? null : Document.DefaultWindow;
            if (window == null)
            {
                return;
            }
            if (now)
            {
                ThumbnailUpdate();
            }
            else if (window.MessageQueue != null)
            {
                window.MessageQueue.AddSeries(new UpdateSnapshotThumbnail(this));
            }
        }

        /// <summary>
        /// Renders the thumbnail from the document's window.
        /// </summary>
        public void ThumbnailUpdate()
        {
            Window window = Document == null ? null : Document.DefaultWindow;
            if (window != null)
            {
                mThumbnail = window.DrawImage(ThumbnailSize.Width, ThumbnailSize.Height);
            }
        }

        public static readonly Size ThumbnailSize = new Size(120, 90);

        #endregion

        #region Persistence

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("TraitLayer");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveHandle("Document", mDocument);
            context.CurrentStream.SaveGuid("UniqueID", mUniqueID);
            context.CurrentStream.SaveString("DisplayName", mDisplayName);
            context.CurrentStream.SaveString("Description", mDescription);
            context.CurrentStream.SaveDouble("Duration", mDuration);
            context.CurrentStream.SaveBoolean("Visible", mVisible);
            context.CurrentStream.SaveBoolean("Hidden", mHidden);
            context.CurrentStream.SaveBoolean("Pin", mPin);
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("TraitLayer");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadHandle("Document", out mDocument);
            context.CurrentStream.LoadGuid("UniqueID", out mUniqueID);
            context.CurrentStream.LoadString("DisplayName", out mDisplayName);
            context.CurrentStream.LoadString("Description", out mDescription);
            context.CurrentStream.LoadDouble("Duration", out mDuration);
            context.CurrentStream.LoadBoolean("Visible", out mVisible);
            context.CurrentStream.LoadBoolean("Hidden", out mHidden);
            context.CurrentStream.LoadBoolean("Pin", out mPin);
        }

        #endregion
    }
}
