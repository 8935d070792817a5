/*
 * Caches every UnityGameFramework runtime component, plus the game's own localization extension
 * and SDK component, in static members so any script can reach them as GameEntry.X without looking
 * them up. All of them are filled in one pass in Start, by asking the framework's own GameEntry
 * registry for each component type. Until Start has run on the scene object carrying this script,
 * every member is null. Code that runs in Awake, or in a Start that happens before this one, must
 * not rely on these references. The property setters are private, so only InitBuiltinComponents
 * assigns them.
 */
using Entitas;
using GameFramework.Localization;
using UnityEngine;
using UnityGameFramework.Runtime;
using LocalizationComponent = UnityGameFramework.Runtime.LocalizationComponent;

namespace BralaVik
{
    public class GameEntry : MonoBehaviour
    {
        /// <summary>
        /// Unlike the properties below, these two are public static fields, so any code can
        /// overwrite them. They are still filled in the same pass as the built-in components.
        /// </summary>
        public static LocalizeCompExt LocalizeComponent;
        public static SdkComponent Sdk;
        
        /// <summary>
        /// 获取游戏基础组件。
        /// </summary>
        public static BaseComponent Base
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 获取配置组件。
        /// </summary>
        public static ConfigComponent Config
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取数据结点组件。
        /// </summary>
        public static DataNodeComponent DataNode
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取数据表组件。
        /// </summary>
        public static DataTableComponent DataTable
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取调试组件。
        /// </summary>
        public static DebuggerComponent Debugger
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取下载组件。
        /// </summary>
        public static DownloadComponent Download
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取实体组件。
        /// </summary>
        public static EntityComponent Entity
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取事件组件。
        /// </summary>
        public static EventComponent Event
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取有限状态机组件。
        /// </summary>
        public static FsmComponent Fsm
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取本地化组件。
        /// </summary>
        public static UnityGameFramework.Runtime.LocalizationComponent Localization
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取网络组件。
        /// </summary>
        public static NetworkComponent Network
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取对象池组件。
        /// </summary>
        public static ObjectPoolComponent ObjectPool
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取流程组件。
        /// </summary>
        public static ProcedureComponent Procedure
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取资源组件。
        /// </summary>
        public static ResourceComponent Resource
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取场景组件。
        /// </summary>
        public static SceneComponent Scene
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 获取设置组件。
        /// </summary>
        public static SettingComponent Setting
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取声音组件。
        /// </summary>
        public static SoundComponent Sound
        {
            get;
            private set;
        }

        /// <summary>
        /// 获取界面组件。
        /// </summary>
        public static UIComponent UI
        {
            get;
            private set;
        }
        
        /// <summary>
        /// 获取网络请求组件。
        /// </summary>
        public static WebRequestComponent WebRequest
        {
            get;
            private set;
        }
        
        /// <summary>
        /// Each lookup resolves by exact component type through the framework registry. The
        /// property simply holds whatever that lookup returns, so a component absent from the scene
        /// is not reported here.
        /// </summary>
        private static void InitBuiltinComponents()
        {
            Base = UnityGameFramework.Runtime.GameEntry.GetComponent<BaseComponent>();
            Config = UnityGameFramework.Runtime.GameEntry.GetComponent<ConfigComponent>();
            DataNode = UnityGameFramework.Runtime.GameEntry.GetComponent<DataNodeComponent>();
            DataTable = UnityGameFramework.Runtime.GameEntry.GetComponent<DataTableComponent>();
            Debugger = UnityGameFramework.Runtime.GameEntry.GetComponent<DebuggerComponent>();
            Download = UnityGameFramework.Runtime.GameEntry.GetComponent<DownloadComponent>();
            Entity = UnityGameFramework.Runtime.GameEntry.GetComponent<EntityComponent>();
            Event = UnityGameFramework.Runtime.GameEntry.GetComponent<EventComponent>();
            Fsm = UnityGameFramework.Runtime.GameEntry.GetComponent<FsmComponent>();
            // LocalizationComponent here is the alias from the using directive at the top, which
            // pins the Runtime type rather than the one from the imported
            // GameFramework.Localization namespace.
            Localization = UnityGameFramework.Runtime.GameEntry.GetComponent<LocalizationComponent>();
            Network = UnityGameFramework.Runtime.GameEntry.GetComponent<NetworkComponent>();
            ObjectPool = UnityGameFramework.Runtime.GameEntry.GetComponent<ObjectPoolComponent>();
            Procedure = UnityGameFramework.Runtime.GameEntry.GetComponent<ProcedureComponent>();
            Resource = UnityGameFramework.Runtime.GameEntry.GetComponent<ResourceComponent>();
            Scene = UnityGameFramework.Runtime.GameEntry.GetComponent<SceneComponent>();
            Setting = UnityGameFramework.Runtime.GameEntry.GetComponent<SettingComponent>();
            Sound = UnityGameFramework.Runtime.GameEntry.GetComponent<SoundComponent>();
            UI = UnityGameFramework.Runtime.GameEntry.GetComponent<UIComponent>();
            WebRequest = UnityGameFramework.Runtime.GameEntry.GetComponent<WebRequestComponent>();
            // LocalizeCompExt and SdkComponent are project components resolved through the same
            // registry, so they have to be registered with the framework just like the built-in
            // ones.
            LocalizeComponent = UnityGameFramework.Runtime.GameEntry.GetComponent<LocalizeCompExt>();
            Sdk = UnityGameFramework.Runtime.GameEntry.GetComponent<SdkComponent>();
        }
        
        /// <summary>
        /// Runs once, when this MonoBehaviour starts. Any other script whose Awake or Start runs
        /// earlier still sees null in every property.
        /// </summary>
        private void Start()
        {
            InitBuiltinComponents();
        }
        
    }
}
