namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// A collection of the ImageLabel styles within a document.   This object mostly just 
    /// serves as a wrapper for its base class, StyleHandleCollection.
    /// </summary>
    public class ImageLabelStyleHandleCollection : StyleHandleCollection<ImageLabel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandleCollection"/> class.
        /// </summary>
        /// <param name="context">Context that provides information about the type activation taking place during desdierialization.</param>
        public ImageLabelStyleHandleCollection(IRegisteredTypeActivationContext context) :
            base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandleCollection"/> class.
        /// </summary>
        /// <param name="owner">The document that will own the ImageLabel Collection</param>
        public ImageLabelStyleHandleCollection(IStorageObject owner) :
            base(owner, Autodesk.Catalyst.Components.Annotations.Properties.Resources.ImageLabelDefaultName)
        {
        }

        /// <summary>
        /// Called before saving the object.
        /// </summary>
        /// <param name="context">Context to use for saving</param>
        public override void Save(IStorageContext context)
        {
            // The base name must match the one Load pushes, and is the same string that
            // ImageLabelStyleHandle uses.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Called before loading the object.
        /// </summary>
        /// <param name="context">Context to use for loading</param>
        public override void Load(IStorageContext context)
        {
            // The push and pop wrap base.Load, so an exception from the base leaves the base
            // pushed.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
