using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// The <see cref="StyleHandle{T}" /> for <see cref="TableAnnotation"/>.
    /// </summary>
    public class TableStyleHandle : StyleHandle<TableAnnotation>
    {
        /// <summary>
        /// Constructs a new instance of <see cref="TableStyleHandle"/> for reflection.
        /// </summary>
        /// <param name="context">
        /// Do not rename this parameter.<br/>
        /// Do not change this signature.<br/>
        /// The activation context of this and all nested objects support initialization, activation,
        /// reflection, and token resolution. This cannot be null.
        /// </param>
        public TableStyleHandle( IRegisteredTypeActivationContext context )
            : base( context )
        {
        }

        /// <summary>
        /// Constructs a new instance of <see cref="TableStyleHandle"/>.
        /// </summary>
        /// <param name="provider">The storage provider that stores and manages this instance.</param>
        /// <param name="style">
        /// This is an instance of <see cref="Style" /> or a sub-class of <see cref="Style" />.
        /// </param>
        public TableStyleHandle( IStorageProvider provider, Style style )
            : base( provider, style )
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="IStyleHandle"/> by the type of the current handle.
        /// </summary>
        /// <param name="provider">
        /// The provider to associate with the created handle.
        /// </param>
        /// <param name="style">
        /// This is an instance of <see cref="Style"/> or a sub-class of <see cref="Style"/>.
        /// This is also a valid member of the given provider.
        /// </param>
        /// <returns>
        /// A new <see cref="IStyleHandle"/> instance of this object's type.
        /// </returns>
        protected override IStyleHandle NewInstance( IStorageProvider provider, Style style )
        {
            // This override keeps handles made from an existing one as TableStyleHandle rather
            // than as the generic base type.
            return new TableStyleHandle( provider, style );
        }


        /// <summary>
        /// Save this object to storage.
        /// </summary>
        /// <param name="context">The storage context</param>
        public override void Save( IStorageContext context )
        {
            // The base section name must match the one used in Load exactly, spelling included, or
            // the stored data will not line up. Changing it would break files that were already
            // saved.
            context.CurrentStream.PushBase( "GenericsStyleHanle" );
            // The base data is written inside the pushed section, and the section is popped
            // afterwards, so the stream stays balanced for whatever follows.
            base.Save( context );
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// Load this object from storage.
        /// </summary>
        /// <param name="context">The storage context</param>
        public override void Load( IStorageContext context )
        {
            // This must be the same section name that Save pushed, or the base will read from the
            // wrong section.
            context.CurrentStream.PushBase( "GenericsStyleHanle" );
            base.Load( context );
            context.CurrentStream.PopBase();
        }
    }
}
