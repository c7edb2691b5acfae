using System;
using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Core;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Annotations.Objects;

namespace Autodesk.Catalyst.Components.Annotations.Events
{
    /// <summary>
    /// EventContext Object used when raising Arrow events
    /// </summary>
    public class ArrowEventContext : EventContext
    {
        /// <summary>
        /// Kept alongside the base context's source object so handlers get the arrow already typed,
        /// without casting the source back.
        /// </summary>
        private Arrow mArrow;

        /// <summary>
        /// Constructor for the ArrowEvent Context
        /// </summary>
        /// <param name="application">application owning this events object</param>
        /// <param name="arrow">Arrow where event is coming from</param>
        public ArrowEventContext(
            Application application,
            Arrow arrow
            )
            : base(application, (object)arrow)
        {
            // Stored as passed; a null arrow is not rejected here, so Arrow can return null.
            mArrow = arrow;
        }

        /// <summary>
        /// Arrow where the event is coming from
        /// </summary>
        public Arrow Arrow
        {
            get { return mArrow; }
        }
    }
}
