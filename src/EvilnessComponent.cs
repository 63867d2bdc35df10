/*
 * Keeps an evilness value that stays within 0..1 and changes each frame with the distance to a
 * friend component, between the GameStarted call and the GameEnded call. With the ring the value
 * rises; without it the value falls at half that rate. Every write goes through
 * Internal_SetEvilnessValue, so the property, Awake and HasRing are all clamped.
 */
using UnityEngine;

public class EvilnessComponent : MonoBehaviour
{
    [Header("Behavior logic")]
    
    [SerializeField]
    private bool m_HasRing;

    [SerializeField]
    [Range(0, 1)]
    private float m_StartingEvilnessValue;

    [SerializeField]
    [Range(1, 15)]
    private float m_ProximityMultiplier = 1;

    [SerializeField]
    private EvilnessComponent m_Friend;

    private float m_EvilnessValue;

    private bool m_GameStarted;
    private bool m_GameEnded;

    #region Properties

    public float evilnessValue
    {
        get { return m_EvilnessValue; }
		set { Internal_SetEvilnessValue(value); }
	}

    public Hobbit friend
    {
        set { Internal_SetFriend(value.GetComponent<EvilnessComponent>()); }
    }

    public bool HasRing
    {
        get { return m_HasRing; }
        set
        {
            m_HasRing = value;
            if (value == false)
            {
                // Each assignment of false cuts the value to 80%, even if HasRing was already
                // false; 0.5 becomes 0.4.
                Internal_SetEvilnessValue(evilnessValue * 0.8f);
            }
        }
    }

    #endregion Properties

    private void Awake()
    {
        Internal_SetEvilnessValue(m_StartingEvilnessValue);
    }

    private void Update()
    {
        if (m_GameStarted && !m_GameEnded && m_Friend != null)
        {
            Vector2 distanceVector = transform.position - m_Friend.transform.position;
            // The proximity factor is 1 at distance 0, 0 at 17 units, and negative beyond 17,
            // which reverses the drift. At 8.5 units it is 1 - 72.25/289 = 0.75. With deltaTime
            // 0.02 and multiplier 1, the value then rises by 0.00015 with the ring or falls by
            // 0.000075 without it.
            float evilness = m_EvilnessValue + (UnityEngine.Time.deltaTime * m_ProximityMultiplier * (1 - distanceVector.sqrMagnitude / (17*17)) / 100) * (m_HasRing ? 1 : -0.5f);
            Internal_SetEvilnessValue(evilness);
        }
    }

    public void GameStarted()
    {
        if (m_GameStarted)
        {
            return;
        }
        m_GameStarted = true;
    }

    public void GameEnded()
    {
        // A GameEnded call made before GameStarted is ignored.
        if (!m_GameStarted)
        {
            return;
        }
        if (m_GameEnded)
        {
            return;
        }
        m_GameEnded = true;
    }

    private void Internal_SetEvilnessValue(float i_Value)
    {
        float ClampedValue = Mathf.Clamp01(i_Value);
        m_EvilnessValue = ClampedValue;
    }

    private void Internal_SetFriend(EvilnessComponent friend)
    {
        m_Friend = friend;
    }
}
