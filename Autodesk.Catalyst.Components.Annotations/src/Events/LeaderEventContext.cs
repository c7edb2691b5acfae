using Autodesk.Catalyst.Components.Annotations.Objects;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Framework.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// A class to register event for call out call out and leader.
    /// </summary>
    public class LeaderEventContext : EventContext
    {
        #region Attributes

        /// <summary>
        /// Typed copy of the leader passed to the base as a plain object, so handlers can read it
        /// without a cast.
        /// </summary>
        private Leader mLeader;

        #endregion

        ///<summary>
        ///Initializes an instance of a <see cref="LeaderEventContext"/> class.
        ///</summary>
        public LeaderEventContext(Application application, Leader leader) : base(application, (System.Object)leader)
        {
            // The base context already holds the same leader; this field only spares callers the
            // cast back to Leader.
            mLeader = leader;
        }

        #region Properties
        ///<summary>
        ///Gets leader of the <see cref="LeaderEventContext"/>.
        ///</summary>
        public Leader Leader
        {
            get { return mLeader; }

        }
        #endregion
        
    }// Class LeaderEventContext
}// Namespace Components
