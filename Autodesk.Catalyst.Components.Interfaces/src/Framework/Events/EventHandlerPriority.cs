using System;

namespace Autodesk.Catalyst.Components.Interfaces.Framework.Events
{
	/// <summary>
	/// Priorities of event handlers; a handler with a higher priority is called first.
	/// </summary>
	public static class EventHandlerPriority
	{
		/// <summary>The priority of a handler that states none.</summary>
		public const byte Normal = 128;
		public const byte High = 192;
		/// <summary>An application's handler that runs before the windows' handlers of the same event.</summary>
		public const byte ApplicationHigherThanWindow = 160;
	}

	/// <summary>
	/// The priorities by rank, above Normal: AboveNormal comes before the handlers of Normal
	/// priority, Highest before all.
	/// </summary>
	public static class EventHandlerPriorities
	{
		public const byte AboveNormal = 160;
		public const byte Highest = byte.MaxValue;
	}

	/// <summary>
	/// Sets the priority of an event handler method: Events calls the handlers of one event in
	/// order of decreasing priority, and handlers of equal priority in the order they subscribed.
	/// </summary>
	[AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
	public class EventHandlerPriorityAttribute : Attribute
	{
		private byte mPriority;

		public EventHandlerPriorityAttribute(byte priority)
		{
			mPriority = priority;
		}

		public byte Priority
		{
			get { return mPriority; }
		}

		/// <summary>
		/// The priority of the handler's method, or Normal when it has none.
		/// </summary>
		internal static byte Of(Delegate handler)
		{
			object[] attributes = handler.Method.GetCustomAttributes(typeof(EventHandlerPriorityAttribute), true);
			return (attributes.Length > 0) ? ((EventHandlerPriorityAttribute)attributes[0]).Priority : EventHandlerPriority.Normal;
		}
	}
}
