/// <summary>
/// Why a round ended: time ran out, the Nazguls killed the ring-bearer or every hobbit, or they
/// spent their kill budget on an orc.
/// </summary>
public enum GameControllerGameOverReason
{
    EndTime,
    NazgulKill,
    NazgulFailed
}
