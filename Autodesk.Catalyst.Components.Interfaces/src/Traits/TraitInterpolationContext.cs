/*
 * Carries the state shared while interpolating between two trait layers. The constructor stores
 * both layers and wraps each in its own TraitLayerStack. The interpolated layer, the current trait
 * pair and the parameter stay unset until callers assign them through the setters.
 */
namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
    /// <summary>
    /// Class to pass around interpolation context.
    /// </summary>
    public class TraitInterpolationContext
    {
        #region Private Data
        private TraitLayer mInitialState;
        private TraitLayer mFinalState;
        private TraitLayerStack mInitialStack;
        private TraitLayerStack mFinalStack;
        private TraitLayer mInterpolatedState;
        /// <summary>
        /// Both traits stay null until set through InitialTrait and FinalTrait; nothing in this
        /// class fills them.
        /// </summary>
        private ITrait mInitialTrait;
        private ITrait mFinalTrait;
        /// <summary>
        /// No range is enforced here, and the value is 0.0 until Parameter is assigned.
        /// </summary>
        private double mParameter;
        #endregion Private Data

        #region Construction

        public TraitInterpolationContext (TraitLayer initialState, TraitLayer finalState)
        {
            mInitialState = initialState;
            mFinalState = finalState;
            // The stacks are built once here, and no member replaces them or either layer
            // afterwards.
            mInitialStack = new TraitLayerStack(initialState);
            mFinalStack = new TraitLayerStack(finalState);
        }

        #endregion Construction

        #region Public Properties

        /// <summary>
        /// Internal, so only code in this assembly can reach the stacks.
        /// </summary>
        internal TraitLayerStack InitialStack
        {
            get { return mInitialStack; }
        }

        internal TraitLayerStack FinalStack
        {
            get { return mFinalStack; }
        }

        public TraitLayer InitialState
        {
            get { return mInitialState; }
        }

        public TraitLayer FinalState
        {
            get { return mFinalState; }
        }

        public TraitLayer InterpolatedState
        {
            get { return mInterpolatedState; }
            set { mInterpolatedState = value; }
        }

        public ITrait InitialTrait
        {
            get { return mInitialTrait; }
            set { mInitialTrait = value; }
        }

        public ITrait FinalTrait
        {
            get { return mFinalTrait; }
            set { mFinalTrait = value; }
        }

        public double Parameter
        {
            get { return mParameter; }
            set { mParameter = value; }
        }
        #endregion Public Properties
    }
}
