// Stands in for Unity's Component, Behaviour, MonoBehaviour (coroutines, Invoke) and ScriptableObject.
using System;
using System.Collections;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        /// <summary>
        /// For a destroyed object Unity throws a MissingReferenceException with this message, but
        /// this stub throws a NullReferenceException, so a catch written for Unity's type will not
        /// catch it.
        /// </summary>
        internal static Exception Missing(Object o)
        {
            return new NullReferenceException("The object of type '" + o.GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        public GameObject gameObject { get { if (destroyed) throw Missing(this); return go; } }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() where T : Component { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponents<T>() where T : Component { return gameObject.GetComponents<T>(); }
        public T[] GetComponentsInChildren<T>() where T : Component { return gameObject.GetComponentsInChildren<T>(); }

        public Animation animation { get { return gameObject.animation; } }
        public Camera camera { get { return gameObject.camera; } }
        public Collider collider { get { return gameObject.collider; } }
        public Light light { get { return GetComponent<Light>(); } }
        public ParticleSystem particleSystem { get { return gameObject.particleSystem; } }
        public Renderer renderer { get { return gameObject.renderer; } }
        public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
        public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
    }

    public class Behaviour : Component
    {
        internal bool en = true;

        public bool enabled
        {
            get { return en; }
            set
            {
                if (en == value) return;
                en = value;
                if (this is MonoBehaviour m) Engine.Refresh(m);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;

        public bool useGUILayout { get; set; } = true;

        public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
        public Coroutine StartCoroutine(string methodName) { return Engine.StartCoroutine(this, methodName); }
        public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, routine); }
        // As in Unity, by name only what was started by name.
        public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }

        public void Invoke(string methodName, float time) { Engine.Invoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.Invoke(this, methodName, time, repeatRate); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var o = (T)Activator.CreateInstance(typeof(T), true);
            Engine.Wake(o);
            return o;
        }
    }
}
