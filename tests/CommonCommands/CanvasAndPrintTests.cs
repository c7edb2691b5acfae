/*
 * Runs commands of the started program by their identifiers through the inherited helpers, then
 * checks their effects on the document and the print setup. The canvas test makes a registry key,
 * starts the program, clicks the New Canvas button, and fakes a face pick by firing the selection
 * events directly. It then checks the image that was made and that one undo removes it. The print
 * tests reach the shared PrintDocument, a static property read by reflection, and answer each
 * modal dialog from a WinForms Timer, whose ticks run inside the dialog's message loop while Run
 * blocks. Draws are counted through the model window's DrawImage event.
 */
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Catalyst.Components.Body.Objects;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Model.Objects;
using Microsoft.Win32;
using Xunit;
using AnnotationsGlobals = Autodesk.Catalyst.Novastar.UI.Annotations.PlugIn.Globals;
using Names = Autodesk.Catalyst.Components.Interfaces.Names;
using Plane = Autodesk.Catalyst.Components.Core.Math.Plane;

namespace Tests.CommonCommands
{
    /// <summary>
    /// The canvas image planes and the print setup of the common commands, run by their
    /// identifiers on the started program.
    /// </summary>
    [Collection("Framework")]
    public class CanvasAndPrintTests : RunningProgram
    {
        [Fact]
        public void ANewCanvasIsPlacedOnThePlanarFacePickedAsOneUndoStep()
        {
            // The command is offered where SketchBook Designer is installed (the host's key).
            const string install = @"SOFTWARE\Autodesk\SketchBookDesigner";
            // CreateSubKey creates the key or opens an existing one, and Dispose only closes the
            // handle. The finally block removes the whole tree, and passing false keeps that
            // cleanup from throwing if the key is already gone.
            Registry.LocalMachine.CreateSubKey(install).Dispose();
            try
            {
                // In the program's window, which the editor's start hides and brings back.
                Start(null, true);
                ComponentDefinition model = ((ModelSheet3D)Document.ActiveModelSheet).Model.ComponentDefinition;
                // The user presses New Canvas in the image button's list, whose icon the placing
                // cursor shows.
                RibbonControlSplitButton images = (RibbonControlSplitButton)mApplication.ControlManager.ControlContexts[AnnotationsGlobals.UniqueIdentifier]
                    .ControlDefinitions.RibbonControls[AnnotationsGlobals.CommandImageLableSpiltBtn];
                RibbonControlButton button = images.Items.OfType<RibbonControlButton>().Single(item => item.UniqueIdentifier == Names.Commands.CommandNewCanvas);
                button.Handler.OnClick(button);
                // Clicking creates the model's only image, which stays hidden until a face is
                // picked.
                Image canvas = model.Images.Single();
                Assert.False(canvas.Visible);

                // The user moves onto a planar face of a part, 3 above the origin, and picks it.
                PathedObject face = PlacePart();
                ComponentDefinition part = ((ComponentInstance)face.Object).Child;
                // A body is added to the part with a face whose plane lies at z = 3 with a +Z
                // normal. The face is pushed onto the path so that the pick ends at it.
                Body body = new Body(part.Bodies);
                part.Bodies.Add(body);
                face.Push(new Face(new Payload(body), new List<int> { 0, 1, 2 }, new Plane(new Point3d(0, 0, 3), Vector3d.kAxisZ)));
                Point3d hit = new Point3d(0, 0, 3);
                PickItem pick = new PickItem(face, null, hit, hit, Vector3d.kAxisZ, Vector3d.kAxisZ);
                // The pointer is moved over the window before the pick events fire.
                Move(100, 100);
                SelectionEventContext picked = new SelectionEventContext(mApplication, this,
                    new Autodesk.Catalyst.Components.Body.Selections.ModelSelection(new DefaultSelectionContext(), Document, pick, null));
                // Pre-select then select with the same context, as a hover followed by a click
                // would produce.
                mApplication.EventManager.SelectionEvents.FirePreSelect(picked);
                mApplication.EventManager.SelectionEvents.FireSelect(picked);
                Press(Keys.Escape);

                // A white picture on the face's plane, the only image left once the edit ends.
                Assert.Same(canvas, model.Images.Single());
                Assert.True(canvas.Visible);
                // The centre must sit at z = 3 to six decimal places, on a plane parallel to +Z
                // within the default tolerance.
                Assert.Equal(3, canvas.Location.Center.z, 6);
                Assert.True(canvas.Location.normal.isParallelTo(Vector3d.kAxisZ, Tol.defaultTol));
                Assert.Equal(System.Drawing.Color.White.ToArgb(), ((System.Drawing.Bitmap)canvas.Resource.Image).GetPixel(0, 0).ToArgb());

                // One undo leaves no image, so creating and placing the canvas were recorded as a
                // single step.
                mApplication.TransactionManager.Undo();
                Assert.Empty(model.Images);
            }
            finally
            {
                Registry.LocalMachine.DeleteSubKeyTree(install, false);
            }
        }

