/*
 * Instantiates view prefabs for entities and links each view back to its entity and context.
 * LoadAsset always parents the new object under the controller's parent transform, while
 * LoadMainAsset picks a container from the entity's components. Both log the asset name and
 * rethrow when instantiation, the IView lookup or Link fails.
 */
using UnityEngine;
using GameFramework;
using static BralaVik.GameBattleResource;

public class ResourceService : IResourceService
{

    private Transform _parent;

    //Main,Obstacle，Edge，Dart 实体要加入ShapeContainer
    //1、碰撞残片在原来的容器内
    //2、场景编辑器节点内是固定死的，运行时无法修改了
    //3、Main，Obstacle，Edge，Dart 的父级为_mainContaier
    private Transform _mainContaier;

    //Obstacle 实体要加入_obstacleInShape
    //1、碰撞使障碍物闪烁
    //2、障碍物的闪烁在删除过程不需要做任何处理
    private Transform _obstacleInShape;

    //Edge 实体要加入_edgeInShape
    //1、碰撞使障碍物闪烁
    //2、障碍物的闪烁在删除过程不需要做任何处理
    private Transform _edgeInShape;

    //Dart 实体要加入_dartInShape
    //1、飞镖在传送是，会接触到担心被删除
    //2、飞镖被砍中是否一定掉落，Main长宽高内
    //3、安装在当前父级层级下保证击落飞镖的正确性
    private Transform _dartInShape;
    

    /// <summary>
    /// The container transforms are read from the controller once and kept for every later load.
    /// </summary>
    public ResourceService(GameController controller) {
        _parent = controller.gameObject.transform.parent;
        _mainContaier = controller.ShapeContainer;
        _obstacleInShape = controller.ObstacleInShape;
        _edgeInShape = controller.EdgeInShape;
        _dartInShape = controller.DartInShape;
    }

    //注意:entity是IEntity 接口类型
    public void LoadAsset(Entitas.IContext context, Entitas.IEntity entity, string value) {
        Object main = BattleResource.GetAsset(value);
        try {
            var s= ((GameObject)Object.Instantiate(main, _parent)).GetComponent<IView>();
            s.Link(entity, context);
        } catch(System.Exception) {
            Log.Error("load falied asset : {0}", value);
            // A bare throw rethrows the original exception, with its stack trace, after the log
            // line.
            throw;
        }
        
    }

    public void LoadMainAsset(Entitas.IContext context, Entitas.IEntity entity, string value) {
        Object main = BattleResource.GetAsset(value);
        // A null entity stays null through the cast and is logged without anything being
        // instantiated; an entity of another type throws InvalidCastException here, outside the
        // try.
        GameEntity gameEntity = (GameEntity)entity;
        if (gameEntity == null) {
            Log.Error("load falied asset : {0}", value);
            return;
        }
        try {
            IView view;
            // The first matching rule wins: main shape, then iron-edge obstacles, then bound
            // obstacles, then darts, and otherwise the parent. An iron-edge obstacle that is also
            // bound therefore goes to the edge container.
            if (gameEntity.isMainInfo) {
                //main 要和切割的残片严格处理在同一parent 目录下
                view = ((GameObject)Object.Instantiate(main, _mainContaier)).GetComponent<IView>();
            } else if (gameEntity.hasObstacleInfo && gameEntity.obstacleInfo.Info.Type == ObstacleType.IronEdge) {
                view = ((GameObject)Object.Instantiate(main, _edgeInShape)).GetComponent<IView>();
            } else if (gameEntity.hasObstacleInfo && gameEntity.obstacleInfo.Info.Bind) {
                view = ((GameObject)Object.Instantiate(main, _obstacleInShape)).GetComponent<IView>();
            } else if(gameEntity.hasDartInfo) {
                view = ((GameObject)Object.Instantiate(main, _dartInShape)).GetComponent<IView>();
            } else {
                view = ((GameObject)Object.Instantiate(main, _parent)).GetComponent<IView>();
            }
            view.Link(entity, context);
        } catch (System.Exception) {
            Log.Error("load falied asset : {0}", value);
            throw;
        }
    }
}
