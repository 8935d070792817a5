/*
 * Abstract share SDK base; the protected constructor lets only subclasses create instances.
 */
namespace BralaVik
{
    /// <summary>
    /// 分享SDK实现。
    /// </summary>
    public abstract class ShareSDKImpl
    {
        protected ShareSDKImpl()
        {

        }
    }
}
