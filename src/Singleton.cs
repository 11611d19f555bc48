/*
 * MonoBehaviour singleton base. Instance returns the last object whose Awake ran, or, if there is
 * none, creates a GameObject named after T with T attached. Awake overwrites the reference, so a
 * later scene copy replaces it rather than being destroyed.
 */
using UnityEngine;

    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        private static T _instance;
 
        public static T Instance
        {
            get
            {
                if (_instance == null)
                {
                    GameObject go = new GameObject(typeof(T).Name);
                    _instance = go.AddComponent<T>();
                }
                return _instance;
            }
        }
        protected virtual void Awake()
        {
            _instance = this as T;
        }
 
        protected virtual void OnSingletonInit()
        {
 
        }
    }
