using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.IO;

namespace Autodesk.Catalyst.Components.Framework.Events
{
	/// <summary>
	/// @brief Event context for sequence entry creation and modification.
	/// </summary>
	public class SequenceEventContext : EventContext
	{
		#region Methods

		/// <summary>
		/// Construction sequence event (create, modify) context
		/// </summary>
		/// <param name="doc"></param>
		/// <param name="sender"></param>
		/// <param name="sequenceEntry"></param>
		/// <param name="timing"></param>
		public SequenceEventContext(Document doc, object sender, SequenceEntry sequenceEntry, EventContextTiming timing)
			: base( doc.Application, sender, timing, doc )
		{
			// Only the entry is stored here. The document, application and timing go to the base
			// context.
			mSequenceEntry = sequenceEntry;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Returns the sequence entry in this context.
		/// </summary>
		public SequenceEntry SequenceEntry
		{
			get
			{
				return mSequenceEntry;
			}
		}

		#endregion

		#region Implementation

		/// <summary>
		/// Stores the sequence entry that was created or modified.
		/// </summary>
		private SequenceEntry mSequenceEntry;

		#endregion

	}
}
