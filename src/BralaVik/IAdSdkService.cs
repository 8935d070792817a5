/*
 * Declares ad calls: ready checks for interstitial and reward video ads, show/hide pairs for
 * banner, native and in-game ads, test-server and test-device setup, and HideAllADs to clear all
 * of them.
 */
namespace BralaVik
{
    public interface IAdSdkService
    {
        void ShowInterstitialAD();

        void UseTestServer();
        void AddTestDevice(string deviceId);

        bool IsInterstitialReady();

        bool IsRewardVideoReady();

        void ShowBottomADBannar(string pos);
        void HiddenBottomADBannar();

        void ShowNativeADBannar(string pos);
        void HiddenNativeADBannar();

        void ShowInGameAD(string param);
        void HiddenInGameAD();
        
        void ShowRewardVideo();

        void HideAllADs();
    }
}
