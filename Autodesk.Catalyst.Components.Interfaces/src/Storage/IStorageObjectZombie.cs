using System;

namespace Autodesk.Catalyst.Components.Interfaces.Storage
{
    /// <summary>
    /// Identifies an IStorageObject that supports the concept of being physically present in the system's storage
    /// mechanisms, but is not operational due to a variety of conditions. Also classified as a sick object. In this
    /// case the object is unrecoverable without the presence of more information.
    /// </summary>
    public interface IStorageObjectZombie : IStorageObject
    {
        /// <summary>
        /// The object has been zombied and can longer be used in its current state.
        /// </summary>
        bool Zombied
        {
            // Once zombied the object cannot be used until its payload is reinterpreted.
            get; set;
        }

        /// <summary>
        /// If the object is zombied, this provides us with data the object should interpret into its complete state
        /// later. This allows us the opportunity to play the Raising the Dead game in capbilities. If the Registered
        /// Type is not null, this payload is storage object compliant.
        /// </summary>
        byte[] ZombiePayload
        {
            // Raw bytes kept so the object can be rebuilt later.
            get; set;
        }

        /// <summary>
        /// The zombie payload is interpreted by a registered type, which provides us a way of understanding it.
        /// </summary>
        Autodesk.Catalyst.Components.Interfaces.Types.RegisteredType ZombieRegisteredType { get; set; }
      }
}
