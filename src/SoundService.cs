using GameFramework;
using BralaVik;
using static BralaVik.GameBattleXmlData;

public class SoundService : ISoundService
{
    public SoundService() {}

    /// <summary>
    /// Play Sound
    /// </summary>
    /// <param name="asset"></param>
    /// <param name="loop"></param>
    /// <returns></returns>
    public int PlaySound(string asset, bool loop = false) {
        return GameSoundManager.Instance.PlayUISound(asset, loop);
    }

    /// <summary>
    /// Stop Play Sound
    /// </summary>
    /// <param name="serialId"></param>
    /// <returns></returns>
    public bool StopSound(int serialId)
    {
        return GameSoundManager.Instance.CloseSound(serialId);
    }
}
