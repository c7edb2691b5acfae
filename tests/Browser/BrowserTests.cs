using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Autodesk.Catalyst.Components.OverlayControls.Controls;
using Autodesk.Catalyst.Components.OverlayControls.Events;
using Autodesk.Catalyst.Components.OverlayControls.Windows;
using Autodesk.Catalyst.Novastar.PlugIns.Browser.Objects;
using Xunit;
using MouseButtons = System.Windows.Forms.MouseButtons;
using MouseEventArgs = System.Windows.Forms.MouseEventArgs;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using BrowserGlobals = Autodesk.Catalyst.Novastar.PlugIns.Browser.PlugIn.Globals;
using NovastarGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;

namespace Tests.Browser
{
    /// <summary>
    /// The model tree as the started program shows it beside each document, and the commands run
    /// through it.
    /// </summary>
    [Collection("Framework")]
    public class BrowserTests : Tests.CommonCommands.RunningProgram
    {
        BrowserHUD Browser
        {
            get { return Document.DefaultWindow.HeadsUpDisplays.OfType<BrowserHUD>().Single(); }
        }

        BrowserTree Tree
        {
            get { return Browser.BrowserTree; }
        }

        ComponentDefinition Model
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition; }
        }

        /// <summary>
        /// Draws the browser as the document's window does (the tree follows the model then).
        /// </summary>
        void Draw()
        {
            Browser.Draw(new ModelHeadsUpDisplayDrawContext((ModelWindow)Document.DefaultWindow));
        }

        ComponentNode NodeOf(PathedObject path)
        {
            return (ComponentNode)Tree.FindNodeByGivenPath(path);
        }

        Label AddLabel()
        {
            Label label = new Label(Model, new Point3d(1, 2, 0));
            Model.Annotations.Add(label);
            return label;
        }

        /// <summary>
        /// The mouse over the browser makes it the window's active display (it then owns the
        /// clipboard and delete keys).
        /// </summary>
        void Activate()
        {
            Document.DefaultWindow.HeadsUpDisplays.ActiveHeadsUpDisplay = Browser;
        }

        [Fact]
        public void TheTreeShowsTheComponentsAnnotationsSavedSelectionsAndSectionGroups()
        {
            PathedObject part = PlacePart();
            Label label = AddLabel();
            SectionGroup group = new SectionGroup(Model);
            Model.SectionPlanes.Add(group);
            Document.SelectionSet.Add(part);
            Run(NovastarGlobals.CommandAddSavedSelection);
            Draw();

            ComponentNode top = (ComponentNode)Tree.ModelRootNode.Children.Single();
            ComponentNode partNode = (ComponentNode)top.Children.Single();
            Assert.Same(part.Object, partNode.ComponentInstance);
            Assert.Same(partNode, NodeOf(part));

            AnnotationNode labelNode = (AnnotationNode)Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.Single();
            Assert.Same(label, labelNode.Annotation);
            Assert.NotNull(Tree.SectionPlaneRootNode.GetSectionGroupNode(group, false));

            SavedSelectionNode saved = (SavedSelectionNode)Tree.SavedSelectionGroupNode.Children.Single();
            Assert.Same(partNode, ((SavedSelectionItemNode)saved.Children.Single()).RealNode);
        }

        [Fact]
        public void UncheckingANodeHidesWhatItStandsForAndUndoShowsItAgain()
        {
            PathedObject part = PlacePart();
            Label label = AddLabel();
            Draw();
            ComponentNode partNode = NodeOf(part);
            Tree.SelectNode(partNode);
            PathedObject occurrence = Document.SelectionSet.Cast<PathedObject>().Single();

            // A click on a node's check box changes it through the browser's command; the
            // assembly of a part hidden alone shows none.
            Assert.Equal(CheckBox.CheckState.Checked, partNode.CheckState);
            Tree.ChangeNodesCheckState(partNode, CheckBox.CheckState.Unchecked);
            Assert.False((bool)partNode.ComponentInstance.GetTraitValue(ComponentInstanceTraitName.Visibility, occurrence));
            Assert.Equal(CheckBox.CheckState.Unchecked, partNode.Parent.CheckState);

            // Unchecking a group hides all it holds.
            Tree.ChangeNodesCheckState(Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)), CheckBox.CheckState.Unchecked);
            Assert.False(label.Visibility);

            Run(Names.Commands.CommandUndo);
            Assert.True(label.Visibility);
        }

        /// <summary>
        /// A click of the button on the item of a display where the window shows it (drawn as the
        /// document draws), the pointer moved there first.
        /// </summary>
        void ClickOn(HeadsUpDisplayItem target, MouseButtons button = MouseButtons.Left)
        {
            Document.Draw();
            HeadsUpDisplay display = target.HeadsUpDisplay;
            System.Drawing.Point relative;
            for (int y = 0; y < display.Bounds.Bottom; y++)
                for (int x = 0; x < display.Bounds.Right; x++)
                    if (display.Occupies(new System.Drawing.Point(x, y), out relative) && display.GetHitItem(relative) == target)
                    {
                        Move(x, y);
                        MouseEventArgs args = new MouseEventArgs(button, 1, x, y, 0);
                        Input("OnMouseDown", args);
                        Input("OnMouseUp", args);
                        Input("OnMouseClick", args);
                        return;
                    }
            throw new Xunit.Sdk.XunitException("not drawn");
        }

        /// <summary>
        /// The main window shows the browser with the model group and the model open (by their
        /// expanders).
        /// </summary>
        PathedObject ShowPart()
        {
            Start(null, mainWindow: true);
            PathedObject part = PlacePart();
            ClickOn(Tree.ModelRootNode.Expander);
            ClickOn(NodeOf(part).Parent.Expander);
            return part;
        }

        [Fact]
        public void AClickOnAPartsCheckBoxHidesItAndUndoShowsIt()
        {
            PathedObject part = ShowPart();
            // The part's occurrence under the sheet's model, as the browser shows it.
            PathedObject occurrence = new PathedObject(new object[] { ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentInstance, part[2], part[3] });
            Assert.Equal(CheckBox.CheckState.Checked, NodeOf(part).TreeNodeHeader.CheckState);
            ClickOn(NodeOf(part).TreeNodeHeader);
            Assert.False((bool)((ComponentInstance)part.Object).GetTraitValue(ComponentInstanceTraitName.Visibility, occurrence));
            // The step is named, and the box follows its undo and redo.
            Assert.Equal("Visibility", mApplication.TransactionManager.GetUndoTransactingUnitName());
            Run(Names.Commands.CommandUndo);
            Assert.True((bool)((ComponentInstance)part.Object).GetTraitValue(ComponentInstanceTraitName.Visibility, occurrence));
            Document.Draw();
            Assert.Equal(CheckBox.CheckState.Checked, NodeOf(part).TreeNodeHeader.CheckState);
            Run(Names.Commands.CommandRedo);
            Document.Draw();
            Assert.Equal(CheckBox.CheckState.Unchecked, NodeOf(part).TreeNodeHeader.CheckState);
        }

        [Fact]
        public void UndoOfAClickOnTheCheckBoxOfAPartOfAnInsertedModelChecksItAgain()
        {
            Start(null, mainWindow: true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(800, 600));
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "browser-cover.obj");
            System.IO.File.WriteAllText(file, "v 0 0 0\nv 1 0 0\nv 0 1 0\ng Lid\nf 1 2 3\n");
            Execute(NovastarGlobals.CommandFileInsert, file);
            // The inserted model opened by its expander, its part's box clicked (hidden), undone.
            ClickOn(Tree.ModelRootNode.Expander);
            ClickOn(Tree.ModelRootNode.Children.Single().Expander);
            System.Func<ComponentNode> lid = () => (ComponentNode)Tree.ModelRootNode.Children.Single().Children.Single();
            ClickOn(lid().TreeNodeHeader);
            Assert.Equal(CheckBox.CheckState.Unchecked, lid().TreeNodeHeader.CheckState);
            Run(Names.Commands.CommandUndo);
            Document.Draw();
            Assert.Equal(CheckBox.CheckState.Checked, lid().TreeNodeHeader.CheckState);
            System.IO.File.Delete(file);
        }

        /// <summary>
        /// A part selected by a click on its node; Filter Properties, closed with OK, clears the
        /// selection: the node shows it, and a click on it selects the part again.
        /// </summary>
        [Fact]
        public void ANodeShowsTheSelectionFilterPropertiesClearedAndAClickSelectsItAgain()
        {
            PathedObject part = ShowPart();
            ClickOn(NodeOf(part).TreeNodeText);
            Assert.True(NodeOf(part).Selected);
            Tests.Publish.PublishProgram.Answer(form =>
            {
                System.Windows.Forms.Button ok = Within(form).OfType<System.Windows.Forms.Button>().FirstOrDefault(button => button.Name == "btnOK");
                if (ok != null)
                    ok.PerformClick();
                return ok != null;
            });
            Run(Names.Commands.CommandFilterProperties);
            Assert.Empty(Document.SelectionSet);
            Document.Draw();
            Assert.False(NodeOf(part).Selected);

            ClickOn(NodeOf(part).TreeNodeText);
            Assert.Single(Document.SelectionSet);
        }

        /// <summary>
        /// A right click on the node's text shows the node's menu (not the marking menu); gives
        /// its Delete.
        /// </summary>
        HeadsUpDisplayItem DeleteOfTheMenuOf(TreeNode node)
        {
            bool markingMenu = false;
            ((AirMenuEvents)mApplication.EventManager["Catalyst-Events-AirMenu"]).OnShowMarkingMenu += sender => markingMenu = true;
            ClickOn(node.TreeNodeText, MouseButtons.Right);
            Assert.False(markingMenu);
            MenuWindow menu = Document.DefaultWindow.HeadsUpDisplays.OfType<MenuWindow>().Single();
            Assert.Same(Browser, menu.HudTrigger);
            return menu.Items.OfType<ContextMenuItemButton>().Single(item => item.RibbonControlButton.UniqueIdentifier == Names.Commands.CommandDelete);
        }

        [Fact]
        public void TheMenuOfANodeDeletesItsModelAndKeepsAPartThatIsNotOne()
        {
            PathedObject part = ShowPart();
            ComponentInstance model = (ComponentInstance)part[2];
            ClickOn(DeleteOfTheMenuOf(NodeOf(part)));
            Assert.Same(model, Model.ReferencedComponentInstances.Single());
            Assert.NotNull(NodeOf(part));

            ClickOn(DeleteOfTheMenuOf(NodeOf(part).Parent));
            Assert.Empty(Model.ReferencedComponentInstances);
            Assert.Empty(Tree.ModelRootNode.Children);
            Run(Names.Commands.CommandUndo);
            Assert.Same(model, Model.ReferencedComponentInstances.Single());
            Document.Draw();
            Assert.NotNull(NodeOf(part));
        }

        /// <summary>
        /// A model of two parts, a callout anchored on one: the part deleted as the marking menu
        /// deletes it leaves the browser and takes its callout; Undo brings both back, the part's
        /// node once, and Redo (as the undo of an insert) takes them again.
        /// </summary>
        [Fact]
        public void ADeletedPartLeavesTheBrowserWithItsCalloutAndUndoBringsThemBackOnce()
        {
            ComponentInstance bracket = Model.ReferencedComponentInstances.Add(Document.CreateComponentDefinition());
            Model.ReferencedComponentInstances.Add(Document.CreateComponentDefinition());
            PathedObject path = new PathedObject(new object[] { Document.ActiveModelSheet.Scene.TopNode, Document.ActiveModelSheet, bracket });
            Callout callout = new Callout(Model, new Point3d(0, 0, 0), new Point3d(10, 10, 0));
            Model.Annotations.Add(callout);
            callout.Leaders.PrimaryLeader.ArrowHead.SetAssociatedObject(path);
            Draw();
            System.Action shown = () => Assert.Equal(Model.ReferencedComponentInstances, Tree.ModelRootNode.Children.Cast<ComponentNode>().Select(node => node.ComponentInstance));

            Document.SelectionSet.Add(path);
            Run(Names.Commands.CommandDelete);
            Assert.Single(Model.ReferencedComponentInstances);
            shown();
            Assert.Empty(Model.Annotations.Where(annotation => annotation._IsValid));
            Run(Names.Commands.CommandUndo);
            Assert.Equal(2, Model.ReferencedComponentInstances.Count);
            shown();
            Assert.Same(callout, Model.Annotations.Single(annotation => annotation._IsValid));
            Run(Names.Commands.CommandRedo);
            shown();
            Assert.Empty(Model.Annotations.Where(annotation => annotation._IsValid));
        }

        [Fact]
        public void FindInBrowserOpensTheParentsOfTheSelectedNode()
        {
            PathedObject part = PlacePart();
            Draw();
            ComponentNode partNode = NodeOf(part);
            Tree.SelectNode(partNode);
            Tree.ModelRootNode.Expanded = false;
            partNode.Parent.Expanded = false;

            Run(BrowserGlobals.CommandFindInBrowser);
            Assert.True(partNode.Parent.Expanded);
            Assert.True(Tree.ModelRootNode.Expanded);
        }

        [Fact]
        public void DeleteTakesTheSelectedNodesOutWithTheirSavedSelectionItemsAsOneStep()
        {
            PathedObject part = PlacePart();
            PathedObject model = new PathedObject();
            for (int i = 0; i < part.Length - 1; i++)
                model.Push(part[i]);
            Label label = AddLabel();
            Document.SelectionSet.Add(model);
            Run(NovastarGlobals.CommandAddSavedSelection);
            SavedSelection saved = Document.SavedSelectionSet.Single();
            Document.SelectionSet.Clear();
            Draw();

            // The label and the inserted model are selected; the saved selection's item of the
            // model goes first, then the label, then the model.
            Tree.SelectController.SelectNode(Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.Single());
            Tree.SelectController.SelectNode(NodeOf(model));
            Activate();
            Run(Names.Commands.CommandDelete);

            Assert.Empty(Model.Annotations);
            Assert.Empty(Model.ReferencedComponentInstances);
            Assert.Equal(0, saved.Count);
            Assert.Empty(Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children);

            Run(Names.Commands.CommandUndo);
            Assert.Same(label, Model.Annotations.Single());
            Assert.Same(model.Object, Model.ReferencedComponentInstances.Single());
            Assert.Equal(1, saved.Count);
        }

        /// <summary>
        /// A double click on a node's name opens the editor over it; what is typed there renames
        /// the node's annotation on Enter.
        /// </summary>
        [Fact]
        public void ANodeIsRenamedByTypingIntoItsNameAndEnter()
        {
            Start(null, mainWindow: true);
            Tests.Publish.PublishProgram.SizeDocumentWindow(Document, new Size(800, 600));
            Label label = AddLabel();
            string name = label.DisplayName;
            TreeNode group = Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label));
            Tree.AnnotationRootNode.Expanded = group.Expanded = true;
            Draw();
            Rectangle text = group.Children.Single().TreeNodeText.Extents;
            Point at = text.Location + (Size)Browser.Bounds.Location + new Size(10, text.Height / 2);
            Move(at.X, at.Y);
            Input("OnMouseDoubleClick", new System.Windows.Forms.MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 2, at.X, at.Y, 0));
            Type(Document.DefaultWindow, " front", System.Windows.Forms.Keys.Enter);
            Assert.Equal(name + " front", label.DisplayName);
        }

        [Fact]
        public void AnnotationsAreCopiedCutAndPastedFromTheBrowser()
        {
            PlacePart();
            Label label = AddLabel();
            Draw();
            Tree.SelectNode(Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.Single());
            Activate();

            // A copy is a new annotation of the same name; the original stays.
            Run(Names.Commands.CommandCopy);
            Label copy = (Label)mApplication.Clipboard.Contents.Single();
            Assert.NotSame(label, copy);
            Assert.Equal(label.DisplayName, copy.DisplayName);
            Assert.False(mApplication.Clipboard.IsCut);

            // Pasting it adds a new label to the model and to the tree.
            Run(Names.Commands.CommandPaste);
            Draw();
            Assert.Equal(2, Model.Annotations.Count);
            Assert.Equal(2, Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.Count);
            Run(Names.Commands.CommandUndo);
            Assert.Same(label, Model.Annotations.Single());
            Assert.Same(label, ((AnnotationNode)Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.Single()).Annotation);
            Run(Names.Commands.CommandRedo);

            // A cut holds the annotation itself, hidden until it is pasted.
            Tree.SelectNode(Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.First());
            Run(Names.Commands.CommandCut);
            Assert.Same(label, mApplication.Clipboard.Contents.Single());
            Assert.True(mApplication.Clipboard.IsCut);
            Assert.False(label.Visibility);
            Run(Names.Commands.CommandPaste);
            Assert.True(label.Visibility);
            Assert.Equal(CheckBox.CheckState.Checked, Tree.AnnotationRootNode.FindAnnotationGroup(typeof(Label)).Children.First().CheckState);
            Assert.Equal(2, Model.Annotations.Count);
        }
    }
}
