/*
 * Extension methods that read or write a Transform's world position as a 2D vector on the XY, XZ
 * or YZ plane. For a null transform, the getters return Vector2.zero and the setters do nothing.
 */
using UnityEngine;

public static class TransformUtils
{
    public static Vector2 GetPositionXY(this Transform i_Transform)
    {
        if (i_Transform == null)
        {
            return Vector2.zero;
        }
        Vector3 position = i_Transform.position;
        return new Vector2(position.x, position.y);
    }

    public static Vector2 GetPositionXZ(this Transform i_Transform)
    {
        if (i_Transform == null)
        {
            return Vector2.zero;
        }
        Vector3 position = i_Transform.position;
        // On the XZ plane, world x maps to the vector's x and world z to its y, so position
        // (1,2,5) reads as (1,5).
        return new Vector2(position.x, position.z);
    }

    public static Vector2 GetPositionYZ(this Transform i_Transform)
    {
        if (i_Transform == null)
        {
            return Vector2.zero;
        }
        Vector3 position = i_Transform.position;
        return new Vector2(position.y, position.z);
    }

    public static void SetPositionXY(this Transform i_Transform, Vector2 i_Vector2)
    {
        if (i_Transform == null)
        {
            return;
        }
        // The axis outside the plane keeps its current value, so the object moves only within that
        // plane.
        Vector3 position = new Vector3(i_Vector2.x, i_Vector2.y, i_Transform.position.z);
        i_Transform.position = position;
    }

    public static void SetPositionXZ(this Transform i_Transform, Vector2 i_Vector2)
    {
        if (i_Transform == null)
        {
            return;
        }
        // For example, SetPositionXZ((3,4)) on position (1,2,5) gives (3,2,4).
        Vector3 position = new Vector3(i_Vector2.x, i_Transform.position.y, i_Vector2.y);
        i_Transform.position = position;
    }

    public static void SetPositionYZ(this Transform i_Transform, Vector2 i_Vector2)
    {
        if (i_Transform == null)
        {
            return;
        }
        // The vector's x is written to world y and its y to world z.
        Vector3 position = new Vector3(i_Transform.position.x, i_Vector2.x, i_Vector2.y);
        i_Transform.position = position;
    }
}
