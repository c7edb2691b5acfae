/*
 * Builds parts as box meshes under an inserted model, runs the annotation commands on them, and
 * checks which part each callout's leader lands on. The constructor adds one inserted model, mTop,
 * and Box puts parts under it unless another model is passed. Annotations reads the model
 * definition's collection that the commands write to. Pointed maps each callout to the innermost
 * part in its arrowhead's path, and each test sorts that list so the check does not depend on
 * callout order. Most tests then undo once and check what is still valid, so one undo has to take
 * back everything the command made.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Xunit;
using Globals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;
using ModelAnnotations = Autodesk.Catalyst.Components.Model.Objects.Annotations;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.AnnotationsUI
{
    /// <summary>
    /// Callouts made for the parts seen in the window: for the parts selected, or for the rows of a
    /// parts list, each callout's leader on its part, laid out around the model, as one undo step.
    /// </summary>
    [Collection("Framework")]
    public class AutoAnnotateTests : Tests.CommonCommands.RunningProgram
    {
        readonly ModelSheet3D mSheet;
        readonly ComponentInstance mTop;

        public AutoAnnotateTests()
        {
            mSheet = (ModelSheet3D)Document.ActiveModelSheet;
            mTop = mSheet.Model.ComponentDefinition.ReferencedComponentInstances.Add();
        }

        ModelAnnotations Annotations
        {
            get { return mSheet.Model.ComponentDefinition.Annotations; }
        }

        /// <summary>
        /// A part of the model (or of the other model given) whose one mesh spans a box of the size
        /// given, standing at x, with the part number given, as a translator loads it.
        /// </summary>
        ComponentInstance Box(float x, float size, string number, ComponentInstance model = null)
        {
            ComponentDefinition definition = Document.CreateComponentDefinition();
            definition.PropertySets.AddProperty("Summary", "Title", number, "Title");
            Bodies bodies = new Bodies(Document._StorageProvider);
            definition.Bodies = bodies;
            Body body = new Body(bodies);
            bodies.Add(body);
            Payload payload = new Payload(body);
            for (int corner = 0; corner < 8; corner++)
                payload.Coordinates.Add(new Point3f(x + (corner & 1) * size, ((corner >> 1) & 1) * size, ((corner >> 2) & 1) * size));
            body.Meshes.Add(new Mesh(payload, new List<int> { 0, 1, 2 }));
            // With no model passed, the part goes under mTop, so every default box shares that one
            // parent.
            ComponentInstance part = (model ?? mTop).Child.ReferencedComponentInstances.Add(definition);
            part.Number = number;
            return part;
        }

        /// <summary>
        /// The part each callout's leader points at.
        /// </summary>
        List<object> Pointed()
        {
            // Last picks the innermost component instance of the arrowhead's path, which is the
            // part itself and not the model that encloses it.
            return Annotations.OfType<Callout>().Select(callout => callout.Leaders.PrimaryLeader.ArrowHead.AssociatedObject.ToArray()
                .OfType<ComponentInstance>().Last()).Cast<object>().ToList();
        }

        [Fact]
        public void TheSelectedPartsGetACalloutEachAsOneUndoStep()
        {
            ComponentInstance small = Box(0, 10, "Nut"), large = Box(30, 20, "Bolt");
            Run(Names.Commands.CommandZoomFit);
            // The model selected as the browser selects it.
            Document.SelectionSet.Add(new PathedObject(new object[] { mSheet.Scene.TopNode, mSheet, mSheet.Model.ComponentInstance,
                mSheet.Model.ComponentDefinition, mSheet.Model.ComponentDefinition.ReferencedComponentInstances, mTop }));

            Execute(Globals.CommandAutoAnnotateHorizontal);
            // OrderBy on a bool puts false first and is stable, so small comes before large
            // whatever order the callouts were added in.
            Assert.Equal(new object[] { small, large }, Pointed().OrderBy(part => part == large));
            // The command leaves each callout it made in the selection set.
            Assert.All(Annotations, callout => Assert.True(Document.SelectionSet.Contains(AnnotationUtility.BuildPathedObject(callout))));
            mApplication.TransactionManager.Undo();
            // Undone callouts may stay in the collection, so only the ones still valid are
            // counted.
            Assert.Empty(Annotations.Where(annotation => annotation._IsValid));
        }

        [Fact]
        public void APartsListGetsACircledCalloutShowingTheItemOfEachRow()
        {
            ComponentInstance nut = Box(0, 10, "Nut"), bolt = Box(30, 20, "Bolt");
            // This second Nut shares its part number with the first, so the list has two rows, and
            // the Nut row's callout lands on nut, the first box made.
            Box(60, 10, "Nut");
            Run(Names.Commands.CommandZoomFit);
            Execute(Globals.CommandCreatePartsListForRibbon);

            Execute(Globals.CommandAutoBalloon);
            // One callout a row, on the first of its parts.
            Assert.Equal(new object[] { nut, bolt }, Pointed().OrderBy(part => part == bolt));
            Assert.All(Annotations.OfType<Callout>(), callout =>
            {
                Assert.Equal(Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Circle.gUniqueIdentifier, callout.ShapeGuid);
                Assert.Equal("Item", callout.AssociateProperty);
            });
            mApplication.TransactionManager.Undo();
            // The parts list made before the command is the one valid annotation left after the
            // undo.
            Assert.Single(Annotations.Where(annotation => annotation._IsValid));
        }

        [Fact]
        public void APartsListOfTwoInsertedModelsGetsACalloutOnThePartsOfBoth()
        {
            ComponentInstance nut = Box(0, 10, "Nut");
            // Bolt goes under a second inserted model, so the list's rows are read from two
            // models.
            ComponentInstance bolt = Box(30, 20, "Bolt", mSheet.Model.ComponentDefinition.ReferencedComponentInstances.Add());
            Run(Names.Commands.CommandZoomFit);
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = Annotations.OfType<TableAnnotation>().Single();

            Execute(Globals.CommandAutoBalloon);
            Assert.Equal(new object[] { nut, bolt }, Pointed().OrderBy(part => part == bolt));
            // Adding the callouts leaves both rows of the list visible.
            Assert.Equal(2, table.RowsVisibilityIndex.Count);
        }
    }
}
