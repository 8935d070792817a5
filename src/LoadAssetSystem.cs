/*
 * Loads the asset named by an entity's Asset component when Asset is added in the game, render or
 * gameInfo context. The loader is chosen by comparing the entity's context name: game entities go
 * through LoadMainAsset, and render and gameInfo entities go through LoadAsset with their own
 * context. An entity whose context name matches none of the three is skipped.
 */
using System.Collections.Generic;
using Entitas;

public class LoadAssetSystem : MultiReactiveSystem<IViewEntity, Contexts>, IInitializeSystem
{
	private readonly Contexts _contexts;
	private readonly IResourceService _resourceService;

    public LoadAssetSystem(Contexts contexts, IResourceService resourceService) : base(contexts)
	{
		_contexts = contexts;
		_resourceService = resourceService;
    }

    public void Initialize()
	{
	}
	
	protected override void Execute(List<IViewEntity> entities) {
		foreach (var e in entities)
		{
		    if (e.contextInfo.name == _contexts.render.contextInfo.name)
		    {
			    _resourceService.LoadAsset(_contexts.render,e, ((IAssetEntity)e).asset.AssetName);
		    }
		    else if (e.contextInfo.name == _contexts.game.contextInfo.name)
		    {
			    _resourceService.LoadMainAsset(_contexts.game,e,((IAssetEntity)e).asset.AssetName);
		    }
		    else if (e.contextInfo.name == _contexts.gameInfo.contextInfo.name)
		    {
			    _resourceService.LoadAsset(_contexts.gameInfo, e, ((IAssetEntity)e).asset.AssetName);
		    }
        }
	}

	protected override bool Filter(IViewEntity entity) {
		// Asset is checked again because the component may have been removed between collection
		// and execution.
		return ((IAssetEntity)entity).hasAsset;
	}

	protected override ICollector[] GetTrigger (Contexts contexts) {
		return new ICollector[]{
			contexts.game.CreateCollector(GameMatcher.Asset),
			contexts.render.CreateCollector(RenderMatcher.Asset),
			contexts.gameInfo.CreateCollector(GameInfoMatcher.Asset)
		};
	}
}
