/*
 * Three commands start dimension interactors; each one sets its user name and identifier and, on
 * execute, begins a new interactor with the application, the model document and itself. The radius
 * interactor works in two steps. A pick on an edge whose curve is a circular arc creates the
 * dimension and turns selection off. After that, mouse moves drag the text and a mouse down fixes
 * it, and only then does CanFinishCreate allow the creation to finish.
 */
namespace Autodesk.Catalyst.Novastar.UI.Dimensions.Commands
{
    using Autodesk.Catalyst.Components.Body.Objects;
    using Autodesk.Catalyst.Components.Body.Selections;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Display.Common;
    using Autodesk.Catalyst.Components.Framework.Events;
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.Objects;
    using Autodesk.Catalyst.Novastar.Components.Dimensions.PlugIn;
    using Autodesk.Catalyst.UI.Common.Commands.Base;
    using Globals = Autodesk.Catalyst.Novastar.UI.Dimensions.PlugIn.Globals;
    using Resources = Autodesk.Catalyst.Novastar.UI.Dimensions.Properties.Resources;

    /// <summary>
    /// Creates linear dimensions between points picked on the model.
    /// </summary>
    public class CommandCreateLinearDimension : CommandCreateDimension
    {
        public CommandCreateLinearDimension(Application application)
            : base(application)
        {
            UserName = Resources.RibbonControlButtonCreateLinearDimension;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateLinearDimension; }
        }