        [Fact]
        public void ThePageSetupChosenInPrintSetupIsKeptForPrinting()
        {
            // The printer .ci/run adds: with none, a warning is shown instead of the dialog.
            Assert.NotEqual(0, PrinterSettings.InstalledPrinters.Count);
            // GetValue(null) reads a static property. If the type or property is renamed, GetType
            // or GetProperty returns null and this line throws.
            PrintDocument printed = (PrintDocument)typeof(Autodesk.Catalyst.UI.Common.Commands.Image.CommandNewCanvas).Assembly
                .GetType("Autodesk.Catalyst.UI.Common.Commands.File.PrintManager").GetProperty("PrintDocument").GetValue(null);
            try
            {
                // The user turns the page to landscape in the dialog and accepts it.
                using (Timer answer = new Timer { Interval = 200 })
                {
                    answer.Tick += (sender, e) =>
                    {
                        // A snapshot of the open forms is taken, because clicking OK closes a form
                        // and changes OpenForms during the loop.
                        foreach (Form form in System.Windows.Forms.Application.OpenForms.Cast<Form>().ToList())
                        {
                            // Removing "&" strips the mnemonic marker, so "&Landscape" still
                            // matches.
                            RadioButton landscape = Within(form).OfType<RadioButton>().FirstOrDefault(button => button.Text.Replace("&", "") == "Landscape");
                            if (landscape == null)
                                continue;
                            // The timer is stopped before acting so that a later tick cannot click
                            // again.
                            answer.Stop();
                            landscape.Checked = true;
                            Within(form).OfType<Button>().First(button => button.Text == "OK").PerformClick();
                        }
                    };
                    answer.Start();
                    Run(Names.Commands.CommandPrintSetup);
                }
                Assert.True(printed.DefaultPageSettings.Landscape);
            }
            finally
            {
                // Restores portrait on the shared static PrintDocument so the landscape setting
                // does not carry into other tests.
                printed.DefaultPageSettings.Landscape = false;
            }
        }

