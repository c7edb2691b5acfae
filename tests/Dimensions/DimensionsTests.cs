/*
 * Tests that build dimensions in code on the top-level component definition of a new illustration
 * document, with no user input. Each test creates a dimension from anchor points on the z = 0
 * plane, adds it to the model's dimensions, and checks its value or geometry. It then changes the
 * dimension inside a transaction through mProgram.Run and steps it back and forth with the
 * application's transaction manager. xUnit makes a new class instance for each test, so every test
 * gets its own program and document, and Dispose ends that program.
 */
using System;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Attributes;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Display.Scene;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Transactions;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Tests.Documents;
using Xunit;

namespace Tests.Dimensions
{
    /// <summary>
    /// Dimensions of the model of an illustration document, edited through their transactions.
    /// </summary>
    [Collection("Framework")]
    public class DimensionsTests : IDisposable
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the program exists when the
        /// constructor opens its document.
        /// </summary>
        readonly IllustrationApplication mProgram = new IllustrationApplication();
        readonly IllustrationDocument mDocument;
        readonly ComponentDefinition mModel;
        /// <summary>
        /// The plane through the origin with normal +Z, on which every anchor made by Anchor lies.
        /// </summary>
        readonly BoundedPlane mPlane = new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ);

        public DimensionsTests()
        {
            mDocument = mProgram.NewDocument();
            mModel = mDocument.GetTopLevelComponentDefinition();
        }

        public void Dispose()
        {
            mProgram.Dispose();
        }

        /// <summary>
        /// Undo and redo are kept by the application's manager, which the transactions below are
        /// given.
        /// </summary>
        TransactionManager Manager
        {
            get { return mProgram.Application.TransactionManager; }
        }

        AnchorPoint Anchor(double x, double y)
        {
            return new AnchorPoint(mDocument, new Point3d(x, y, 0));
        }

        [Fact]
        public void LinearDimensionMeasuresItsPointsAndItsLineMovesWithUndo()
        {
            // Anchors at (0,0) and (10,0) measure 10, and the text point (5,0,0) lies on the
            // measured segment.
            LinearDimension dimension = new LinearDimension(mModel, Anchor(0, 0), Anchor(10, 0), mPlane, new Point3d(5, 0, 0));
            mModel.Dimensions.Add(dimension);

            Assert.Equal(10.0, dimension.Value, 9);
            Assert.Equal(2, System.Linq.Enumerable.Count(dimension.WitnessLines));
            // The dimension line lies off the measured points by the measured length, across it.
            Assert.Equal(-10.0, dimension.DimensionLine.StartPntOfStartCurve.y, 9);

            // The transaction is created on the dimension line before the change, and Run performs
            // the adjustment inside it. Moving the line to y = -20 also moves the first witness
            // line's end there, and the whole change undoes as one step.
            TransactionForDimensionLine transaction = new TransactionForDimensionLine(Manager, dimension.DimensionLine);
            mProgram.Run(transaction, () => Assert.True(dimension.AdjustDimensionLine(new Point3d(5, -20, 0))));
            Assert.Equal(-20.0, dimension.DimensionLine.StartPntOfStartCurve.y, 9);
            Assert.Equal(-20.0, System.Linq.Enumerable.First(dimension.WitnessLines).EndPoint.y, 9);

            Manager.Undo();
            Assert.Equal(-10.0, dimension.DimensionLine.StartPntOfStartCurve.y, 9);
            Manager.Redo();
            Assert.Equal(-20.0, dimension.DimensionLine.StartPntOfStartCurve.y, 9);
        }

        [Fact]
        public void AngularAndRadiusDimensionsMeasureAndChangeKindWithUndo()
        {
            AngularDimension angular = new AngularDimension(mModel, Anchor(10, 0), Anchor(0, 10), mPlane, new Point3d(7, 7, 0), Point3d.kOrigin);
            // The value is set to π/2 for the anchors (10,0) and (0,10) about the origin.
            angular.SetInitialValue(Math.PI / 2);
            mModel.Dimensions.Add(angular);
            Assert.Equal(Math.PI / 2, angular.Value, 9);
            // The text point (7,7) is √(49+49) = √98 ≈ 9.90 from the origin, the arc radius
            // checked below to six places.
            Assert.Equal(UnitType.Angle, angular.UnitType);
            // The two arcs of its line meet at the text, at the radius of the text.
            Assert.Equal(Math.Sqrt(98), ((CircArc3d)angular.DimensionLine.StartCurve).radius, 6);

            // Anchored at (5,0) with radius 5 and text at (12,0); as a diameter the value doubles
            // from 5 to 10.
            RadiusDimension radius = new RadiusDimension(mModel, Anchor(5, 0), mPlane, new Point3d(12, 0, 0), 5);
            mModel.Dimensions.Add(radius);
            Assert.Equal(5.0, radius.Value, 9);

            TransactionForRadiusDimensionType transaction = new TransactionForRadiusDimensionType(Manager, mDocument, radius);
            mProgram.Run(transaction, () => radius.ChangeRadiusDimensionType(RadiusDimension.RadiusDimensionType.Diameter));
            Assert.Equal(10.0, radius.Value, 9);
            // Undo restores the type, and with it the value.
            Manager.Undo();
            Assert.Equal(RadiusDimension.RadiusDimensionType.Radius, radius.Type);
            Assert.Equal(5.0, radius.Value, 9);
        }

        [Fact]
        public void DocumentUnitAndDimensionUnitChangeWithUndo()
        {
            // The starting unit is kept to compare with after undo; the change itself is made
            // inside the unit transaction.
            LengthUnit initial = mDocument.Units.LengthDisplayUnit;
            TransactionForUnit transaction = new TransactionForUnit(Manager, mDocument, LengthUnit.MillimeterLengthUnit, null);
            mProgram.Run(transaction, () => mDocument.Units.LengthDisplayUnit = LengthUnit.MillimeterLengthUnit);
            Manager.Undo();
            Assert.Equal(initial, mDocument.Units.LengthDisplayUnit);
            Manager.Redo();
            Assert.Equal(LengthUnit.MillimeterLengthUnit, mDocument.Units.LengthDisplayUnit);

            LinearDimension dimension = new LinearDimension(mModel, Anchor(0, 0), Anchor(0, 25.4), mPlane, new Point3d(0, 12, 0));
            mModel.Dimensions.Add(dimension);
            // The unit is held as a byte, so the inch unit's enum value is cast to match.
            byte before = dimension.DimensionProperties.UnitType;
            byte inch = (byte)LengthUnit.InchLengthUnit;
            TransactionForDimensionUnit unit = new TransactionForDimensionUnit(Manager, mDocument, dimension, inch);
            mProgram.Run(unit, () => dimension.DimensionProperties.UnitType = inch);
            Assert.Equal(inch, dimension.DimensionProperties.UnitType);
            // The unit set on the dimension overrides its style's.
            Assert.True(dimension.IsNonTraitPropertyOverridden(AnnotativeDimension.LinearUnitTypeProperty));
            Manager.Undo();
            Assert.Equal(before, dimension.DimensionProperties.UnitType);
        }

        [Fact]
        public void ANewLineColourReachesTheLinesAndTheWholeMaterialOnAnAppearanceUpdate()
        {
            LinearDimension dimension = new LinearDimension(mModel, Anchor(0, 0), Anchor(10, 0), mPlane, new Point3d(5, 0, 0));
            mModel.Dimensions.Add(dimension);
            // Its graphics, made as a scene that shows it makes them.
            dimension.GraphicsFactory.Create(new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(dimension)));
            Group node = (Group)dimension.GraphicsCache;

            // The new colour is read from the node only after an update with the appearance flag.
            dimension.DimensionProperties.DimensionLineColor = Color.Red;
            dimension.Update(UpdateFlags.Appearance);
            Assert.Equal(Color.Red, node.Attributes.OfType<LineAppearanceAttribute>().Single().LineAppearance.Color);
            StdMaterial material = (StdMaterial)node.Attributes.AppearanceAttribute.Appearance;
            // All four colours of the line material must take the new colour, not only the diffuse
            // one.
            Assert.Equal(new[] { Color.Red, Color.Red, Color.Red, Color.Red },
                new[] { material.DiffuseColor, material.AmbientColor, material.EmissiveColor, material.SpecularColor });
        }
    }
}
