using System;

namespace Autodesk.Catalyst.Components.Interfaces.Traits
{
	/// <summary>
	/// When a trait change notification is sent.
	/// </summary>
	public enum ValueChangedTiming
	{
		None = 0,
		Before = 1,
		After = 2,

		// Names under which owners read the notice sent once the value is in effect.
		AfterChange = After,
		Committed = After,
		PendingValue = After,
		Post = After,
		PostStored = After,
		ePost = After,
		kAfter = After,
	}

	/// <summary>
	/// How a trait system treats writes of active trait values. PushMode inherits the mutable bits
	/// and the query bits of the mode below when the pushed mode holds none of them; the other bits
	/// only mark what the system is doing.
	/// </summary>
	[Flags]
	public enum TraitSystemModes : uint
	{
		None = 0x0000,

		/// <summary>Active values are read from and written to the active layer.</summary>
		ActivationEnabled = 0x0001,
		/// <summary>Writes of active values also set the owner's own trait.</summary>
		ModifyRoot = 0x0002,
		MutableAccessMask = ActivationEnabled | ModifyRoot,

		/// <summary>Values resolve through the flattened layer of the stack.</summary>
		Query = 0x0010,
		QueryAccessMask = Query,

		/// <summary>The system may only be read; TraitSystem.GetTraitSystem looks for a mutable one.</summary>
		ReadOnly = 0x0100,
		ReadAccessMask = ReadOnly,

		/// <summary>A document is being added and activated.</summary>
		TransitoryMembership = 0x1000,
		/// <summary>A translator is importing or updating into the document.</summary>
		Translation = 0x2000,
		/// <summary>Values are carried between the translated data and the layers.</summary>
		Bridging = 0x4000,

		DefaultMode = ActivationEnabled | Query,
		WriteToTraitSystemMode = ActivationEnabled,

		kEditable = ActivationEnabled,
		kWriteToObject = ModifyRoot,
		kLocal = ActivationEnabled,
	}
}
