using System;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
	/// <summary>
	/// The factories a plug-in hands to the registered type manager.
	/// </summary>
	public class RegisteredTypeFactories : List<RegisteredTypeFactory>
	{
		public RegisteredTypeFactories()
		{
		}
	}
}
