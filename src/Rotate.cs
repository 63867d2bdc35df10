/*
 * Spins the object about its local z axis at minus 10 degrees per second.
 */
using UnityEngine;

public class Rotate : MonoBehaviour
{
    private float m_RotationSpeed = 10;

    void Update()
    {
        transform.Rotate(new Vector3(0, 0, -m_RotationSpeed) * Time.deltaTime, Space.Self);
    }
}
