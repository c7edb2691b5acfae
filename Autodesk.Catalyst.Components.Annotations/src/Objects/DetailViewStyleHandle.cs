/*
 * Provides the style handle and style handle collection types for detail views and image callouts,
 * built on the generic style handle bases. Each handle overrides NewInstance to make a handle of
 * its own concrete type. Each collection passes the base its default name from the resources. All
 * eight Save and Load overrides work the same way: they write or read the base state inside a base
 * section under one fixed name, so the stored data of all four types is laid out alike.
 */
using Autodesk.Catalyst.Components.Annotations.Properties;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Resources = Autodesk.Catalyst.Components.Annotations.Properties.Resources;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    // The style handles of detail views and image callouts, made like those of the other
    // annotations.

    public class DetailViewStyleHandle : StyleHandle<DetailView>
    {
        public DetailViewStyleHandle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public DetailViewStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        {
        }

        /// <summary>
        /// Makes a new handle of this concrete type, not of the generic base, for the given
        /// provider and style.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new DetailViewStyleHandle(provider, style);
        }

        public override void Save(IStorageContext context)
        {
            // Load pushes the same section name, and the two must stay identical for stored data
            // to read back.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }

    public class DetailViewStyleHandleCollection : StyleHandleCollection<DetailView>
    {
        public DetailViewStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Passes the owner, with the detail view default name from the resources, to the base.
        /// </summary>
        public DetailViewStyleHandleCollection(IStorageObject owner)
            : base(owner, Resources.DetailViewDefaultName)
        {
        }

        public override void Save(IStorageContext context)
        {
            // Collections use the same section name as the handles.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }

    public class ImageCalloutStyleHandle : StyleHandle<ImageCallout>
    {
        public ImageCalloutStyleHandle(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        public ImageCalloutStyleHandle(IStorageProvider provider, Style style)
            : base(provider, style)
        {
        }

        /// <summary>
        /// Works like the detail view handle but returns an image callout handle.
        /// </summary>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new ImageCalloutStyleHandle(provider, style);
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }

    public class ImageCalloutStyleHandleCollection : StyleHandleCollection<ImageCallout>
    {
        public ImageCalloutStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Passes the owner, with the image callout default name from the resources, to the base.
        /// </summary>
        public ImageCalloutStyleHandleCollection(IStorageObject owner)
            : base(owner, Resources.ImageCalloutDefaultName)
        {
        }

        public override void Save(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        public override void Load(IStorageContext context)
        {
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
