/// <summary>
/// Plays sounds by key; keep the id that PlaySound returns, because StopSound needs it.
/// </summary>
public interface ISoundService
{
    int PlaySound(string asset, bool loop = false);
    bool StopSound(int serialId);
}
