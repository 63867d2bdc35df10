// Stand-in for Unity's SceneManager, written from what this project's scripts call; it is not the
// engine. Scenes are engine assets, so the host registers the code that builds each one by name.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        private static readonly Dictionary<string, Action> s_Scenes = new Dictionary<string, Action>();
        private static string s_Requested;

        /// <summary>
        /// The host's side: what LoadScene(i_Name) builds.
        /// </summary>
        public static void RegisterScene(string i_Name, Action i_Build)
        {
            s_Scenes[i_Name] = i_Build;
        }

        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string i_Name)
        {
            s_Requested = i_Name;
        }

        internal static void Reset()
        {
            s_Scenes.Clear();
            s_Requested = null;
        }

        /// <summary>
        /// Every object not kept by DontDestroyOnLoad goes (OnDisable, OnDestroy); the new scene is
        /// built, then its objects get Awake and OnEnable, as after Unity's deserialization.
        /// </summary>
        internal static void LoadPending()
        {
            if (s_Requested == null)
            {
                return;
            }
            Action build = s_Scenes[s_Requested];
            s_Requested = null;
            foreach (GameObject gameObject in GameObject.s_All.ToArray())
            {
                if (!gameObject.m_Destroyed && gameObject.transform.parent == null && !gameObject.m_DontDestroyOnLoad)
                {
                    gameObject.DestroyNow();
                }
            }
            int firstNew = GameObject.s_All.Count;
            PlayerLoop.s_Loading = true;
            build();
            PlayerLoop.s_Loading = false;
            foreach (GameObject gameObject in GameObject.s_All.GetRange(firstNew, GameObject.s_All.Count - firstNew))
            {
                if (gameObject.transform.parent == null && gameObject.activeInHierarchy)
                {
                    gameObject.Activate();
                }
            }
        }
    }
}
