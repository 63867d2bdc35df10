using UnityEngine;

/// <summary>
/// A character's input: the direction it moves in and whether it acts, from a pad or from the AI.
/// </summary>
public abstract class InputComponent : MonoBehaviour
{
    public abstract Vector2 direction { get; }

    public abstract bool action { get; }

    public abstract bool inputEnabled { get; set; }
}
