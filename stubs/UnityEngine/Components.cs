// Stand-in for Unity's audio, camera, sprite, animator, cursor, debug and gizmo types and the
// attributes, written from what this project's scripts call; it is not the engine. Nothing is
// drawn and no sound is made: clips are blank and only their length counts.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        private float m_Length;

        public float length { get { return m_Length; } }

        /// <summary>
        /// A blank clip whose length is i_LengthSamples / i_Frequency seconds.
        /// </summary>
        public static AudioClip Create(string i_Name, int i_LengthSamples, int i_Channels, int i_Frequency, bool i_Stream)
        {
            return new AudioClip { name = i_Name, m_Length = i_LengthSamples / (float)i_Frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_Loop;
        private bool m_Playing;
        private double m_StartTime;

        public AudioClip clip
        {
            get { return m_Clip; }
            set { m_Clip = value; }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        /// <summary>
        /// True from Play until the clip's length has played, or until Stop when it loops.
        /// </summary>
        public bool isPlaying
        {
            get { return m_Playing && m_Clip != null && (m_Loop || PlayerLoop.s_Time - m_StartTime < m_Clip.length); }
        }

        public void Play()
        {
            m_Playing = true;
            m_StartTime = PlayerLoop.s_Time;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public class Camera : Behaviour
    {
        [SerializeField] private float m_OrthographicSize = 5f;

        public float orthographicSize
        {
            get { return m_OrthographicSize; }
            set { m_OrthographicSize = value; }
        }
    }

    public class SpriteRenderer : Component
    {
        [SerializeField] private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();

        public static int StringToHash(string i_Name)
        {
            int hash = 17;
            foreach (char c in i_Name)
            {
                hash = hash * 31 + c;
            }
            return hash;
        }

        public void SetFloat(int i_Id, float i_Value)
        {
            m_Floats[i_Id] = i_Value;
        }

        public float GetFloat(int i_Id)
        {
            return m_Floats.TryGetValue(i_Id, out float value) ? value : 0f;
        }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Debug
    {
        public static void LogError(object i_Message)
        {
            Console.Error.WriteLine(i_Message);
        }
    }

    /// <summary>
    /// Draws nothing: no renderer is rebuilt.
    /// </summary>
    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawLine(Vector3 i_From, Vector3 i_To)
        {
        }

        public static void DrawSphere(Vector3 i_Center, float i_Radius)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string i_Header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        public RangeAttribute(float i_Min, float i_Max)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;

        public RequireComponent(Type i_Type)
        {
            m_Type = i_Type;
        }
    }
}
