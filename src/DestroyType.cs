/// <summary>
/// How an entity was destroyed; AddDestroyed and the destroyed listeners carry this value.
/// </summary>
public enum DestroyType
{
    NormalDestroy,
    BombDestroy
}