        [Fact]
        public void EachPrintDrawsTheWindowOnceOnItsPage()
        {
            Assert.NotEqual(0, PrinterSettings.InstalledPrinters.Count);
            int draws = 0;
            // Counts only the Before timing, so each draw is counted once even if the event also
            // fires after.
            Autodesk.Catalyst.Components.Model.Events.DrawImageEventContextHandler drawn = context =>
            {
                if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.Before)
                    draws++;
            };
            Autodesk.Catalyst.Components.Model.Events.ModelWindowEvents events = (Autodesk.Catalyst.Components.Model.Events.ModelWindowEvents)mApplication.EventManager["Catalyst-Events-ModelWindow"];
            // On the printer's own paper: the page setup Mono's dialog leaves behind has a paper of no size.
            PrintDocument printed = (PrintDocument)typeof(Autodesk.Catalyst.UI.Common.Commands.Image.CommandNewCanvas).Assembly
                .GetType("Autodesk.Catalyst.UI.Common.Commands.File.PrintManager").GetProperty("PrintDocument").GetValue(null);
            // A new PageSettings takes the default printer's settings.
            printed.DefaultPageSettings = new PageSettings();
            events.OnDrawImage += drawn;
            try
            {
                // The user prints twice, accepting the print dialog (and any message) each time.
                foreach (int print in new[] { 1, 2 })
                {
                    using (Timer answer = new Timer { Interval = 200 })
                    {
                        // The timer is never stopped, so it accepts each dialog in turn until Run
                        // returns and using disposes it.
                        answer.Tick += (sender, e) =>
                        {
                            // Only a visible modal form with an accept button is answered. Other
                            // forms are left alone and the next tick checks again.
                            Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Modal && form.AcceptButton != null);
                            if (dialog == null)
                                return;
                            ((Button)dialog.AcceptButton).PerformClick();
                        };
                        answer.Start();
                        Run(Names.Commands.CommandPrint);
                    }
                    Assert.Equal(print, draws);
                }
            }
            finally
            {
                // The handler is removed even on failure so that it stays off the shared event
                // manager.
                events.OnDrawImage -= drawn;
            }
        }

        [Fact]
        public void APrintAfterAPreviewDrawsTheWindowOnceOnItsPage()
        {
            Assert.NotEqual(0, PrinterSettings.InstalledPrinters.Count);
            int draws = 0;
            Autodesk.Catalyst.Components.Model.Events.DrawImageEventContextHandler drawn = context =>
            {
                if (context.Timing == Autodesk.Catalyst.Components.Interfaces.Framework.Events.EventContextTiming.Before)
                    draws++;
            };
            Autodesk.Catalyst.Components.Model.Events.ModelWindowEvents events = (Autodesk.Catalyst.Components.Model.Events.ModelWindowEvents)mApplication.EventManager["Catalyst-Events-ModelWindow"];
            PrintDocument printed = (PrintDocument)typeof(Autodesk.Catalyst.UI.Common.Commands.Image.CommandNewCanvas).Assembly
                .GetType("Autodesk.Catalyst.UI.Common.Commands.File.PrintManager").GetProperty("PrintDocument").GetValue(null);
            printed.DefaultPageSettings = new PageSettings();
            events.OnDrawImage += drawn;
            try
            {
                // The user looks at the print preview and closes it, then prints, accepting the
                // print dialog (and any message).
                using (Timer close = new Timer { Interval = 200 })
                {
                    close.Tick += (sender, e) =>
                    {
                        // Only a preview dialog already showing is closed, and the timer then
                        // stops so nothing else is closed.
                        Form preview = System.Windows.Forms.Application.OpenForms.OfType<PrintPreviewDialog>().FirstOrDefault(form => form.Visible);
                        if (preview == null)
                            return;
                        close.Stop();
                        preview.Close();
                    };
                    close.Start();
                    Run(Names.Commands.CommandPrintPreview);
                }
                // The print is measured from the count the preview left. For example, if the
                // preview drew 2 times, the print must bring the total to 3.
                int previewed = draws;
                using (Timer answer = new Timer { Interval = 200 })
                {
                    answer.Tick += (sender, e) =>
                    {
                        Form dialog = System.Windows.Forms.Application.OpenForms.Cast<Form>().FirstOrDefault(form => form.Visible && form.Modal && form.AcceptButton != null);
                        if (dialog == null)
                            return;
                        ((Button)dialog.AcceptButton).PerformClick();
                    };
                    answer.Start();
                    Run(Names.Commands.CommandPrint);
                }
                Assert.Equal(previewed + 1, draws);
            }
            finally
            {
                events.OnDrawImage -= drawn;
            }
        }
    }
}
