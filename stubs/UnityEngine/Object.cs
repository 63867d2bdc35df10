// Stand-in for Unity's UnityEngine.Object, written from what this project's scripts call; it is
// not the engine. A destroyed object compares equal to null and converts to false.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool m_Destroyed;
        private string m_Name = "";

        private Object nameOwner { get { return this is Component component ? component.gameObject : this; } }

        public string name
        {
            get { return nameOwner.m_Name; }
            set { nameOwner.m_Name = value; }
        }

        public static bool operator ==(Object i_A, Object i_B)
        {
            bool aNull = (object)i_A == null || i_A.m_Destroyed;
            bool bNull = (object)i_B == null || i_B.m_Destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(i_A, i_B);
        }

        public static bool operator !=(Object i_A, Object i_B)
        {
            return !(i_A == i_B);
        }

        public static implicit operator bool(Object i_Object)
        {
            return i_Object != null;
        }

        public override bool Equals(object i_Other)
        {
            return i_Other is Object other ? this == other : base.Equals(i_Other);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Destroys a GameObject at the end of the frame; the scripts destroy no lone component.
        /// </summary>
        public static void Destroy(Object i_Object)
        {
            // A component passed here throws InvalidCastException in this stub, where Unity
            // removes just that component.
            GameObject gameObject = (GameObject)i_Object;
            if (gameObject != null && !PlayerLoop.s_PendingDestroy.Contains(gameObject))
            {
                PlayerLoop.s_PendingDestroy.Add(gameObject);
            }
        }

        public static void DontDestroyOnLoad(Object i_Object)
        {
            GameObject gameObject = i_Object is Component component ? component.gameObject : (GameObject)i_Object;
            gameObject.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T Instantiate<T>(T i_Original) where T : Object
        {
            return Cloner.Clone(i_Original, null, null, null);
        }

        public static T Instantiate<T>(T i_Original, Vector3 i_Position, Quaternion i_Rotation, Transform i_Parent) where T : Object
        {
            return Cloner.Clone(i_Original, i_Parent, i_Position, i_Rotation);
        }

        public static Object FindObjectOfType(Type i_Type)
        {
            foreach (Component component in ActiveComponents())
            {
                if (i_Type.IsInstanceOfType(component))
                {
                    return component;
                }
            }
            return null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (Component component in ActiveComponents())
            {
                if (component is T match)
                {
                    found.Add(match);
                }
            }
            return found.ToArray();
        }

        private static IEnumerable<Component> ActiveComponents()
        {
            foreach (GameObject gameObject in GameObject.s_All.ToArray())
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.m_Components.ToArray())
                    {
                        yield return component;
                    }
                }
            }
        }
    }
}
