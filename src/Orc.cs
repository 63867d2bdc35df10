using UnityEngine;

/// <summary>
/// Adding an Orc in the editor also adds an InputSystem.
/// </summary>
[RequireComponent(typeof(InputSystem))]
public class Orc : MonoBehaviour
{
    private InputSystem m_InputComponent;

    void Awake()
    {
        m_InputComponent = GetComponent<InputSystem>();
    }
}
