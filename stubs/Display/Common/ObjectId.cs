// Stand-in for the renderer: the id of a kind of object that a node may be instantiated for, and the
// render queues lines are drawn in.

using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Display.Common
{
    public abstract class ObjectId : StorageObject
    {
        private static uint sLastId;
        private readonly uint mId = ++sLastId;

        protected ObjectId(IStorageProvider provider)
            : base(provider)
        {
        }

        protected ObjectId(IRegisteredTypeActivationContext context)
            : base(context)
        {
        }

        /// <summary>
        /// The class of the id.
        /// </summary>
        public abstract Guid UniqueIdentifier { get; }

        /// <summary>
        /// A new id of the same class.
        /// </summary>
        public abstract object Clone();

        /// <summary>
        /// A number unique among the ids of this run.
        /// </summary>
        public uint Id
        {
            get { return mId; }
        }
    }

    public enum BaseRenderQueue : byte
    {
        LineCategory = 2,
        LineWithNoAlpha = 4
    }
}
