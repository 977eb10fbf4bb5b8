// Stand-in for Unity's engine: an object of the scene, holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private Transform tr;
        private bool selfActive = true;

        public GameObject(string name)
        {
            this.name = name;
            tr = new Transform();
            tr.Attach(this);
            components.Add(tr);
            Host.objects.Add(this);
        }

        public Transform transform
        {
            get { return tr; }
        }

        public bool activeSelf
        {
            get { return selfActive; }
        }

        public bool activeInHierarchy
        {
            get { return selfActive && (tr.parent == null || tr.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (selfActive != value)
            {
                selfActive = value;
                RefreshTree();
            }
        }

        // Silent: only for clones, before their messages run.
        internal void SetActiveSilently(bool value)
        {
            selfActive = value;
        }

        internal void RefreshTree()
        {
            foreach (Component c in components.ToArray())
            {
                c.Refresh();
            }
            foreach (Transform child in tr)
            {
                if (child.gameObject.selfActive)
                {
                    child.gameObject.RefreshTree();
                }
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (GetComponent(rc.m_Type0) == null)
                {
                    AddComponent(rc.m_Type0);
                }
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                t.Attach(this);
                t.TakeOver(tr);
                components[0] = t;
                tr = t;
                return t;
            }
            Add(c);
            Cloner.Fill(c);
            c.Refresh();
            return c;
        }

        internal Component Add(Component c)
        {
            c.Attach(this);
            components.Add(c);
            Host.components.Add(c);
            return c;
        }

        internal Component GetComponent(Type type)
        {
            return components.Find(type.IsInstanceOfType);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
            {
                return default(T);
            }
            T found = GetComponent<T>();
            if (found != null)
            {
                return found;
            }
            foreach (Transform child in tr)
            {
                found = child.gameObject.GetComponentInChildren<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = tr; t != null; t = t.parent)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }
    }
}
