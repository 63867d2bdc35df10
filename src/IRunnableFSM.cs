public interface IRunnableFSM
{
    event OnFsmReturn fsmReturnedEvent;
    void StartFSM();
}
