// Stand-in for Unity's GameObject, written from what this project's scripts call; it is not the
// engine. Components get Awake and OnEnable when their object becomes active in the hierarchy, and
// OnDisable when it stops being so.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        /// <summary>
        /// Every live object, in the order of creation: the frame loop updates them in this order.
        /// </summary>
        internal static readonly List<GameObject> s_All = new List<GameObject>();

        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_DontDestroyOnLoad;
        private bool m_ActiveSelf = true;
        private readonly Transform m_Transform;

        public Transform transform { get { return m_Transform; } }
        public int layer { get; set; }
        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return !m_Destroyed && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject() : this("New Game Object")
        {
        }

        /// <summary>
        /// Passing typeof(RectTransform) makes a UI object, whose transform is a RectTransform.
        /// </summary>
        public GameObject(string i_Name, params Type[] i_Components)
        {
            name = i_Name;
            m_Transform = Array.IndexOf(i_Components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
            Attach(m_Transform);
            s_All.Add(this);
            foreach (Type type in i_Components)
            {
                if (type != typeof(RectTransform))
                {
                    AddComponent(type);
                }
            }
        }

        public static GameObject Find(string i_Name)
        {
            return s_All.Find(gameObject => gameObject.activeInHierarchy && gameObject.name == i_Name);
        }

        public void SetActive(bool i_Active)
        {
            if (m_ActiveSelf == i_Active)
            {
                return;
            }
            bool wasActive = activeInHierarchy;
            m_ActiveSelf = i_Active;
            if (PlayerLoop.s_Loading)
            {
                return;
            }
            if (!wasActive && activeInHierarchy)
            {
                Activate();
            }
            else if (wasActive && !activeInHierarchy)
            {
                Deactivate();
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        /// <summary>
        /// Adds first what [RequireComponent] asks for and is missing; a required abstract type adds
        /// nothing.
        /// </summary>
        public Component AddComponent(Type i_Type)
        {
            foreach (RequireComponent require in i_Type.GetCustomAttributes<RequireComponent>(true))
            {
                if (!require.m_Type.IsAbstract && GetComponent(require.m_Type) == null)
                {
                    AddComponent(require.m_Type);
                }
            }
            Component component = Attach((Component)Activator.CreateInstance(i_Type, true));
            if (activeInHierarchy && !PlayerLoop.s_Loading)
            {
                component.Wake();
            }
            return component;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public T GetComponentInChildren<T>()
        {
            T[] found = GetComponentsInChildren<T>(false);
            return found.Length > 0 ? found[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool i_IncludeInactive = false)
        {
            List<T> found = new List<T>();
            Collect(this, i_IncludeInactive, found);
            return found.ToArray();
        }

        internal Component GetComponent(Type i_Type)
        {
            return m_Components.Find(component => i_Type.IsInstanceOfType(component));
        }

        internal Component Attach(Component i_Component)
        {
            i_Component.m_GameObject = this;
            m_Components.Add(i_Component);
            return i_Component;
        }

        /// <summary>
        /// The object has become active in the hierarchy: Awake where it never ran, then OnEnable.
        /// </summary>
        internal void Activate()
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (!activeInHierarchy)
                {
                    return;
                }
                component.Wake();
            }
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.activeInHierarchy)
                {
                    child.gameObject.Activate();
                }
            }
        }

        /// <summary>
        /// The object has stopped being active in the hierarchy: OnDisable, and its coroutines end.
        /// </summary>
        internal void Deactivate()
        {
            foreach (Component component in m_Components.ToArray())
            {
                if (component is Behaviour behaviour && behaviour.m_OnEnableSent)
                {
                    behaviour.m_OnEnableSent = false;
                    behaviour.Send("OnDisable");
                }
            }
            PlayerLoop.s_Coroutines.ForEach(coroutine => coroutine.m_Stopped |= coroutine.m_Owner.m_GameObject == this);
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Deactivate();
                }
            }
        }

        /// <summary>
        /// OnDisable and OnDestroy across the hierarchy, which then leaves the world.
        /// </summary>
        internal void DestroyNow()
        {
            if (activeInHierarchy)
            {
                Deactivate();
            }
            m_Transform.parent = null;
            DestroyTree();
        }

        private void DestroyTree()
        {
            foreach (Transform child in m_Transform.m_Children.ToArray())
            {
                child.gameObject.DestroyTree();
            }
            foreach (Component component in m_Components.ToArray())
            {
                if (component.m_Awoken)
                {
                    component.Send("OnDestroy");
                }
                component.m_Destroyed = true;
            }
            m_Destroyed = true;
            s_All.Remove(this);
        }

        private static void Collect<T>(GameObject i_GameObject, bool i_IncludeInactive, List<T> i_Found)
        {
            if (!i_IncludeInactive && !i_GameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component component in i_GameObject.m_Components)
            {
                if (component is T match)
                {
                    i_Found.Add(match);
                }
            }
            foreach (Transform child in i_GameObject.m_Transform.m_Children)
            {
                Collect(child.gameObject, i_IncludeInactive, i_Found);
            }
        }
    }
}
