/*
 * Storage object for a detail view. On load it reads two named handles, one to a
 * DetailViewSnapshot and one to an IAuxiliaryView, and it exposes only the snapshot's target.
 */
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class DetailViewImp : StorageObject
    {
        private StorageObjectHandle<DetailViewSnapshot> mDetailViewSnapshot;
        private StorageObjectHandle<IAuxiliaryView> mAuxiliaryView;

        public DetailViewImp(IRegisteredTypeActivationContext context)
            : base(context)
        {

        }

        public DetailViewSnapshot DetailViewSnapShot
        {
            // This getter works only after a version 0 Load has assigned the handle, because no
            // other code here sets it.
            get { return mDetailViewSnapshot.Target; }
        }

        public override void Load(IStorageContext context)
        {
            ulong version = context.CurrentObject.StorageObjectVersion;

            // Only version 0 has a layout. Any other stored version reads nothing and leaves both
            // handles unassigned.
            switch (version)
            {
                case 0:
                    {
                        context.CurrentStream.LoadHandle<DetailViewSnapshot>("DetailViewSnapshot", out mDetailViewSnapshot);
                        context.CurrentStream.LoadHandle<IAuxiliaryView>("AuxiliaryView", out mAuxiliaryView);
                    }
                    break;
                default:
                    break;
            }
        }
    }
}