        /// <summary>
        /// Each execute makes a new interactor, so no interactor state carries over from an earlier
        /// run.
        /// </summary>
        protected override void OnExecute()
        {
            new CommandCreateLinearDimensionInteractor(Application, ModelDocument, this).Begin();
        }
    }

    /// <summary>
    /// Creates angular dimensions between two edges picked on the model.
    /// </summary>
    public class CommandCreateAngularDimension : CommandCreateDimension
    {
        public CommandCreateAngularDimension(Application application)
            : base(application)
        {
            UserName = Resources.RibbonControlButtonCreateAngularDimension;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateAngularDimension; }
        }

        protected override void OnExecute()
        {
            new CommandCreateAngularDimensionInteractor(Application, ModelDocument, this).Begin();
        }
    }

    /// <summary>
    /// Creates radius (or diameter) dimensions of circular edges picked on the model.
    /// </summary>
    public class CommandCreateRadiusDimension : CommandCreateDimension
    {
        public CommandCreateRadiusDimension(Application application)
            : base(application)
        {
            UserName = Resources.RibbonControlButtonCreateRadiusDimension;
        }

        public override string UniqueIdentifier
        {
            get { return Globals.CommandCreateRadiusDimension; }
        }

        protected override void OnExecute()
        {
            new CommandCreateRadiusDimensionInteractor(Application, ModelDocument, this).Begin();
        }
    }

    /// <summary>
    /// A pick on a circular edge makes the dimension of its radius, or of its diameter when that
    /// was chosen last; the text follows the pointer until a click places it.
    /// </summary>
    public class CommandCreateRadiusDimensionInteractor : CommandCreateDimensionInteractor
    {
        /// <summary>
        /// This is false from BeginDimension until the mouse down after the pick; while it is false
        /// the text follows the pointer, and once it is true the text stays fixed and finishing is
        /// allowed.
        /// </summary>
        private bool mPlaced;

        public CommandCreateRadiusDimensionInteractor(Application application, ModelDocument document, CommandForModel command)
            : base(application, document, command)
        {
        }

        private RadiusDimension RadiusDimension
        {
            get { return Dimension as RadiusDimension; }
        }

        protected override bool CanFinishCreate
        {
            get { return RadiusDimension != null && mPlaced; }
        }

        protected override void BeginDimension()
        {
            base.BeginDimension();
            // This is reset after the base call, so every new dimension starts unplaced.
            mPlaced = false;
            Creating = true;
            Application.StatusBarText = Resources.StatusBarRadiusDimensionStart;
        }

        protected override void EndDimension()
        {
            if (RadiusDimension != null)
            {
                // The anchor's bounding object is switched on only at the end, for whatever
                // dimension was made; with none, this is skipped.
                RadiusDimension.AnchorPoint.EnableBoundingObject(true);
            }
            base.EndDimension();
            Creating = false;
        }

        protected override void OnSelect(SelectionEventContext context)
        {
            ModelSelection selection = context.Selection as ModelSelection;
            PickItem item = null != selection ? selection.PickItem : null;
            // Picks are ignored once the edge has been chosen, or when the selection is not a
            // model selection with a pick item.
            if (!NeedSelection || item == null)
                return;
            Line edge = item.PathedObjectFull.Object as Line;
            CircArc3d arc = null != edge ? edge.Curve as CircArc3d : null;
            // Only a Line whose curve is a CircArc3d counts; any other pick leaves NeedSelection
            // set, so another edge can be picked.
            if (arc == null)
                return;
            ModelDocument.SelectionSet.Remove(item.PathedObjectFull);
            CreateDimension(item, arc);
            // From here, picks go nowhere and OnMouseDown is allowed to place the text.
            NeedSelection = false;
            PushNoSelectionMode();
            Application.StatusBarText = Resources.StatusBarRadiusDimensionTextPosition;
        }

        protected override void OnMouseMove(Point3d location)
        {
            // The text does not move before the edge pick or after the placing click.
            if (RadiusDimension == null || mPlaced)
                return;
            Point3d position;
            // When GetProjectionPoint fails, the dimension line stays where it was and nothing is
            // redrawn.
            if (GetProjectionPoint(RadiusDimension.DimensionPlane.Location, location, out position))
            {
                RadiusDimension.AdjustDimensionLine(position);
                UpdateDisplay();
            }
        }

        protected override void OnMouseDown(Point3d location)
        {
            // A mouse down before the edge pick places nothing.
            if (RadiusDimension == null || NeedSelection)
                return;
            // The click first moves the text to the click point, so it lands there even without an
            // earlier mouse move, and then fixes it.
            OnMouseMove(location);
            mPlaced = true;
        }

        /// <summary>
        /// The dimension of the arc, in the plane of the arc, with its text beyond the picked point.
        /// </summary>
        private void CreateDimension(PickItem item, CircArc3d arc)
        {
            BeginCreate();
            // The arc's data is in the edge's own coordinates; this transform maps along the
            // object path to world space, so the center, normal and radius below are in world
            // space.
            Matrix3d toWorld = Autodesk.Catalyst.Components.Interfaces.Core.Singletons.PathedObjectUtility.CalculateTransformFromObjectPathToWorld(item.PathedObjectFull);
            Point3d center = toWorld * arc.center;
            // The normal is normalized again after the transform, because the transform can change
            // its length.
            Vector3d normal = (toWorld * arc.normal).normal();
            // The radius is measured in world space from the center to the arc point at parameter
            // 0, so any path scaling is included; for example, radius 5 under a uniform scale of 2
            // gives 10.
            double radius = (toWorld * arc.evalPoint(0.0)).distanceTo(center);
            AnchorPoint anchor = new AnchorPoint(ModelDocument, item.PointWorld);
            anchor.AssociatedObject = item.PathedObjectFull;
            // The text sits 1.5 times as far from the center as the pick, in the same direction:
            // with the center at (0,0,0) and the pick at (4,0,0), the text is at (6,0,0).
            Point3d textPosition = center + (item.PointWorld - center) * 1.5;
            ComponentDefinition owner = ModelSheet3D.Model.ComponentDefinition;
            RadiusDimension dimension = new RadiusDimension(owner, anchor, new BoundedPlane(center, normal), textPosition, radius);
            // The dimension joins the model's component definition before any switch to diameter.
            owner.Dimensions.Add(dimension);
            if (DimensionStyleSettings.Instance.DiameterType)
            {
                dimension.ChangeRadiusDimensionType(RadiusDimension.RadiusDimensionType.Diameter);
            }
            // This is assigned only after setup, so RadiusDimension and CanFinishCreate see the
            // dimension from here on.
            Dimension = dimension;
            UpdateDisplay();
        }
    }
}
