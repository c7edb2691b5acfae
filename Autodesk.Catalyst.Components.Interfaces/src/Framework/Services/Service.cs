using System;

namespace Autodesk.Catalyst.Components.Interfaces.Framework.Services
{
	/// <summary>
	/// A service that the application's service manager hands out by its ServiceType; the last one
	/// registered for a type wins.
	/// </summary>
	public abstract class Service
	{
		/// <summary>
		/// Identifies this service among the services of the same type.
		/// </summary>
		public abstract Guid UniqueIdentifier
		{
			get;
		}

		/// <summary>
		/// The kind of service it provides.
		/// </summary>
		public abstract Guid ServiceType
		{
			get;
		}
	}
}
