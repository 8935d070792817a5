/*
 * Combines the ad, pay and analytics contracts with a switch to turn notifications on and off.
 */
namespace BralaVik
{
    public interface ISdkService : IAdSdkService, IPaySdkService, IAnalyticsSdkService
    {
        void EnableNotification();
        void DisEnableNotification();
    }
}
