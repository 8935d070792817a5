/*
 * Preloads a queue of level assets one at a time through the framework resource component, keeps
 * the loaded objects by object name for lookup, and unloads them when a level ends. Callers first
 * register paths with AddCurrentLevelPreloadAsset or AddLevelCommonPreloadAsset, then call
 * StartPreLoadAsset. Each success or failure callback dequeues and loads the next path, so loads run
 * strictly in sequence and the completion callback fires once the queue is empty. mAssetNameDict
 * remembers every registered path until it is unloaded, and whether it survives UnloadLevel. The
 * unload methods derive the object name from each path's file name.
 */
using System;
using System.Collections.Generic;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;
using UnityGameFramework.Runtime;

namespace BralaVik
{
    /// <summary>
    /// 游戏战斗资源
    /// </summary>
    public class GameBattleResource
    {
        /// <summary>
        /// Holds loaded objects keyed by UnityEngine.Object.name, not by path. If two paths load
        /// objects with the same name, only the first one is kept.
        /// </summary>
        private Dictionary<string, UnityEngine.Object> mAssetDict = new Dictionary<string, UnityEngine.Object>();
        /// <summary>
        /// Maps each registered path to true for level-common assets and false for current-level
        /// ones. Its count is also the total used to compute preload progress.
        /// </summary>
        private Dictionary<string, bool> mAssetNameDict = new Dictionary<string, bool>();
        private Queue<string> mPreloadAssetQueue = new Queue<string>();
        /// <summary>
        /// The single shared instance; the private constructor stops anyone else from creating one.
        /// </summary>
        public static GameBattleResource BattleResource = new GameBattleResource();
        
        private OnPreloadProgress onPreloadProgress;
        private OnPreloadComplete onPreloadComplete;
        
        public delegate void OnPreloadProgress(float progress);

        public delegate void OnPreloadComplete();

        private GameBattleResource()
        {
        }

        /// <summary>
        /// A path that is already registered is ignored. It is neither queued twice nor switched
        /// between common and current-level by a later call.
        /// </summary>
        private void AddPreloadAsset(string asset, bool isLevelCommon)
        {
            if (!mAssetNameDict.ContainsKey(asset))
            {
                mPreloadAssetQueue.Enqueue(asset);
                mAssetNameDict.Add(asset, isLevelCommon);
            }
        }
        
        /// <summary>
        /// 资源不需要提前卸载、等关卡结束时，一次性卸载
        /// </summary>
        /// <param name="asset"></param>
        public void AddCurrentLevelPreloadAsset(string asset)
        {
            AddPreloadAsset(asset, false);
        }
        
        /// <summary>
        /// 需要重复使用、为了效率不用每局释放的预加载资源
        /// </summary>
        /// <param name="asset"></param>
        public void AddLevelCommonPreloadAsset(string asset)
        {
            AddPreloadAsset(asset, true);
        }
        
        public void StartPreLoadAsset(OnPreloadProgress onProgress, OnPreloadComplete onComplete)
        {
            onPreloadProgress = onProgress;
            onPreloadComplete = onComplete;
            // Starts the chain. If the queue is empty, the completion callback fires immediately
            // and synchronously.
            PreloadAsset();
        }

        /// <summary>
        /// Each call loads at most one asset. LoadAssetSuccess calls back into this method, which
        /// walks the queue until it is empty.
        /// </summary>
        private void PreloadAsset()
        {
            if (mPreloadAssetQueue.Count > 0)
            {
                var prefabPath = mPreloadAssetQueue.Dequeue();
                LoadAsset(prefabPath);
            }
            else
            {
                if (onPreloadComplete != null)
                {
                    onPreloadComplete(); 
                }
            }
        }

        /// <summary>
        /// Unloads only the entries marked false. Name derivation example:
        /// Assets/GameMain/UI/Skins/Knife.prefab puts lastIndexOf at the slash before Knife and
        /// point at the final dot, so Substring yields Knife, which must match the loaded object's
        /// name. A path with no dot makes the length negative, and Substring throws.
        /// </summary>
        public void UnloadLevel()
        {
            foreach (var asset in new List<KeyValuePair<string, bool>>(mAssetNameDict))
            {
                if (asset.Value == false)
                {
                    // 获取路径中的资源名
                    int lastIndexOf = asset.Key.LastIndexOf("/");
                    int point = asset.Key.LastIndexOf(".");
                    string assetName = asset.Key.Substring(lastIndexOf+1, point - lastIndexOf - 1);
                    RemoveAsset(assetName);
                    mAssetNameDict.Remove(asset.Key);
                }
            }
        }

