// Stand-in for GameFramework's asset-load callbacks and UnityGameFramework.Runtime's
// ResourceComponent. Assets load from the editor asset paths ("Assets/...") through
// UnityEditor.AssetDatabase.LoadAssetAtPath; a load asked for on one frame completes in the
// component's Update of a later frame (update callback with progress 1, then success, or failure
// when the asset database answers null). Unloading keeps nothing to free.
using System.Collections.Generic;
using GameFramework;
using GameFramework.Resource;
using UnityEngine;

namespace GameFramework.Resource
{
    public enum LoadResourceStatus
    {
        NotExist,
    }

    public delegate void LoadAssetSuccessCallback(string assetName, object asset, float duration, object userData);

    public delegate void LoadAssetFailureCallback(string assetName, LoadResourceStatus status, string errorMessage, object userData);

    public delegate void LoadAssetUpdateCallback(string assetName, float progress, object userData);

    public sealed class LoadAssetCallbacks
    {
        public LoadAssetCallbacks(LoadAssetSuccessCallback loadAssetSuccessCallback, LoadAssetFailureCallback loadAssetFailureCallback = null, LoadAssetUpdateCallback loadAssetUpdateCallback = null)
        {
            LoadAssetSuccessCallback = loadAssetSuccessCallback;
            LoadAssetFailureCallback = loadAssetFailureCallback;
            LoadAssetUpdateCallback = loadAssetUpdateCallback;
        }

        public LoadAssetSuccessCallback LoadAssetSuccessCallback
        {
            get;
            private set;
        }

        public LoadAssetFailureCallback LoadAssetFailureCallback
        {
            get;
            private set;
        }

        public LoadAssetUpdateCallback LoadAssetUpdateCallback
        {
            get;
            private set;
        }
    }
}

namespace UnityGameFramework.Runtime
{
    public sealed class ResourceComponent : GameFrameworkComponent
    {
        private sealed class LoadRequest
        {
            public string AssetName;
            public LoadAssetCallbacks Callbacks;
            public object UserData;
            public int Frame;
        }

        private readonly List<LoadRequest> m_Requests = new List<LoadRequest>();

        public void LoadAsset(string assetName, LoadAssetCallbacks loadAssetCallbacks, object userData = null)
        {
            if (string.IsNullOrEmpty(assetName) || loadAssetCallbacks == null)
            {
                throw new GameFrameworkException("Asset name or load asset callbacks is invalid.");
            }

            m_Requests.Add(new LoadRequest { AssetName = assetName, Callbacks = loadAssetCallbacks, UserData = userData, Frame = Time.frameCount });
        }

        public void UnloadAsset(object asset)
        {
            // The asset database keeps its templates and placeholders; there is nothing to free.
        }

        /// <summary>
        /// The one place assets are read (the UI component uses it too).
        /// </summary>
        internal static Object LoadFromAssetDatabase(string assetName)
        {
            return UnityEditor.AssetDatabase.LoadAssetAtPath(assetName, typeof(Object));
        }

        private void Update()
        {
            foreach (LoadRequest request in m_Requests.ToArray())
            {
                // Loads asked for this frame (also from a callback below) complete on a later one.
                if (request.Frame >= Time.frameCount || !m_Requests.Remove(request))
                {
                    continue;
                }

                LoadAssetCallbacks callbacks = request.Callbacks;
                if (callbacks.LoadAssetUpdateCallback != null)
                {
                    callbacks.LoadAssetUpdateCallback(request.AssetName, 1f, request.UserData);
                }

                Object asset = LoadFromAssetDatabase(request.AssetName);
                if (asset != null)
                {
                    if (callbacks.LoadAssetSuccessCallback != null)
                    {
                        callbacks.LoadAssetSuccessCallback(request.AssetName, asset, 0f, request.UserData);
                    }

                    continue;
                }

                string errorMessage = string.Format("Can not load asset '{0}'.", request.AssetName);
                if (callbacks.LoadAssetFailureCallback != null)
                {
                    callbacks.LoadAssetFailureCallback(request.AssetName, LoadResourceStatus.NotExist, errorMessage, request.UserData);
                }
                else
                {
                    Log.Error(errorMessage);
                }
            }
        }
    }
}
