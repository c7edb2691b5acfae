/*
 * Tests for annotation creation, deletion, undo and redo, selection, display, styles, context
 * menus and file upgrade, each run on a new application and model document. The static constructor
 * registers StyledDocumentFactory once, so the constructor's Documents.Add can build a
 * StyledDocument from its type identifier. Each test gets a fresh application: it is begun on a
 * headless client, the plug-ins are activated, and the document is added. Dispose ends the
 * application and then deactivates the plug-ins in reverse order. CreateAndDelete runs the shared
 * sequence: add, select, create transaction, undo and redo, then delete, undo and redo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Autodesk.Catalyst.Components.Annotations.Contexts;
using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Annotations.Transactions;
using Autodesk.Catalyst.Components.Annotations.Utility;
using Autodesk.Catalyst.Components.Core.Math;
using Autodesk.Catalyst.Components.Core.Utility;
using Autodesk.Catalyst.Components.Display.Common;
using Autodesk.Catalyst.Components.Framework.Contexts;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Interfaces.Display;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Storage;
using Autodesk.Catalyst.Components.Interfaces.Types;
using Autodesk.Catalyst.Components.Model.Events;
using Autodesk.Catalyst.Components.Model.Objects;
using Xunit;
using PlugIn = Autodesk.Catalyst.Components.Framework.Objects.PlugIn;
using Application = Autodesk.Catalyst.Components.Framework.Objects.Application;
using Label = Autodesk.Catalyst.Components.Annotations.Objects.Label;
using LinearArrow = Autodesk.Catalyst.Components.Annotations.Objects.LinearArrow;
using CircularArrow = Autodesk.Catalyst.Components.Annotations.Objects.CircularArrow;
using CircularArrowInfo = Autodesk.Catalyst.Components.Shapes.Objects.Arrows.CircularArrowInfo;
using DVStyleSettings = Autodesk.Catalyst.Components.Annotations.PlugIn.DVStyleSettings;
using CalloutStyleSettings = Autodesk.Catalyst.Components.Annotations.PlugIn.CalloutStyleSettings;
using Group = Autodesk.Catalyst.Components.Display.Scene.Group;
using ModelAnnotations = Autodesk.Catalyst.Components.Model.Objects.Annotations;

namespace Tests.Annotations
{
    /// <summary>
    /// A model document that gives each kind of annotation its default style, as the program's
    /// illustration document does from its style manager.
    /// </summary>
    public class StyledDocument : ModelDocument, IStyleAsset
    {
        /// <summary>
        /// The type identifier the factory registers and that the test constructor passes to
        /// Documents.Add; the two must match for the add to produce a StyledDocument.
        /// </summary>
        public static readonly Guid DocumentType = new Guid("6b1e4f2a-93c7-4d05-8a6e-2f9c1d7b3e58");
        /// <summary>
        /// Cache of style handles by owner type; after the first request for a type, that same
        /// handle object is returned every time.
        /// </summary>
        readonly Dictionary<Type, IStyleHandle> mStyles = new Dictionary<Type, IStyleHandle>();

        public StyledDocument(IRegisteredTypeActivationContext context) : base(context) { }

        /// <summary>
        /// Only DetailView and Callout get a handle, each with a new style named "Default". Any
        /// other type gets null, and the test for image callouts relies on that. The comparison is
        /// by exact type, so a subclass of either matches neither.
        /// </summary>
        public override IStyleHandle GetDefaultStyleHandle(Type styleOwnerType)
        {
            IStyleHandle handle;
            if (!mStyles.TryGetValue(styleOwnerType, out handle))
            {
                if (styleOwnerType == typeof(DetailView))
                    handle = new DetailViewStyleHandle(_StorageProvider, new DetailViewStyle(this, "Default", ""));
                else if (styleOwnerType == typeof(Callout))
                    handle = new CalloutStyleHandle(_StorageProvider, new CalloutStyle(this, "Default", ""));
                // Null is cached too, so a type without a style keeps getting null without the
                // branches being tried again.
                mStyles[styleOwnerType] = handle;
            }
            return handle;
        }

        /// <summary>
        /// Both storage providers are the document's own; the style members below store nothing, so
        /// HasStyle and GetStyleFromHandle always report no style.
        /// </summary>
        public IStorageProvider StyleProvider { get { return _StorageProvider; } }
        public IStorageProvider StyleHandleProvider { get { return _StorageProvider; } }
        public void AddStyle(IStyleHandle styleHandle, Style style) { }
        public bool RemoveStyle(IStyleHandle styleHandle) { return false; }
        public bool HasStyle(IStyleHandle styleHandle) { return false; }
        public bool GetStyleFromHandle(IStyleHandle styleHandle, out Style style) { style = null; return false; }
    }

    /// <summary>
    /// Factory that lets the registered type manager create StyledDocument by its type identifier.
    /// </summary>
    public class StyledDocumentFactory : RegisteredTypeFactory
    {
        /// <summary>
        /// One shared instance, registered once by the test class's static constructor.
        /// </summary>
        public static readonly StyledDocumentFactory Instance = new StyledDocumentFactory();
        readonly RegisteredTypes mTypes = new RegisteredTypes();

        StyledDocumentFactory()
        {
            // Registers StyledDocument under DocumentType with this factory as its creator.
            mTypes.Register(this, typeof(StyledDocument), 0UL, StyledDocument.DocumentType, 1);
        }

        public override Guid UniqueIdentifier { get { return new Guid("c3a7e915-0d2b-4f6e-9b18-5e4d2a7c0f93"); } }
        public override RegisteredTypes RegisteredTypes { get { return mTypes; } }
        /// <summary>
        /// Builds a StyledDocument whatever registered type is passed, which holds because this
        /// factory registers only that one type.
        /// </summary>
        public override object Create(RegisteredType registeredType, IRegisteredTypeActivationContext context)
        {
            return new StyledDocument(context);
        }
    }

    /// <summary>
    /// The annotations' jobs, run on a new model document of an application whose plug-ins are
    /// activated as the program activates them.
    /// </summary>
    [Collection("Framework")]
    public class AnnotationsTests : IDisposable
    {
        /// <summary>
        /// The application is made anew for each test by the constructor.
        /// </summary>
        readonly Application mApplication;
        /// <summary>
        /// Every plug-in activated so far, in activation order, so that Dispose can deactivate them
        /// all, including any a test adds itself.
        /// </summary>
        readonly List<PlugIn> mActivated = new List<PlugIn>();
        readonly StyledDocument mDocument;
        readonly ModelAnnotations mAnnotations;
        /// <summary>
        /// Shared by every transaction, undo and redo in the tests.
        /// </summary>
        readonly TransactionManager mManager;

        /// <summary>
        /// Runs once before the first instance, so the factory is registered before any
        /// Documents.Add and is not registered again for each test.
        /// </summary>
        static AnnotationsTests()
        {
            Singletons.RegisteredTypeManager.RegisterTypeFactory(StyledDocumentFactory.Instance);
        }

        public AnnotationsTests()
        {
            mApplication = new Application(new Tests.Framework.TestInformation());
            mApplication.OnApplicationBegin(new Autodesk.Catalyst.Components.Interfaces.Headless.ClientApplication());
            Activate(new Autodesk.Catalyst.Components.Interfaces.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Framework.PlugInImplementation.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Display.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Body.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Model.PlugInImplementation.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Profiles.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Shapes.PlugIn.PlugIn());
            Activate(new Autodesk.Catalyst.Components.Annotations.PlugIn.PlugIn());

            // Documents.Add with DocumentType goes through StyledDocumentFactory, so the cast
            // holds.
            mDocument = (StyledDocument)mApplication.Documents.Add(StyledDocument.DocumentType, true);
            mDocument.ActiveModelSheet.TraitSystem.ActivateTraitLayer(new Snapshot(mDocument));
            // Read once here; the Model property below reads the component definition afresh each
            // time it is used.
            mAnnotations = Model.Annotations;
            mManager = mApplication.TransactionManager;
        }

        void Activate(IPlugIn plugIn)
        {
            // Wraps the plug-in object with its own assembly in the framework's plug-in type,
            // which activates and later deactivates it.
            PlugIn activated = new PlugIn(mApplication, plugIn.GetType().Assembly, plugIn);
            activated.Activate();
            mActivated.Add(activated);
        }

        /// <summary>
        /// The application ends before any plug-in is deactivated. Reverse reorders mActivated in
        /// place, so the last plug-in activated is the first deactivated.
        /// </summary>
        public void Dispose()
        {
            mApplication.OnApplicationEnd();
            mActivated.Reverse();
            mActivated.ForEach(plugIn => plugIn.Deactivate());
        }

        ComponentDefinition Model
        {
            // Casts the active sheet to ModelSheet3D; if it is any other kind of sheet, the cast
            // throws.
            get { return ((ModelSheet3D)mDocument.ActiveModelSheet).Model.ComponentDefinition; }
        }

        bool Selected(Annotation annotation)
        {
            // Each call builds a new pathed object, so these checks pass only if the selection set
            // matches paths by equality rather than by reference.
            return mDocument.SelectionSet.Contains(AnnotationUtility.BuildPathedObject(annotation));
        }

        /// <summary>
        /// Adds the annotation as the program's commands do (into the annotations and the
        /// selection, then the creation transaction), and deletes it as the delete command does;
        /// each step is undone and redone.
        /// </summary>
        void CreateAndDelete(Annotation annotation)
        {
            // The annotation is added and selected before the transaction starts, as the commands
            // do. The undo that follows removes both, and the redo brings both back.
            mAnnotations.Add(annotation);
            mDocument.SelectionSet.Add(AnnotationUtility.BuildPathedObject(annotation));
            Transaction create = new TransactionForCreateAnnotation(mManager, mAnnotations, annotation);
            mManager.StartTransaction(mDocument, create);
            create.Commit();
            Assert.Contains(annotation, mAnnotations);
            Assert.True(Selected(annotation));

            // Undoing the creation deletes it and takes it out of the selection; redo brings both back.
            mManager.Undo();
            Assert.False(annotation._IsValid);
            Assert.False(Selected(annotation));
            mManager.Redo();
            Assert.True(annotation._IsValid);
            Assert.True(Selected(annotation));

            // Deleting it marks it deleted; undo puts it back among the annotations.
            Transaction delete = new TransactionForDeleteAnnotation(mManager, mAnnotations, annotation);
            // The annotation is marked deleted before the delete transaction starts and commits;
            // _IsValid afterwards shows the state that commit leaves.
            annotation._StorageChangeState(StorageObjectStates.Deleted);
            mManager.StartTransaction(mDocument, delete);
            delete.Commit();
            Assert.False(annotation._IsValid);
            mManager.Undo();
            Assert.True(annotation._IsValid);
            Assert.Contains(annotation, mAnnotations);
            mManager.Redo();
            Assert.False(annotation._IsValid);
        }

        [Fact]
        public void CalloutsAreCreatedAndDeletedWithTheirLeaders()
        {
            // A callout at the origin with its second point at (10, 10, 0); the constructor gives
            // it at least one leader, which First takes.
            Callout callout = new Callout(Model, new Point3d(0, 0, 0), new Point3d(10, 10, 0));
            Leader leader = callout.Leaders.First();
            CreateAndDelete(callout);
            // The leaders go with the callout and come back with it.
            Assert.False(leader._IsValid);
            mManager.Undo();
            Assert.True(leader._IsValid);
        }

        [Fact]
        public void ACalloutWithoutAWindowPlaceTakesItFromItsNewPosition()
        {
            // The window place is seeded from the position given, not the one before.
            Callout callout = new Callout(Model, new Point3d(0, 0, 0), new Point3d(10, 10, 0));
            // A window place at the origin counts as none, so the next Position assignment has to
            // seed it.
            callout.Position2d = Point2d.kOrigin;
            Point3d moved = new Point3d(30, 40, 0);
            callout.Position = moved;
            // The expected window place is the view's projection of (30, 40, 0). Seeding it from
            // the original (0, 0, 0) would give a different point.
            Assert.True(callout.Position2d.isEqualTo(mDocument.ActiveModelSheet.Scene.View.WorldToWindow(moved)));
        }

        [Fact]
        public void ACalloutIsDrawnWithItsOwnAttributesInForce()
        {
            // The node of the callout turns off the attributes of one client only, not its own
            // visibility.
            Callout callout = new Callout(Model, new Point3d(0, 0, 0), new Point3d(10, 10, 0));
            // The callout is wrapped as a typed pathed display node; the factory's Result for a
            // callout is a Group.
            var create = new DisplayNodeGraphicsFactoryCreateRequest(new TypedPathedObject<IDisplayNode, IDisplayNode>(callout));
            callout.GraphicsFactory.Create(create);
            Group group = (Group)create.Result;
            // A null result means no client disabled visibility on the callout's group.
            Assert.Null(group.Attributes.GetDisabledAttributeByAttribute(group.Attributes.VisibilityAttribute));
        }

        [Fact]
        public void ACalloutWithoutAStyleTakesTheLookOfTheSettings()
        {
            // The document has no style for image callouts.
            Texture texture = new Texture(mDocument._StorageProvider, new Bitmap(40, 20));
            ImageCallout callout = new ImageCallout(Model, new Point3d(0, 0, 0), new Point3d(10, 10, 0), texture);
            Assert.Null(callout.StyleHandle);
            Assert.Equal(CalloutStyleSettings.Instance.FillColor, callout.FillColor);
            Assert.Equal(CalloutStyleSettings.Instance.HaloGap, callout.HaloGap);
            CreateAndDelete(callout);
        }

        [Fact]
        public void LabelsAndImageLabelsAreCreatedAndDeleted()
        {
            Label label = new Label(Model, new Point3d(1, 2, 0));
            CreateAndDelete(label);

            Texture texture = new Texture(mDocument._StorageProvider, new Bitmap(40, 20));
            ImageLabel imageLabel = new ImageLabel(Model, new Point3d(3, 4, 0), texture);
            // The shape of an image label carries the image-block flag, checked by masking
            // ShapeType.
            Assert.True((imageLabel.Shape.ShapeType & ShapeType.kUseImageBlock) != 0);
            CreateAndDelete(imageLabel);
        }

        [Fact]
        public void LinearAndCircularArrowsAreCreatedAndDeleted()
        {
            // An identity placement with a 40 by 10 size and the point (25, 5); the arrow must
            // build a profile for its shape.
            LinearArrow linear = new LinearArrow(Model, Matrix3d.Identity, new SizeF(40, 10), new Point2d(25, 5));
            Assert.NotNull(linear.Shape.Profile);
            CreateAndDelete(linear);

            CircularArrowInfo info = new CircularArrowInfo(10, 10, 0, 4, 3);
            CircularArrow circular = new CircularArrow(Model, Matrix3d.Identity, info);
            CreateAndDelete(circular);
        }

        [Fact]
        public void DetailViewsAreCreatedAndDeletedWithTheirSnapshot()
        {
            DetailView detailView = new DetailView(Model, new Point3d(0, 0, 0), new Point3d(20, 20, 0), new DVStyleSettings());
            // The snapshot exists as soon as the view is built, and it follows the view through
            // deletion and undo.
            DetailViewSnapshot snapshot = detailView.DetailViewSnapshot;
            Assert.NotNull(snapshot);
            CreateAndDelete(detailView);
            Assert.False(snapshot._IsValid);
            mManager.Undo();
            Assert.True(snapshot._IsValid);
        }

        [Fact]
        public void LockingTheAspectRatioRefitsTheDetailView()
        {
            // The style leaves the ratio free; locking it on the view fits its box to the image.
            DetailView detailView = new DetailView(Model, new Point3d(0, 0, 0), new Point3d(20, 20, 0), new DVStyleSettings());
            ((DetailViewStyle)detailView.StyleHandle.Style).LockAspectRatio = false;
            detailView.ShapeGuid = Autodesk.Catalyst.Components.Shapes.Objects.BaseShapes.Rectangle.gUniqueIdentifier;
            detailView.CircumscribedBoundingBox = new Size(200, 100);
            detailView.LockAspectRatio = true;
            // Locking the ratio on the view turns the 200 by 100 box into 100 by 100.
            Assert.Equal(new Size(100, 100), detailView.CircumscribedBoundingBox);
        }

        [Fact]
        public void TableAnnotationsAreCreatedAndDeleted()
        {
            TableMaster master = new TableMaster(mDocument, 1, TableType.Illustration);
            TableView view = new TableView(mDocument, 1, master);
            mDocument.TableViews.Add(view);
            TableAnnotation table = new TableAnnotation(Model, view, new Point2d(10, 10));
            CreateAndDelete(table);
        }

        [Fact]
        public void TrailsAreCreatedOnceForAnInstanceWhenItsTrailFirstShows()
        {
            ComponentInstance instance = Model.ReferencedComponentInstances.Add(mDocument.CreateComponentDefinition());
            // The path runs from the active sheet to the new instance, the same route the trail
            // event carries.
            PathedObject path = new PathedObject(new object[] { mDocument.ActiveModelSheet, instance });
            ComponentInstanceEvents events = (ComponentInstanceEvents)mApplication.EventManager["Catalyst-Events-ComponentInstance"];

            // Within a step of the user the trail is recorded, so undo removes it.
            mManager.StartMultiTransaction(mDocument, "Trail");
            events.FireComponentInstanceTrailVisibilityInitialValue(new PathedComponentInstanceEventContext(mApplication, this, mDocument, path));
            events.FireComponentInstanceTrailVisibilityInitialValue(new PathedComponentInstanceEventContext(mApplication, this, mDocument, path));
            mManager.EndMultiTransaction();
            TrailAnnotation trail = mAnnotations.OfType<TrailAnnotation>().Single();
            Assert.Same(instance, trail.TargetComponentInstance);
            mManager.Undo();
            Assert.False(trail._IsValid);
            mManager.Redo();
            Assert.True(trail._IsValid);
        }

        /// <summary>
        /// Replaces, in a saved file, the version an object of the type was written with, as an
        /// earlier build wrote it.
        /// </summary>
        static void WrittenWithVersion(string file, Type type, ulong saved, ulong older)
        {
            byte[] bytes = System.IO.File.ReadAllBytes(file);
            // The search record is the 16 bytes of the type's global identifier followed by the 8
            // bytes of BitConverter for the saved version. With saved 1 and older 0, the 24-byte
            // match has bytes 16 to 23 overwritten with the bytes of 0.
            byte[] record = Singletons.RegisteredTypeManager.Query(type).GlobalTypeIdentifier.ToByteArray().Concat(BitConverter.GetBytes(saved)).ToArray();
            int found = 0;
            // Every offset is compared against the whole record, so overlapping matches would be
            // counted too.
            for (int i = 0; i + record.Length <= bytes.Length; i++)
            {
                if (bytes.Skip(i).Take(record.Length).SequenceEqual(record))
                {
                    BitConverter.GetBytes(older).CopyTo(bytes, i + 16);
                    found++;
                }
            }
            // Exactly one match is required; the file is rewritten only then.
            Assert.Equal(1, found);
            System.IO.File.WriteAllBytes(file, bytes);
        }

        [Fact]
        public void AnOlderDocumentIsUpgradedOnOpen()
        {
            // The migration plug-in registers the upgrades, in their order.
            Activate(new Autodesk.Catalyst.Talrerex.Components.Migrations.PlugIn.PlugIn());
            CircularArrow arrow = new CircularArrow(Model, Matrix3d.Identity, new CircularArrowInfo(10, 10, 0, 4, 3));
            mAnnotations.Add(arrow);
            // A unique name in the temporary folder, so concurrent or earlier runs cannot collide;
            // the file is deleted at the end.
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "annotations-" + Guid.NewGuid().ToString("N") + ".nov");
            mDocument.Storage.SaveNative(file);
            mDocument.Close();

            // The first stored arrows kept no radius: on open it is taken from their box, and the
            // arrow is drawn again from it.
            WrittenWithVersion(file, typeof(CircularArrow), 1, 0);
            ModelDocument opened = (ModelDocument)mApplication.Documents.OpenNative(file, true);
            CircularArrow read = ((ModelSheet3D)opened.ActiveModelSheet).Model.ComponentDefinition.Annotations.OfType<CircularArrow>().Single();
            // The radius read is half the width of the saved box, and it differs from the radius
            // the arrow was saved with.
            Assert.Equal(arrow.BoundingBox.Width / 2, read.MajorRadius);
            Assert.NotEqual(arrow.MajorRadius, read.MajorRadius);
            opened.Close();
            System.IO.File.Delete(file);
        }

        [Fact]
        public void TheContextMenuOfSelectedAnnotationsIsTheirs()
        {
            Label first = new Label(Model, new Point3d(1, 2, 0));
            Label second = new Label(Model, new Point3d(5, 2, 0));
            mAnnotations.Add(first);
            mAnnotations.Add(second);
            // Each call fires a new canvas-triggered query on the document's default window and
            // returns whatever source the handlers left.
            Func<ContextMenuSource> query = () =>
            {
                ContextMenuEventQuerySourceContext context = new ContextMenuEventQuerySourceContext(ContextMenuCanvasTrigger.Instance, mDocument.DefaultWindow);
                mApplication.EventManager.ContextMenuEvents.FireQuerySource(context);
                return context.Source;
            };

            // Nothing selected keeps the default menu.
            Assert.IsType<ContextMenuEmptySource>(query());
            mDocument.SelectionSet.Add(AnnotationUtility.BuildPathedObject(first));
            Assert.IsType<ContextMenuAnnotationSource>(query());
            mDocument.SelectionSet.Add(AnnotationUtility.BuildPathedObject(second));
            Assert.IsType<ContextMenuAnnotationsSource>(query());
        }
    }
}
