using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Model.Adorners;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Model.Settings;
using Autodesk.Catalyst.Components.Model.Transactions;
using Xunit;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using ModelGlobals = Autodesk.Catalyst.Components.Model.PlugIn.Globals;

namespace Tests.Model
{
    /// <summary>
    /// The model's jobs, run on a new model document of an application whose plug-ins are
    /// activated as the program activates them.
    /// </summary>
    [Collection("Framework")]
    public class ModelTests : IDisposable
    {
        readonly Application mApplication;
        readonly List<PlugIn> mActivated = new List<PlugIn>();

        public ModelTests()
        {
            mApplication = new Application(new Tests.Framework.TestInformation());
            // The program's windows are those of the headless client, as in a run without a screen.
            mApplication.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            Activate(new Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Framework.PlugInImplementation.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Display.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Body.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Model.PlugInImplementation.PlugIn());
        }

        void Activate(IPlugIn plugIn)
        {
            PlugIn activated = new PlugIn(mApplication, plugIn.GetType().Assembly, plugIn);
            activated.Activate();
            mActivated.Add(activated);
        }

        public void Dispose()
        {
            mApplication.OnApplicationEnd();
            mActivated.Reverse();
            mActivated.ForEach(plugIn => plugIn.Deactivate());
        }

        ModelDocument NewDocument()
        {
            ModelDocument document = (ModelDocument)mApplication.Documents.Add(new Guid(ModelGlobals.RegisteredTypes.ModelDocument), true);
            // The state the changes are written to, as the program's document (Novastar.Components.Documents) activates the
            // snapshot of its storyboard on each sheet.
            document.ActiveModelSheet.TraitSystem.ActivateTraitLayer(new Snapshot(document));
            return document;
        }

        /// <summary>
        /// The definition of the model of the document's 3D sheet, holding one part placed twice
        /// (number "A") and one other part (number "B").
        /// </summary>
        static ComponentDefinition Assembly(ModelDocument document, out ComponentInstance top)
        {
            ComponentDefinition model = ((ModelSheet3D)document.ActiveModelSheet).Model.ComponentDefinition;
            top = model.ReferencedComponentInstances.Add();
            ComponentDefinition part = document.CreateComponentDefinition();
            ComponentDefinition other = document.CreateComponentDefinition();
            top.Child.ReferencedComponentInstances.Add(part).Number = "A";
            top.Child.ReferencedComponentInstances.Add(part).Number = "A";
            top.Child.ReferencedComponentInstances.Add(other).Number = "B";
            return model;
        }

        static void Run(TransactionManager manager, Document document, Transaction transaction)
        {
            manager.StartTransaction(document, transaction);
            transaction.Commit();
        }

        [Fact]
        public void SectionGroupsIncludeAndExcludeTheirInstancesAndAreDeletedWithUndo()
        {
            ModelDocument document = NewDocument();
            ComponentInstance top;
            ComponentDefinition model = Assembly(document, out top);
            SectionGroup group = new SectionGroup(model);
            model.SectionPlanes.Add(group);
            group.Add(new SectionPlane(group, model, Point3d.kOrigin, Vector3d.kAxisZ, new StdMaterial(document._StorageProvider)));
            TransactionManager manager = mApplication.TransactionManager;

            // A new group cuts every instance through one clipping adorner; excluding all leaves
            // an empty list and no clipping adorner, and undo brings back the cut of every
            // instance.
            Assert.Null(group.IncludedInstances);
            Assert.Single(document.Adorners.OfType<ClippingAdorner>());
            Run(manager, document, new TransactionForSectionGroupExcludeAll(manager, document, group));
            Assert.Equal(0, group.IncludedInstances.Count);
            Assert.Empty(document.Adorners.OfType<ClippingAdorner>());
            manager.Undo();
            Assert.Null(group.IncludedInstances);

            // Including all after one instance was included forgets the list; undo gives it back.
            // The group keeps paths of identified objects, as the selection gives them.
            TypedPathedStorageObject<IStorageObjectIdentified> path = new TypedPathedStorageObject<IStorageObjectIdentified>(document._StorageProvider);
            path.Push(top);
            group.Add(path);
            Run(manager, document, new TransactionForSectionGroupIncludeAll(manager, document, group));
            Assert.Null(group.IncludedInstances);
            manager.Undo();
            Assert.Equal(1, group.IncludedInstances.Count);

            // Deleting the group takes it out of the definition's groups; undo puts it back with
            // its plane.
            Run(manager, document, new TransactionForDeleteSectionGroup(manager, model.SectionPlanes, group));
            Assert.False(model.SectionPlanes.Contains(group));
            manager.Undo();
            Assert.True(model.SectionPlanes.Contains(group));
            Assert.Equal(1, group.Count);
        }

