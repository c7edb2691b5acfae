/*
 * Tests the publish area against one running program shared by the whole class through the
 * fixture. Each test starts by opening a new illustration, so the active document and its default
 * window are new each time. Window and Frame read that window and its frame display, and Frame is
 * null when no frame is shown. The tests run commands, or change the size inside a transaction,
 * and then check the frame, the options text, the events and the ribbon.
 */
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Transactions;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Novastar.UI.Publish.HUD.Controls;
using Autodesk.Catalyst.Novastar.UI.Publish.Objects;
using Xunit;
using CommandsGlobals = Autodesk.Catalyst.Novastar.UI.Commands.PlugIn.Globals;
using PublishAreaHUD = Autodesk.Catalyst.Novastar.UI.Publish.HUD.PublishArea;
using PublishGlobals = Autodesk.Catalyst.Novastar.UI.Publish.PlugIn.Globals;

namespace Tests.Publish
{
    /// <summary>
    /// The publish area of Novastar.UI.Publish as the program runs it: each new illustration gets its default area,
    /// its frame and its options panel; the frame's visibility toggles; the frame and the panel follow
    /// the area's size; the Home page holds the publish split button the publishers add to.
    /// </summary>
    [Collection("Framework")]
    public class PublishAreaTests : IClassFixture<PublishProgram>
    {
        /// <summary>
        /// The fixture is made once for the class, so documents and settings left by one test
        /// remain for the next.
        /// </summary>
        readonly PublishProgram mProgram;

        public PublishAreaTests(PublishProgram program)
        {
            mProgram = program;
            // xUnit builds a new class instance for each test, so each test gets its own new,
            // active illustration.
            mProgram.NewIllustration();
        }

        Window Window
        {
            get { return mProgram.Application.ActiveDocument.DefaultWindow; }
        }

        PublishAreaHUD Frame
        {
            // SingleOrDefault gives null when the frame has been removed from the window, and it
            // throws if there are two.
            get { return Window.HeadsUpDisplays.OfType<PublishAreaHUD>().SingleOrDefault(); }
        }

        [Fact]
        public void ANewIllustrationIsFramedWithItsOptions()
        {
            Autodesk.Catalyst.Components.Framework.Objects.PublishArea area = mProgram.Sheet.PublishArea;
            Assert.NotNull(area);
            Assert.Equal(72, area.PPI);
            Assert.NotNull(Frame);
            Assert.True(Frame.Visible);
            // The options text is built from the area's size, so a 640 by 480 area would read "640
            // x 480 px, 72 ppi".
            Assert.Equal(area.Size.Width + " x " + area.Size.Height + " px, 72 ppi", Window.HeadsUpDisplays.OfType<PublishAreaOptions>().Single().Text);
        }

        [Fact]
        public void TheDefaultIsTheLargestPresetThatFitsTheWindow()
        {
            Document document = mProgram.Application.ActiveDocument;
            // With the document window sized to 1000 by 800, the test expects 800 by 600 as the
            // largest preset that fits.
            PublishProgram.SizeDocumentWindow(document, new Size(1000, 800));
            Autodesk.Catalyst.Components.Framework.Objects.PublishArea created = null;
            // The handler is subscribed before the command runs so it captures the area that the
            // command creates.
            mProgram.Application.EventManager.PublishAreaEvents.OnDefaultPublishAreaCreated += context => created = context.PublishArea;

            mProgram.Run(PublishGlobals.CommandCreateDefaultPublishArea, document);

            Assert.Same(mProgram.Sheet.PublishArea, created);
            Assert.Equal(new Size(800, 600), created.Size);
            Assert.Equal(72, created.PPI);
        }

        [Fact]
        public void TheFrameAndTheOptionsFollowANewSize()
        {
            Autodesk.Catalyst.Components.Framework.Objects.PublishArea area = mProgram.Sheet.PublishArea;
            Document document = mProgram.Application.ActiveDocument;
            TransactionForDocument transaction = new TransactionForDocument(mProgram.Application.TransactionManager, document);
            // The size is changed inside a committed transaction, which is how the program makes
            // document changes.
            mProgram.Application.TransactionManager.StartTransaction(document, transaction);
            area.Size = new Size(400, 400);
            transaction.Commit();

            // A square area should give a square frame, which can be checked without knowing how
            // the frame is scaled.
            Assert.Equal(Frame.Bounds.Width, Frame.Bounds.Height);
            Assert.Equal("400 x 400 px, 72 ppi", Window.HeadsUpDisplays.OfType<PublishAreaOptions>().Single().Text);
        }

        [Fact]
        public void ANewSizeIsAnnouncedAsDone()
        {
            Autodesk.Catalyst.Components.Framework.Objects.PublishArea area = mProgram.Sheet.PublishArea;
            Document document = mProgram.Application.ActiveDocument;
            System.Collections.Generic.List<EventContextTiming> timings = new System.Collections.Generic.List<EventContextTiming>();
            PublishAreaEventHandler record = context => timings.Add(context.Timing);
            mProgram.Application.EventManager.PublishAreaEvents.OnPublishAreaSizeChanged += record;
            TransactionForDocument transaction = new TransactionForDocument(mProgram.Application.TransactionManager, document);
            mProgram.Application.TransactionManager.StartTransaction(document, transaction);
            area.Size = new Size(300, 200);
            transaction.Commit();
            // Unsubscribing keeps later size changes, in this fixture's shared program, out of
            // this list.
            mProgram.Application.EventManager.PublishAreaEvents.OnPublishAreaSizeChanged -= record;

            // Distinct().Single() fails if no notification came, and also if any came at a timing
            // other than after the operation.
            Assert.Equal(EventContextTiming.AfterOperation, timings.Distinct().Single());
        }

        [Fact]
        public void ToggleVisibilityHidesAndShowsTheFrame()
        {
            mProgram.Run(PublishGlobals.CommandPublishAreaToggleVisibility);
            // Hiding removes the frame from the window, not just makes it invisible, so Frame is
            // null.
            Assert.Null(Frame);

            mProgram.Run(PublishGlobals.CommandPublishAreaToggleVisibility);
            Assert.NotNull(Frame);
            Assert.True(Frame.Visible);
        }

        [Fact]
        public void TheHomePageHasThePublishSplitButton()
        {
            ControlContext context = mProgram.Application.ControlManager.ControlContexts[CommandsGlobals.UniqueIdentifier];
            // The page and group are looked up by their identifiers in the commands plug-in's
            // control context.
            RibbonPageGroup group = context.ControlDefinitions.RibbonPages["Catalyst-Page-Model-Home"].Groups["Catalyst-Group-Model-Publish"];
            // IsType checks the exact type, so a plain button in that slot would fail.
            Assert.IsType<RibbonControlSplitButton>(group.Controls[PublishGlobals.CommandPublish]);
        }
    }
}
