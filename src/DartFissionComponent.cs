/*
 * Fission timing and bookkeeping: calc time, phase times, child counts, interval times, child ids
 * and the current FissionDartStatus.
 */
using Entitas;

[Game]
public class DartFissionComponent : IComponent
{
    public float CalcTime;
    public float FissionTime;
    public float RecoveryTime;
    public int FissionChildCount;
    public int RecoveryChildCount;
    public float FissionIntervalTime;
    public float RecoveryIntervalTime;
    public int[] FissionChildComponentIDs;
    public FissionDartStatus Status;
}
