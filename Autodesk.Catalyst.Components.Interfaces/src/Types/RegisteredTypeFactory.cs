/*
 * Declares the abstract base for factories that are identified by a Guid, report the registered
 * types they cover, and build an object for a given registered type within an activation context.
 */
using System;
using System.Xml.Serialization;

using Autodesk.Catalyst.Components.Core ;

using Interface = Autodesk.Catalyst.Components.Interfaces;
using Autodesk.Catalyst.Components.Interfaces.Types ;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1050:DeclareTypesInNamespaces", Justification = "Compatibility with other Catalyst code.")]
	public abstract class RegisteredTypeFactory
	{
		public abstract System.Guid UniqueIdentifier { get; }
		public abstract Interface.Types.RegisteredTypes RegisteredTypes { get; }
		public abstract object Create(Interface.Types.RegisteredType registeredType, IRegisteredTypeActivationContext context);
	}
}
