// Stand-in for the engine's UnityEngine.Component: a part of a GameObject; forwards the object's lookups.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        GameObject m_GameObject;

        internal void AttachTo(GameObject go) { m_GameObject = go; }
        internal virtual void ResetForCopy(GameObject go) { m_GameObject = go; m_Destroyed = false; }

        public GameObject gameObject { get { return m_GameObject; } }
        public Transform transform { get { return m_GameObject == null ? null : m_GameObject.transform; } }
        /// <summary>
        /// A component with no GameObject keeps its own name here, whereas in Unity every component
        /// sits on a GameObject and always reads and writes that object's name.
        /// </summary>
        public override string name
        {
            get { return m_GameObject == null ? base.name : m_GameObject.name; }
            set { if (m_GameObject == null) base.name = value; else m_GameObject.name = value; }
        }
        public string tag
        {
            get { return m_GameObject.tag; }
            set { m_GameObject.tag = value; }
        }
        public bool CompareTag(string tag) { return m_GameObject.CompareTag(tag); }

        // the old shortcuts to a component of this object
        public Animation animation { get { return m_GameObject.animation; } }
        public Renderer renderer { get { return m_GameObject.renderer; } }

        public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return m_GameObject.GetComponent(type); }
        public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
        public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return m_GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() { return m_GameObject.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return m_GameObject.GetComponentInChildren(type); }
        public T[] GetComponentsInChildren<T>() { return m_GameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
        public Component[] GetComponentsInChildren(Type type) { return m_GameObject.GetComponentsInChildren(type); }
        public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return m_GameObject.GetComponentsInChildren(type, includeInactive); }
        public T GetComponentInParent<T>() { return m_GameObject.GetComponentInParent<T>(); }
        public Component GetComponentInParent(Type type) { return m_GameObject.GetComponentInParent(type); }

        public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
    }
}
