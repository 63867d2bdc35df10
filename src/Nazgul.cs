/*
 * Kills characters that have entered the trigger on its direct child named Trigger. Entering
 * characters without a Nazgul component are queued and leaving ones are removed. On each frame the
 * input component's action flag is set, the oldest queued character is killed if it is still
 * alive. A kill plays a one-shot sound, calls Die and raises onDeathEvent with this Nazgul and the
 * victim's GameObject.
 */
using System.Collections.Generic;
using UnityEngine;

public class Nazgul : MonoBehaviour
{
    [Header("Audio")]
    [SerializeField] private SfxPlayer m_SfxKill;

    private Collider2DHandle m_TriggerCollider;
    private PlayerInputComponent m_InputComponent;

    /// <summary>
    /// Characters currently inside the trigger, in entry order; index 0 is the next kill target.
    /// </summary>
    private List<Character> CharacterMetCache; // Character because Cache can contain non-orcs
    private event DeathEvent m_deathEvent;

    public event DeathEvent onDeathEvent
    {
        add { m_deathEvent += value; }
        remove { m_deathEvent -= value; }
    }

    void Awake()
    {
        Transform trigger = transform.Find("Trigger");
        m_TriggerCollider = trigger != null ? trigger.GetComponent<Collider2DHandle>() : null;
        m_InputComponent = GetComponent<PlayerInputComponent>();

        CharacterMetCache = new List<Character>();
    }

    void Update()
    {
        // A kill is attempted on every frame the action flag reads true.
        if (m_InputComponent != null && m_InputComponent.action)
        {
            TryToKillAnOrc();
        }
    }

    void OnEnable()
    {
        if (m_TriggerCollider != null)
        {
            m_TriggerCollider.onTriggerEnter2DEvent += OnOrcTriggerEnter;
            m_TriggerCollider.onTriggerStay2DEvent += OnOrcTriggerStay;
            m_TriggerCollider.onTriggerExit2DEvent += OnOrcTriggerExit;
        }
    }

    void OnDisable()
    {
        if (m_TriggerCollider != null)
        {
            m_TriggerCollider.onTriggerEnter2DEvent -= OnOrcTriggerEnter;
            m_TriggerCollider.onTriggerStay2DEvent -= OnOrcTriggerStay;
            m_TriggerCollider.onTriggerExit2DEvent -= OnOrcTriggerExit;
        }
    }

    private void OnOrcTriggerEnter(Collider2D i_Collider)
    {
        if (i_Collider == null)
        {
            return;
        }

        Character characterComponent = i_Collider.GetComponent<Character>();
        Nazgul nazgulComponent = i_Collider.GetComponent<Nazgul>();

        // Other Nazgul are never queued, so this path cannot kill one.
        if (characterComponent != null && nazgulComponent == null)
        {
            // List.Add does not check for an existing entry, so a character reported twice is
            // queued twice, and each exit removes only one occurrence.
            CharacterMetCache.Add(characterComponent);
        }
    }

    private void OnOrcTriggerStay(Collider2D i_Collider)
    {
        
    }

    private void OnOrcTriggerExit(Collider2D i_Collider)
    {
        if (i_Collider == null)
        {
            return;
        }

        Character characterComponent = i_Collider.GetComponent<Character>();
        if (characterComponent != null)
        {
            CharacterMetCache.Remove(characterComponent);
        }
    }

    public void TryToKillAnOrc()
    {
        if (CharacterMetCache.Count == 0)
        {
            return;
        }

        Character character = CharacterMetCache[0];
        // Unity's bool conversion is false for a destroyed Character, so stale entries are dropped
        // without calling Die.
        if (character)
        {
            if (!character.IsDead)
            {
                PlaySfxKill();
                character.Die();

                if (m_deathEvent != null)
                {
                    m_deathEvent(this, character.gameObject);
                }
            }
        }

        // Removed whether killed now, already dead or destroyed, so the next press moves on to the
        // next entry.
        CharacterMetCache.RemoveAt(0);
    }

    private void PlaySfxKill()
    {
        if (m_SfxKill == null)
        {
            return;
        }
        SfxPlayer instance = Instantiate(m_SfxKill);
        instance.Play();
    }
}
