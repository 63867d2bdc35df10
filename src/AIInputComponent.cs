/*
 * Steers a character from scripted targets instead of a player, computing a fresh direction each
 * time direction is read. SetTarget seeks one point in slot 0 and falls back to None on arrival,
 * which callers poll through Behaviour. RandomizeTargets fills ten points inside the map's game
 * area and loops through them with random pauses. Awake allocates the target array, so it must run
 * before either call.
 */
using UnityEngine;

public class AIInputComponent : InputComponent {
    #region Structures
    [SerializeField] private Map    m_Map           = null;
    /// <summary>
    /// Bounds in seconds of the random wait at each RandomMove target.
    /// </summary>
    [SerializeField] private float  m_MinPauseTime  = 0.5f;
    [SerializeField] private float  m_MaxPauseTime  = 7.5f;
    [SerializeField] private bool   m_InputEnabled  = true;
    #endregion

    #region Member variables
    private AIBehaviour m_Behaviour = AIBehaviour.None;

    private const int NumTargets = 10;
    private Vector2[] m_Targets = null;
    private int m_CurrTarget = 0;

    private float m_PauseTimer = 0.0f;
    #endregion

    #region Properties

    /// <summary>
    /// Reading this also advances the AI: a read can end a Seek or subtract one Time.deltaTime from
    /// the pause, so two reads in one frame halve the wait.
    /// </summary>
    public override Vector2 direction
    {
        get 
        { 
            if(!m_InputEnabled) return Vector2.zero; 
            if(m_Behaviour == AIBehaviour.Seek)
            {
                Vector2 posDelta = TransformUtils.GetPositionXY(this.gameObject.transform) - m_Targets[0];
                // 0.1 is compared with the squared distance, so arrival means within about 0.316
                // units.
                if(posDelta.sqrMagnitude < 0.1f)
                {
                    m_Behaviour = AIBehaviour.None;
                    // Returned once on arrival; later reads reach the None branch and return zero.
                    return Vector2.down;
                }
                else
                {
                    return AISteeringBehaviors.Seek(this.gameObject, m_Targets[0]);
                }
            }
            else if(m_Behaviour == AIBehaviour.RandomMove) 
            {
                Vector2 posDelta = TransformUtils.GetPositionXY(this.gameObject.transform) - m_Targets[m_CurrTarget];
                if(posDelta.sqrMagnitude < 0.1f)
                {
                    // At a target the result is zero until the timer goes negative. Then the index
                    // advances (9 wraps to 0), a new pause is drawn, and steering toward the next
                    // target starts in the same read.
                    m_PauseTimer -= Time.deltaTime;
                    if(m_PauseTimer < 0.0f)
                    {
                        m_CurrTarget ++;
                        if(m_CurrTarget >= NumTargets)  m_CurrTarget = 0;
                        m_PauseTimer = UnityEngine.Random.Range(m_MinPauseTime, m_MaxPauseTime);
                    }
                    else
                    {
                        return Vector2.zero;
                    }
                }
                
                return AISteeringBehaviors.Seek(this.gameObject, m_Targets[m_CurrTarget]);
            }
            else
            {
                return Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Returns false whether input is enabled or not, so this component never requests an action.
    /// </summary>
    public override bool action
    {
         get 
         { 
             if(!m_InputEnabled) return false; 

             return false; 
         }
    }

    public override bool inputEnabled
    {
        get
        {
            return m_InputEnabled;
        }
        set
        {
            m_InputEnabled = value;
        }
    }

    public AIBehaviour Behaviour
    {
        get
        {
            return m_Behaviour;
        }
    }
    #endregion

    #region Monobehaviour
    public void Awake()
    {
        m_Targets = new Vector2[NumTargets];
    }

    #endregion

    #region Public funcitons
    /// <summary>
    /// Overwrites slot 0, which RandomMove shares, and seeks it until arrival.
    /// </summary>
    public void SetTarget(Vector2 pos)
    {
        m_Behaviour = AIBehaviour.Seek;
        m_Targets[0] = pos;
    }

    /// <summary>
    /// refMap must be non-null. m_CurrTarget is not reset, so the walk resumes at its old index.
    /// </summary>
    public void RandomizeTargets(Map refMap)
    {
        m_Map = refMap;

        // Setup Target Points
        m_Behaviour = AIBehaviour.RandomMove;
        for (int i = 0; i < NumTargets; ++i)
        {
            m_Targets[i] = new Vector2(UnityEngine.Random.Range(m_Map.gameAreaBounds.min.x, m_Map.gameAreaBounds.max.x), UnityEngine.Random.Range(m_Map.gameAreaBounds.min.y, m_Map.gameAreaBounds.max.y));

            if (i > 0)
            {
                Vector2 posDelta = m_Targets[i] - m_Targets[i - 1];
                // A point within a unit of the previous one is pushed a unit further along the
                // same direction, then clamped. After (0,0), a roll of (0.3,0.4) becomes
                // (0.9,1.2), 1.5 away, though clamping can pull it back closer.
                if (posDelta.magnitude < 1.0f)
                {
                    Vector2 newPoint = m_Targets[i];
                    newPoint += posDelta.normalized;
                    newPoint.x = Mathf.Clamp(newPoint.x, m_Map.gameAreaBounds.min.x, m_Map.gameAreaBounds.max.x);
                    newPoint.y = Mathf.Clamp(newPoint.y, m_Map.gameAreaBounds.min.y, m_Map.gameAreaBounds.max.y);
                    m_Targets[i] = newPoint;
                }
            }
        }

        m_PauseTimer = UnityEngine.Random.Range(m_MinPauseTime, m_MaxPauseTime);
    }

    void OnDrawGizmos()
    {
        // m_Targets stays null until Awake, as in edit mode. Draws a 0.2-unit cross on the current
        // target and a line to it.
        if (m_Targets != null && m_Targets.Length > 0)
        {
            Gizmos.color = Color.blue;
            Vector3 wPos = m_Targets[m_CurrTarget];
            Gizmos.DrawLine((wPos + 0.1f * Vector3.left + 0.1f * Vector3.up), (wPos + 0.1f * Vector3.right + 0.1f * Vector3.down));
            Gizmos.DrawLine((wPos + 0.1f * Vector3.left + 0.1f * Vector3.down), (wPos + 0.1f * Vector3.right + 0.1f * Vector3.up));
            Gizmos.DrawLine(this.transform.position, wPos);
        }
    }
    #endregion

    public enum AIBehaviour
    {
        None,
        Seek,
        RandomMove
    }
}
