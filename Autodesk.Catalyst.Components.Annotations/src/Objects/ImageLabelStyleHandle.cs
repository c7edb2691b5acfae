namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    using Autodesk.Catalyst.Components.Interfaces.Core;
    using Autodesk.Catalyst.Components.Interfaces.Storage;
    using Autodesk.Catalyst.Components.Interfaces.Types;

    /// <summary>
    /// ImageLabelStyleHandle wraps Style that holds ImageLabelStyle of a document. 
    /// </summary>
    public class ImageLabelStyleHandle : StyleHandle<ImageLabel>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandle" /> class.
        /// </summary>
        /// <param name="context">Context that provides information about the type activation taking place during desdierialization.</param>
        public ImageLabelStyleHandle(IRegisteredTypeActivationContext context) :
            base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ImageLabelStyleHandle" /> class.
        /// </summary>
        /// <param name="provider">The provider of the object.</param>
        /// <param name="style">Style to initialize the handle with.</param>
        public ImageLabelStyleHandle(IStorageProvider provider, Style style) :
            base(provider, style)
        {
        }

        /// <summary>
        /// Return a new instane of Image label Style
        /// </summary>
        /// <param name="provider">IStorageProvider that has the Image Label Style</param>
        /// <param name="style">base style</param>
        /// <returns>New Instance of image label Style</returns>
        protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
        {
            return new ImageLabelStyleHandle(provider, style);
        }

        /// <summary>
        /// Called before saving the object.
        /// </summary>
        /// <param name="context">Context to use for saving</param>
        public override void Save(IStorageContext context)
        {
            // Save and Load must push the same base name in the same order, or the stream layout
            // written will not match what is read back.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Save(context);
            // PopBase balances the PushBase above. If base.Save throws, the pop is skipped.
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Called before loading the object.
        /// </summary>
        /// <param name="context">Context to use for loading</param>
        public override void Load(IStorageContext context)
        {
            // This must use the same base name that Save pushes, so files written by Save can be
            // read back.
            context.CurrentStream.PushBase("GenericsStyleHanle");
            base.Load(context);
            context.CurrentStream.PopBase();
        }
    }
}
