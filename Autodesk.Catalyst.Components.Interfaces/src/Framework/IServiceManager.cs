using System;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;

namespace Autodesk.Catalyst.Components.Interfaces.Framework
{
    /// <summary>
    /// Manages the services of the application.
    /// </summary>
    public interface IServiceManager : IEnumerable<Service>
    {
        /// <summary>
        /// Gets the service of the provided type.
        /// </summary>
        Service GetService(Guid serviceType);

        /// <summary>
        /// Registers a service.
        /// </summary>
        void RegisterService(Service service);

        /// <summary>
        /// Unregisters a service.
        /// </summary>
        void UnregisterService(Service service);
    }
}
