/*
 * A generic base class that gives each MonoBehaviour subclass T one static instance. The first
 * instance to run Awake registers itself. If T carries InstantiationSettings with
 * dontDestroyOnLoad set, that instance survives scene loads. A later instance removes its own
 * component. Reading Instance before any Awake, or after the registered instance is destroyed,
 * searches the loaded objects instead.
 */
using System;
using UnityEngine;

namespace PhantoUtils
{
    public abstract class SingletonMonoBehaviour<T> : MonoBehaviour where T : SingletonMonoBehaviour<T>
    {
        private static T _instance;

        public static T Instance
        {
            get
            {
                // Searches only in play mode, includes inactive objects and takes the first one
                // found; it returns null when none exists.
                if (_instance == null && Application.isPlaying)
                {
                    var instances = FindObjectsOfType<T>(true);
                    if (instances.Length != 0)
                        _instance = instances[0];
                }

                return _instance;
            }
        }

        protected virtual void Awake()
        {
            if (_instance == null)
            {
                _instance = this as T;
                InitializeSingleton();
            }
            else if (_instance != this)
            {
                Debug.LogWarning(string.Format("An instance of {0} already exists, destroying this instance.", typeof(T)));
                // Destroy(this) removes only this component; its GameObject stays.
                Destroy(this);
            }
        }

        protected virtual void OnDestroy()
        {
            // The next Instance access will search the scene again; a rejected duplicate leaves the
            // registered instance in place.
            if (_instance == this)
                _instance = null;
        }

        private static void InitializeSingleton()
        {
            var attribute
                = Attribute.GetCustomAttribute(typeof(T), typeof(SingletonMonoBehaviour.InstantiationSettings))
                    as SingletonMonoBehaviour.InstantiationSettings;

            if (attribute != null && attribute.dontDestroyOnLoad)
            {
                // Marks the instance's whole GameObject, through its transform, to survive scene
                // loads.
                DontDestroyOnLoad(_instance.transform);
            }
        }
    }

    public static class SingletonMonoBehaviour
    {
        public class InstantiationSettings : Attribute
        {
            public bool dontDestroyOnLoad = false;
        }
    }
}
