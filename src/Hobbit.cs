/*
 * Holds the ring flag on the required evilness component, hands the ring to another Hobbit
 * touching its child trigger, and switches which skin object is shown. Awake caches sibling
 * components and the trigger handle; OnEnable and OnDisable subscribe to that handle's events and
 * to the character's death event. Update counts down the pass cooldown and, while the ring is
 * held, rumbles on a repeating timer. A pass needs the ring, an expired cooldown, and a receiver
 * with a Hobbit and a live Character but no ring. On death the skin reverts to the one given to
 * SetOriginalSkin.
 */
using UnityEngine;
using static Character;

[RequireComponent(typeof(EvilnessComponent))]
public class Hobbit : MonoBehaviour
{
    public enum HobbitSkinType
    {
        None,
        Hobbit_Frodo,
        Hobbit_Sam,
        Orc
    }
    [System.Serializable]
    public class HobbitSkin
    {
        public HobbitSkinType type { get { return m_Type; } }
        public GameObject root { get { return m_Root; } }

        [SerializeField] private HobbitSkinType m_Type = HobbitSkinType.Hobbit_Frodo;
        [SerializeField] private GameObject m_Root;
    }

    [Header("Graphics")]
    [SerializeField] private HobbitSkin[] m_Skins;

    [Header("Audio")]
    [SerializeField] private SfxPlayer m_SfxRingPass; 

    [Header("Data")]
    [SerializeField] private float m_RingPassCooldown = 2f;
    [SerializeField] private float m_RingRumbleCooldown = 2f;

    /// <summary>
    /// Skin restored on death. It stays None until SetOriginalSkin is called, and SetSkin ignores
    /// None, so a death before then changes nothing.
    /// </summary>
    private HobbitSkinType m_OriginalSkin = HobbitSkinType.None;
    /// <summary>
    /// Seconds left before this Hobbit may pass the ring; it is set when the Hobbit gains the ring
    /// and again after each pass.
    /// </summary>
    private float m_RingPassCooldownTimer = 0f;
    /// <summary>
    /// Seconds until the next rumble while the ring is held; it is zeroed on gaining the ring, so
    /// the first rumble comes on the next Update.
    /// </summary>
    private float m_RingRumbleCooldownTimer = 0f;
    private Collider2DHandle m_RingPassCollider;
    private EvilnessComponent m_EvilnessCmp;
    private Character m_CharacterComponent;
    private RumbleComponent m_RumbleComponent;

    public int skinCount
    {
        get
        {
            if (m_Skins == null || m_Skins.Length == 0)
            {
                return 0;
            }
            return m_Skins.Length;
        }
    }

    private event System.Action<Hobbit> m_OnRingTakenEvent;
    public event System.Action<Hobbit> onRingTakenEvent
    {
        add { m_OnRingTakenEvent += value; }    
        remove { m_OnRingTakenEvent -= value; }
    }

    void Awake()
    {
        m_EvilnessCmp = GetComponent<EvilnessComponent>();
        m_CharacterComponent = GetComponent<Character>();
        m_RumbleComponent = GetComponent<RumbleComponent>();

        // Transform.Find with a plain name looks only among direct children; without a child named
        // Trigger, no pass handlers are ever subscribed.
        Transform ringPassTrigger = transform.Find("Trigger");
        m_RingPassCollider = ringPassTrigger != null ? ringPassTrigger.GetComponent<Collider2DHandle>() : null;
    }

    void OnEnable()
    {
        if (m_RingPassCollider != null)
        {
            m_RingPassCollider.onTriggerEnter2DEvent += OnRingPassTriggerEnter;
            m_RingPassCollider.onTriggerStay2DEvent += OnRingPassTriggerStay;
            m_RingPassCollider.onTriggerExit2DEvent += OnRingPassTriggerExit;
        }
        if (m_CharacterComponent != null)
        {
            m_CharacterComponent.onDeathEvent += OnDeath;
        }
    }

    void OnDisable()
    {
        if (m_RingPassCollider != null)
        {
            m_RingPassCollider.onTriggerEnter2DEvent -= OnRingPassTriggerEnter;
            m_RingPassCollider.onTriggerStay2DEvent -= OnRingPassTriggerStay;
            m_RingPassCollider.onTriggerExit2DEvent -= OnRingPassTriggerExit;
        }
        if (m_CharacterComponent != null)
        {
            m_CharacterComponent.onDeathEvent -= OnDeath;
        }
    }

    void Update()
    {
        m_RingPassCooldownTimer = Mathf.Max(0f, m_RingPassCooldownTimer - Time.deltaTime);

        if (HasRing)
        {
            m_RingRumbleCooldownTimer = Mathf.Max(0f, m_RingRumbleCooldownTimer - Time.deltaTime);
            // Mathf.Max clamps to exactly 0f, so this equality test is reliable. With the default
            // 2-second cooldown, a rumble of intensity 0.2 and duration 0.8 starts every 2 seconds
            // while the ring is held.
            if (m_RingRumbleCooldownTimer == 0f)
            {
                Rumble(0.2f, 0.8f);
                m_RingRumbleCooldownTimer = m_RingRumbleCooldown;
            }
        }
    }

    public void SetOriginalSkin(HobbitSkinType i_OriginalSkinType)
    {
        m_OriginalSkin = i_OriginalSkinType;
    }

