using UnityEngine;

/// <summary>
/// Raised by a Nazgul when it kills a character.
/// </summary>
public delegate void DeathEvent(Nazgul i_Nazgul, GameObject i_Killed);
