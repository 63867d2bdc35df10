/*
 * Moves a 2D character from its InputComponent direction each frame. Update passes that direction
 * to SetMovementDirection, which sets the Rigidbody2D velocity and sends facing and speed to the
 * animators on this object and its children. Die can run only once: it turns input off, tips the
 * object over and raises onDeathEvent.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
[RequireComponent(typeof(InputComponent))]
public class Character : MonoBehaviour
{
    // Animator
    private static int s_Animator_XAxes = Animator.StringToHash("XAxes");
    private static int s_Animator_YAxes = Animator.StringToHash("YAxes");
    private static int s_Animator_Speed = Animator.StringToHash("Speed");

    [Header("Movement")]
    [SerializeField]
    private float m_MaxSpeed = 1.0f;

    private Animator[] m_Animators;
    private Rigidbody2D m_RigidBody2D;
    private InputComponent m_InputComponent;

    private bool m_IsDead;

    #region Events

    private event System.Action m_OnDeathEvent;
    public event System.Action onDeathEvent
    {
        add { m_OnDeathEvent += value; }
        remove { m_OnDeathEvent -= value; }
    }

    #endregion Events

    private void Awake()
    {
        // Passing true also collects animators on inactive children; SetFloatOnAnimators skips any
        // that are not active and enabled when it is called.
        m_Animators = GetComponentsInChildren<Animator>(true);
        m_RigidBody2D = GetComponent<Rigidbody2D>();
        m_InputComponent = GetComponent<InputComponent>();

        m_IsDead = false;
    }

    private void Update()
    {     
        Vector2 Direction = m_InputComponent.direction;

        // Input shorter than 0.05 is kept as it is, so it gives a slow drift rather than full
        // speed. Longer input is scaled to length 1, so (3,4) becomes (0.6,0.8) and moves at
        // m_MaxSpeed.
        if (Direction.magnitude > 0.05f)
        {
            Direction.Normalize();
        }
        SetMovementDirection(Direction);
    }

    public bool IsDead
    {
        get
        {
            return m_IsDead;
        }
    }

    public void Die()
    {
        // This guard stops a second Die call from rotating the object again or raising the event
        // again.
        if (m_IsDead)
        {
            return;
        }
        m_InputComponent.inputEnabled = false;
        transform.Rotate(0f, 0f, 90f);
        m_IsDead = true;
        if (m_OnDeathEvent != null)
        {
            m_OnDeathEvent.Invoke();
        }
    }

    private void SetMovementDirection(Vector2 InDirection)
    {
        m_RigidBody2D.velocity = InDirection * m_MaxSpeed;

        float Speed = InDirection.magnitude;
        // The axes are written only while moving, so the animators keep the last facing when the
        // character stops, while Speed drops to 0.
        if (Speed > Mathf.Epsilon)
        {
            SetFloatOnAnimators(s_Animator_XAxes, InDirection.x);
            SetFloatOnAnimators(s_Animator_YAxes, InDirection.y);
        }
        SetFloatOnAnimators(s_Animator_Speed, Speed);
    }

    private void SetFloatOnAnimators(int i_Id, float i_Value)
    {
        if (m_Animators == null || m_Animators.Length == 0)
        {
            return;
        }
        for (int i = 0; i < m_Animators.Length; ++i)
        {
            Animator animator = m_Animators[i];
            if (animator == null || !animator.isActiveAndEnabled)
            {
                continue;
            }
            animator.SetFloat(i_Id, i_Value);
        }
    }
}
