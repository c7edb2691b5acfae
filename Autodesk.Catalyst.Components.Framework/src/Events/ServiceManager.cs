using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Catalyst.Components.Interfaces.Framework;
using Autodesk.Catalyst.Components.Interfaces.Framework.Events;
using Autodesk.Catalyst.Components.Interfaces.Framework.Services;
using Autodesk.Catalyst.Components.Framework.Objects;
using Autodesk.Catalyst.Components.Framework.Services;

namespace Autodesk.Catalyst.Components.Framework.Events
{
    /// <summary>
    /// Manages all services
    /// Services are used by the studio to provide discoverable functionality
    /// Services are managed as a queue, and the service put in the queue last is used
    ///   as the prefered service instance.  This allows clients such as scripts or visualizations
    ///   to provide functionality, while still using existing services for the default function.
    /// </summary>
    public class ServiceManager : IServiceManager
    {
        private Application mApplication;
        private LinkedList<Service> mServices;

        /// <summary>
        /// ServiceManager constructor
        /// </summary>
        /// <param name="application"></param>
        public ServiceManager(Application application)
        {
            mApplication = application;
            mServices = new LinkedList<Service>();
        }

        /// <summary>
        /// Application property getter
        /// </summary>
        public Application Application
        {
            get
            {
                return mApplication;
            }
        }

        /// <summary>
        /// ApplicationService property getter
        /// </summary>
        public ApplicationService ApplicationService
        {
            get
            {
                return (GetService(ApplicationService.ApplicationServiceType) as ApplicationService);
            }
        }

        /// <summary>
        /// DocumentService property getter
        /// </summary>
        public DocumentService DocumentService
        {
            get
            {
                return (GetService(DocumentService.DocumentServiceType) as DocumentService);
            }
        }

        /// <summary>
        /// OnlineHelpService property getter
        /// </summary>
        public OnlineHelpService OnlineHelpService
        {
            get
            {
                return (GetService(OnlineHelpService.OnlineHelpServiceType) as OnlineHelpService);
            }
        }

        /// <summary>
        /// RegisterService methods adds a service to the ServiceManager's collection
        /// </summary>
        /// <param name="service">The Service to add</param>
        public void RegisterService(Service service)
        {
            // A null service is ignored, so it can never be found or returned by GetService. The
            // same instance may be added twice; each add makes a separate entry.
            if (service != null)
            {
                mServices.AddLast(service);
            }
        }

        /// <summary>
        /// GetService methods returns a Service instance based on the given ServiceType
        /// </summary>
        public Service GetService(Guid serviceType)
        {
            // search in reverse order, last ones in will override previous ones...
            LinkedListNode<Service> node = mServices.Last;
            // The walk goes from newest to oldest, so the most recently registered service of a
            // type is the one returned. Earlier registrations of that type stay in place and
            // become visible again once the later ones are unregistered.
            while ((node != null) && (node.Value.ServiceType != serviceType))
            {
                node = node.Previous;
            }
            if (node != null)
            {
                return node.Value;
            }
            // Null is returned when no registered service has the requested type, including when
            // the collection is empty.
            return null;
        }

        /// <summary>
        /// UnregisterService removes the given Service from the ServiceManager's collection
        /// </summary>
        public void UnregisterService(Service service)
        {
            if (service != null)
            {
                // LinkedList.Remove drops only the first matching node, counted from the oldest
                // end. If the same instance was registered twice, one entry remains and stays
                // discoverable.
                mServices.Remove(service);
            }
        }

        /// <summary>
        /// GetService methods returns a Service instance based on the given ServiceType
        /// </summary>
        Service IServiceManager.GetService(Guid serviceType)
        {
            return GetService(serviceType);
        }

        #region IEnumerable<Service> Members

        /// <summary>
        /// GetEnumerator returns an enumerator that iterates over the collection of Service instances
        /// </summary>
        /// <returns>Service enumerator</returns>
        public IEnumerator<Service> GetEnumerator()
        {
            // The enumeration runs from the oldest registration to the newest, which is the
            // opposite of the order GetService uses to choose a service.
            return mServices.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// GetEnumerator returns an enumerator that iterates over the collection of Service instances
        /// </summary>
        /// <returns>Service enumerator</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return mServices.GetEnumerator();
        }

        #endregion
    }
}
