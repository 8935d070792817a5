/*
 * Marks Entitas-generated components as belonging to the "Render" context.
 */
using Entitas.CodeGeneration.Attributes;

public sealed class RenderAttribute : ContextAttribute {
    public RenderAttribute() : base("Render") {
    }
}
