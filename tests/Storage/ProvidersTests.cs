/*
 * Builds a drawing's view data in memory, writes it through a storage provider into a byte stream,
 * and reads it back with a new full-load context. It then checks that the layer's styles, the
 * block's single entity, its bounds, and the block's own opacity and line type all survive the
 * round trip. The plug-in's type factories are registered first, because the storage looks up the
 * types it writes and recreates through that registry.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Storage.Binary;
using Autodesk.Catalyst.Novastar.PlugIns.Providers.Views;
using Xunit;

namespace Tests.Storage
{
    public class ProvidersTests
    {
        /// <summary>
        /// The 2D view data of a drawing (layers, a block and its entities) is kept in the project
        /// through the plug-in's registered types and comes back with its layer styles and lines.
        /// Each base class section loads by its own version (ViewBlockData 0 on ViewLayerData 1 on
        /// ViewBase 0).
        /// </summary>
        [Fact]
        public void DrawingViewDataIsStoredInTheProjectAndReadBack()
        {
            IPlugIn plugIn = new Autodesk.Catalyst.Novastar.PlugIns.Providers.PlugIn.PlugIn();
            // Without this registration the loader has no factory for the view types and cannot
            // rebuild them by their registered identifiers.
            Singletons.RegisteredTypeManager.RegisterTypeFactories(plugIn.RegisteredTypeFactories);

            StorageProvider storage = new StorageProvider(new StorageContext(new StorageProviderDescriptorMemory()));
            ViewDataModel model = new ViewDataModel(storage, "plan.dwg");
            ViewLayerData walls = new ViewLayerData(storage, "Walls", "outer walls", Color.Red, 0.5, "Dashed", true, 0.25f);
            model.AddLayer(walls);
            ViewBlockData block = new ViewBlockData(model, "*Model_Space", "", true) { Opacity = 0.5f, LineType = "Hidden" };
            block.AddEntity(new ViewEntityData(new LineSeg3d(new Point3d(0, 0, 0), new Point3d(3, 4, 0)), walls, CustomStyle.None, Color.Red, 0.5));
            block.ExtendBounds(new Point3d(3, 4, 0));
            model.SetBlock(block);

            MemoryStream image = new MemoryStream();
            // The writer is made from the provider the model lives in and shares its context, so
            // the model's objects are written into the image.
            StorageProvider writer = new StorageProvider(storage, new StorageContext(storage.Context), new BinaryWriter(image));
            ((IStorageProvider)writer).SaveObject("Document", model);
            writer.Close();

            image.Position = 0;
            // Full flags bind every reference during the load, so the entity's layer comes back as
            // the same object that GetLayer returns.
            StorageContext context = new StorageContext(new StorageProviderDescriptorMemory()) { Flags = StorageContextFlags.Full };
            ViewDataModel loaded = (ViewDataModel)((IStorageProvider)new StorageProvider(context, new BinaryReader(image))).LoadObject("Document");

            ViewLayerData layer = loaded.GetLayer("Walls");
            Assert.Equal("Dashed", layer.LineType);
            Assert.Equal(0.25f, layer.Opacity);
            ViewEntityData line = loaded.Block.GetEntityEnumerator().Single();
            Assert.Same(layer, line.Layer);
            Assert.Equal(4.0, ((LineSeg3d)line.Entity).end.y);
            Assert.Equal(4.0, loaded.Block.BoundingBox.basePoint.y);
            Assert.Equal(0.5f, loaded.Block.Opacity);
            Assert.Equal("Hidden", loaded.Block.LineType);
            // Only the size of the status image is checked, not which status was reported for the
            // file.
            Assert.Equal(new Size(16, 16), ViewDataModel.GetStorageStatusImage(loaded.GetStorageStatus(new FileInfo("plan.dwg"))).Size);
        }
    }
}
