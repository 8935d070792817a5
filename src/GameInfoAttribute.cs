/// <summary>
/// Marks component types as belonging to the context named GameInfo.
/// </summary>
public sealed class GameInfoAttribute : Entitas.CodeGeneration.Attributes.ContextAttribute {

    public GameInfoAttribute() : base("GameInfo") {
    }
}
