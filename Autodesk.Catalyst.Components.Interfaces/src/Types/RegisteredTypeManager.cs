using System;

namespace Autodesk.Catalyst.Components.Interfaces.Types
{
	/// <summary>
	/// Manages registered types of a process.
	/// </summary>
	public class RegisteredTypeManager
	{
		/// <summary>
		/// The registered type collection.
		/// </summary>
		private RegisteredTypes mRegisteredTypes;

		/// <summary>
		/// The registered type factories collection.
		/// </summary>
		private RegisteredTypeFactories mRegisteredTypeFactories;

		/// <summary>
		/// Constructor.
		/// </summary>
		public RegisteredTypeManager()
		{
			// Both collections are created here and never replaced, so Types and Factories are
			// never null and callers see the live collections.
			mRegisteredTypes = new RegisteredTypes();
			mRegisteredTypeFactories = new RegisteredTypeFactories();
		}

		/// <summary>
		/// Gets an RegisteredTypes object.
		/// </summary>
		public RegisteredTypes Types
		{
			get { return mRegisteredTypes; }
		}

		/// <summary>
		/// Gets an RegisteredTypeFactories object.
		/// </summary>
		public RegisteredTypeFactories Factories
		{
			get { return mRegisteredTypeFactories; }
		}

		/// <summary>
		/// Registers an RegisteredType.
		/// </summary>
		/// <param name="registeredType">An RegisteredType object.</param>
		internal void RegisterType(RegisteredType registeredType)
		{
			if (registeredType == null)
			{
				return;
			}

			// A null registration is ignored silently rather than rejected, so callers cannot tell
			// it was skipped.
			mRegisteredTypes.Register(registeredType);
		}

		/// <summary>
		/// Registers an RegisteredTypeFactory.
		/// </summary>
		/// <param name="factory">An RegisteredTypeFactory object.</param>
		public void RegisterTypeFactory(RegisteredTypeFactory factory)
		{
			if (factory == null)
			{
				return;
			}

			// The factory is recorded before its types, and every type it supplies is then
			// registered through RegisterType, which skips null entries.
			mRegisteredTypeFactories.Add(factory);

			RegisteredTypes registeredTypes = factory.RegisteredTypes;

			foreach (RegisteredType registeredType in registeredTypes)
			{
				RegisterType(registeredType);
			}
		}

		/// <summary>
		/// Registers an RegisteredTypeFactories.
		/// </summary>
		/// <param name="factories">a RegisteredTypeFactories object.</param>
		public void RegisterTypeFactories(RegisteredTypeFactories factories)
		{
			if (factories == null)
			{
				return;
			}

			// Each factory goes through RegisterTypeFactory, so a null entry in the collection is
			// skipped and does not stop the rest.
			foreach (RegisteredTypeFactory factory in factories)
			{
				RegisterTypeFactory(factory);
			}
		}

		/// <summary>
		/// Unregisters an RegisteredType
		/// </summary>
		/// <param name="registeredType">An RegisteredType object.</param>
		internal void UnregisterType(RegisteredType registeredType)
		{
			if (registeredType == null)
			{
				return;
			}

			mRegisteredTypes.Unregister(registeredType);
		}

		/// <summary>
		/// Unregisters an RegisteredTypeFactory.
		/// </summary>
		/// <param name="factory">An RegisteredTypeFactory object.</param>
		internal void UnregisterTypeFactory(RegisteredTypeFactory factory)
		{
			if (factory == null)
			{
				return;
			}

			// The types of this factory are each passed to UnregisterType, which skips null
			// entries.
			mRegisteredTypeFactories.Remove(factory);

			RegisteredTypes types = factory.RegisteredTypes;

			foreach (RegisteredType type in types)
			{
				UnregisterType(type);
			}
		}

		/// <summary>
		/// Unregisters an RegisteredTypeFactories.
		/// </summary>
		/// <param name="factories">A RegisteredTypeFactories object.</param>
		public void UnregisterTypeFactories(RegisteredTypeFactories factories)
		{
			if (factories == null)
			{
				return;
			}

			// Each factory goes through UnregisterTypeFactory, so a null entry is skipped.
			foreach (RegisteredTypeFactory factory in factories)
			{
				UnregisterTypeFactory(factory);
			}
		}

		/// <summary>
		/// Finds the registered type.
		/// </summary>
		/// <param name="o">The registered type.</param>
		public RegisteredType Query(object o)
		{
			// Lookup uses the runtime type of the instance, not the declared type; a null argument
			// throws NullReferenceException from GetType.
			return Query(o.GetType());
		}

		/// <summary>
		/// Finds the registered type.
		/// </summary>
		/// <param name="typeName">The type name.</param>
		public RegisteredType Query(string typeName)
		{
			return mRegisteredTypes.Query(typeName);
		}

		/// <summary>
		/// Finds the registered type.
		/// </summary>
		/// <param name="type">The system type.</param>
		public RegisteredType Query(Type type)
		{
			return mRegisteredTypes.Query(type);
		}

		/// <summary>
		/// Finds the registered type.
		/// </summary>
		/// <param name="globalTypeIdentifier">The global type identifier.</param>
		public RegisteredType Query(Guid globalTypeIdentifier)
		{
			return mRegisteredTypes.Query(globalTypeIdentifier);
		}
	}
}
