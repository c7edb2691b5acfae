using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Annotations.Properties;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    /// <summary>
    /// Class used to store callout styles
    /// </summary>
    public class CalloutStyleHandleCollection : Interfaces.Core.StyleHandleCollection<Callout>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="context">Registered type activation context</param>
        public CalloutStyleHandleCollection(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="owner">Owning Object</param>
        public CalloutStyleHandleCollection(IStorageObject owner)
            : base(owner, Resources.CalloutDefaultName)
        {
        }

        /// <summary>
        /// This function saves it self to the stream
        /// </summary>
        /// <param name="context">the save context</param>
        public override void Save(IStorageContext context)
        {
            // Save Base
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // The section name must match the one used in Load.
            base.Save(context);
            context.CurrentStream.PopBase();
        }

        /// <summary>
        /// This function loads it self from the stream
        /// </summary>
        /// <param name="context">the load context</param>
        public override void Load(IStorageContext context)
        {
            // Load Base
            context.CurrentStream.PushBase("GenericsStyleHanle");
            // Must use the same section name as Save.
            base.Load(context);
            context.CurrentStream.PopBase();
        }

    }
}
