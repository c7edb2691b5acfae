namespace Autodesk.Catalyst.Components.Framework.Events
{
    using System.Diagnostics.CodeAnalysis;
    using Autodesk.Catalyst.Components.Framework.Objects;

    /// <summary>
    /// Operating event generator for a modifier
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ModifierEvents : Events
    {
        /// <summary>
        /// Modifier reference
        /// </summary>
        private Modifier mModifier;

        /// <summary>
        /// Modifier event drag begin handler
        /// </summary>
        private ModifierEventDragContextHandler mOnModifierEventDragBegin;

        /// <summary>
        /// Modifier event drag move handler
        /// </summary>
        private ModifierEventDragContextHandler mOnModifierEventDragMove;

        /// <summary>
        /// Modifier event drag end handler
        /// </summary>
        private ModifierEventDragContextHandler mOnModifierEventDragEnd;

        /// <summary>
        /// Initializes a new instance of the ModifierEvents class
        /// </summary>
        /// <param name="modifier">The supporting modifier</param>
        public ModifierEvents(Modifier modifier)
            : base(modifier.Application)
        {
            // Modifier is dereferenced in the base call, so a null modifier throws before this
            // line is reached.
            this.mModifier = modifier;
        }

        /// <summary>
        /// Gets the modifier
        /// </summary>
        public Modifier Modifier
        {
            get
            {
                return this.mModifier;
            }
        }

        /// <summary>
        /// Add/remove a drag begin handler
        /// </summary>
        public event ModifierEventDragContextHandler OnModifierEventDragBegin
        {
            add
            {
                // Listener registration goes through the base class counters rather than plain
                // delegate combination, so every add must be matched by a remove.
                this.mOnModifierEventDragBegin = (ModifierEventDragContextHandler)this.IncrementListeners(this.mOnModifierEventDragBegin, value);
            }

            remove
            {
                this.mOnModifierEventDragBegin = (ModifierEventDragContextHandler)this.DecrementListeners(this.mOnModifierEventDragBegin, value);
            }
        }

        /// <summary>
        /// Add/remove a drag move handler
        /// </summary>
        public event ModifierEventDragContextHandler OnModifierEventDragMove
        {
            add
            {
                this.mOnModifierEventDragMove = (ModifierEventDragContextHandler)this.IncrementListeners(this.mOnModifierEventDragMove, value);
            }

            remove
            {
                this.mOnModifierEventDragMove = (ModifierEventDragContextHandler)this.DecrementListeners(this.mOnModifierEventDragMove, value);
            }
        }

        /// <summary>
        /// Add/remove a drag end handler
        /// </summary>
        public event ModifierEventDragContextHandler OnModifierEventDragEnd
        {
            add
            {
                this.mOnModifierEventDragEnd = (ModifierEventDragContextHandler)this.IncrementListeners(this.mOnModifierEventDragEnd, value);
            }

            remove
            {
                this.mOnModifierEventDragEnd = (ModifierEventDragContextHandler)this.DecrementListeners(this.mOnModifierEventDragEnd, value);
            }
        }

        /// <summary>
        /// Generate drag begins event
        /// </summary>
        /// <param name="context">The context</param>
        public void FireDragBegin(ModifierEventDragContext context)
        {
            // Handlers are skipped while the events are disabled, so a drag that begins while
            // disabled gets no begin event even if later moves fire.
            if (this.mOnModifierEventDragBegin != null && this.Enabled)
            {
                this.mOnModifierEventDragBegin(context);
            }
        }

        /// <summary>
        /// Generate drag move event
        /// </summary>
        /// <param name="context">The context</param>
        public void FireDragMove(ModifierEventDragContext context)
        {
            if (this.mOnModifierEventDragMove != null && this.Enabled)
            {
                this.mOnModifierEventDragMove(context);
            }
        }

        /// <summary>
        /// Generate drag end event
        /// </summary>
        /// <param name="context">The context</param>
        public void FireDragEnd(ModifierEventDragContext context)
        {
            if (this.mOnModifierEventDragEnd != null && this.Enabled)
            {
                // An end event is not guaranteed to follow a begin, since Enabled can change
                // between the calls.
                this.mOnModifierEventDragEnd(context);
            }
        }

        /// <summary>
        /// Called as an overridable that indicates our enabled flag has been dropped to true
        /// </summary>
        protected override void OnEnabled()
        {
        }

        /// <summary>
        /// Called as an overridable that indicates our enabled flag has been dropped to false
        /// </summary>
        protected override void OnDisabled()
        {
        }

        /// <summary>
        /// Gets the unique event identifier
        /// </summary>
        public override string UniqueIdentifier
        {
            // This identifier is a fixed string, so every ModifierEvents instance reports the same
            // one.
            get { return "Catalyst-Events-Modifier"; }
        }
    }
}
