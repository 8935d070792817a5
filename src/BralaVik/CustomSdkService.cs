/*
 * Implements the SDK service interfaces on Android by forwarding calls through JNI to the current
 * Unity activity. The constructor fetches that activity and registers the listener GameObject's
 * name with it. Ad, analytics, notification and test-server calls each invoke a Java method on the
 * activity, but only when the activity reference is non-null. Product requests are answered
 * locally from the DRShop table, and many interface members, such as banners, subscriptions and
 * payment, are empty.
 */
using GameFramework.Sound;
using BralaVik;
using LitJson;
using UnityEngine;
using static BralaVik.Utility;

namespace BralaVik
{
    public class CustomSdkService : ISdkService, IAdSdkService, IPaySdkService, IAnalyticsSdkService
    {
        /// <summary>
        /// The running activity; every Java method named in the calls below must exist on that
        /// activity's class.
        /// </summary>
        private AndroidJavaObject sdkController;

        public CustomSdkService(GameObject gameObject)
        {
            GameFramework.Log.Info("初始化SDK............................");
            var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            // Reads UnityPlayer's static currentActivity field, which is the running Android
            // activity.
            this.sdkController = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            // This registration runs during construction, so Java has the listener name as soon as
            // the service exists.
            SetListenerGameObject(gameObject.name);
        }

        public void SetListenerGameObject(string gameobject)
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("setListenerObject", gameobject);
            }
        }

        #region 广告
        public void ShowInterstitialAD()
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("showAD");
            }
        }

        public void ShowRewardVideo()
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("showRewardAd");
            }
        }

        public void UseTestServer()
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("useTestServer");
            }
        }

        public void AddTestDevice(string deviceId)
        {
        }

        public bool IsInterstitialReady()
        {
            if (this.sdkController != null)
            {
                // The readiness checks are synchronous Java calls that return a boolean; without
                // the activity, both report that the ad is not ready.
                return this.sdkController.Call<bool>("isRewardInterstitial");
            }
            return false;
        }

        public bool IsRewardVideoReady()
        {
            if (this.sdkController != null)
            {
                return this.sdkController.Call<bool>("isRewardVideo");
            }
            return false;
        }

        public void ShowBottomADBannar(string pos)
        {
        }

        public void HiddenBottomADBannar()
        {
        }

        public void ShowNativeADBannar(string pos)
        {
        }

        public void HiddenNativeADBannar()
        {
        }

        public void ShowInGameAD(string param)
        {
        }

        public void HiddenInGameAD()
        {
        }

        public void HideAllADs()
        {
        }

        #endregion

        #region 内购
        public string GetPayConfig()
        {
            // Returns the Java method's string unchanged.
            string str = this.sdkController.Call<string>("getPayConfig");
            return str;
        }

        /// <summary>
        /// Both argument arrays are ignored. Each DRShop row becomes one JSON object with
        /// productId, price and localizedTitle, and the resulting array is passed straight to
        /// GameEntry.Sdk.onRequestProducts.
        /// </summary>
        public void RequestProducts(string[] list, string[] subsList)
        {
            DRShop[] dRShops = GameEntry.DataTable.GetDataTable<DRShop>().GetAllDataRows();

            JsonData jsonData = new JsonData();

            for (int i = 0; i < dRShops.Length; i++)
            {
                DRShop drShop = dRShops[i];
                JsonData itemData = new JsonData();
                itemData["productId"] = drShop.WebItemID;
                // The price is sent as a string built from RmbPrice.
                itemData["price"] = drShop.RmbPrice.ToString();
                itemData["localizedTitle"] = drShop.Name;
                jsonData.Add(itemData);
            }

            GameEntry.Sdk.onRequestProducts(jsonData.ToJson());
        }

        public void QuerySubsProducts(string[] list)
        {
        }

        public void SupportSubs()
        {
        }

        public void PayForProduct(string pInfo, bool subs)
        {
        }

        public void ConsumePurchase(string purchaseData, bool subs)
        {
        }

        #endregion

        #region 埋点
        public void SetUserId(string id)
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("setUser", id);
            }
        }

        public void SetUserProperty(string key, string value)
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("setUserProperty", key, value);
            }
        }

        /// <summary>
        /// The event payload is passed on as a JSON string under the given event key.
        /// </summary>
        public void SendEvent(string key, string json)
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("sendEvent", key, json);
            }
        }

        public void SendPurchaseEvent(double price, string currencyCode, string json)
        {
        }

        #endregion

        #region 基础信息
        /// <summary>
        /// Prefers the id saved under Constant.SaveData.UserId and falls back to
        /// SystemInfo.deviceUniqueIdentifier; the fallback is not saved.
        /// </summary>
        private string CreateUserId()
        {
            var userId = string.Empty;

            if (SaveData.instance.KeyExists(Constant.SaveData.UserId))
                userId = SaveData.instance.Load<string>(Constant.SaveData.UserId);
            else
                userId = SystemInfo.deviceUniqueIdentifier;

            return userId;
        }
        #endregion
        #region 通知
        /// <summary>
        /// Turns notifications on and off through the activity's openNotify and closeNotify
        /// methods.
        /// </summary>
        public void EnableNotification(){
            if (this.sdkController != null)
            {
                this.sdkController.Call("openNotify");
            }
        }
        public void DisEnableNotification()
        {
            if (this.sdkController != null)
            {
                this.sdkController.Call("closeNotify");
            }
        }
        #endregion
    }
}
