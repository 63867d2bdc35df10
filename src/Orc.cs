using UnityEngine;

/// <summary>
/// Adding an Orc in the editor also adds an AIInputComponent.
/// </summary>
[RequireComponent(typeof(AIInputComponent))]
public class Orc : MonoBehaviour
{
    private InputComponent m_InputComponent;

    void Awake()
    {
        m_InputComponent = GetComponent<InputComponent>();
    }
}
