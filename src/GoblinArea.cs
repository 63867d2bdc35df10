/*
 * Fills this object's BoxCollider2D area with m_NumGoblins goblins as soon as it wakes. Each
 * goblin is a randomly picked prefab placed at a uniform random point in the collider's world
 * bounds at Z 0, parented under this object.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
public class GoblinArea : MonoBehaviour
{
    [SerializeField] Goblin[] m_Prefabs = null;
    [SerializeField] int m_NumGoblins = 50;

    BoxCollider2D m_Collider = null;

    private void Awake()
    {
        m_Collider = GetComponent<BoxCollider2D>();

        // No goblin to spawn
        if(m_Prefabs.Length == 0) { return; }

        for (int i = 0; i < m_NumGoblins; i++)
        {
            // The int overload of Random.Range excludes the upper bound, so every array index can
            // be picked.
            int goblinsIndex = Random.Range(0, m_Prefabs.Length);
            Goblin goblin = m_Prefabs[goblinsIndex];
            // A null slot skips that iteration without retrying, so fewer than m_NumGoblins may
            // spawn.
            if (goblin != null)
            {
                float fraction_x = Random.Range(0f, 1f);
                float fraction_y = Random.Range(0f, 1f);

                // Same interpolation as the controller's spawns: min + width × fraction.
                float x = (m_Collider.bounds.max.x - m_Collider.bounds.min.x) * fraction_x + m_Collider.bounds.min.x;
                float y = (m_Collider.bounds.max.y - m_Collider.bounds.min.y) * fraction_y + m_Collider.bounds.min.y;

                Vector3 spawnPoint = new Vector3(x, y, 0);

                // Parenting keeps every spawned goblin under this area in the hierarchy.
                Instantiate(goblin, spawnPoint, Quaternion.identity, transform);
            }
        }
    }
}
