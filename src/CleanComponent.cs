/*
 * Field-less flag component in the Input context; its presence alone carries meaning.
 */
using Entitas;

[Input]
public class CleanComponent : IComponent
{
}
