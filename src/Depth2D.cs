/*
 * After each frame's updates, sets z to y times a static factor of 1, so screen height decides
 * depth order.
 */
using UnityEngine;

public class Depth2D : MonoBehaviour {

    private void LateUpdate() {
        float x = transform.position.x;
        float y = transform.position.y;
        float z = y * s_Y_To_Z_Factor;
        transform.position = new Vector3(x,y,z);
    }

    private static float s_Y_To_Z_Factor = 1.0f;
}
