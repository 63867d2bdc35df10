/*
 * Moves a floating marker toward points between the scene's first two EvilnessComponent holders,
 * weighted toward the one holding the ring, plus a random offset. Begin gathers the targets, shows
 * the sprite and starts a countdown. Each time the countdown expires, BlendHobbits picks a new
 * destination, clamped if bounds were set, and a new random delay. Between picks the object walks
 * toward that point at m_Speed and, once close, bobs its child along a figure-eight; End hides it
 * and stops updates.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LightEye : MonoBehaviour
{
    #region Structure
    [Header("Hierarchy")]
    [SerializeField] private Transform m_Child  = null;
    [Header("Map")]
    [SerializeField] private BoxCollider2D m_MovementArea = null;
    [Header("Behavior logic")]
    [SerializeField]
    private bool m_RunningOnStart = false;
    #endregion

    #region Parameters
    [Header("Data")]
    [SerializeField] private float m_InitialDelay = 5.0f;
    [SerializeField] private float m_MinDelay     = 3.0f;
    [SerializeField] private float m_MaxDelay     = 10.0f;
    [SerializeField] private float m_Speed        = 2.0f;
    /// <summary>
    /// Radius range of the random offset added to each destination.
    /// </summary>
    [SerializeField] private float m_MinError     = 0.5f;
    [SerializeField] private float m_MaxError     = 5.0f;
    /// <summary>
    /// Angular speed and size of the idle figure-eight applied to m_Child.
    /// </summary>
    [SerializeField] private float m_IdleSpeed = 1.0f;
    [SerializeField] private float m_IdleAmplitude = 1.0f;
    #endregion

    private bool m_IsRunning;
    private float m_Timer;
    private float m_IdleTime;
    private float m_MaxEvilness;

    private List<EvilnessComponent> m_Targets = new List<EvilnessComponent>();

    private Vector2 m_AvgPosition    = Vector2.zero;
    private Vector2 m_TargetPosition = Vector2.zero;

    private bool    m_HasValidBounds = false;
    private Bounds  m_Bounds;

    private SpriteRenderer m_Renderer;

    #region Properties
    public bool isRunning { get {return m_IsRunning;} }
    public int targetCount { get {return m_Targets.Count;} }
    #endregion

    #region Monobehavior
    void Awake()
    {
        m_Renderer = GetComponentInChildren<SpriteRenderer>();
        Internal_SetVisible(false);
    }
    // Start is called before the first frame update
    void Start()
    {
        if (m_RunningOnStart) {
            Begin();
        }
    }

    void Update()
    {
        if (!m_IsRunning){
            return;
        }
        // Nothing runs while this is unassigned.
        if (m_MovementArea == null){
            return;
        }
        BlendHobbits();
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawSphere(m_AvgPosition, 0.1f);
        Gizmos.DrawLine(m_TargetPosition, m_AvgPosition);
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(m_TargetPosition, 0.1f);
        Gizmos.DrawLine(this.transform.position, m_TargetPosition);
        Gizmos.color = Color.white;
        for (int i = 0; i < targetCount; ++i) {
            EvilnessComponent target = GetTargetByIndex(i);
            if (target != null) {
                Gizmos.DrawLine(this.transform.position, target.transform.position);
            }
        }
    }
    #endregion

    #region Private methods
    private void BlendHobbits() {
        // The timer is decremented inside the test, so a new destination is picked on the first
        // frame it drops below zero.
        if ((m_Timer -= Time.deltaTime) < 0.0f) {
            float mostEvilValue =  0.0f;
            Vector2 newWanderingPos = Vector2.zero;

            // With fewer than two targets the blend point stays at the origin and evilness at 0.
            if (targetCount >= 2) {
                var hobbitOne   = GetTargetByIndex(0);
                var hobbitTwo = GetTargetByIndex(1);

                // The first target wins if it has the ring, otherwise the second. The blend runs
                // from the other target toward the winner by at least half: other at (0,0) and
                // winner at (4,0) give (2,0) for evilness 0.2 and (3,0) for 0.75.
                if (hobbitOne.HasRing) {
                    mostEvilValue = hobbitOne.evilnessValue;
                    newWanderingPos = Vector2.Lerp(hobbitTwo.transform.GetPositionXY(), hobbitOne.transform.GetPositionXY(), Mathf.Max(0.5f, mostEvilValue));
                } else {
                    mostEvilValue = hobbitTwo.evilnessValue;
                    newWanderingPos = Vector2.Lerp(hobbitOne.transform.GetPositionXY(), hobbitTwo.transform.GetPositionXY(), Mathf.Max(0.5f, mostEvilValue));   
                }
            }

            // Both lerps run from max to min with a uniform random t, so the offset radius falls
            // within [m_MinError, m_MaxError] and the next delay within [m_MinDelay, m_MaxDelay].
            float distanceError = Mathf.Lerp(m_MaxError, m_MinError, UnityEngine.Random.value);
            Vector2 finalWanderingPos = newWanderingPos;
            Vector2 error = distanceError * UnityEngine.Random.insideUnitCircle;
            finalWanderingPos += error;
            finalWanderingPos = ClampInBounds(finalWanderingPos);

            m_MaxEvilness = mostEvilValue;
            m_AvgPosition = newWanderingPos;
            m_TargetPosition = finalWanderingPos;
            m_Timer = Mathf.Lerp(m_MaxDelay, m_MinDelay, UnityEngine.Random.value);
        }

        // move
        Vector2 newPosition = this.transform.GetPositionXY();
        Vector2 deltaPosition = m_TargetPosition - this.transform.GetPositionXY();
        // Steps only while more than two frames' travel away, so the object stops short instead of
        // stepping past the point and back.
        if (deltaPosition.magnitude > 2.0f * m_Speed * Time.deltaTime) {
            Vector2 deltaDir = deltaPosition.normalized;
            newPosition += deltaDir * m_Speed * Time.deltaTime;
            this.transform.SetPositionXY(newPosition);
        } else {
            if (m_Child != null) {
                m_Child.transform.localPosition = ComputeDelta(m_IdleTime);
            }
            // Idle time advances only while stopped, so the bob continues its phase at the next
            // arrival.
            m_IdleTime += Time.deltaTime;
        }
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Returns null for any index outside the gathered list, which keeps the order
    /// FindObjectsOfType returned.
    /// </summary>
    public EvilnessComponent GetTargetByIndex(int i_Index) {
        if (i_Index < 0 || i_Index >= targetCount) {
            return null;
        }
        return m_Targets[i_Index];
    }
    
    /// <summary>
    /// Until the first pick after m_InitialDelay seconds, the object heads for the previous
    /// m_TargetPosition, which is (0,0) on the first run.
    /// </summary>
    public void Begin() {
        Internal_GatherTargets();
        Internal_SetVisible(true);
        m_Timer     = m_InitialDelay;
        m_IsRunning = true;
    }
    public void End() {
        Internal_SetVisible(false);
        m_Timer     = 0.0f;
        m_IsRunning = false;
    }

    public void SetBounds(Bounds i_Bounds) {
        m_Bounds = i_Bounds;
        m_HasValidBounds = true;
    }
    #endregion

    #region Internal methods
    /// <summary>
    /// Snapshots the EvilnessComponents present now; ones created later are not tracked until the
    /// next Begin.
    /// </summary>
    private void Internal_GatherTargets() {
        m_Targets.Clear();

        var comps = GameObject.FindObjectsOfType<EvilnessComponent>();
        if (comps == null || comps.Length == 0) {
            return;
        }
        for (int i = 0; i < comps.Length; ++i) {
            m_Targets.Add(comps[i]);
        }
    }
    private void Internal_SetVisible(bool i_Visible) {
        if (m_Renderer != null) {
            m_Renderer.enabled = i_Visible;
        }
    }

    /// <summary>
    /// Positions pass through unchanged until SetBounds has been called.
    /// </summary>
    Vector2 ClampInBounds(Vector2 i_Position) {
        if (!m_HasValidBounds) {
            return i_Position;
        }
        float x = Mathf.Clamp(i_Position.x, m_Bounds.min.x, m_Bounds.max.x);
        float y = Mathf.Clamp(i_Position.y, m_Bounds.min.y, m_Bounds.max.y);
        return new Vector2(x, y);
    }

    private Vector2 ComputeDelta(float i_Time) {
        float x = m_IdleAmplitude * Mathf.Sin(m_IdleSpeed * i_Time);
        // y equals half the amplitude times sin(2·speed·t), so the path is a figure-eight: with
        // amplitude 1, x spans -1 to 1 and y spans -0.5 to 0.5.
        float y = m_IdleAmplitude * Mathf.Sin(m_IdleSpeed * i_Time) * Mathf.Cos(m_IdleSpeed * i_Time);

        return new Vector2(x, y);
    }
    #endregion
}
