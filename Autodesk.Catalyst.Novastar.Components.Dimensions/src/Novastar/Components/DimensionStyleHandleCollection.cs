using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Resources = Autodesk.Catalyst.Novastar.Components.Dimensions.Properties.Resources;
using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;

namespace Autodesk.Catalyst.Novastar.Components
{
    namespace Dimensions.Objects
    {
        //=================================================================================================
        ///<summary>
        ///A collection of DimensionStyleHandles that stores the set of all possible styles
        ///in stream when the owner is part of a document.
        ///</summary>
        //=================================================================================================
        public class DimensionStyleHandleCollection : StyleHandleCollection<AnnotativeDimension>
        {
            //     ==========================================================
            ///<summary>
            /// Constructor (required for registration).
            /// 
            /// Purpose: 
            /// This method constructs a new instance.
            ///</summary>
            //     ==========================================================
            public DimensionStyleHandleCollection(IRegisteredTypeActivationContext context) : base(context)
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
            public DimensionStyleHandleCollection(IStorageObject owner) : base(owner, Resources.DimensionDefaultName)
            {
            }

            ///     ==========================================================
            ///<summary>
            /// Serializes the contents of this instance to the provided
            /// storage stream.
            ///</summary>
            ///     ==========================================================
            public override void Save(IStorageContext context)
            {
                // Same base-section name as DimensionStyleHandle. It is part of the stored format,
                // so Save and Load must keep it identical to the files already written.
                context.CurrentStream.PushBase("GenericsStyleHanle");
                base.Save(context);
                // Pops the section pushed above so the stream level is balanced after the base
                // class writes the collection.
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
                // Must match the name pushed in Save, or the base class would read from the wrong
                // section.
                context.CurrentStream.PushBase("GenericsStyleHanle");
                base.Load(context);
                context.CurrentStream.PopBase();
            }
        }
    }
}