        public void UnloadAllLevel()
        {
            foreach (var asset in mAssetNameDict)
            {
                int lastIndexOf = asset.Key.LastIndexOf("/");
                int point = asset.Key.LastIndexOf(".");
                string assetName = asset.Key.Substring(lastIndexOf+1, point - lastIndexOf - 1);
                RemoveAsset(assetName);
            }

            // Clearing the registry after freeing everything lets the same paths be registered and
            // queued again for the next preload.
            mAssetNameDict.Clear();
        }

        /// <summary>
        /// Public, so a direct call loads an asset outside the queue. Its success callback still
        /// stores the result and advances the queue.
        /// </summary>
        public void LoadAsset(string prefabPath)
        {
            // "Assets/GameMain/UI/Skins/Knife.prefab"
            GameEntry.Resource.LoadAsset(prefabPath, 
                new LoadAssetCallbacks(LoadAssetSuccess, LoadAssetFailure, LoadAssetUpdate));
        }

        /// <summary>
        /// Logs and goes on with the queue, so a failed asset is left out (GetAsset returns null
        /// for it) and the completion callback still fires.
        /// </summary>
        private void LoadAssetFailure(string assetName, LoadResourceStatus status, string errorMessage, object userData)
        {
            Log.Error(assetName);
            PreloadAsset();
        }

        private void LoadAssetSuccess(string assetName, object asset, float duration, object userdata)
        {
            UnityEngine.Object tempAsset = (UnityEngine.Object) asset;
            // Stored under the object's own name, which is the key GetAsset and the unload methods
            // look up.
            AddAsset(tempAsset.name, tempAsset);
            PreloadAsset();
        }

        public void LoadAssetUpdate(string assetName, float progress, object userData)
        {
            Log.Info(string.Format("{0}----{1}", assetName, progress));

            int assetTotalCount = mAssetNameDict.Count;
            int countDown = mPreloadAssetQueue.Count;

            if (onPreloadProgress != null)
            {
                // Computes finished assets plus the current one's fraction, divided by all
                // registered paths. The current asset was already dequeued before loading.
                // Example: 4 registered, with the first asset half loaded, leaves 3 queued and
                // gives (4 - 3 + 0.5) / 4 = 0.375.
                float progressReal = (assetTotalCount - countDown + progress) / (assetTotalCount * 1.0f);
                onPreloadProgress(progressReal);
            }
        }

        private void AddAsset(string assetName, UnityEngine.Object obj)
        {
            if (!HasAsset(assetName))
            {
                mAssetDict.Add(assetName, obj);
            }
        }

        /// <summary>
        /// 从预加载资源列表中获取资源
        /// </summary>
        /// <param name="assetName">资源名，prefab名</param>
        /// <returns></returns>
        public UnityEngine.Object GetAsset(string assetName)
        {
            // Returns null for names that were never loaded, including assets whose load failed.
            if (HasAsset(assetName))
            {
                return mAssetDict[assetName];
            }

            return null;
        }

        /// <summary>
        /// Unloads through the resource component and forgets the entry. Names that are not held
        /// are ignored.
        /// </summary>
        public void RemoveAsset(string assetName)
        {
            if (HasAsset(assetName))
            {
                var obj = mAssetDict[assetName];
                GameEntry.Resource.UnloadAsset(obj);
                mAssetDict.Remove(assetName);
            }
        }

        public void ClearAsset()
        {
            // Iterates over a copy of the keys because RemoveAsset deletes from mAssetDict during
            // the loop.
            foreach (var assetName in new List<string>(mAssetDict.Keys))
            {
                RemoveAsset(assetName);
            }
            // The registry is cleared too, so the same paths can be registered and queued again.
            mAssetDict.Clear();
            mAssetNameDict.Clear();
        }

        public bool HasAsset(String assetName)
        {
            return mAssetDict.ContainsKey(assetName);
        }
    }
}
