/*
 * Carries an ad's outcome, meaning its AD_Type and whether playback succeeded; both are set once
 * in the constructor.
 */
using static BralaVik.Logic.Ad;


public class AdEventArgs : GameFramework.Event.GameEventArgs
{
    /// <summary>
    /// 获取广告事件编号。
    /// </summary>
    public static int EventId = typeof(AdEventArgs).GetHashCode();

    public AdEventArgs(AD_Type type, bool isSuccess)
    {
        this.type = type;
        this.isSuccess = isSuccess;
    }

    /// <summary>
    /// 播放广告是否成功
    /// </summary>
    public bool isSuccess
    {
        get;
        private set;
    }

    public AD_Type type
    {
        get;
        private set;
    }

    public override int Id
    {
        get { return AdEventArgs.EventId; }
    }

    public override void Clear()
    {
    }
}
