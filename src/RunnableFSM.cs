/*
 * Abstract MonoBehaviour base whose subclasses must supply StartFSM and fsmReturnedEvent.
 */
using UnityEngine;

public abstract class RunnableFSM : MonoBehaviour, IRunnableFSM
{
    public abstract event OnFsmReturn fsmReturnedEvent;
    public abstract void StartFSM();
}
