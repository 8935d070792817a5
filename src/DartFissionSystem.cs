/*
 * Runs each fission dart through a Normal, Fission, Recovery cycle, with CalcTime as the absolute
 * time of the next step. In Fission it spawns one child per interval and records its ID until the
 * preallocated ID array is full. In Recovery it recalls one child per interval by adding a
 * recovery component, which DartFissionChildMoveSystem then moves home. Once every child has been
 * recalled, the next fission time is set and the state returns to Normal.
 */
using System;
using Entitas;
using static BralaVik.Logic;

public class DartFissionSystem : IExecuteSystem
{
    private GameContext _context;
    private ITimeService _timeService;
    private GameEntity[] entitys;

    public DartFissionSystem(GameContext context, ITimeService timeService)
    {
        _context = context;
        _timeService = timeService;
    }

    public void Execute()
    {
        entitys = _context.GetEntities(GameMatcher.DartFission);
        foreach (GameEntity entity in entitys)
        {
            DartFissionComponent dardFission = entity.dartFission;
            switch (dardFission.Status)
            {
                case FissionDartStatus.Normal:
                    if (_timeService.CurTime() - dardFission.CalcTime >= 0)
                    {
                        // Both counters restart at zero, so the ID array is filled and recalled
                        // from index 0 each cycle.
                        dardFission.FissionChildCount = 0;
                        dardFission.RecoveryChildCount = 0;
                        dardFission.Status = FissionDartStatus.Fission;
                    }

                    break;
                case FissionDartStatus.Fission:
                    if (_timeService.CurTime() - dardFission.CalcTime >= 0)
                    {
                        // With an empty ID array the dart stays in Fission and this continue moves
                        // straight on to the next entity.
                        if ( dardFission.FissionChildComponentIDs.Length == 0)
                        {
                            continue;
                        }
                        var childId = Sharpes.GetDardData(entity.dartInfo.TableID).GetIntParam("ChildTableID");
                        var id = DartCreatorUtility.CreateDartChild(entity,childId, 2).iD.ID;
                        dardFission.CalcTime = _timeService.CurTime() + dardFission.FissionIntervalTime;
                        // FissionChildCount is the write index into the preallocated array.
                        // Example: with length 3, the third spawn makes the count 3 and switches
                        // to Recovery with a deadline of now plus RecoveryTime.
                        dardFission.FissionChildComponentIDs[dardFission.FissionChildCount] = id;
                        dardFission.FissionChildCount++;
                        if (dardFission.FissionChildCount == dardFission.FissionChildComponentIDs.Length)
                        {
                            dardFission.CalcTime = _timeService.CurTime() + dardFission.RecoveryTime;
                            dardFission.Status = FissionDartStatus.Recovery;
                        }
                        
                        entity.ReplaceDartEffect("EffectSplit");
                    }

                    break;
                case FissionDartStatus.Recovery:

                    // DartFissionChildDestorySystem can shorten FissionChildComponentIDs and lower
                    // FissionChildCount when a child is destroyed before being recalled, so the
                    // length compared here can change between frames.
                    if (dardFission.RecoveryChildCount == dardFission.FissionChildComponentIDs.Length)
                    {
                        //已经全部回收
                        dardFission.CalcTime = _timeService.CurTime() + dardFission.FissionTime;
                        dardFission.Status = FissionDartStatus.Normal;
                    }
                    else
                    {
                        if (_timeService.CurTime() - dardFission.CalcTime >= 0)
                        {
                            // Children are recalled in the order they were spawned, indexed by
                            // RecoveryChildCount.
                            var child = _context.GetEntityWithID(dardFission.FissionChildComponentIDs[dardFission.RecoveryChildCount]);  
                            child.AddDartFissionRecovery(-1);
                            dardFission.CalcTime = _timeService.CurTime() + dardFission.RecoveryIntervalTime;
                            dardFission.RecoveryChildCount++;
                            entity.ReplaceDartEffect("EffectRecycle");
                        }
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
