/*
 * Alternates entities that have both MainShape and ShapeHurt between Normal and Hurt phases, using
 * the time service clock, and mirrors the current phase in an EffectStatus flag. Normal lasts
 * IntervalTime and Hurt lasts Duration. A zero for either value leaves the entity in Hurt
 * permanently.
 */
using System;
using Entitas;

public class ShapeHurtSystem : IInitializeSystem, IExecuteSystem
{
    private GameContext _context;
    private ILogService _logService;
    private ITimeService _timeService;
    private IGroup<GameEntity> entitys;

    public ShapeHurtSystem(GameContext context)
    {
        this._context = context;
        this._logService = Services.Singleton.LogService;
        this._timeService = Services.Singleton.TimeService;
    }
    public void Initialize()
    {
        this.entitys = _context.GetGroup(GameMatcher.AllOf(GameMatcher.MainShape, GameMatcher.ShapeHurt));
    }

    public void Execute()
    {
        foreach(GameEntity entity in entitys.GetEntities())
        {
            // The permanent Hurt case replaces EffectStatus only when it is missing or false, so
            // later frames raise no further replace events.
            if (entity.shapeHurt.Duration==0||entity.shapeHurt.IntervalTime==0)
            {
                if (!entity.hasEffectStatus || !entity.effectStatus.Status)
                {
                    entity.ReplaceEffectStatus(true);
                    entity.shapeHurt.Status = ObstacleStatus.Hurt;
                }    
                continue;
            }
            
            // ShapeHurt fields are written in place without a Replace call, so only the
            // EffectStatus replacement notifies listeners.
            var shapeHurtComponent = entity.shapeHurt;
            switch (shapeHurtComponent.Status)
            {
                case ObstacleStatus.Normal:
                    // Both checks are strict. For example, with StartTime 10 and interval 3, Hurt
                    // begins on the first frame after 13. StartTime is then reset to that frame's
                    // time, and Normal returns once more than Duration has passed.
                    if (_timeService.CurTime() - shapeHurtComponent.StartTime > shapeHurtComponent.IntervalTime)
                    {
                        shapeHurtComponent.StartTime = _timeService.CurTime();
                        shapeHurtComponent.Status = ObstacleStatus.Hurt;
                        _logService.Debug("enter hurt mode, time : {0}...", _timeService.CurTime());
                        entity.ReplaceEffectStatus(true);
                    }
                    break;
                case ObstacleStatus.Hurt:
                    if (_timeService.CurTime() - shapeHurtComponent.StartTime > shapeHurtComponent.Duration)
                    {
                        shapeHurtComponent.StartTime = _timeService.CurTime();
                        shapeHurtComponent.Status = ObstacleStatus.Normal;
                        _logService.Debug("enter normal mode...{0}...", _timeService.CurTime());
                        entity.ReplaceEffectStatus(false);
                    }
                    break;
                // Any status other than Normal or Hurt throws.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
