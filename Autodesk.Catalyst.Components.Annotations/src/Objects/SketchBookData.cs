/*
 * Stores an opaque byte array as a storage object. Save writes the base class's state inside a
 * pushed "StorageObject" section and then writes the array under "Data"; Load reads them back in
 * the same order.
 */
using System;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using SketchBookDataVersion = Autodesk.Catalyst.Components.Annotations.PlugIn.Globals.RegisteredTypeVersions.SketchBookData;

namespace Autodesk.Catalyst.Components.Annotations.Objects
{
    public class SketchBookData : StorageObject
    {
        #region Constructors

        public SketchBookData(IStorageProvider provider, StorageObjectStates state) : base(provider, state) { }
        public SketchBookData(IStorageProvider provider) : base(provider) { }
        public SketchBookData(IRegisteredTypeActivationContext context) : base(context) { }

        #endregion

        #region Fields
        private Byte[] mData;
        #endregion
        
        #region Properties
        public Byte[] Data { get { return mData; } set { mData = value; } }
       
        #endregion

        #region StorageObject Members

        public override void Save(IStorageContext context)
        {
            // The base state is written inside the "StorageObject" section, and that section is
            // popped before "Data" is saved, so Load must push, load and pop in this same order
            // before reading the array.
            context.CurrentStream.PushBase("StorageObject");
            base.Save(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.SaveByteArray("Data", mData);
        }

        public override void Load(IStorageContext context)
        {
            SketchBookDataVersion version = (SketchBookDataVersion)(int)context.CurrentObject.StorageObjectVersion;

            // Any stored version other than Initial returns at once. Neither the base state nor
            // mData is loaded, so mData stays null on a new object unless Data was set.
            if (version != SketchBookDataVersion.Initial) return;

            context.CurrentStream.PushBase("StorageObject");
            base.Load(context);
            context.CurrentStream.PopBase();
            context.CurrentStream.LoadByteArray("Data", out mData);         
        }

        #endregion
    }
}
