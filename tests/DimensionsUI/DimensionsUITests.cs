using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Body.Selections;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
using Autodesk.Catalyst.Novastar.Components.Dimensions.Utility;
using Xunit;
using Point = Autodesk.Catalyst.Components.Core.Math.Point3d;
using ModelDimensions = Autodesk.Catalyst.Components.Model.Objects.Dimensions;

namespace Tests.DimensionsUI
{
    /// <summary>
    /// The dimension tools as the program runs them: the program started as its start starts it
    /// (the plug-ins of its folder activated, a new illustration opened), each command run by its
    /// identifier on the document, the user's clicks given to the document's window, and the
    /// document read back.
    /// </summary>
    [Collection("Framework")]
    public class DimensionsUITests : Tests.CommonCommands.RunningProgram
    {
        /// <summary>
        /// The program in its main window, whose document window gets the clicks.
        /// </summary>
        public DimensionsUITests()
        {
            Start(null, true);
        }

        ModelDimensions Dimensions
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.Dimensions; }
        }

        Point3d World(int x, int y)
        {
            return Document.ActiveModelSheet.Scene.View.WindowToWorld(new Point2d(x, y));
        }

        ComponentDefinition Model
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition; }
        }

        AnchorPoint Anchor(double x, double y)
        {
            return new AnchorPoint(Document, new Point3d(x, y, 0));
        }

        /// <summary>
        /// A dimension of the model from (0, 0) to (10, 0), as the create command leaves it.
        /// </summary>
        LinearDimension Linear()
        {
            LinearDimension dimension = new LinearDimension(Model, Anchor(0, 0), Anchor(10, 0), new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ), new Point3d(5, 0, 0));
            Model.Dimensions.Add(dimension);
            dimension.UpdateText();
            return dimension;
        }

        void Select(params AnnotativeDimension[] dimensions)
        {
            Document.SelectionSet.Clear();
            foreach (AnnotativeDimension dimension in dimensions)
                Document.SelectionSet.Add(DimensionUtility.BuildPathedObject(dimension));
            mApplication.CommandManager.UpdateUI();
        }

        void Undo()
        {
            mApplication.TransactionManager.Undo();
        }

        /// <summary>
        /// The paths a pick gives to the curves, as lines of one body of a part of the model.
        /// </summary>
        PathedObject[] Curves(params Curve3d[] curves)
        {
            PathedObject part = PlacePart();
            Bodies bodies = new Bodies(Document._StorageProvider);
            ((ComponentInstance)part.Object).Child.Bodies = bodies;
            Body body = new Body(bodies);
            bodies.Add(body);
            return curves.Select(curve =>
            {
                Line line = new Line(Document._StorageProvider, curve);
                body.Lines.Add(line);
                PathedObject path = new PathedObject(part);
                path.Push(body);
                path.Push(line);
                return path;
            }).ToArray();
        }

        /// <summary>
        /// The user picks the object at the point of the model.
        /// </summary>
        void Pick(PathedObject path, Point3d point)
        {
            PickItem item = new PickItem(path, null, point, point, Vector3d.kAxisZ, Vector3d.kAxisZ);
            mApplication.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(mApplication, Document.DefaultWindow, new ModelSelection(null, Document, item, null)));
        }

        [Fact]
        public void LinearDimensionIsMadeByTwoPicksOnALineAndTheWitnessLengthAsOneUndoStep()
        {
            PathedObject[] line = Curves(new LineSeg3d(Point3d.kOrigin, new Point3d(10, 0, 0)));
            Execute("CommandCreateLinearDimension");
            Pick(line[0], Point3d.kOrigin);
            // The pointer moves over nothing while the start point's handle is shown.
            Move(150, 150);
            Pick(line[0], new Point3d(10, 0, 0));
            // The view looks at the line askew: a click keeps the plane, the next the witness length.
            Click(150, 100);
            Click(150, 100);
            LinearDimension dimension = Assert.IsType<LinearDimension>(Assert.Single(Dimensions));
            Assert.Equal(10.0, dimension.Value, 6);
            Assert.Same(line[0].Object, dimension.EndPoint.AssociatedObject.Object);
            Undo();
            Assert.False(dimension._IsValid);
        }

        [Fact]
        public void AngularDimensionIsMadeByTwoLinesAndTheTextPositionAsOneUndoStep()
        {
            PathedObject[] lines = Curves(new LineSeg3d(Point3d.kOrigin, new Point3d(10, 0, 0)), new LineSeg3d(Point3d.kOrigin, new Point3d(0, 10, 0)));
            Execute("CommandCreateAngularDimension");
            Pick(lines[0], new Point3d(8, 0, 0));
            Pick(lines[1], new Point3d(0, 8, 0));
            Click(150, 150);
            AngularDimension dimension = Assert.IsType<AngularDimension>(Assert.Single(Dimensions));
            Assert.Equal(System.Math.PI / 2, dimension.Value, 6);
            Assert.Same(lines[0].Object, dimension.StartPoint.AssociatedObject.Object);
            Undo();
            Assert.False(dimension._IsValid);
        }

        /// <summary>
        /// The angular tool on, the pointer moved over a part in the window: a face is no edge to
        /// measure, so nothing is preselected.
        /// </summary>
        [Fact]
        public void AngularToolTakesAMoveOverAPartsFaceInTheWindow()
        {
            Model.ReferencedComponentInstances.Add(Tests.Publish.PublishProgram.CreatePlate((Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument)Document));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Execute("CommandCreateAngularDimension");
            bool preselected = false;
            mApplication.EventManager.SelectionEvents.OnSelectionEventPreSelect += context => preselected = true;
            Point2d face = Document.ActiveModelSheet.Scene.View.WorldToWindow(new Point3d(0.25, 0.25, 0));
            Move((int)face.x, (int)face.y);
            Assert.False(preselected);
        }

        /// <summary>
        /// The pointer moved to the point of the model, and a click there.
        /// </summary>
        void Click(Point3d point)
        {
            Point2d window = Document.ActiveModelSheet.Scene.View.WorldToWindow(point);
            Move((int)window.x, (int)window.y);
            Click((int)window.x, (int)window.y);
        }

        /// <summary>
        /// A drawing of two edges at right angles inserted, fitted in the window: the angular tool
        /// takes a click on each edge and one on the text point between them, and reads the angle
        /// between the edges.
        /// </summary>
        [Fact]
        public void AngularDimensionIsMadeByClicksOnADrawingsTwoEdgesAndItsTextPoint()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "edges-" + System.Guid.NewGuid().ToString("N") + ".dwg");
            System.IO.File.WriteAllText(file, "<drawing><block name='*Model_Space'><line points='10,0,0 0,0,0 0,10,0' /></block></drawing>");
            Execute(Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals.CommandFileInsert, file);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Execute("CommandCreateAngularDimension");
            Click(new Point3d(6, 0, 0));
            Click(new Point3d(0, 6, 0));
            Click(new Point3d(4, 4, 0));
            AngularDimension dimension = Assert.IsType<AngularDimension>(Assert.Single(Dimensions));
            Assert.Equal(90.0, dimension.Value * 180 / System.Math.PI, 6);
            Assert.Contains("90", RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString));
        }

        /// <summary>
        /// Two plates fitted in the window, the second further from the eye, and a linear
        /// dimension made on them by the tool's clicks: on the first where the start-point marker
        /// follows the pointer, on the second a little below the pointer, where the end witness
        /// line of the half-made dimension runs down from it, then the plane and the witness length.
        /// </summary>
        LinearDimension LinearOnTwoPlates(out ComponentDefinition far)
        {
            Model.ReferencedComponentInstances.Add(Tests.Publish.PublishProgram.CreatePlate((Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument)Document));
            far = Tests.Publish.PublishProgram.CreatePlate((Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument)Document);
            far.Bodies[0].Payloads[0].Coordinates = far.Bodies[0].Payloads[0].Coordinates.Select(corner => corner + new Vector3f(0, 2, -1)).ToList();
            Model.ReferencedComponentInstances.Add(far);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Execute("CommandCreateLinearDimension");
            Click(new Point3d(0.2, 0.2, 0));
            Point2d second = Document.ActiveModelSheet.Scene.View.WorldToWindow(new Point3d(0.2, 2.2, -1));
            Move((int)second.x, (int)second.y);
            Click((int)second.x, (int)second.y + 16);
            Click(300, 100);
            Click(300, 100);
            return Assert.IsType<LinearDimension>(Assert.Single(Dimensions));
        }

        [Fact]
        public void LinearDimensionStartsAtThePartClickedUnderTheStartPointMarker()
        {
            Assert.IsAssignableFrom<Mesh>(LinearOnTwoPlates(out _).StartPoint.AssociatedObject?.Object);
        }

        [Fact]
        public void LinearDimensionEndsAtThePartClickedUnderItsOwnLine()
        {
            LinearDimension dimension = LinearOnTwoPlates(out ComponentDefinition far);
            Assert.Same(far.Bodies[0].Meshes[0], dimension.EndPoint.AssociatedObject?.Object);
        }

        /// <summary>
        /// A plate fitted in the window and the linear tool on: a click on the plate, one on empty
        /// space right of it, where the end-point marker follows the pointer, and one on the text
        /// point make a dimension that ends where the empty space was clicked.
        /// </summary>
        [Fact]
        public void LinearDimensionEndsAtAClickOnEmptySpace()
        {
            Model.ReferencedComponentInstances.Add(Tests.Publish.PublishProgram.CreatePlate((Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument)Document));
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Execute("CommandCreateLinearDimension");
            Click(new Point3d(0.2, 0.2, 0));
            Move(520, 300);
            Click(520, 300);
            Click(300, 100);
            LinearDimension dimension = Assert.IsType<LinearDimension>(Assert.Single(Dimensions));
            Point2d end = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.EndPoint.Position);
            Assert.Equal(520.0, end.x, 0);
            Assert.Equal(300.0, end.y, 0);
        }

        /// <summary>
        /// A linear dimension made by the tool on a plate: a click on its text, clear of the
        /// dimension line that runs through the text's position, selects the dimension; dragged
        /// there, its dimension line (with the text) moves to run through the point let go.
        /// </summary>
        [Fact]
        public void AClickBesideALinearDimensionsTextSelectsItAndADragThereMovesItsLineToThePointer()
        {
            Model.ReferencedComponentInstances.Add(Tests.Publish.PublishProgram.CreatePlate((Autodesk.Catalyst.Novastar.Components.Documents.Objects.IllustrationDocument)Document));
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Execute("CommandCreateLinearDimension");
            Click(new Point3d(0.2, 0.2, 0));
            Click(new Point3d(0.6, 0.2, 0));
            Click(300, 100);
            Click(300, 100);
            Press(Keys.Escape);
            LinearDimension dimension = Assert.IsType<LinearDimension>(Assert.Single(Dimensions));
            Document.SelectionSet.Clear();
            Point2d text = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.DimensionProperties.TextPosition);
            int x = (int)text.x + 12, y = (int)text.y - 3;
            Click(x, y);
            Assert.Same(dimension, Assert.Single(Document.SelectionSet.Cast<PathedObject>()).Object);

            Move(x, y);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
            Move(x, y + 40);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, x, y + 40, 0));
            // The distance in the window from the point let go to the dimension line.
            Point2d a = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.DimensionLine.StartPntOfStartCurve);
            Point2d b = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.DimensionLine.StartPntOfEndCurve);
            double off = ((b.x - a.x) * (y + 40 - a.y) - (b.y - a.y) * (x - a.x)) / System.Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
            Assert.Equal(0.0, off, 0);
        }

        [Fact]
        public void RadiusDimensionIsMadeOnAnArcAndPlacedByAClick()
        {
            PathedObject[] arc = Curves(new CircArc3d(Point3d.kOrigin, Vector3d.kAxisZ, Vector3d.kAxisX, 5, 0, System.Math.PI));
            Execute("CommandCreateRadiusDimension");
            Pick(arc[0], new Point3d(0, 5, 0));
            Click(150, 150);
            RadiusDimension dimension = Assert.IsType<RadiusDimension>(Assert.Single(Dimensions));
            Assert.Equal(5.0, dimension.Value, 6);
            Undo();
            Assert.False(dimension._IsValid);
        }

        [Fact]
        public void RadiusDimensionTurnsIntoADiameterAndBackAsOneStepEach()
        {
            RadiusDimension radius = new RadiusDimension(Model, Anchor(5, 0), new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ), new Point3d(12, 0, 0), 5);
            Model.Dimensions.Add(radius);
            Select(radius);
            Execute("CommandDiameterDimension");
            Assert.Equal(RadiusDimension.RadiusDimensionType.Diameter, radius.Type);
            Assert.Equal(10.0, radius.Value, 9);
            mApplication.CommandManager.UpdateUI();
            Execute("CommandDiameterDimension");
            Assert.Equal(RadiusDimension.RadiusDimensionType.Radius, radius.Type);
            Undo();
            Assert.Equal(RadiusDimension.RadiusDimensionType.Diameter, radius.Type);
            Undo();
            Assert.Equal(RadiusDimension.RadiusDimensionType.Radius, radius.Type);
        }

        /// <summary>
        /// The item of the dimension ribbon's unit menu that shows the unit.
        /// </summary>
        RibbonControlMenuItem UnitItem(string unit)
        {
            RibbonControlMenuButton menu = (RibbonControlMenuButton)mApplication.ControlManager.LookUpRibbonControlByCommand(mApplication.CommandManager.Commands["CommandChangeUnit"]);
            Assert.Equal(new[] { "cm", "mm", "m", "in", "ft", "yd", "um", "mil", "\u00B0", " rad" }, menu.Items.OfType<RibbonControlMenuItem>().Select(item => item.Text));
            return menu.Items.OfType<RibbonControlMenuItem>().Single(item => item.Text == unit);
        }

        [Fact]
        public void UnitMenuListsEachUnitOnceAndTheChosenOneIsShownInTheText()
        {
            LinearDimension dimension = Linear();
            string shown = dimension.DimensionProperties.TextRTFString;
            Select(dimension);
            Execute("CommandChangeUnit", UnitItem("mm"));
            Assert.Equal((byte)LengthUnit.MillimeterLengthUnit, dimension.DimensionProperties.UnitType);
            Assert.NotEqual(shown, dimension.DimensionProperties.TextRTFString);
            Assert.Contains(" mm", RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString));
            Undo();
            Assert.Equal(shown, dimension.DimensionProperties.TextRTFString);

            AngularDimension angular = new AngularDimension(Model, Anchor(10, 0), Anchor(0, 10), new BoundedPlane(Point3d.kOrigin, Vector3d.kAxisZ), new Point3d(7, 7, 0), Point3d.kOrigin);
            Model.Dimensions.Add(angular);
            Select(angular);
            Execute("CommandChangeUnit", UnitItem(" rad"));
            Assert.Contains(" rad", RTFConvertor.GetText(angular.DimensionProperties.TextRTFString));
            Execute("CommandChangeUnit", UnitItem("\u00B0"));
            Assert.Equal((byte)AngleUnit.DegreeAngleUnit, angular.DimensionProperties.UnitType);
            Assert.Contains("\u00B0", RTFConvertor.GetText(angular.DimensionProperties.TextRTFString));
        }

        [Fact]
        public void DeleteTakesTheSelectedDimensionAwayAndUndoBringsItBack()
        {
            LinearDimension dimension = Linear();
            LinearDimension other = Linear();
            Select(dimension);
            Execute("CommandDeleteDimension");
            Assert.False(dimension._IsValid);
            Assert.True(other._IsValid);
            Undo();
            Assert.True(dimension._IsValid);
        }

        [Fact]
        public void FontLineColourAndWeightChangeTheSelectedDimensionsAsOneStepEach()
        {
            LinearDimension dimension = Linear();
            LinearDimension other = Linear();
            Select(dimension, other);
            Execute("CommandDimensionFontBold");
            Assert.True(RTFConvertor.GetFontStyle(dimension.DimensionProperties.TextRTFString).HasFlag(FontStyle.Bold));
            Assert.True(RTFConvertor.GetFontStyle(other.DimensionProperties.TextRTFString).HasFlag(FontStyle.Bold));

            Execute("CommandDimensionLineColor", new RibbonControlMenuItem("Color") { Tag = Color.Red });
            Assert.Equal(Color.Red.ToArgb(), dimension.DimensionProperties.DimensionLineColor.ToArgb());
            Execute("CommandDimensionLineWeight", new RibbonControlMenuItem("Weight") { Tag = 2.0f });
            Assert.Equal(2.0f, dimension.DimensionProperties.LineThickness);

            Undo();
            Assert.NotEqual(2.0f, dimension.DimensionProperties.LineThickness);
            Undo();
            Assert.NotEqual(Color.Red.ToArgb(), other.DimensionProperties.DimensionLineColor.ToArgb());
            Undo();
            Assert.False(RTFConvertor.GetFontStyle(dimension.DimensionProperties.TextRTFString).HasFlag(FontStyle.Bold));
        }
    
        [Fact]
        public void TextEditedInPlaceOverTheTextIsKeptAndResetToTheMeasureAsOneStepEach()
        {
            // A dimension of the model shown (which holds a part).
            PlacePart();
            LinearDimension dimension = Linear();
            string measured = RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Select(dimension);
            // Edit Text of the dimension's menu opens the editor over the text in the window.
            ContextMenuEventQuerySourceContext query = new ContextMenuEventQuerySourceContext(ContextMenuCanvasTrigger.Instance, Document.DefaultWindow);
            mApplication.EventManager.ContextMenuEvents.FireQuerySource(query);
            RibbonControls menu = new RibbonControls();
            mApplication.EventManager.ContextMenuEvents.FireQueryContents(new ContextMenuEventQueryContentsContext(menu, query.Source, ContextMenuCanvasTrigger.Instance, Document.DefaultWindow));
            RibbonControlButton edit = menu.OfType<RibbonControlButton>().Single(item => item.UniqueIdentifier == "CommandEditDimensionText");
            edit.Handler.OnClick(edit);
            Rectangle editor = Within((System.Windows.Forms.Control)Document.DefaultWindow.MDIChild).OfType<TextBox>().Single(shown => shown.Visible).Bounds;
            Point2d text = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.DimensionProperties.TextPosition);
            Assert.True(editor.Contains((int)text.x, (int)text.y), editor + " " + text);
            // What is typed into the editor is dropped on Escape, and kept on Enter; the document
            // is drawn again after either.
            Type(Document.DefaultWindow, "Nine", Keys.Escape);
            Assert.Equal(measured, RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString));
            Execute("CommandEditDimensionText");
            Type(Document.DefaultWindow, "About ten", Keys.Enter);
            Assert.Equal("About ten", RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString).Trim());
            Assert.True(dimension.TextUserOverrided);
            // The dimension's graphics draw the text kept, not the measure.
            Autodesk.Catalyst.Components.Display.Geometry.Text drawn = ((Autodesk.Catalyst.Components.Display.Scene.Group)dimension.GraphicsCache)
                .OfType<Autodesk.Catalyst.Components.Display.Scene.Instance>().Select(node => node.Geometry).OfType<Autodesk.Catalyst.Components.Display.Geometry.Text>().Single();
            Assert.Equal("About ten", drawn.Message.Trim());
            Assert.False(Document.DrawSuspended);

            Select(dimension);
            Execute("CommandResetDimensionText");
            Assert.Equal(measured, RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString));
            Assert.False(dimension.TextUserOverrided);
            Undo();
            Assert.Equal("About ten", RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString).Trim());
        }

        [Fact]
        public void AClickOnADimensionsTextSelectsItAndADoubleClickEditsTheText()
        {
            // A dimension of the model shown (which holds a part), clicked on its text.
            PlacePart();
            LinearDimension dimension = Linear();
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Point2d text = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.DimensionProperties.TextPosition);
            int x = (int)text.x + 3, y = (int)text.y + 3;
            Click(x, y);
            Assert.Same(dimension, Assert.Single(Document.SelectionSet.Cast<PathedObject>()).Object);

            MouseEventArgs second = new MouseEventArgs(MouseButtons.Left, 2, x, y, 0);
            Input("OnMouseDown", second);
            Input("OnMouseDoubleClick", second);
            Input("OnMouseUp", second);
            Type(Document.DefaultWindow, "About ten", Keys.Enter);
            Assert.Equal("About ten", RTFConvertor.GetText(dimension.DimensionProperties.TextRTFString).Trim());
        }

        /// <summary>
        /// A click on a dimension's text shows its options; the pointer brought onto the edit
        /// glyph opens the glyph's menu at the pointer, and the menu stays as the pointer goes
        /// into it.
        /// </summary>
        [Fact]
        public void TheTextGlyphsMenuOpensAtThePointerAndStaysAsThePointerGoesIntoIt()
        {
            PlacePart();
            LinearDimension dimension = Linear();
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandZoomFit);
            Point2d text = Document.ActiveModelSheet.Scene.View.WorldToWindow(dimension.DimensionProperties.TextPosition);
            Click((int)text.x + 3, (int)text.y + 3);
            // The program's loop runs on a while (the options are drawn).
            for (int i = 0; i < 5; i++)
            {
                System.Windows.Forms.Application.DoEvents();
                System.Threading.Thread.Sleep(30);
            }
            Rectangle glyph = Document.DefaultWindow.HeadsUpDisplays.OfType<Autodesk.Catalyst.Novastar.UI.Dimensions.HUDs.TextOptionsHUD>().Single().Bounds;
            System.Drawing.Point at = new System.Drawing.Point(glyph.X + 8, glyph.Y + 8);
            PointerTo(at);
            var menu = Document.DefaultWindow.HeadsUpDisplays.OfType<Autodesk.Catalyst.Novastar.UI.Dimensions.Menus.DimensionGlyphMenu>().Single();
            Assert.Equal(at, menu.Bounds.Location);
            PointerTo(new System.Drawing.Point(menu.Bounds.X + 20, menu.Bounds.Y + 10));
            Assert.Contains(menu, Document.DefaultWindow.HeadsUpDisplays);
        }

        /// <summary>
        /// The user moves the pointer to the point of the document's window.
        /// </summary>
        void PointerTo(System.Drawing.Point at)
        {
            Cursor.Position = ((System.Windows.Forms.Control)Document.DefaultWindow.MDIChild).PointToScreen(at);
            Move(at.X, at.Y);
        }

        [Fact]
        public void PlaneTurnsAboutTheMeasuredLineWithThePointerAndIsKeptOnClick()
        {
            LinearDimension dimension = Linear();
            Select(dimension);
            Execute("CommandEditDimensionPlane");
            Move(300, 50);
            Vector3d normal = dimension.DimensionPlane.Location.normal;
            Assert.False(normal.isParallelTo(Vector3d.kAxisZ), normal.ToString());
            Assert.True(normal.isPerpendicularTo(Vector3d.kAxisX));
            Assert.True(dimension.StartPoint.Position.isEqualTo(Point3d.kOrigin));
            Click(300, 50);
            Assert.True(normal.isParallelTo(dimension.DimensionPlane.Location.normal));
            Undo();
            Assert.True(dimension.DimensionPlane.Location.normal.isParallelTo(Vector3d.kAxisZ));
        }
    }
}
