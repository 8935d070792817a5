/*
 * Holds the four Entitas contexts (game, gameInfo, input, render) behind a lazily created shared
 * instance. After building them, the constructor runs every public method marked PostConstructor,
 * which here registers the game context's entity indices by ID and by item info ID.
 */
using Entitas;
using System;
using System.Linq;
using System.Reflection;
using Entitas.CodeGeneration.Attributes;

public class Contexts : IContexts {

    /// <summary>
    /// Index names. ContextsExtensions looks the indices up by these same strings, so both sides
    /// must agree.
    /// </summary>
    public const string ID = "ID";
    public const string ItemInfo = "ItemInfo";

    public Contexts()
    {
        game = new GameContext();
        gameInfo = new GameInfoContext();
        input = new InputContext();
        render = new RenderContext();
    
        // This runs after all four contexts exist, because post constructors such as
        // InitializeEntityIndices read game.
        var postConstructors = GetType().GetMethods()
            .Where(method => Attribute.IsDefined(method, typeof(PostConstructorAttribute)));

        foreach (var postConstructor in postConstructors)
        {
            postConstructor.Invoke(this, null);
        }
    }
    
    static Contexts _sharedInstance;
    
    public static Contexts sharedInstance {
        get {
            // Created on first read. Assigning null makes the next read build a fresh set of
            // contexts.
            if(_sharedInstance == null) {
                _sharedInstance = new Contexts();
            }

            return _sharedInstance;
        }
        set {
            _sharedInstance = value;
        }
    }
    
    public GameContext game { get; set; }
    public GameInfoContext gameInfo { get; set; }
    public InputContext input { get; set; }
    public RenderContext render { get; set; }
    
    public IContext[] allContexts { get { return new IContext [] { game, gameInfo, input, render }; } }
    
    public void Reset()
    {
        var contexts = allContexts;

        for (int i = 0; i < contexts.Length; i++)
        {
            contexts[i].Reset();
        }
    }
        
        [PostConstructor]
    public void InitializeEntityIndices() {
            
            // Primary index: one entity per integer ID.
            game.AddEntityIndex(new PrimaryEntityIndex<GameEntity, int>(
                ID,
                game.GetGroup(GameMatcher.ID),
                (e, c) => ((IDComponent)c).ID
            ));
            
            game.AddEntityIndex(new EntityIndex<GameEntity, string>(
                ItemInfo,
                game.GetGroup(GameMatcher.ItemInfo),
                (e, c) => ((ItemInfoComponent)c).ID));
    }
}
