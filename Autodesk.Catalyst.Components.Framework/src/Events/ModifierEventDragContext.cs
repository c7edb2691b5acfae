using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.IO;
using Autodesk.Catalyst.Components.Controls.Objects;
using Autodesk.Catalyst.Components.Core.Utility;

namespace Autodesk.Catalyst.Components.Framework.Events
{
	/// <summary>
	/// @brief Event context for query modifier events.
	/// </summary>
	public class ModifierEventDragContext : EventContext
	{
		#region Methods

		/// <summary>
		/// @brief Construction
		/// </summary>
		/// <param name="application"></param>
		/// <param name="sender"></param>
		/// <param name="context"></param>
		/// <param name="modifier"></param>
		public ModifierEventDragContext(Application application, object sender, DragEventContext context, Modifier modifier) : base(application, sender)
		{
			// The original drag context is kept so handlers can read the drag details alongside
			// the modifier.
			mDragContext = context;
			mModifier = modifier;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the drag event context subordinates.
		/// </summary>
		public DragEventContext DragEventContext
		{
			get
			{
				return mDragContext;
			}
		}

		/// <summary>
		/// Returns the modifier being interacted with.
		/// </summary>
		public Modifier Modifier
		{
			get
			{
				return mModifier;
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// @brief The base drag event this was derived from.
		/// </summary>
		DragEventContext mDragContext;

		/// <summary>
		/// @brief Stores the modifier being manipulated..
		/// </summary>
		Modifier mModifier;

		#endregion
	}

    /// <summary>
    /// Context where the QueryComponentForObject event can add a ModifierComponent for the object being asked about.
    /// </summary>
    public class ModifierEventQueryComponentForObjectContext : EventContext
    {
        #region Construction

        /// <summary>
        /// Simple construction of the event context.
        /// </summary>
        /// <param name="application">The application that this event is taking place in.</param>
        /// <param name="sender">The object that fired the event.</param>
        /// <param name="pathedObject">The object being hit testing.</param>
        public ModifierEventQueryComponentForObjectContext(Application application, object sender, PathedObject pathedObject)
            : base(application, sender)
        {
            // The object starts with no component attached. Handlers set ModifierComponent, and it
            // stays null if none do.
            mPathedObject = pathedObject;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the object that must be hit tested against.
        /// </summary>
        public PathedObject PathedObject
        {
            get
            {
                return mPathedObject;
            }
        }

        /// <summary>
        /// Returns the ModifierComponent, if one is supplied to the event this property returns this component.
        /// This is the component that can respond to mouse-over events and mouse-down events from the user.
        /// </summary>
        public ModifierComponent ModifierComponent
        {
            get
            {
                return mModifierComponent;
            }
            // A later handler overwrites an earlier handler's component, so the last handler to
            // set it wins.
            set
            {
                mModifierComponent = value;
            }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// The object being hit tested.
        /// </summary>
        private PathedObject mPathedObject;

        /// <summary>
        /// The component supplied for the object, if any.
        /// </summary>
        private ModifierComponent mModifierComponent;

        #endregion
    }
}
