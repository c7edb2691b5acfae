using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Xunit;
using Globals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;
using ModelAnnotations = Autodesk.Catalyst.Components.Model.Objects.Annotations;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;

namespace Tests.AnnotationsUI
{
    /// <summary>
    /// The annotation tools as the program runs them: the program started as its start starts it
    /// (the plug-ins of its folder activated, a new illustration opened), each command run by its
    /// identifier on the document, the user's clicks given to the document's window, and the
    /// document read back.
    /// </summary>
    [Collection("Framework")]
    public partial class AnnotationsUITests : Tests.CommonCommands.RunningProgram
    {
        /// <summary>
        /// The program in its main window, whose document window gets the clicks; the browser
        /// docked at the window's left is hidden, as the user hides it, so that the clicks below
        /// reach the model.
        /// </summary>
        public AnnotationsUITests()
        {
            Start(null, true);
            Run(Autodesk.Catalyst.Novastar.PlugIns.Manager.PlugIn.Globals.CommandBrowserVisibility);
        }

        IllustrationDocument Illustration
        {
            get { return (IllustrationDocument)mApplication.ActiveDocument; }
        }

        ModelAnnotations Annotations
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.Annotations; }
        }

        /// <summary>
        /// Escape ends the command under way.
        /// </summary>
        void Escape()
        {
            Press(Keys.Escape);
        }

        Point3d World(int x, int y)
        {
            return Document.ActiveModelSheet.Scene.View.WindowToWorld(new Point2d(x, y));
        }

        void Select(params Annotation[] annotations)
        {
            Document.SelectionSet.Clear();
            foreach (Annotation annotation in annotations)
                Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(annotation));
        }

        bool Selected(Annotation annotation)
        {
            return Document.SelectionSet.Contains(AnnotationUtility.BuildPathedObject(annotation));
        }

        void Undo()
        {
            mApplication.TransactionManager.Undo();
        }

        [Fact]
        public void CalloutsLabelsAndImagesArePlacedWhereClickedAsOneUndoStepEach()
        {
            Execute(Globals.CommandCallout);
            Click(100, 100);
            Click(200, 150);
            Callout callout = Assert.IsType<Callout>(Assert.Single(Annotations));
            Assert.True(Selected(callout));
            Assert.Equal(World(200, 150), callout.Position);
            Assert.Equal(World(100, 100), Assert.Single(callout.Leaders).StartPoint);
            Escape();

            Execute(Globals.CommandForCreateLabel);
            Click(50, 60);
            Label label = Assert.IsType<Label>(Annotations.Last());
            Assert.Equal(World(50, 60), label.Position);
            Escape();

            Execute(Globals.CommandImageLabel);
            Click(70, 80);
            Assert.IsType<ImageLabel>(Annotations.Last());
            Escape();

            Execute(Globals.CommandImageCallout);
            Click(10, 10);
            Click(30, 40);
            Assert.IsType<ImageCallout>(Annotations.Last());
            Escape();
            Assert.Equal(4, Annotations.Count);

            Undo();
            Undo();
            Assert.Equal(2, Annotations.Count(annotation => annotation._IsValid));
        }

        [Fact]
        public void ArrowsAreDrawnByClicksMadeDoubleHeadedAndFlippedAsOneUndoStep()
        {
            // A linear arrow: pressed at one point, dragged and let go at the other.
            Execute(Globals.CommandCreateLinearArrow);
            Click(100, 100);
            Move(300, 100);
            Click(300, 100);
            LinearArrow linear = Assert.IsType<LinearArrow>(Assert.Single(Annotations));
            Assert.Equal(World(100, 100).distanceTo(World(300, 100)), linear.BoundingBox.Width, 3);
            Assert.True(World(200, 100).isEqualTo(linear.Position));
            Escape();

            // A circular arrow: the centre, the start, then the end.
            Execute(Globals.CommandCreateCircularArrow);
            Click(100, 300);
            Click(150, 300);
            Click(100, 350);
            CircularArrow circular = Assert.IsType<CircularArrow>(Annotations.Last());
            Assert.True(Selected(circular));
            Escape();

            // Double headed: the selection's state read as the program refreshes its controls,
            // then turned over; the arrow grows by the second head.
            Select(linear);
            mApplication.CommandManager.UpdateUI();
            float single = linear.BoundingBox.Width;
            Execute(Globals.CommandArrowDoubleHead);
            Assert.True(linear.DoubleHeaded);
            Assert.True(linear.BoundingBox.Width > single);
            Undo();
            Assert.False(linear.DoubleHeaded);
            Assert.Equal(single, linear.BoundingBox.Width);

            Select(linear, circular);
            float width = linear.BoundingBox.Width;
            float radius = circular.MajorRadius;
            Execute(Globals.CommandFlipDirection);
            Assert.Equal(-radius, circular.MajorRadius);
            Assert.Equal(-width, linear.BoundingBox.Width);
            Undo();
            Assert.Equal(width, linear.BoundingBox.Width);
        }

        /// <summary>
        /// A linear arrow flipped, then made double headed: it grows by the second head and keeps
        /// pointing the way it was flipped to.
        /// </summary>
        [Fact]
        public void AFlippedLinearArrowMadeDoubleHeadedKeepsItsDirection()
        {
            Execute(Globals.CommandCreateLinearArrow);
            Click(100, 100);
            Move(300, 100);
            Click(300, 100);
            LinearArrow linear = Assert.IsType<LinearArrow>(Assert.Single(Annotations));
            Escape();

            Select(linear);
            Execute(Globals.CommandFlipDirection);
            float flipped = linear.BoundingBox.Width;
            mApplication.CommandManager.UpdateUI();
            Execute(Globals.CommandArrowDoubleHead);
            Assert.True(linear.DoubleHeaded);
            Assert.True(linear.BoundingBox.Width < flipped);
        }

        /// <summary>
        /// A circular arrow drawn by a quarter turn (centre, start, moves round to the end), then one
        /// swept round three quarters, then again a quarter turn in the same command: the last winds
        /// a quarter turn the same way as the first.
        /// </summary>
        [Fact]
        public void ACircularArrowDrawnAfterOneSweptPastAHalfTurnWindsTheSameWay()
        {
            Execute(Globals.CommandCreateCircularArrow);
            Action<int> quarter = y =>
            {
                Click(100, y);
                Click(150, y);
                Move(141, y + 35);
                Move(100, y + 50);
                Click(100, y + 50);
            };
            quarter(250);
            CircularArrow first = (CircularArrow)Annotations.Last();
            Click(300, 200);
            Click(350, 200);
            Move(300, 250);
            Move(250, 200);
            Move(265, 165);
            Move(300, 150);
            Click(300, 150);
            quarter(100);
            CircularArrow last = (CircularArrow)Annotations.Last();
            Escape();

            Assert.Equal(3, Annotations.Count);
            Assert.Equal(first.EndAngle, last.EndAngle);
            Assert.True(first.Transform.getAxis(2).isEqualTo(last.Transform.getAxis(2)));
        }

        /// <summary>
        /// A circular arrow whose centre is clicked, then the mouse moved about (the half turn
        /// shown follows it) before the start and end are clicked: the arrow drawn is the only one
        /// left, and one undo takes it away.
        /// </summary>
        [Fact]
        public void ACircularArrowShownWhileTheStartIsChosenLeavesOnlyTheArrowDrawn()
        {
            Execute(Globals.CommandCreateCircularArrow);
            Click(100, 300);
            Move(130, 330);
            Move(150, 320);
            Click(150, 300);
            Click(100, 350);
            Escape();

            Assert.IsType<CircularArrow>(Assert.Single(Annotations));
            Undo();
            Assert.DoesNotContain(Annotations, annotation => annotation._IsValid);
        }

        Callout PlaceCallout(int anchorX, int anchorY, int x, int y)
        {
            Execute(Globals.CommandCallout);
            Click(anchorX, anchorY);
            Click(x, y);
            Escape();
            return (Callout)Annotations.Last();
        }

        /// <summary>
        /// A part whose mesh spans a box, in the middle of the window once the view fits it
        /// (window pixels 136 to 464 across, 11 to 389 down).
        /// </summary>
        ComponentInstance PlaceBox()
        {
            ComponentDefinition definition = Document.CreateComponentDefinition();
            Body body = new Body(definition.Bodies);
            definition.Bodies.Add(body);
            Payload payload = new Payload(body);
            for (int corner = 0; corner < 8; corner++)
                payload.Coordinates.Add(new Point3f((corner & 1) * 10, (corner >> 1 & 1) * 10, (corner >> 2 & 1) * 10));
            body.Meshes.Add(new Mesh(payload, new List<int> { 0, 1, 2 }));
            ComponentInstance part = ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.ReferencedComponentInstances.Add()
                .Child.ReferencedComponentInstances.Add(definition);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(600, 400));
            Run(Names.Commands.CommandZoomFit);
            return part;
        }

        [Fact]
        public void ACalloutAnchoredByAClickOnAPartPointsAtThePart()
        {
            ComponentInstance part = PlaceBox();
            Callout callout = PlaceCallout(300, 200, 500, 50);
            Assert.Same(part, callout.Leaders.PrimaryLeader.ArrowHead.AssociatedObject.ToArray().OfType<ComponentInstance>().Last());

            // The callout drawn covers only its bubble, leader and arrowhead: the next callout on
            // the part points at the part, one on empty space at nothing.
            callout = PlaceCallout(200, 300, 80, 380);
            Assert.Same(part, callout.Leaders.PrimaryLeader.ArrowHead.AssociatedObject.ToArray().OfType<ComponentInstance>().Last());
            callout = PlaceCallout(550, 300, 560, 380);
            Assert.Null(callout.Leaders.PrimaryLeader.ArrowHead.AssociatedObject);
        }

        [Fact]
        public void AClickOnACalloutSelectsItAndADoubleClickEditsItsText()
        {
            // A callout on the part, its bubble beside it.
            PlaceBox();
            Callout callout = PlaceCallout(300, 200, 560, 300);
            Document.SelectionSet.Clear();
            Click(580, 310);
            Assert.True(Selected(callout));

            // The double click opens the editor over the callout's text, the text block marked
            // editing meanwhile: what is typed is kept on Enter, dropped on Escape; Undo takes the
            // edit back at once.
            string text = RTFConvertor.GetText(callout.RTFString);
            MouseEventArgs second = new MouseEventArgs(MouseButtons.Left, 2, 580, 310, 0);
            Input("OnMouseDown", second);
            Input("OnMouseDoubleClick", second);
            Input("OnMouseUp", second);
            Assert.True(callout.Shape.TextBlock.Editing);
            Type(Document.DefaultWindow, "Pump", Keys.Enter);
            Assert.Equal("Pump", RTFConvertor.GetText(callout.RTFString).Trim());
            Assert.False(callout.Shape.TextBlock.Editing);
            Input("OnMouseDown", second);
            Input("OnMouseDoubleClick", second);
            Input("OnMouseUp", second);
            Type(Document.DefaultWindow, "Valve", Keys.Escape);
            Assert.Equal("Pump", RTFConvertor.GetText(callout.RTFString).Trim());
            Run(Names.Commands.CommandUndo);
            Assert.Equal(text, RTFConvertor.GetText(callout.RTFString));
        }

        /// <summary>
        /// A click on a callout's bubble, above and before where its leader runs in (within the
        /// box from the leader's start to its end), selects the callout.
        /// </summary>
        [Fact]
        public void AClickOnACalloutsBubbleBesideItsLeaderSelectsTheCallout()
        {
            PlaceBox();
            Callout callout = PlaceCallout(300, 200, 560, 300);
            Document.SelectionSet.Clear();
            // Inside the bubble, 12 px above the leader: not 3 px under the outline's top edge,
            // the pick tolerance, where rounding decides whether the edge is hit.
            Click(540, 280);
            Assert.True(Selected(callout));
        }

        /// <summary>
        /// A click on the left and upper part of a callout's bubble, away from its leader, selects
        /// the callout, and a double click there opens the editor over the place clicked.
        /// </summary>
        [Fact]
        public void AClickOnTheLeftAndUpperPartOfACalloutsBubbleSelectsItAndItsEditorShowsThere()
        {
            PlaceBox();
            Callout callout = PlaceCallout(400, 380, 560, 300);
            Document.SelectionSet.Clear();
            Click(500, 290);
            Assert.True(Selected(callout));

            MouseEventArgs second = new MouseEventArgs(MouseButtons.Left, 2, 500, 290, 0);
            Input("OnMouseDown", second);
            Input("OnMouseDoubleClick", second);
            Input("OnMouseUp", second);
            Form window = (Form)Document.DefaultWindow.MDIChild;
            TextBox editor = Within(window).OfType<TextBox>().Single(shown => shown.Visible);
            Assert.True(editor.RectangleToScreen(editor.ClientRectangle).Contains(window.PointToScreen(new System.Drawing.Point(500, 290))));
            Type(Document.DefaultWindow, "", Keys.Escape);
        }

        /// <summary>
        /// Two callouts made with the callout tool; with the real pointer and keys, one's text
        /// edited, then the other clicked and double clicked on its text: what is typed replaces
        /// its text too.
        /// </summary>
        [Fact]
        public void WhatIsTypedReplacesTheTextOfEachCalloutDoubleClickedInTurn()
        {
            PlaceBox();
            Callout first = PlaceCallout(400, 100, 560, 60);
            Callout second = PlaceCallout(400, 380, 560, 300);
            Form window = (Form)Document.DefaultWindow.MDIChild;
            Func<int, int, string> to = (x, y) =>
            {
                System.Drawing.Point at = window.PointToScreen(new System.Drawing.Point(x, y));
                return "mousemove " + at.X + " " + at.Y;
            };
            string[] steps = { to(580, 70) + " click --repeat 2 --delay 80 1", "type Pump", "key Return",
                to(580, 310) + " click 1", "click --repeat 2 --delay 80 1", "type Pump", "key Return" };
            string[] texts = null;
            int ticks = 0;
            using (Timer timer = new Timer { Interval = 400 })
            {
                timer.Tick += (sender, e) =>
                {
                    if (ticks == steps.Length)
                    {
                        timer.Stop();
                        texts = new[] { first, second }.Select(callout => RTFConvertor.GetText(callout.RTFString).Trim()).ToArray();
                        Illustration.ClearDirty();
                        window.MdiParent.Close();
                        return;
                    }
                    System.Diagnostics.Process.Start("xdotool", steps[ticks++]).WaitForExit();
                };
                timer.Start();
                System.Windows.Forms.Application.Run(window.MdiParent);
            }
            Assert.Equal(new[] { "Pump", "Pump" }, texts);
        }

        Point2d OnScreen(Callout callout)
        {
            return Document.ActiveModelSheet.Scene.View.WorldToWindow(callout.Position);
        }

        [Fact]
        public void AutoLayoutLinesTheCalloutsUpInARowAColumnOrAroundTheModel()
        {
            Size window = Document.DefaultModelWindow.Size;
            // The frame the publish plug-in gives an opened illustration: the size of its window.
            ((IllustrationSheet)Document.ActiveSheet).PublishArea = new PublishArea(Document, window, 72);
            int x = window.Width / 2, y = window.Height / 2;
            // Two anchors high and left, one low and right, of the middle of the three.
            Callout first = PlaceCallout(x - 40, 10, x - 10, y);
            Callout second = PlaceCallout(x - 20, 20, x + 30, y + 40);
            Callout third = PlaceCallout(x + 200, 400, x + 100, y + 20);
            Point3d before = first.Position;

            Execute(Globals.CommandAutoLayoutHorizontal);
            Assert.Equal(OnScreen(first).y, OnScreen(second).y, 3);
            Assert.True(OnScreen(first).y < OnScreen(third).y);
            Undo();
            Assert.True(before.isEqualTo(first.Position));

            Execute(Globals.CommandAutoLayoutVertical);
            Assert.Equal(OnScreen(first).x, OnScreen(second).x, 3);
            Assert.True(OnScreen(first).x < OnScreen(third).x);
            Undo();

            // Around the model: the two high anchors go to the top side, the low one to the bottom.
            Execute(Globals.CommandAutoLayoutSquare);
            Assert.Equal(OnScreen(first).y, OnScreen(second).y, 3);
            Assert.True(OnScreen(first).y < OnScreen(third).y);
        }

        /// <summary>
        /// Laid out around the model or in a row, each callout stays as deep in the view as its
        /// own anchor, whichever side it goes to.
        /// </summary>
        [Fact]
        public void AutoLayoutKeepsEachCalloutAsDeepAsItsAnchor()
        {
            Size window = Document.DefaultModelWindow.Size;
            ((IllustrationSheet)Document.ActiveSheet).PublishArea = new PublishArea(Document, window, 72);
            Vector3d direction = Document.ActiveModelSheet.Scene.View.Direction;
            ComponentDefinition model = ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition;
            Point3d[] anchors = { World(window.Width / 2 + 200, 400) + direction * 10, World(window.Width / 2 - 40, 10) - direction * 10, World(window.Width / 2 - 20, 20) };
            Callout[] callouts = anchors.Select(anchor => new Callout(model, anchor, anchor)).ToArray();
            foreach (Callout callout in callouts)
                Annotations.Add(callout);

            foreach (string layout in new[] { Globals.CommandAutoLayoutSquare, Globals.CommandAutoLayoutHorizontal })
            {
                Execute(layout);
                for (int i = 0; i < anchors.Length; i++)
                    Assert.Equal(0, (callouts[i].Position - anchors[i]).dotProduct(direction), 6);
            }
        }

        [Fact]
        public void DetailViewsAreMadeEnteredLeftAndTheirFocusAssociationAndScaleSetWithUndo()
        {
            Execute(Globals.CommandCreateDetailView);
            Click(100, 100);
            Click(250, 200);
            Escape();
            DetailView view = Assert.IsType<DetailView>(Assert.Single(Annotations));
            Assert.Equal(LeaderType.Detail, view.LeaderType);

            // Entered, the commands that would change the model outside the view wait; left, they
            // come back.
            Command paste = mApplication.CommandManager.Commands[Names.Commands.CommandPaste];
            Select(view);
            Execute(Globals.CommandActivateDetailView);
            Assert.True(paste.Suspended);
            Assert.Same(view.DetailViewSnapshot, Document.ActiveSheet.TraitSystem.ActiveTraitLayer);
            Execute(Globals.CommandExitDetailView);
            Assert.False(paste.Suspended);
            Assert.NotSame(view.DetailViewSnapshot, Document.ActiveSheet.TraitSystem.ActiveTraitLayer);

            Select(view);
            mApplication.CommandManager.UpdateUI();
            bool locked = view.FocalLocked, associated = view.Associated;
            Execute(Globals.CommandLockDetailViewFocalPoint);
            Assert.Equal(!locked, view.FocalLocked);
            Execute(Globals.CommandAssociateDetailView);
            Assert.Equal(!associated, view.Associated);

            // The scale menu's items carry their factor.
            RibbonControlMenuButton scales = (RibbonControlMenuButton)mApplication.ControlManager.ControlContexts[Globals.UniqueIdentifier]
                .ControlDefinitions.RibbonControls[Globals.CommandScaleDetailView];
            Execute(Globals.CommandScaleDetailView, scales.Items[2]);
            Assert.Equal(3f, view.Scale);

            Undo();
            Assert.NotEqual(3f, view.Scale);
            Undo();
            Assert.Equal(associated, view.Associated);
            Undo();
            Assert.Equal(locked, view.FocalLocked);
        }

        T Control<T>(string identifier) where T : RibbonControl
        {
            return (T)mApplication.ControlManager.ControlContexts[Globals.UniqueIdentifier].ControlDefinitions.RibbonControls[identifier];
        }

        [Fact]
        public void TextStyleAutoFitHaloArrowheadAndPropertyAreSetOnTheSelectionAsOneUndoStepEach()
        {
            Callout callout = PlaceCallout(100, 100, 200, 150);
            Execute(Globals.CommandForCreateLabel);
            Click(300, 300);
            Escape();
            Label label = (Label)Annotations.Last();
            Select(callout, label);
            mApplication.CommandManager.UpdateUI();

            Execute(Globals.CommandFontBold);
            Assert.True((RTFConvertor.GetFontStyle(callout.RTFString) & FontStyle.Bold) != 0);
            Assert.True((RTFConvertor.GetFontStyle(label.RTFString) & FontStyle.Bold) != 0);
            Undo();
            Assert.True((RTFConvertor.GetFontStyle(callout.RTFString) & FontStyle.Bold) == 0);
            Select(callout, label);

            // The size chosen in the font size box.
            RibbonControlComboBoxItem size = Control<RibbonControlComboBox>(Globals.CommandFontSizes).Items
                .Cast<RibbonControlComboBoxItem>().First(item => 24.Equals(item.Tag));
            Execute(Globals.CommandFontSizes, size);
            Assert.Equal(24f, RTFConvertor.GetFontSize(label.RTFString));

            bool autoFit = callout.AutoFit;
            Execute(Globals.CommandAutoFit);
            Assert.Equal(!autoFit, callout.AutoFit);
            Assert.Equal(!autoFit, label.AutoFit);

            // A halo shows on a plain background (as the background dialog sets it), round shapes:
            // the callout alone.
            ModelSheet3D sheet = (ModelSheet3D)Document.ActiveModelSheet;
            sheet.Background.ActiveValue = new SolidBackground(sheet._StorageProvider, Color.White);
            Select(callout);
            mApplication.CommandManager.UpdateUI();
            bool halo = callout.Halo;
            Execute(Globals.CommandHalo);
            Assert.Equal(!halo, callout.Halo);
            Undo();
            Assert.Equal(halo, callout.Halo);
            Select(callout);

            // Another arrowhead from the gallery of the program's shapes.
            RibbonControlGalleryItem head = Control<RibbonControlGallery>(Globals.CommandEditArrowhead).Groups.First().Items
                .First(item => !callout.ArrowHeadGuid.Equals(item.Tag));
            Execute(Globals.CommandEditArrowhead, head);
            Assert.Equal(head.Tag, callout.ArrowHeadGuid);

            // A property of the part chosen in the property box (its item carries the key).
            Select(callout);
            const string key = "_User Defined_Weight";
            var settings = Autodesk.Catalyst.Components.Annotations.PlugIn.CalloutStyleSettings.Instance;
            bool associate = settings.AssociateProperty;
            string property = settings.AssociatedPropertyString;
            Execute(Globals.CommandForAssociateProperty, new RibbonControlComboBoxItem(key) { Tag = key });
            Assert.Equal(key, callout.AssociateProperty);
            // New callouts show it too.
            Assert.Equal(key, settings.AssociatedPropertyString);
            settings.AssociateProperty = associate;
            settings.AssociatedPropertyString = property;
        }


        [Fact]
        public void AnnotationsAreCopiedPastedBesideThemAndDeletedALoneLeaderWithItsCallout()
        {
            Callout callout = PlaceCallout(100, 100, 200, 150);
            Execute(Globals.CommandForCreateLabel);
            Click(300, 300);
            Escape();
            Label label = (Label)Annotations.Last();

            // Pasted copies land beside their originals, selected in their stead.
            Select(callout, label);
            Run(Names.Commands.CommandCopy);
            Run(Names.Commands.CommandPaste);
            Assert.Equal(4, Annotations.Count(annotation => annotation._IsValid));
            Callout copy = Annotations.OfType<Callout>().Single(other => other != callout);
            Assert.True(Selected(copy));
            Assert.False(Selected(callout));
            Assert.False(copy.Position.isEqualTo(callout.Position));
            Undo();
            Assert.Equal(2, Annotations.Count(annotation => annotation._IsValid));

            Select(callout, label);
            Execute(Globals.CommandDelete);
            Assert.False(callout._IsValid);
            Assert.False(label._IsValid);
            Assert.Empty(Document.SelectionSet);
            // Each deletion is a step of its own.
            Undo();
            Undo();
            Assert.True(callout._IsValid);
            Assert.True(label._IsValid);

            // The only leader of a callout goes with its callout.
            PathedObject leader = AnnotationUtility.BuildPathedObject(callout);
            leader.Push(callout.Leaders.PrimaryLeader);
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(leader);
            Execute(Globals.CommandDelete);
            Assert.False(callout._IsValid);
            Assert.True(label._IsValid);
        }

        /// <summary>
        /// A leader of each of two callouts of two leaders, selected and deleted together: each
        /// callout loses only its own leader and keeps its other one.
        /// </summary>
        [Fact]
        public void ALeaderOfEachOfTwoCalloutsDeletedTogetherLeavesBothCalloutsWithTheirOtherLeader()
        {
            Callout[] callouts = { PlaceCallout(100, 100, 200, 150), PlaceCallout(300, 100, 400, 150) };
            Document.SelectionSet.Clear();
            foreach (Callout callout in callouts)
            {
                Leader primary = callout.Leaders.PrimaryLeader;
                callout.Leaders.AddLeader(primary.StartPoint, primary.EndPoint, primary.LeaderType, callout.ArrowHeadGuid);
                PathedObject leader = AnnotationUtility.BuildPathedObject(callout);
                leader.Push(primary);
                Document.SelectionSet.Add(leader);
            }
            Execute(Globals.CommandDelete);
            foreach (Callout callout in callouts)
            {
                Assert.True(callout._IsValid);
                Assert.Single(callout.Leaders);
            }
        }

        [Fact]
        public void APartsListIsMadeExportedAsCsvAndAligned()
        {
            PlacePart();
            Execute(Globals.CommandCreatePartsListForRibbon);
            TableAnnotation table = Assert.IsType<TableAnnotation>(Assert.Single(Annotations));
            Assert.True(Selected(table));

            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "parts-list.csv");
            System.IO.File.Delete(file);
            AnswerFileDialog(file);
            Execute(Globals.CommandExportTableAnnotation, table);
            string[] lines = System.IO.File.ReadAllLines(file);
            System.IO.File.Delete(file);
            Assert.Equal(table.RowsVisibilityIndex.Count + 1, lines.Length);

            // The alignment chosen in the table's alignment menu.
            Select(table);
            RibbonControlMenuItem right = mApplication.CommandManager.Commands[Globals.CommandTableAnnotationAlignment].UnderlyingControls
                .OfType<RibbonControlMenuItem>().First(item => !item.Tag.Equals(table.TextAlignment));
            Execute(Globals.CommandTableAnnotationAlignment, right);
            Assert.Equal(right.Tag, table.TextAlignment);
        }
    
        [Fact]
        public void TheImageOfAnImageLabelIsChangedToThePictureChosenAndBack()
        {
            Execute(Globals.CommandImageLabel);
            Click(70, 80);
            Escape();
            ImageLabel label = (ImageLabel)Annotations.Last();
            string before = ImageAsset.GetHash(label.GetTexture());

            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "change-image.png");
            using (Bitmap picture = new Bitmap(3, 2))
            {
                picture.SetPixel(1, 1, Color.Red);
                picture.Save(file, System.Drawing.Imaging.ImageFormat.Png);
            }
            AnswerFileDialog(file);
            Execute(Globals.CommandChangeImage, label);
            System.IO.File.Delete(file);
            Assert.NotEqual(before, ImageAsset.GetHash(label.GetTexture()));
            Undo();
            Assert.Equal(before, ImageAsset.GetHash(label.GetTexture()));
        }

        [Fact]
        public void TheAssetsFormListsTheDocumentsPicturesWithThatOfTheSelectedImageLabelChosen()
        {
            Execute(Globals.CommandImageLabel);
            Click(70, 80);
            Escape();
            ImageLabel label = (ImageLabel)Annotations.Last();
            Select(label);

            ListView pictures = null;
            ListViewItem chosen = null;
            Tests.Publish.PublishProgram.Answer(form =>
            {
                if (!(form is Autodesk.Catalyst.Novastar.UI.Annotations.UI.FormForAssets))
                    return false;
                pictures = Within(form).OfType<ListView>().Single();
                chosen = pictures.SelectedItems.Cast<ListViewItem>().Single();
                Within(form).OfType<Button>().Single(button => button.Text == "Close").PerformClick();
                return true;
            });
            Execute(Globals.CommandShowAssetForm);

            Assert.Equal(((IllustrationDocument)Document).GetKeyAssetArray<ImageAsset>().Count(), pictures.Items.Count);
            Assert.Equal(ImageAsset.GetHash(label.GetTexture()), ((ImageAsset)chosen.Tag).Key);
        }

        [Fact]
        public void SelectedArrowsAreAlignedToTheFacePickedNextAsOneUndoStep()
        {
            Execute(Globals.CommandCreateLinearArrow);
            Click(100, 100);
            Move(300, 100);
            Click(300, 100);
            Escape();
            LinearArrow arrow = (LinearArrow)Annotations.Single();
            Matrix3d before = arrow.Transform;
            double width = arrow.BoundingBox.Width;

            Select(arrow);
            Execute(Globals.CommandArrowAlign);
            // The user picks a face of a part: the mesh the renderer hit, where and facing where.
            PathedObject face = PlacePart();
            ComponentDefinition part = ((ComponentInstance)face.Object).Child;
            Autodesk.Catalyst.Components.Body.Objects.Body body = new Autodesk.Catalyst.Components.Body.Objects.Body(part.Bodies);
            part.Bodies.Add(body);
            Autodesk.Catalyst.Components.Body.Objects.Payload payload = new Autodesk.Catalyst.Components.Body.Objects.Payload(body);
            face.Push(new Autodesk.Catalyst.Components.Body.Objects.Mesh(payload, new List<int> { 0, 1, 2 }));
            Point3d hit = new Point3d(1, 2, 3);
            PickItem pick = new PickItem(face, null, hit, hit, new Vector3d(0, 0, 1), new Vector3d(0, 0, 1));
            mApplication.EventManager.SelectionEvents.FireSelect(new SelectionEventContext(mApplication, this,
                new Autodesk.Catalyst.Components.Body.Selections.ModelSelection(new DefaultSelectionContext(), Document, pick, null)));

            // Along the face's normal, its tail half its length off the face, still selected.
            Assert.True(new Point3d(1, 2, 3 + width / 2).isEqualTo(arrow.Transform.getTranslation()));
            Assert.True(Selected(arrow));
            Escape();
            Undo();
            Assert.True(before.isEqual(arrow.Transform));
        }

        /// <summary>
        /// A callout anchored on the part, selected by a click on its bubble, shows its anchor's
        /// handle over the part: pressed where the handle is (off the leader and its arrowhead),
        /// dragged with the button held and let go, it brings the leader's end to where it was let
        /// go, and the callout stays selected.
        /// </summary>
        [Fact]
        public void TheAnchorHandleOfASelectedCalloutDraggedMovesTheLeadersEnd()
        {
            PlaceBox();
            Callout callout = PlaceCallout(300, 200, 560, 300);
            Document.SelectionSet.Clear();
            Click(580, 310);
            Input("OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 300, 194, 0));
            Move(340, 140);
            Input("OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 340, 140, 0));
            Point2d end = Document.ActiveModelSheet.Scene.View.WorldToWindow(callout.Leaders.PrimaryLeader.StartPoint);
            Assert.True(end.distanceTo(new Point2d(340, 140)) < 1, end.ToString());
            Assert.True(Selected(callout));
        }
}
}
