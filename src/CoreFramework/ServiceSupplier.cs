using System.Collections.Generic;

namespace CoreFramework
{
    public class ServiceSupplier
    {
        readonly List<Service> m_services = new List<Service>();

        /// <summary>
        /// The same type may be registered twice; GetService then answers the one registered first.
        /// </summary>
        public T RegisterService<T>() where T : Service, new()
        {
            T service = new T();
            m_services.Add(service);
            return service;
        }

        /// <summary>
        /// Matches by assignable type, so a base type finds a registered subclass.
        /// </summary>
        public T GetService<T>() where T : Service
        {
            // Searched in registration order, so the first assignable match wins.
            foreach (Service service in m_services)
            {
                T match = service as T;
                if (match != null)
                {
                    return match;
                }
            }
            return null;
        }

        public List<Service> GetServices()
        {
            // A copy, so a caller's loop is unaffected by registrations made during it.
            return new List<Service>(m_services);
        }
    }
}
