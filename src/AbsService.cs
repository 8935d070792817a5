/// <summary>
/// Base for services that react to battle state changes and are torn down through Destroy.
/// </summary>
public abstract class AbsService
{
    public virtual void OnStateInfo(BattleState State) { }
	public abstract void Destroy();
}
