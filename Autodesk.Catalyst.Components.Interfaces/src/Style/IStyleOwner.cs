using System.Collections.Generic;

using Autodesk.Catalyst.Components.Interfaces.Core;

namespace Autodesk.Catalyst.Components.Interfaces.Style
{
	/// <summary>
	/// An object whose values come from a style, except the properties it overrides.
	/// </summary>
	public interface IStyleOwner
	{
		IStyleHandle GetStyleHandle();

		void SetStyleHandle(IStyleHandle styleHandle);

		/// <summary>
		/// True when the owner overrides any property of its style.
		/// </summary>
		bool HasOverride();

		/// <summary>
		/// The overridden properties, by name.
		/// </summary>
		Dictionary<string, bool> OverriddenProperties
		{
			get;
			set;
		}

		/// <summary>
		/// Called by the style handle when its style changed.
		/// </summary>
		void StyleUpdated();

		/// <summary>
		/// A style holding the owner's look: its style with the overrides applied.
		/// </summary>
		Autodesk.Catalyst.Components.Interfaces.Core.Style GenerateFlattenedStyle();
	}

	/// <summary>
	/// Flags of a style property.
	/// </summary>
	[System.Flags]
	public enum StyleFlags : uint
	{
		None = 0x00,
	}
}
