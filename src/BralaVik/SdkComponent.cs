/*
 * Connects the game to an ads, analytics and in-app purchase SDK through an ISdkService built in
 * Awake. Outgoing calls show ads, report ready state, send events as JSON and start purchases, and
 * the methods prefixed with "on" take results back in. Ad results become AdEventArgs fired on
 * GameEntry.Event with the current Ad.instance.Type. Product data runs through onConfigData, then
 * RequestProducts, then onRequestProducts, which refills Shop.
 */
using GameFramework;
using LitJson;
using static BralaVik.Logic;
using System.Collections.Generic;
using System;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    public class SdkComponent : GameFrameworkComponent
    {
        /// <summary>
        /// Null until Awake. The ad methods check for null; the event, property, purchase and
        /// notification methods do not.
        /// </summary>
        private ISdkService sdkService;
        private EventComponent mEventComponent;

        public SdkComponent()
        {
        }

        /// <summary>
        /// The service is built here rather than in Start, so other components can use it from
        /// their own Start.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            sdkService = new CustomSdkService(gameObject);
        }

        private void Start()
        {
            mEventComponent = GameEntry.Event;
        }

        public void UseTestServer()
        {
        }

        public void ShowInterstitialAD()
        {
            if (sdkService != null)
            {
                sdkService.ShowInterstitialAD();
            }
        }

        /// <summary>
        /// Ad.instance.VideoCounteractInterstitial goes up on every call, even when no service
        /// exists.
        /// </summary>
        public void ShowRewardAD()
        {
            if (sdkService != null)
            {
                sdkService.ShowRewardVideo();
            }

            Ad.instance.VideoCounteractInterstitial += 1;
        }

        /// <summary>
        /// Both ready checks return false rather than throw when no service exists.
        /// </summary>
        public bool IsInterstitialReady()
        {
            if (sdkService != null)
            {
                return sdkService.IsInterstitialReady();
            }
            return false;
        }

        public bool IsRewardVideoReady()
        {
            if (sdkService != null)
            {
                return sdkService.IsRewardVideoReady();
            }
            return false;
        }

        /// <summary>
        /// With no service, this and the SendEvent overloads throw NullReferenceException.
        /// </summary>
        public void SetUserProperty(string key, string val)
        {
            sdkService.SetUserProperty(key, val);
        }

        /// <summary>
        /// Each overload packs its key-value pairs into a dictionary and sends it as one JSON
        /// object: SendEvent("level_end", "level", 3, "win", true) sends {"level":3,"win":true}.
        /// Keys must be distinct and non-null, because Dictionary.Add throws ArgumentException on a
        /// repeated key and ArgumentNullException on null.
        /// </summary>
        public void SendEvent(string eventName, string key, object val)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(key, val);
            string jsonStr = JsonMapper.ToJson(param);
            sdkService.SendEvent(eventName, jsonStr);
        }

        public void SendEvent(string eventName, string key, object val, string key1, object val1)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(key, val);
            param.Add(key1, val1);
            string jsonStr = JsonMapper.ToJson(param);
            sdkService.SendEvent(eventName, jsonStr);
        }

        public void SendEvent(string eventName, string key, object val, string key1, object val1, string key2,
            object val2)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(key, val);
            param.Add(key1, val1);
            param.Add(key2, val2);
            string jsonStr = JsonMapper.ToJson(param);
            sdkService.SendEvent(eventName, jsonStr);
        }

        public void SendEvent(string eventName, string key, object val, string key1, object val1, string key2,
            object val2, string key3, object val3)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(key, val);
            param.Add(key1, val1);
            param.Add(key2, val2);
            param.Add(key3, val3);
            string jsonStr = JsonMapper.ToJson(param);
            sdkService.SendEvent(eventName, jsonStr);
        }

        public void SendEvent(string eventName, string key, object val, string key1, object val1, string key2,
            object val2, string key3, object val3, string key4, object val4)
        {
            Dictionary<string, object> param = new Dictionary<string, object>();
            param.Add(key, val);
            param.Add(key1, val1);
            param.Add(key2, val2);
            param.Add(key3, val3);
            param.Add(key4, val4);
            string jsonStr = JsonMapper.ToJson(param);
            sdkService.SendEvent(eventName, jsonStr);
        }

        /// <summary>
        /// Values are strings and stay JSON strings, so a level of 3 is sent as {"level":"3"}, not
        /// as a number.
        /// </summary>
        public void SendEvent(string eventName, Dictionary<string, string> param)
        {
            string jsonStr = JsonMapper.ToJson(param);
            sdkService.SendEvent(eventName, jsonStr);
        }

        /// <summary>
        /// Sends the order as a JSON object with productId, time, name and a groupIndex of "0",
        /// plus one fixed field. The time value holds only the seconds part of the local clock, 0
        /// to 59.
        /// </summary>
        public void pay(string id, string name)
        {
            Dictionary<string, string> param = new Dictionary<string, string>();
            param.Add("productId", id);
            param.Add("time", DateTime.Now.Second.ToString());
            param.Add("name", name);
            param.Add("groupIndex", "0");
            param.Add("xx", "xxxxxxxxxxxxx");
            sdkService.PayForProduct(JsonMapper.ToJson(param), false);
        }

        public void onInterstitialCompleted()
        {
            Log.Info("---------------------[----][插屏广告]播放成功，类型：{0}---------------------", Ad.instance.Type);
            GameEntry.Event.Fire(this, new AdEventArgs(Ad.instance.Type, true));
        }

        public void onRewardVideoReady()
        {
        }

        public void onRewardVideoCompleted()
        {
            Log.Info("---------------------[----][激励广告]播放成功，类型：{0}---------------------", Ad.instance.Type);

            // The count is raised before the event fires, so listeners already see the new reward
            // play count.
            Ad.instance.AddRewardPlayCount();

            GameEntry.Event.Fire(this, new AdEventArgs(Ad.instance.Type, true));
        }

        public void onRewardVideoFailed()
        {
            Log.Info("---------------------[----][激励广告]播放失败，类型：{0}---------------------", Ad.instance.Type);
            GameEntry.Event.Fire(this, new AdEventArgs(Ad.instance.Type, false));
        }

        public void onBannerLoaded()
        {
        }

        public void onConfigCompleted()
        {
        }

        //应用内支付回调  非订阅商品
        public void onPaySucces(string json)
        {
        }

        public void onPayonPayFailed(string json)
        {
        }

        public void onPayCancel()
        {
        }


        //应用内商品信息回调
        public void onConfigData(string json)
        {
            // Expects a JSON object whose inAppProductInfo array lists entries with a string
            // payId: {"inAppProductInfo":[{"payId":"a"},{"payId":"b"}]} requests products a and b.
            JsonData jd = JsonMapper.ToObject(json);
            JsonData infoJD = jd["inAppProductInfo"];
            // Anything other than an array ends the call without requesting products.
            if (!infoJD.IsArray) return;
            int length = infoJD.Count;
            string[] productIDs = new string[length];
            for (int i = 0; i < length; i++)
            {
                JsonData productJD = infoJD[i];
                string payId = (string)productJD["payId"];
                productIDs[i] = payId;
            }

            // The second list is always empty here.
            sdkService.RequestProducts(productIDs, new string[0]);
        }

        public void onRequestProducts(string json)
        {
            Log.Info("--------------------> RequestProducts : {0} <--------------------", json);
            // The response must be a top-level JSON array of objects with string productId, price
            // and localizedTitle.
            JsonData jd = JsonMapper.ToObject(json);
            int length = jd.Count;
            // Clears first, so the shop holds exactly this response; an empty array leaves the
            // shop empty.
            Shop.ClearShopData();
            for (int i = 0; i < length; i++)
            {
                JsonData productJD = jd[i];
                string productID = (string)productJD["productId"];
                string price = (string)productJD["price"];
                string localizedTitle = (string)productJD["localizedTitle"];
                // ShopData takes the title before the price.
                ShopData data = new ShopData(productID, localizedTitle, price);
                Shop.AddShopData(data);
            }
        }

        //内购商品信息回调
        public void onQuerySubsProducts(string json)
        {
        }


        public void onQuerySubsProducts()
        {
        }


        //订单上传失败回调
        public void onOrderUploadedFailed()
        {
        }

        /// <summary>
        /// Both notification methods log first, then forward to the service.
        /// </summary>
        public void EnableNotification()
        {
            Log.Info("--------------------> EnableNotification <--------------------");
            sdkService.EnableNotification();
        }

        public void DisEnableNotification()
        {
            Log.Info("--------------------> DisEnableNotification <--------------------");
            sdkService.DisEnableNotification();
        }
    }
}
