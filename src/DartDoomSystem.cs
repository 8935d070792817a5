/*
 * Runs the timer of each doom dart through three states, one step per frame at most. In Normal it
 * waits until ExplodeTime. It then switches to Beeping and stops the dart from moving. Once the
 * beep deadline passes it moves to WillExplode, where it spawns a burst effect and child darts and
 * marks the dart destroyed.
 */
using Entitas;
using static BralaVik.Logic;
using UnityEngine;

public class DartDoomSystem : IInitializeSystem, IExecuteSystem
{
    private readonly Contexts contexts;
    
    private GameContext _context;
    private IGroup<GameEntity> _booms;
    private ITimeService _timeService;
    private ILevelDataService _levelDataService;
    public DartDoomSystem(Contexts contexts, ITimeService timeService, ILevelDataService levelDataService)
    {
        this.contexts = contexts;
        _context = contexts.game;
        _timeService = timeService;
        _levelDataService = levelDataService;
    }

    public void Initialize()
    {
        _booms = _context.GetGroup(GameMatcher.DartDoom);
    }

    private void CreatChild(GameEntity entity)
    {
        // Both values are read from the level data as strings and parsed with int.Parse, so a
        // missing or non-numeric entry throws. A count of zero spawns no children.
        var count = int.Parse(_levelDataService.GetDartParam(entity.dartInfo.TableID, "ChildCount")); 
        var childId = int.Parse(_levelDataService.GetDartParam(entity.dartInfo.TableID, "ChildTableID")); 
        for (var i = 0; i < count; i++)
        {
            DartCreatorUtility.CreateDartChild(entity,childId, 2);
        }
    }

    public void Execute()
    {
        foreach (GameEntity entity in _booms.GetEntities())
        {
            DartDoomComponent dartDoom = entity.dartDoom;
            switch (dartDoom.Status)
            {
                case DoomDartStatus.Normal:
                    if (_timeService.CurTime() - dartDoom.ExplodeTime >= 0)
                    {
                        dartDoom.Status = DoomDartStatus.Beeping;
                        // ElapsedExplodeTime holds a beep duration up to this point and becomes an
                        // absolute deadline here. Example: a stored 0.5 at a current time of 10
                        // gives a deadline of 10.5.
                        dartDoom.ElapsedExplodeTime += _timeService.CurTime();
                        if (entity.isDartMove)
                        {
                            entity.isDartMove = false;
                        }
                    }
                    break;
                case DoomDartStatus.Beeping:
                    if (_timeService.CurTime() - dartDoom.ElapsedExplodeTime >= 0)
                    {
                        dartDoom.Status =  DoomDartStatus.WillExplode;
                    }
                    break;
                case DoomDartStatus.WillExplode:
                    
                    // The dart stays in the group in WillExplode until cleanup destroys it, so
                    // this guard keeps the burst and the children to a single spawn.
                    if (!entity.hasDestroyed)
                    {
                        RenderEntity render = contexts.render.CreateEntity();
                        render.AddAsset("P_SplitDart_Brust");
                        render.AddPosition(entity.position.Position);
                        render.AddDestroyFrame(2);
                    
                    
                        CreatChild(entity);
                        entity.AddDestroyed(DestroyType.NormalDestroy);
                    }
                    break;
            }
        }
    }
}
