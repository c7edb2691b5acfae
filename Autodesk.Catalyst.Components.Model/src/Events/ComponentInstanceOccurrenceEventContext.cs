/*
 * Extends the component-instance event context with the specific occurrence, passing the
 * occurrence's ComponentInstance up to the base so handlers get both the occurrence and its
 * instance.
 */
namespace Autodesk.Catalyst.Components.Model.Events
{
    using Autodesk.Catalyst.Components.Framework.Objects;
    using Autodesk.Catalyst.Components.Model.Objects;

    public class ComponentInstanceOccurrenceEventContext : ComponentInstanceEventContext
    {
        private ComponentInstanceOccurrence mCIOccurrence;

        public ComponentInstanceOccurrence ComponentInstanceOccurrence
        {
            get
            {
                return mCIOccurrence;
            }
        }
		#region Constructor

		/// <summary>
		/// ciOccurrence must not be null, since its ComponentInstance is read in the base call
		/// before the constructor body runs.
		/// </summary>
		public ComponentInstanceOccurrenceEventContext(Application application, object sender, Document document, 
			ComponentInstanceOccurrence ciOccurrence)
			: base(application, sender, document, ciOccurrence.ComponentInstance)
		{
			mCIOccurrence = ciOccurrence;
		}

		#endregion
	}
}
