using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
	/// <summary>
	/// A set of registered types, found by CLR type, by type name or by persistent Guid. A later
	/// registration under the same Guid or CLR type replaces the earlier one.
	/// </summary>
	public class RegisteredTypes : IEnumerable<RegisteredType>
	{
		private List<RegisteredType> mTypes = new List<RegisteredType>();
		private Dictionary<Guid, RegisteredType> mByGuid = new Dictionary<Guid, RegisteredType>();
		private Dictionary<Type, RegisteredType> mByType = new Dictionary<Type, RegisteredType>();
		private Dictionary<string, RegisteredType> mByName = new Dictionary<string, RegisteredType>();

		public RegisteredTypes()
		{
		}

		public void Register(RegisteredType registeredType)
		{
			RegisteredType old;
			if (mByGuid.TryGetValue(registeredType.GlobalTypeIdentifier, out old) || mByType.TryGetValue(registeredType.Type, out old))
			{
				Unregister(old);
			}

			mTypes.Add(registeredType);
			mByGuid[registeredType.GlobalTypeIdentifier] = registeredType;
			mByType[registeredType.Type] = registeredType;
			mByName[registeredType.Type.FullName] = registeredType;
		}

		/// <summary>
		/// Registers a type of a factory; the Guid is given in its string form as the Globals of
		/// each plug-in hold it.
		/// </summary>
		public RegisteredType Register(RegisteredTypeFactory factory, Type type, ulong version, string globalTypeIdentifier, uint factoryTypeIdentifier)
		{
			return Register(factory, type, version, new Guid(globalTypeIdentifier), factoryTypeIdentifier);
		}

		public RegisteredType Register(RegisteredTypeFactory factory, Type type, ulong version, Guid globalTypeIdentifier, uint factoryTypeIdentifier)
		{
			RegisteredType registeredType = new RegisteredType(factory, type, version, globalTypeIdentifier, factoryTypeIdentifier);
			Register(registeredType);
			return registeredType;
		}

		public void Unregister(RegisteredType registeredType)
		{
			if (mTypes.Remove(registeredType))
			{
				mByGuid.Remove(registeredType.GlobalTypeIdentifier);
				mByType.Remove(registeredType.Type);
				mByName.Remove(registeredType.Type.FullName);
			}
		}

		public RegisteredType Query(Guid globalTypeIdentifier)
		{
			RegisteredType ret;
			mByGuid.TryGetValue(globalTypeIdentifier, out ret);
			return ret;
		}

		/// <summary>
		/// A constructed generic type resolves to the registration of its generic definition.
		/// </summary>
		public RegisteredType Query(Type type)
		{
			RegisteredType ret = null;
			mByType.TryGetValue(type, out ret);
			if (ret == null && type.IsGenericType)
			{
				mByType.TryGetValue(type.GetGenericTypeDefinition(), out ret);
			}

			return ret;
		}

		public RegisteredType Query(string typeName)
		{
			RegisteredType ret;
			mByName.TryGetValue(typeName, out ret);
			return ret;
		}

		public IEnumerator<RegisteredType> GetEnumerator()
		{
			return mTypes.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return mTypes.GetEnumerator();
		}
	}
}