    public void SetSkin(HobbitSkinType i_SkinType)
    {
        // Returning early on None leaves the current skin shown rather than hiding every skin.
        if (m_Skins == null || m_Skins.Length == 0 || i_SkinType == HobbitSkinType.None)
        {
            return;
        }

        for (int i = 0; i < m_Skins.Length; ++i)
        {
            HobbitSkin skin = m_Skins[i];
            if (skin == null)
            {
                continue;
            }
            // Every matching entry is shown and every other entry is hidden; if no entry matches,
            // all skins end up hidden.
            bool newActive = (skin.type == i_SkinType);
            Internal_SetSkinActive(skin, newActive);
        }
    }

    public void Rumble(float intensity, float duration = -1f)
    {
        if (m_RumbleComponent)
        {
            m_RumbleComponent.SetRumbleIntensity(intensity, duration);
        }
    }

    public Hobbit Friend
    {
        set
        {
            m_EvilnessCmp.friend = value;
        }
    }

    public bool HasRing
    {
        get
        {
            if (m_EvilnessCmp == null)
            {
                return false;
            }
            return m_EvilnessCmp.HasRing;
        }
        set
        {
            if (m_EvilnessCmp != null)
            {
                // Compared before the write, so the event below fires only on a real change.
                bool hasRingHasChanged = (m_EvilnessCmp.HasRing != value);

                m_EvilnessCmp.HasRing = value;

                if (value == true)
                {
                    // Every gain, including a pass received from another Hobbit, restarts the pass
                    // cooldown. This keeps the receiver from handing the ring straight back when
                    // its own trigger touches the giver.
                    m_RingPassCooldownTimer = m_RingPassCooldown;
                    m_RingRumbleCooldownTimer = 0f;
                }

                // Fires on losing the ring as well as on gaining it, so one pass raises it once on
                // the giver and once on the receiver.
                if (hasRingHasChanged && m_OnRingTakenEvent != null)
                {
                    m_OnRingTakenEvent(this);
                }
            }
        }
    }

    public float Evilness
    {
        get
        {
            if (m_EvilnessCmp == null)
            {
                return 0f;
            }
            return m_EvilnessCmp.evilnessValue;
        }
    }

    private void Internal_SetSkinActive(HobbitSkin i_Skin, bool i_Active)
    {
        if (i_Skin == null)
        {
            return;
        }
        GameObject root = i_Skin.root;
        if (root == null)
        {
            return;
        }
        root.SetActive(i_Active);
    }

    private HobbitSkin Internal_GetSkinByIndex(int i_Index)
    {
        if (m_Skins == null || m_Skins.Length == 0)
        {
            return null;
        }
        // Also covers the -1 returned by Internal_GetSkinIndexByType, so an unknown type yields
        // null.
        if (i_Index < 0 || i_Index >= m_Skins.Length)
        {
            return null;
        }
        return m_Skins[i_Index];
    }

    private HobbitSkin Internal_GetSkinByType(HobbitSkinType i_SkinType)
    {
        int index = Internal_GetSkinIndexByType(i_SkinType);
        return Internal_GetSkinByIndex(index);
    }

    private int Internal_GetSkinIndexByType(HobbitSkinType i_SkinType)
    {
        if (m_Skins == null || m_Skins.Length == 0 || i_SkinType == HobbitSkinType.None)
        {
            return -1;
        }

        // Returns the first match, so a duplicated type resolves to its earliest index.
        for (int i = 0; i < m_Skins.Length; ++i)
        {
            HobbitSkin skin = m_Skins[i];
            if (skin != null && skin.type == i_SkinType)
            {
                return i;
            }
        }
        return -1;
    }

    private void Internal_PlaySfxRingPass()
    {
        if (m_SfxRingPass == null)
        {
            return;
        }
        // Each pass spawns a fresh copy of the prefab; SfxPlayer destroys that copy once playback
        // ends or when it cannot play.
        SfxPlayer instance = Instantiate(m_SfxRingPass);
        instance.Play();
    }

    private void OnDeath()
    {
        SetSkin(m_OriginalSkin);
    }

    private void OnRingPassTriggerEnter(Collider2D i_Collider)
    {
        if (i_Collider == null)
        {
            return;
        }

        // can't transfer an object that is not possessed
        if (HasRing == false)
        {
            return;
        }

        // can't transfer an object that is still on cooldown
        if (m_RingPassCooldownTimer > 0f)
        {
            return;
        }

        Hobbit hobbitComponent = i_Collider.GetComponent<Hobbit>();
        Character destCharacterComponent = i_Collider.GetComponent<Character>();

        // can't transfer an object if the destination is null or already possessed
        if (hobbitComponent == null || hobbitComponent.HasRing)
        {
            return;
        }
        // can't transfert an object if the destination isn't a valid, live character
        if (destCharacterComponent == null || destCharacterComponent.IsDead)
        {
            return;
        }

        // The giver is cleared before the receiver is set. The setter only restarts the cooldown
        // on gaining the ring, so the giver's timer is set explicitly here.
        HasRing = false;
        hobbitComponent.HasRing = true;
        m_RingPassCooldownTimer = m_RingPassCooldown;

        Internal_PlaySfxRingPass();
    }

    private void OnRingPassTriggerStay(Collider2D i_Collider)
    {
        
    }

    private void OnRingPassTriggerExit(Collider2D i_Collider)
    {
        
    }
}
