using System;

namespace Autodesk.Catalyst.Components.Interfaces.PlugIns
{
	/// <summary>
	/// Marks the class of a plug-in's globals that lists the identifiers of its type factories.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisteredTypeFactoryAttribute : Attribute
	{
	}

	/// <summary>
	/// Marks the class of a plug-in's globals that lists the persistent identifiers of its types.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class RegisteredTypeAttribute : Attribute
	{
	}

	/// <summary>
	/// The persistent identifier a registered type is stored under.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)]
	public class GuidAttribute : Attribute
	{
		private Guid mValue;

		public GuidAttribute(string value)
		{
			mValue = new Guid(value);
		}

		public Guid Value
		{
			get { return mValue; }
		}
	}
}
