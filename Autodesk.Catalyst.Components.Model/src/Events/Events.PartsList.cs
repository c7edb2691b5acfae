using Autodesk.Catalyst.Components.Framework.Events;
using Autodesk.Catalyst.Components.Model.Objects;

namespace Autodesk.Catalyst.Components.Model.Events
{
    /// <summary>
    /// Class defines callbacks and event related data for PartsList events 
    /// </summary> 
    public class PartsListEventContext : EventContext
    {
        /// <summary>
        /// Parts List for this event context
        /// </summary>
        private PartsList mPartsList;

        /// <summary>
        /// This event context corresponding parts list
        /// </summary>
        public PartsList PartsList { get { return mPartsList; } }

        /// <summary>
        /// Constructs the PartsList event context using PartsList
        /// </summary>
        /// <param name="partsList">The PartsList that is corresponding to this event context</param>
        public PartsListEventContext(PartsList partsList) : base(partsList.Application, partsList.ComponentDefinition.Document) { mPartsList = partsList; }
    }

    /// <summary>
    /// Class defines callbacks and event related data for PartsListItem events 
    /// </summary> 
    public class PartsListItemEventContext : PartsListEventContext
    {
        /// <summary>
        /// Parts List Item for this event context
        /// </summary>
        private PartsListItem mPartsListItem;

        /// <summary>
        /// This event context corresponding parts list item
        /// </summary>
        public PartsListItem PartsListItem { get { return mPartsListItem; } }

        /// <summary>
        /// Constructs the PartsListItem event context using PartsListItem
        /// </summary>
        /// <param name="partsListItem">The PartsListItem that is corresponding to this event context</param>
        public PartsListItemEventContext(PartsListItem partsListItem)
            : base(partsListItem.PartsList)
        {
            mPartsListItem = partsListItem;
        }
    }
}
