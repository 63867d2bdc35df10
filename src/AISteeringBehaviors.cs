using UnityEngine;

public static class AISteeringBehaviors
{
    /// <summary>
    /// The unit direction from the object toward the target.
    /// </summary>
    public static Vector2 Seek(GameObject i_GameObject, Vector2 i_Target)
    {
        return (i_Target - i_GameObject.transform.GetPositionXY()).normalized;
    }
}
