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

		/// <summary>
		/// How many types the factories register between them.
		/// </summary>
		public int TotalRegisteredTypes
		{
			get
			{
				int total = 0;
				foreach (RegisteredTypeFactory factory in this)
				{
					RegisteredTypes types = factory.RegisteredTypes;
					if (types != null)
					{
						foreach (RegisteredType type in types)
							total++;
					}
				}
				return total;
			}
		}
	}
}
