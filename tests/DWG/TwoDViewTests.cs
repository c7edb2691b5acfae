/*
 * Exercises the 2D view commands inside the running program that the base class provides. Insert
 * writes a drawing with the two layers and the given model-space entities, runs the insert
 * command, and returns the newest view on the top-level definition. The facts then update the view
 * from a changed file and restyle layers through commands placed between the layer manager's start
 * and commit. They also drive the layer form's grid and colour menu through reflection, and toggle
 * line styles and set padding on the selected view. Most facts finish with an undo and check that
 * the earlier state returns, which shows each edit was recorded as one step.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Novastar.Components.Documents.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.DWG;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Objects;
using Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Ribbon.Context;
using Xunit;
using Globals = Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Plugin.Globals;

namespace Tests.DWG
{
    /// <summary>
    /// The 2D views of drawings (Novastar.PlugIns.PublisherAnnotations) in the running program: a view inserted and updated from a
    /// drawing the test writes (in the DWG library stand-in's form), its layers restyled, its line
    /// styles toggled and its padding set through the commands its plug-in registers, its layers
    /// edited in the layer form.
    /// </summary>
    [Collection("Framework")]
    public class TwoDViewTests : Tests.CommonCommands.RunningProgram
    {
        /// <summary>
        /// A unique name per instance; Insert and the update fact overwrite this one file.
        /// </summary>
        readonly string mFile = Path.Combine(Path.GetTempPath(), "view-" + Guid.NewGuid().ToString("N") + ".dwg");

        /// <summary>
        /// Walls is red, weight 0.5, DASHED; Doors is blue, weight 0.25, with no line type given.
        /// </summary>
        const string Layers =
            "<layer name='Walls' color='255,0,0' weight='0.5' linetype='DASHED' />" +
            "<layer name='Doors' color='0,0,255' weight='0.25' />";

        IllustrationDocument Illustration
        {
            get { return (IllustrationDocument)Document; }
        }

        /// <summary>
        /// Last() returns the newest view, so a second Insert in the same fact returns the view it
        /// has just added.
        /// </summary>
        TwoDViewInstance Insert(string space)
        {
            File.WriteAllText(mFile, "<drawing>" + Layers + "<block name='*Model_Space'>" + space + "</block></drawing>");
            mApplication.CommandManager.Commands[Globals.Command2DViewInsert].Execute(mFile);
            return Illustration.GetTopLevelComponentDefinition().Annotations.OfType<TwoDViewInstance>().Last();
        }

        void Run(string command, object context)
        {
            mApplication.CommandManager.Commands[command].Execute(context);
        }

        [Fact]
        public void AViewInsertedFromADrawingIsUpdatedFromItAndTheUpdateIsUndone()
        {
            TwoDViewInstance view = Insert("<line layer='Walls' points='0,0,0 40,0,0 40,30,0' />");

            // The view shows the drawing's model space, styled by the layers its lines are on.
            Assert.Equal(new[] { "Walls" }, view.LayerStyles.Keys.ToArray());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), view.LayerStyles["Walls"].LineColor.ToArgb());
            Assert.Single(view.RootBlock.GetEntityEnumerator());
            // The view's asset is stored in the illustration under the view's Key.
            Assert.Same(view.Asset, Illustration.GetKeyedDocumentAsset<AnnotationAsset>(view.Key));

            File.WriteAllText(mFile, "<drawing>" + Layers + "<block name='*Model_Space'>" +
                "<line layer='Walls' points='0,0,0 40,0,0' /><line layer='Doors' points='5,0,0 5,10,0' /></block></drawing>");
            // The update finds the view by its Key and reads the file again.
            Run(Globals.Command2DViewUpdate, new CDwgUpdateData(view.Key, mFile));
            Assert.Equal(2, view.RootBlock.GetEntityEnumerator().Count());
            Assert.Equal(new[] { "Walls", "Doors" }, view.LayerStyles.Keys.ToArray());

            // A single undo restores both the single entity and the Walls-only styles, so the
            // update is one step.
            mApplication.TransactionManager.Undo();
            Assert.Single(view.RootBlock.GetEntityEnumerator());
            Assert.Equal(new[] { "Walls" }, view.LayerStyles.Keys.ToArray());
        }

        [Fact]
        public void ALayersColourWeightTypeVisibilityAndOpacityAreEditedAsOneStep()
        {
            TwoDViewInstance view = Insert("<line layer='Walls' points='0,0,0 40,0,0' />");
            TwoDStyleInstance walls = view.LayerStyles["Walls"];

            // The start and commit commands bracket the five edits, so the single undo afterwards
            // reverts all of them together.
            Run("Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands.CommandStartLayerManager", null);
            // Each StyleData carries the new value, the layer style and its view.
            Run(CommandForLayersColor.ID, new StyleData(Color.Green, walls, view));
            Run(CommandForLayerWeight.ID, new StyleData(2.0, walls, view));
            Run(CommandForLayerType.ID, new StyleData("DOT", walls, view));
            Run(CommandForLayerVisiblity.ID, new StyleData(false, walls, view));
            Run(CommandForLayerOpacity.ID, new StyleData(0.5f, walls, view));
            Run("Autodesk.Catalyst.Novastar.PlugIns.PublisherAnnotations.Commands.CommandCommitLayerManager", null);

            Assert.Equal(Color.Green.ToArgb(), walls.LineColor.ToArgb());
            Assert.Equal(2.0, walls.LineWeight);
            Assert.Equal("DOT", walls.LineType);
            Assert.False(walls.Visible);
            Assert.Equal(0.5f, walls.Opacity);

            mApplication.TransactionManager.Undo();
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), walls.LineColor.ToArgb());
            Assert.Equal(0.5, walls.LineWeight);
            Assert.Equal("DASHED", walls.LineType);
            Assert.True(walls.Visible);
            // The opacity comes back as 1.0, its value before the edits.
            Assert.Equal(1.0f, walls.Opacity);
        }

        [Fact]
        public void ALayerIsTurnedOffAndRecolouredThroughTheLayerFormAsOneStep()
        {
            TwoDViewInstance view = Insert("<line layer='Walls' points='0,0,0 40,0,0' />");
            TwoDStyleInstance walls = view.LayerStyles["Walls"];
            Document.SelectionSet.Clear();
            // The edit command acts on the selected view, so the selection holds only this one.
            Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(view));
            Execute(Globals.CommandEditLayers);

            // In the form the user clicks the layer's visibility, then its colour and Green in the
            // colour menu, and accepts.
            Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(open => open.GetType().Name == "LayerForm");
            DataGridView grid = Within(form).OfType<DataGridView>().Single();
            // OnCellClick is protected, so it is invoked through reflection to act as a click on a
            // cell.
            MethodInfo click = typeof(DataGridView).GetMethod("OnCellClick", BindingFlags.NonPublic | BindingFlags.Instance);
            // The row is found through its bound item, the Walls style itself.
            int row = grid.Rows.Cast<DataGridViewRow>().Single(layer => layer.DataBoundItem == walls).Index;
            click.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["columnVisible"].Index, row) });
            click.Invoke(grid, new object[] { new DataGridViewCellEventArgs(grid.Columns["columnColor"].Index, row) });
            // The colour menu is a private field read through reflection, because the colour click
            // opens it and its item is clicked next.
            ContextMenuStrip colours = (ContextMenuStrip)form.GetType().GetField("MnuColor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            ToolStripItem green = colours.Items.Cast<ToolStripItem>().Single(item => item.Text == "Green");
            green.PerformClick();
            Within(form).OfType<Button>().Single(button => button.Text == "OK").PerformClick();

            Assert.False(form.Visible);
            Assert.False(walls.Visible);
            // The menu item's Tag holds the Color it applies; both sides are compared with ToArgb.
            Assert.Equal(((Color)green.Tag).ToArgb(), walls.LineColor.ToArgb());
            // One undo restores both visibility and colour, so OK commits the form's edits as one
            // step.
            mApplication.TransactionManager.Undo();
            Assert.True(walls.Visible);
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), walls.LineColor.ToArgb());
        }

        [Fact]
        public void TheLayerEditingIsOffWithNothingSelected()
        {
            // Editing would read the first of no selected views.
            Insert("<line layer='Walls' points='0,0,0 40,0,0' />");
            Document.SelectionSet.Clear();
            // The command's Enabled is false, so it cannot be run with an empty selection.
            Assert.False(mApplication.CommandManager.Commands[Globals.CommandEditLayers].Enabled);
        }

        [Fact]
        public void TheLayerFormShowsALayersStylesAndItsCancelLeavesTheInsertToUndo()
        {
            TwoDViewInstance view = Insert("<line layer='Walls' points='0,0,0 40,0,0' />");
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(view));
            Execute(Globals.CommandEditLayers);

            // The Walls row shows the drawing's line type, the opacity menu's entry and the scale.
            Form form = System.Windows.Forms.Application.OpenForms.Cast<Form>().Single(open => open.GetType().Name == "LayerForm");
            DataGridView grid = Within(form).OfType<DataGridView>().Single();
            DataGridViewRow walls = grid.Rows.Cast<DataGridViewRow>().Single(layer => layer.DataBoundItem == view.LayerStyles["Walls"]);
            // Cells are compared by their FormattedValue, the displayed text, not the stored style
            // values.
            Assert.Equal("Dashed - Wide", walls.Cells["columnLineType"].FormattedValue);
            Assert.Equal("Off", walls.Cells["LineOpacity"].FormattedValue);
            Assert.Equal("1", walls.Cells["columnScale"].FormattedValue);

            // Cancel records nothing, so the next undo removes the inserted view itself.
            Within(form).OfType<Button>().Single(button => button.Text == "Cancel").PerformClick();
            Assert.False(form.Visible);
            Execute(Autodesk.Catalyst.Components.Interfaces.Names.Commands.CommandUndo);
            Assert.Empty(Illustration.GetTopLevelComponentDefinition().Annotations.OfType<TwoDViewInstance>());
        }

        [Fact]
        public void TheSelectedViewsLineStylesAreToggledAndTheirPaddingSet()
        {
            TwoDViewInstance view = Insert("<line layer='Walls' points='0,0,0 40,0,0' />");
            Document.SelectionSet.Clear();
            Document.SelectionSet.Add(AnnotationUtility.BuildPathedObject(view));

            // The checkbox is passed as context; with CheckState false, the layer reports
            // "Continuous" while its DASHED type is kept and comes back when styles are turned on
            // again.
            Run(CommandForToggleLineStyles.ID, new RibbonControlCheckBox("styles") { CheckState = false });
            Assert.False(view.UseLineStyles);
            Assert.Equal("Continuous", view.LayerStyles["Walls"].LineType);
            Run(CommandForToggleLineStyles.ID, new RibbonControlCheckBox("styles") { CheckState = true });
            Assert.Equal("DASHED", view.LayerStyles["Walls"].LineType);

            // The menu item's Tag carries the padding value that is applied to the selected view.
            Run(Globals.CommandPadding, new RibbonControlMenuItem("padding") { Tag = 60 });
            Assert.Equal(60, view.Padding);
            // The padding chosen is that of the views inserted next.
            Assert.Equal(60, Insert("<line layer='Doors' points='0,0,0 1,1,0' />").Padding);
        }
    }
}
