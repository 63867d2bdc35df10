/*
 * Drives controller rumble for the nazguls from how close the two hobbits are. Each frame it finds
 * the smallest squared distance among hobbit pairs in which either one has the ring. That distance
 * is mapped to an intensity between 0 and m_MaxRumbleIntensity and sent to every registered
 * nazgul's RumbleComponent. Hobbits and nazguls arrive through AddHobbit/AddNazgul from the
 * spawning code, and disabling the component zeroes the rumble.
 */
using UnityEngine;
using System.Collections.Generic;

public class HobbitNearnessDetectionManager : MonoBehaviour
{
    /// <summary>
    /// Compared with a squared distance, so 4 means rumble starts when the hobbits are within 2
    /// units.
    /// </summary>
    [SerializeField] private float m_MinSqrNearnessToRumble = 4.0f;
    [SerializeField] private float m_MaxRumbleIntensity = 0.8f;

    private List<Nazgul> m_Nazguls = new List<Nazgul>();
    private List<Hobbit> m_Hobbits = new List<Hobbit>();

    public void AddNazgul(Nazgul i_Nazgul)
    {
        m_Nazguls.Add(i_Nazgul);
    }

    public void AddHobbit(Hobbit i_Hobbit)
    {
        m_Hobbits.Add(i_Hobbit);
    }

    private void OnDisable()
    {
        for (int nazgulIndex = 0; nazgulIndex < m_Nazguls.Count; nazgulIndex++)
        {
            Nazgul nazgul = m_Nazguls[nazgulIndex];
            if (nazgul == null)
            {
                continue;
            }

            RumbleComponent nazgulRumbleComponent = nazgul.GetComponent<RumbleComponent>();
            if (nazgulRumbleComponent != null)
            {
                // Zeroing here keeps pads from holding their last intensity after this manager
                // stops updating.
                nazgulRumbleComponent.SetRumbleIntensity(0.0f, -1.0f);
            }
        }   
    }

    private void Update()
    {
        // If no pair qualifies, this stays float.MaxValue and the intensity computed below is 0.
        float minSqrNearness = float.MaxValue;

        for (int i = 0; i < m_Hobbits.Count; i++)
        {
            Hobbit thisHobbit = m_Hobbits[i];
            if (thisHobbit == null)
            {
                continue;
            }

            EvilnessComponent thisHobbitEvilnessComponent = thisHobbit.GetComponent<EvilnessComponent>();
            if (thisHobbitEvilnessComponent == null)
            {
                continue;
            }

            for (int o = i + 1; o < m_Hobbits.Count; o++)
            {
                Hobbit otherHobbit = m_Hobbits[o];
                if (otherHobbit == null)
                {
                    continue;
                }

                EvilnessComponent otherHobbitEvilnessComponent = otherHobbit.GetComponent<EvilnessComponent>();
                if (otherHobbitEvilnessComponent == null)
                {
                    continue;
                }

                // Only pairs involving the ring bearer count; two hobbits without the ring never
                // cause rumble.
                if (thisHobbitEvilnessComponent.HasRing || otherHobbitEvilnessComponent.HasRing)
                {
                    // Subtracting the Vector3 positions and assigning the result to a Vector2
                    // drops Z, so only planar distance counts.
                    Vector2 dist = thisHobbit.transform.position - otherHobbit.transform.position;
                    float sqrMagnitude = dist.sqrMagnitude;
                    if (minSqrNearness > sqrMagnitude)
                    {
                        minSqrNearness = sqrMagnitude;
                    }
                }
            }
        }

        // Inverted range: a squared distance of 4 or more gives 0 and 0 gives 1. A squared
        // distance of 1 gives 0.75, which times the 0.8 maximum makes 0.6.
        float rumbleIntensityFraction = Mathf.InverseLerp(m_MinSqrNearnessToRumble, 0.0f, minSqrNearness);
        float rumbleIntensity = Mathf.Lerp(0.0f, m_MaxRumbleIntensity, rumbleIntensityFraction);

        for (int nazgulIndex = 0; nazgulIndex < m_Nazguls.Count; nazgulIndex++)
        {
            Nazgul nazgul = m_Nazguls[nazgulIndex];
            if (nazgul == null)
            {
                continue;
            }

            RumbleComponent nazgulRumbleComponent = nazgul.GetComponent<RumbleComponent>();
            if (nazgulRumbleComponent != null)
            {
                // Every nazgul gets the same intensity, recomputed each frame.
                nazgulRumbleComponent.SetRumbleIntensity(rumbleIntensity, -1.0f);
            }
        }
    }
}