        [Fact]
        public void PartsListAndBillOfMaterialsCountEachPartOnce()
        {
            ModelDocument document = NewDocument();
            ComponentInstance top;
            Assembly(document, out top);
            List<ComponentInstance> placed = new List<ComponentInstance>(top.Child.ReferencedComponentInstances);

            // Two placements of one part give one parts list item; a path that does not end at a
            // part gives none.
            PartsList partsList = top.Child.PartsList;
            PartsListItem first = partsList.Add(new PathedObject(new object[] { top, top.Child, placed[0] }));
            PartsListItem second = partsList.Add(new PathedObject(new object[] { top, top.Child, placed[1] }));
            PartsListItem third = partsList.Add(new PathedObject(new object[] { top, top.Child, placed[2] }));
            Assert.Same(first, second);
            Assert.NotSame(first, third);
            Assert.Null(partsList.Add(new PathedObject(document)));

            // The bill counts the instances below the top one by part number, numbering the items
            // in the order they were met.
            BOM bom = new BOM();
            bom.Populate(document);
            Assert.Equal(2, bom.BOMItems.Count);
            Assert.Equal(2, bom.GetByItemNo("A").Quantity);
            Assert.Equal("1", bom.GetByItemNo("A").Number);
            Assert.Equal(1, bom.GetByItemNo("B").Quantity);
        }

        [Fact]
        public void PartsListItemsAddedAfterAReloadTakeNewIDs()
        {
            ModelDocument document = NewDocument();
            ComponentInstance top;
            Assembly(document, out top);
            PartsListItem first = top.Child.PartsList.Add(new PathedObject(new object[] { top, top.Child, top.Child.ReferencedComponentInstances.First() }));
            Assert.Equal(1, first.ID);
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "model-" + Guid.NewGuid().ToString("N") + ".nov");
            document.Storage.SaveNative(file);
            document.Close();

            // The item read back keeps its ID; the next part added takes the one after it.
            ModelDocument opened = (ModelDocument)mApplication.Documents.OpenNative(file, true);
            ComponentInstance readTop = ((ModelSheet3D)opened.ActiveModelSheet).Model.ComponentDefinition.ReferencedComponentInstances.First();
            PartsList partsList = readTop.Child.PartsList;
            Assert.Equal(1, partsList.Items.Single().ID);
            PartsListItem added = partsList.Add(new PathedObject(new object[] { readTop, readTop.Child, readTop.Child.ReferencedComponentInstances.Last() }));
            Assert.Equal(2, added.ID);
            opened.Close();
            System.IO.File.Delete(file);
        }

        [Fact]
        public void CamerasTurnToStandardViewsAndTheHomeViewIsAppliedWithItsProjection()
        {
            ModelDocument document = NewDocument();
            Camera camera = document.ActiveModelSheet.ActiveCamera;
            int changes = 0;
            Autodesk.Catalyst.Components.Model.Events.CameraEvents events =
                (Autodesk.Catalyst.Components.Model.Events.CameraEvents)mApplication.EventManager[Autodesk.Catalyst.Components.Model.Events.CameraEvents.kDispatcherId];
            events.OnCameraEventChange += context => changes++;

            // The top view looks down the z axis at the target, from the same distance.
            double distance = camera.Distance;
            camera.View(CameraView.Top, 1.0);
            Assert.True(camera.Direction.isCodirectionalTo(Vector3d.kAxisMZ));
            Assert.Equal(distance, camera.Distance, 6);
            Assert.Equal(1, changes);

            // Nested changes are announced once, when the outermost one ends.
            camera.BeginChange(true);
            camera.Zoom(0.5);
            camera.Dolly(new Vector3d(1, 0, 0));
            camera.EndChange();
            Assert.Equal(2, changes);

            // The home view is a copy: later moves of the camera leave it; applying it brings the
            // camera back, keeping the camera's projection.
            HomeViewSettings home = new HomeViewSettings(document) { FitToView = false };
            home.HomeView = camera;
            Point3d homePosition = camera.Position;
            camera.View(CameraView.East, 1.0);
            camera.Projection = CameraProjection.Perspective;
            Assert.Equal(homePosition, home.HomeView.Position);
            home.ApplyToCurrentCamera(camera);
            Assert.Equal(homePosition, camera.Position);
            Assert.Equal(CameraProjection.Perspective, camera.Projection);

            // The default home view looks from the south-east corner.
            Assert.True(home.DefaultHomeView.Direction.isCodirectionalTo(new Vector3d(-1, 1, -1).normal()));
        }
    }
}
