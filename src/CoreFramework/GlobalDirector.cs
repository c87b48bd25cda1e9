/*
 * Gives static access to the services of the one persistent director and lets service code borrow
 * that director to run coroutines and delayed calls. Service lookups, CallWhenReady and the
 * coroutine helpers all read the shared static instance. Subclasses add services in
 * OnStartAddServicesState, and Start initialises them before anything queued is released.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace CoreFramework
{
    /// <summary>
    /// Persistent singleton holding the shared services. States: add services (Awake), initialise
    /// services and become ready (Start), which runs the CallWhenReady queue in order. A second
    /// director (e.g. from a reloaded scene) destroys itself.
    /// </summary>
    public abstract class GlobalDirector : MonoBehaviour
    {
        static GlobalDirector s_instance;
        static bool s_ready;
        static readonly List<Action> s_readyCallbacks = new List<Action>();

        protected ServiceSupplier m_serviceSupplier = new ServiceSupplier();

        public static T Service<T>() where T : Service
        {
            // Before any director exists, or after it has been destroyed, every service lookup
            // answers null.
            if (s_instance == null)
            {
                return null;
            }
            return s_instance.m_serviceSupplier.GetService<T>();
        }

        public static void CallWhenReady(Action callback)
        {
            // After the ready point, callbacks run immediately; before it, they queue and run in
            // order from Start.
            if (s_ready && s_instance != null)
            {
                callback.SafeInvoke();
                return;
            }
            s_readyCallbacks.Add(callback);
        }

        public static bool HasInstance()
        {
            return s_instance != null;
        }

        /// <summary>
        /// Runs a routine for a service (services are plain classes); false when there is no director.
        /// </summary>
        public static bool RunCoroutine(IEnumerator routine)
        {
            if (s_instance == null)
            {
                return false;
            }
            s_instance.StartCoroutine(routine);
            return true;
        }

        public static void CallAfterSeconds(float seconds, Action callback)
        {
            // With no director there is nothing to host the wait, so the callback runs at once and
            // inside this call, whatever the delay.
            if (!RunCoroutine(WaitAndCall(seconds, callback)))
            {
                callback.SafeInvoke();
            }
        }

        static IEnumerator WaitAndCall(float seconds, Action callback)
        {
            if (seconds > 0f)
            {
                yield return new WaitForSeconds(seconds);
            }
            else
            {
                // A delay of zero or less still waits one frame, so when a director exists such a
                // callback runs later and not inside the caller's own call.
                yield return null;
            }
            callback.SafeInvoke();
        }

        protected T GetService<T>() where T : Service
        {
            return m_serviceSupplier.GetService<T>();
        }

        protected virtual void OnStartAddServicesState()
        {
        }

        protected virtual void Awake()
        {
            if (s_instance != null && s_instance != this)
            {
                Destroy(gameObject);
                return;
            }
            s_instance = this;
            s_ready = false;
            DontDestroyOnLoad(gameObject);
            OnStartAddServicesState();
        }

        protected virtual void Start()
        {
            // A duplicate that is destroying itself, or a second Start on the ready director, does
            // nothing.
            if (s_instance != this || s_ready)
            {
                return;
            }
            foreach (Service service in m_serviceSupplier.GetServices())
            {
                service.Initialise();
            }
            s_ready = true;
            // Callbacks are taken from the front one at a time, so callbacks queued during the
            // loop still run. The loop stops once the static instance no longer points at this
            // director.
            while (s_readyCallbacks.Count > 0 && s_instance == this)
            {
                Action callback = s_readyCallbacks[0];
                s_readyCallbacks.RemoveAt(0);
                callback.SafeInvoke();
            }
        }

        protected virtual void OnDestroy()
        {
            // Only the registered director resets the shared state; a destroyed duplicate leaves
            // it as it is.
            if (s_instance == this)
            {
                s_instance = null;
                s_ready = false;
                s_readyCallbacks.Clear();
            }
        }
    }
}
