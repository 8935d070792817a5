/// <summary>
/// A game component holding a single TutorialInfo step.
/// </summary>
[Game]
public class TutorialStepComponent : Entitas.IComponent
{
    public TutorialInfo Info;
}
