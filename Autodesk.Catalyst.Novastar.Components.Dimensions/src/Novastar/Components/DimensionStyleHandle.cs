using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.Components    
{
    namespace Dimensions.Objects
    {
        //=================================================================================================
        ///<summary>
        ///A handle to the dimension style to use.
        ///</summary>
        //=================================================================================================
        public class DimensionStyleHandle : StyleHandle<AnnotativeDimension>
        {
            //     ==========================================================
            ///<summary>
            /// Constructor (required for registration).
            /// 
            /// Purpose: 
            /// This method constructs a new instance.
            ///</summary>
            //     ==========================================================
            public DimensionStyleHandle(IRegisteredTypeActivationContext context) : base(context)
            {
            }

            //     ==========================================================
            ///<summary>
            /// Constructor.
            /// 
            /// Purpose: 
            /// This method constructs a new instance.
            ///</summary>
            //     ==========================================================
            public DimensionStyleHandle(IStorageProvider provider, Style style) : base(provider, style)
            {
            }

            /// <summary>
            /// Lets the generic base create handles of this concrete type, so copies keep the
            /// registered DimensionStyleHandle type.
            /// </summary>
            protected override IStyleHandle NewInstance(IStorageProvider provider, Style style)
            {
                return new DimensionStyleHandle(provider, style);
            }

            ///     ==========================================================
            ///<summary>
            /// Serializes the contents of this instance to the provided
            /// storage stream.
            ///</summary>
            ///     ==========================================================
            public override void Save(IStorageContext context)
            {
                // The base-section name is part of the file format and must match in Save and
                // Load. DimensionStyleHandleCollection uses the same name, so changing it breaks
                // reading existing files.
                context.CurrentStream.PushBase("GenericsStyleHanle");
                base.Save(context);
                // Each PushBase must be paired with a PopBase, so the stream is back at this
                // object's level for whatever is written next.
                context.CurrentStream.PopBase();
            }

            ///     ==========================================================
            ///<summary>
            /// Deserializes the contents of this instance from the provided
            /// storage stream.
            ///</summary>
            ///     ==========================================================
            public override void Load(IStorageContext context)
            {
                // Must push the same base name that Save wrote before the base class reads its
                // data.
                context.CurrentStream.PushBase("GenericsStyleHanle");
                base.Load(context);
                context.CurrentStream.PopBase();
            }
        }
    }
}
