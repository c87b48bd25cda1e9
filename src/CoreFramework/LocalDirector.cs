using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// One per scene. Registers its scene-local services in Awake and starts its initialised
    /// state once the global director is ready.
    /// </summary>
    public abstract class LocalDirector : MonoBehaviour
    {
        protected ServiceSupplier m_serviceSupplier = new ServiceSupplier();

        bool m_destroyed;

        protected virtual void OnRegisteringLocalServices()
        {
        }

        protected virtual void StartInitialisedState()
        {
        }

        protected virtual void Awake()
        {
            OnRegisteringLocalServices();
        }

        protected virtual void Start()
        {
            GlobalDirector.CallWhenReady(() =>
            {
                if (!m_destroyed)
                {
                    StartInitialisedState();
                }
            });
        }

        protected virtual void OnDestroy()
        {
            m_destroyed = true;
        }

        protected bool IsDestroyed()
        {
            return m_destroyed;
        }
    }
}
