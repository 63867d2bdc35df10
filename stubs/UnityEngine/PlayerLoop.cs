// Stand-in for Unity's frame loop, Time and Instantiate, written from what this project's scripts
// call; it is not the engine. The host (the example, the tests) steps the loop by a frame time.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime { get; internal set; } = 0.02f;
        /// <summary>
        /// Unlike Unity, where Time.time read inside FixedUpdate gives the fixed step's time, this
        /// always gives the frame time that Step has summed, even during the fixed steps.
        /// </summary>
        public static float time { get { return (float)PlayerLoop.s_Time; } }
        public static int frameCount { get; internal set; }
    }

    /// <summary>
    /// The host's side of the engine: Step runs one frame, Reset empties the world.
    /// </summary>
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> s_PendingDestroy = new List<GameObject>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static double s_Time;
        internal static bool s_Loading;
        private static double s_FixedTime;

        /// <summary>
        /// Start where due, fixed steps as the time requires, Update, coroutines, LateUpdate; then
        /// the objects destroyed in the frame go, and a scene asked for is loaded.
        /// </summary>
        public static void Step(float i_FrameTime)
        {
            Time.frameCount++;
            s_Time += i_FrameTime;
            Time.deltaTime = i_FrameTime;
            foreach (MonoBehaviour behaviour in Behaviours(false))
            {
                if (!behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_Started = true;
                    behaviour.Send("Start");
                }
            }

            Time.deltaTime = Time.fixedDeltaTime;
            // Nothing caps the fixed steps in one frame: a 1 s frame runs 50 steps of 0.02 s,
            // where Unity limits the catch-up by Time.maximumDeltaTime.
            while (s_FixedTime + Time.fixedDeltaTime <= s_Time + 1e-6)
            {
                s_FixedTime += Time.fixedDeltaTime;
                Send("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
            }

            Time.deltaTime = i_FrameTime;
            Send("Update");
            for (int i = 0; i < s_Coroutines.Count; ++i)
            {
                if (s_Coroutines[i].ready)
                {
                    s_Coroutines[i].Resume();
                }
            }
            s_Coroutines.RemoveAll(coroutine => coroutine.m_Stopped);
            Send("LateUpdate");

            foreach (GameObject gameObject in s_PendingDestroy.ToArray())
            {
                if (!gameObject.m_Destroyed)
                {
                    gameObject.DestroyNow();
                }
            }
            s_PendingDestroy.Clear();
            SceneManager.LoadPending();
        }

        /// <summary>
        /// Forgets every object, coroutine and scene without sending any message, as a new run of
        /// the player would start.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject gameObject in GameObject.s_All)
            {
                gameObject.m_Destroyed = true;
                gameObject.m_Components.ForEach(component => component.m_Destroyed = true);
            }
            GameObject.s_All.Clear();
            s_PendingDestroy.Clear();
            s_Coroutines.Clear();
            Physics2D.Reset();
            SceneManager.Reset();
            s_Time = 0.0;
            s_FixedTime = 0.0;
            Time.frameCount = 0;
        }

        private static void Send(string i_Message)
        {
            foreach (MonoBehaviour behaviour in Behaviours(true))
            {
                if (behaviour.isActiveAndEnabled && !behaviour.m_Destroyed)
                {
                    behaviour.Send(i_Message);
                }
            }
        }

        private static List<MonoBehaviour> Behaviours(bool i_StartedOnly)
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject gameObject in GameObject.s_All)
            {
                if (gameObject.activeInHierarchy)
                {
                    foreach (Component component in gameObject.m_Components)
                    {
                        if (component is MonoBehaviour behaviour && (behaviour.m_Started || !i_StartedOnly))
                        {
                            behaviours.Add(behaviour);
                        }
                    }
                }
            }
            return behaviours;
        }
    }

    /// <summary>
    /// Instantiate: copies the object with its children. Serialized fields (public or
    /// [SerializeField]) are copied, arrays and [Serializable] classes deeply, and references into
    /// the original point at the copy's parts; other fields keep their initial values.
    /// </summary>
    internal static class Cloner
    {
        internal static T Clone<T>(T i_Original, Transform i_Parent, Vector3? i_Position, Quaternion? i_Rotation) where T : Object
        {
            GameObject original = i_Original is Component component ? component.gameObject : i_Original as GameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(original, map);
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component)
                {
                    CopyFields(pair.Key, pair.Value, map);
                }
            }
            copy.name = original.name + "(Clone)";
            copy.transform.parent = i_Parent;
            // With a parent but no position, the copy keeps the original's world position; Unity's
            // Instantiate(original, parent) keeps the original's local position under the new
            // parent instead.
            copy.transform.position = i_Position ?? original.transform.position;
            copy.transform.rotation = i_Rotation ?? original.transform.rotation;
            if (copy.activeInHierarchy)
            {
                copy.Activate();
            }
            return (T)map[i_Original];
        }

        private static GameObject CopyTree(GameObject i_Original, Dictionary<Object, Object> i_Map)
        {
            GameObject copy = new GameObject(i_Original.name, i_Original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.layer = i_Original.layer;
            copy.SetActive(i_Original.activeSelf);
            i_Map[i_Original] = copy;
            i_Map[i_Original.transform] = copy.transform;
            foreach (Component component in i_Original.m_Components)
            {
                if (!(component is Transform))
                {
                    i_Map[component] = copy.Attach((Component)Activator.CreateInstance(component.GetType(), true));
                }
            }
            foreach (Transform child in i_Original.transform.m_Children)
            {
                CopyTree(child.gameObject, i_Map).transform.parent = copy.transform;
            }
            return copy;
        }

        private static void CopyFields(object i_From, object i_To, Dictionary<Object, Object> i_Map)
        {
            for (Type type = i_From.GetType(); type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsInitOnly && (field.IsPublic || field.IsDefined(typeof(SerializeField))))
                    {
                        field.SetValue(i_To, CopyValue(field.GetValue(i_From), i_Map));
                    }
                }
            }
        }

        private static object CopyValue(object i_Value, Dictionary<Object, Object> i_Map)
        {
            if (i_Value is Object reference)
            {
                return i_Map.TryGetValue(reference, out Object inside) ? inside : reference;
            }
            if (i_Value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), i_Map), i);
                }
                return copy;
            }
            if (i_Value != null && i_Value.GetType().IsClass && i_Value.GetType().IsDefined(typeof(SerializableAttribute), false) && !(i_Value is string) && !(i_Value is Delegate))
            {
                object copy = Activator.CreateInstance(i_Value.GetType(), true);
                CopyFields(i_Value, copy, i_Map);
                return copy;
            }
            return i_Value;
        }
    }
}
