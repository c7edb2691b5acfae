namespace Autodesk.Catalyst.Novastar.UI.Annotations.Modifiers
{
    using Autodesk.Catalyst.Components.Annotations.Objects;
    using Autodesk.Catalyst.Components.Core.Math;
    using Autodesk.Catalyst.Components.Interfaces.Display;
    using Autodesk.Catalyst.Components.Model.Objects;
    using Autodesk.Catalyst.Novastar.UI.Annotations.Graphics;

    /// <summary>
    /// The tool that allows you to edit the <see cref="LinearArrow"/> as well as handing the tool's commands (moving, flip)
    /// </summary>
    public class LinearArrowModifier : ArrowModifier
    {
        /// <summary>
        /// Constructs a new instance of <see cref="LinearArrowModifier"/>
        /// </summary>
        /// <param name="modelDocument">The associated modeling document.</param>
        /// <param name="linArrow">The arrow being modified.</param>
        public LinearArrowModifier(ModelDocument modelDocument, LinearArrow linArrow)
            : base(modelDocument, linArrow)
        {
            // Caches the transition point once at construction so the base modifier starts from
            // the arrow's current shaft/head junction rather than a default point.
            mHeadInner = linArrow.ShaftTransitionPoint;
        }

        /// <summary>
        /// Gets the location of the point where the shaft meets the head inner.
        /// </summary>
        public override Point2d HeadInner
        {
            get
            {
                // The cast relies on the constructor having been given a LinearArrow; any other
                // arrow type leaves this null and the next line throws.
                LinearArrow arrow = mArrow as LinearArrow;
                // Reads the arrow live on every call, so the handle stays in step with the arrow
                // after moves or flips even though mHeadInner was set only once.
                return arrow.ShaftTransitionPoint;
            }
        }

        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// Returns a shared instance, so every linear arrow modifier draws through the same factory
        /// object.
        /// </summary>
        public override IDisplayNodeGraphicsFactory GraphicsFactory
        {
            get { return ArrowModifierGraphicsFactory.Instance; }
        }
    }
}
