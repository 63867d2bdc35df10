// Small replacement for DOTween (DG.Tweening), written from what this project's scripts call; it
// is not the library. A tween moves its value from where it is to the end value over the duration,
// frame by frame with the engine's time, lands exactly on it and then calls onComplete once.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        public TweenCallback onComplete;

        private readonly Object m_Target;
        private readonly float m_Duration;
        private readonly Action<float> m_Apply;
        private float m_Elapsed;

        internal Tweener(Object i_Target, float i_Duration, Action<float> i_Apply)
        {
            m_Target = i_Target;
            m_Duration = i_Duration;
            m_Apply = i_Apply;
        }

        /// <summary>
        /// False once the tween has ended, or its target is gone.
        /// </summary>
        internal bool Advance(float i_DeltaTime)
        {
            if (m_Target == null)
            {
                return false;
            }
            m_Elapsed += i_DeltaTime;
            float progress = m_Duration > 0f ? Mathf.Clamp01(m_Elapsed / m_Duration) : 1f;
            m_Apply(progress);
            if (progress < 1f)
            {
                return true;
            }
            onComplete?.Invoke();
            return false;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform i_Target, Vector3 i_End, float i_Duration)
        {
            Vector3 start = i_Target.position;
            return TweenRunner.Add(new Tweener(i_Target, i_Duration, progress => i_Target.position = progress < 1f ? Vector3.Lerp(start, i_End, progress) : i_End));
        }

        public static Tweener DOOrthoSize(this Camera i_Target, float i_End, float i_Duration)
        {
            float start = i_Target.orthographicSize;
            return TweenRunner.Add(new Tweener(i_Target, i_Duration, progress => i_Target.orthographicSize = progress < 1f ? Mathf.Lerp(start, i_End, progress) : i_End));
        }

        public static Tweener DOAnchorPos(this RectTransform i_Target, Vector2 i_End, float i_Duration)
        {
            Vector2 start = i_Target.anchoredPosition;
            return TweenRunner.Add(new Tweener(i_Target, i_Duration, progress => i_Target.anchoredPosition = progress < 1f ? Vector2.Lerp(start, i_End, progress) : i_End));
        }
    }

    /// <summary>
    /// Advances the tweens each frame, from an object kept across scene loads.
    /// </summary>
    internal class TweenRunner : MonoBehaviour
    {
        private static TweenRunner s_Instance;
        private readonly List<Tweener> m_Tweens = new List<Tweener>();

        internal static Tweener Add(Tweener i_Tweener)
        {
            if (s_Instance == null)
            {
                GameObject host = new GameObject("[DOTween]");
                DontDestroyOnLoad(host);
                s_Instance = host.AddComponent<TweenRunner>();
            }
            s_Instance.m_Tweens.Add(i_Tweener);
            return i_Tweener;
        }

        private void Update()
        {
            foreach (Tweener tweener in m_Tweens.ToArray())
            {
                if (!tweener.Advance(Time.deltaTime))
                {
                    m_Tweens.Remove(tweener);
                }
            }
        }
    }
}
