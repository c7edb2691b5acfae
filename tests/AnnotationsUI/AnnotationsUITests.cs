using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Utility;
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
    public class AnnotationsUITests : Tests.CommonCommands.RunningProgram
    {
        IllustrationDocument Illustration
        {
            get { return (IllustrationDocument)mApplication.ActiveDocument; }
        }

        ModelAnnotations Annotations
        {
            get { return ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition.Annotations; }
        }

        void Execute(string command, object context = null)
        {
            Command registered = mApplication.CommandManager.Commands[command];
            Assert.NotNull(registered);
            Assert.True(registered.Enabled, command);
            registered.Execute(context);
        }

        MouseEventContext At(int x, int y, int clicks = 1)
        {
            return new MouseEventContext(mApplication, Document.DefaultWindow, new MouseEventArgs(MouseButtons.Left, clicks, x, y, 0));
        }

        /// <summary>
        /// A click in the document's window: pressed, released and clicked.
        /// </summary>
        void Click(int x, int y)
        {
            MouseEvents mouse = mApplication.EventManager.MouseEvents;
            mouse.FireMouseDown(At(x, y));
            mouse.FireMouseUp(At(x, y));
            mouse.FireMouseClick(At(x, y));
        }

        void Move(int x, int y)
        {
            mApplication.EventManager.MouseEvents.FireMouseMove(At(x, y, 0));
        }

        /// <summary>
        /// Escape ends the command under way.
        /// </summary>
        void Escape()
        {
            mApplication.EventManager.KeyboardEvents.FireKeyDown(new KeyboardEventContext(mApplication, Document.DefaultWindow, new KeyEventArgs(Keys.Escape)));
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
        public void ThePlugInFromTheProgramFolderRegistersItsCommandsAndBuildsItsRibbons()
        {
            Assert.Contains(mApplication.PlugIns.Values, plugIn => plugIn.UniqueIdentifier == Globals.UniqueIdentifier);
            foreach (string command in new[] { Globals.CommandCallout, Globals.CommandForCreateLabel, Globals.CommandImageLabel,
                Globals.CommandImageCallout, Globals.CommandCreateDetailView, Globals.CommandCreateLinearArrow, Globals.CommandCreateCircularArrow,
                Globals.CommandCreateArrowForMotion, Globals.CommandEditLeader, Globals.CommandEditHeadShape, Globals.CommandFontColors,
                Globals.CommandLineColor, Globals.CommandLineWeight, Globals.CommandLineBorder, Globals.CommandFillColor, Globals.CommandKeepOnTop,
                Globals.CommandLockPosition, Globals.CommandLockAspectRatio, Globals.CommandArrowPosition, Globals.CommandCreatePartsListForRibbon,
                Globals.CommandCreatePartsListForContextMenu, Globals.CommandPublishOffCanvas, Globals.CommandAcivatePreviewDetailView,
                Globals.CommandExitPreviewDetailView, Globals.CommandHaloGap, Globals.CommandImagesReplace, Globals.CommandAssetRedefine, Globals.CommandEditText })
            {
                Assert.True(mApplication.CommandManager.Commands.ContainsKey(command), command);
            }

            ControlDefinitions definitions = mApplication.ControlManager.ControlContexts[Globals.UniqueIdentifier].ControlDefinitions;
            foreach (string page in new[] { Globals.RibbonPageAnnotationContext, Globals.RibbonPageArrowContext, Globals.RibbonPageTextBoxContext,
                Globals.RibbonPageImageLabelContext, Globals.RibbonPageImageCalloutContext, Globals.RibbonPageDetailViewContext,
                Globals.RibbonPageTableContext, Globals.RibbonPageReturn, Globals.RibbonPageReturnForPreviewDetailView })
            {
                Assert.NotNull(definitions.RibbonPages[page]);
            }
            // The arrows' page runs the arrow commands; its buttons are their handlers.
            Assert.Same(mApplication.CommandManager.Commands[Globals.CommandFlipDirection], ((RibbonControlButton)definitions.RibbonControls[Globals.CommandFlipDirection]).Handler);
        }
    }
}
