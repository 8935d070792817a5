/*
 * Each frame, rebuilds the world outline of every PathInfo entity from its local vertices,
 * rotation and current position, first advancing the rotation for RotateCW and RotateCCW types.
 */
using Entitas;
using BralaVik;
using UnityEngine;
using iSlash;

public class ShapeRotateSystem : IInitializeSystem, IExecuteSystem
{
    private Contexts _contexts;
    private IGroup<GameEntity> _moveEntities;
    private ITimeService _timeService;

    public ShapeRotateSystem(Contexts contexts, ITimeService service)
    {
        this._timeService = service;
        this._contexts = contexts;
    }
    public void Initialize()
    {
        _moveEntities = _contexts.game.GetGroup(GameMatcher.PathInfo);
    }

    public void Execute()
    {
        foreach (GameEntity entity in _moveEntities.GetEntities())
        {
            UpdatePosition(entity);
        }
    }

    private void UpdatePosition(GameEntity entity)
    {
        float angle = entity.rotate.Value;

        //计算方向 
        if (entity.pathInfo.Type == RotateType.RotateCCW ||
            entity.pathInfo.Type == RotateType.RotateCW)
        {
            // Clockwise subtracts and counter-clockwise adds. For example, a RotateValue of 30
            // with a delta of 0.1 changes the angle by 3. Other types keep their angle but still
            // get their outline recomputed, so a position change is picked up.
            angle += _timeService.DeltaTime() * entity.pathInfo.RotateValue 
                     *(entity.pathInfo.Type==RotateType.RotateCW?-1f:1f );
        }
        for (int i = 0; i < entity.mainShape.OriginVetices.Length; i++)
        {
            // The shapes array is written in place, so it must hold at least as many entries as
            // the local vertex list.
            entity.shapeInfo.shapes[i] = ShapePoint.Rotate(entity.mainShape.OriginVetices[i],angle) + entity.position.Position;
        }
        entity.ReplaceRotate(angle);
    }
}
