/*
 * A Label subtype that holds a detail-view implementation object and an aspect-ratio lock trait,
 * both filled only by Load from storage version 1.0. Its public members read through those two
 * fields and through the image block of the label's shape, so they expect Load to have run first.
 * Loading also registers a migration with the storage context, and deleting the object drops the
 * render cache of the shape's image texture.
 */
using Autodesk.Catalyst.Components.Annotations.Migrators;
using Autodesk.Catalyst.Components.Annotations.Traits.LabelTraits;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Actions;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Traits;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Shapes.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class AuxiliaryView : Label, IAuxiliaryView
    {
        /// <summary>
        /// Assigned only in Load; LockAspectRatio reads and writes its ActiveValue.
        /// </summary>
        private ImageLabelLockAspectRatioTrait mTraitLockAspectRatio;

        /// <summary>
        /// Assigned only in Load; DetailViewSnapshot reads through it.
        /// </summary>
        private DetailViewImp mDetailViewImp;

        #region Constructors

        public AuxiliaryView(IRegisteredTypeActivationContext context) : base(context) { }

        #endregion

        #region Actions

        public void ActivateDetailView()
        {

        }

        public void ReturnToMainSnapshot()
        {

        }

        public void UpdateDetailViewImage(bool applyScale = false)
        {

        }

        #endregion

        #region Public Members

        public DetailViewSnapshot DetailViewSnapshot
        {
            get
            {
                return mDetailViewImp.DetailViewSnapShot; 
            }
        }

        public Texture FilledImage { get; set; }

        public bool DelayUpdate { get; set; }

        public bool LockAspectRatio
        {
            get
            {
                return mTraitLockAspectRatio.ActiveValue;
            }
            set
            {
                // Writes the trait only when the value actually changes.
                if (mTraitLockAspectRatio.ActiveValue != value)
                {
                    mTraitLockAspectRatio.ActiveValue = value;
                }
            }
        }

        public float AspectRatio
        {
            get
            {
                // Divides the shape's image bitmap width by its height as floats, so a 200 by 100
                // bitmap gives 2.0; a zero height gives infinity or NaN rather than an exception.
                return (float)Shape.ImageBlock.Texture.Bitmap.Width / (float)Shape.ImageBlock.Texture.Bitmap.Height;
            }
        }
        #endregion

        #region Property monitors etc

        protected override void _StorageStateChangedToDeleted()
        {
            // Base handling runs first; the texture cache is then invalidated only when the shape
            // has both an image block and a texture.
            base._StorageStateChangedToDeleted();
            
            if (Shape.ImageBlock != null && Shape.ImageBlock.Texture != null)
            {
                ((IRenderCacheContainer)Shape.ImageBlock.Texture).InvalidateCache();
            }
        }
        #endregion

        #region Storage

        public override void Load(IStorageContext context)
        {
            PlugIn.Globals.RegisteredTypeVersions.AuxiliaryView version = (PlugIn.Globals.RegisteredTypeVersions.AuxiliaryView)context.CurrentObject.StorageObjectVersion;

            // Any version other than Version_1_0 loads nothing, leaving both fields null.
            switch (version)
            {
                case PlugIn.Globals.RegisteredTypeVersions.AuxiliaryView.Version_1_0:
                    {
                        // The Label data is read inside its own base section, pushed before and
                        // popped after base.Load, and the remaining entries are read after the
                        // pop.
                        context.CurrentStream.PushBase("Label");
                        base.Load(context);
                        context.CurrentStream.PopBase();

                        context.CurrentStream.LoadStorageObject("DetailViewImp", out mDetailViewImp);

                        context.CurrentStream.LoadTrait("LockAspectRatio", out mTraitLockAspectRatio);

                        // Every object loaded at this version asks the context to run
                        // DetailViewMigratorRemoveAuxiliaryView.Instance.
                        context.RequiresMigration(DetailViewMigratorRemoveAuxiliaryView.Instance);
                    }
                    break;
            }
        }

        #endregion

        #region IAuxiliaryView Members

        /// <summary>
        /// Explicit interface implementation that exposes the inherited Document as a
        /// ModelDocument.
        /// </summary>
        Autodesk.Catalyst.Components.Model.Objects.ModelDocument IAuxiliaryView.Document
        {
            get { return base.Document; }
        }

        #endregion
    }
}
