/*
 * On Start, loads the appConfig asset into the static AppConfig.appConfig, adds loader and
 * font-tracker components, raises HTTP connection limits to 512, then starts the app facade.
 */
using UnityEngine;
using System.Net;

namespace LuaFramework {
    public class Main : MonoBehaviour {
        public AppConfig appConfig;

        void Start() {
            AppConfig.appConfig = Resources.Load<AppConfig>("appConfig");
            gameObject.AddComponent<LocalResLoaderImpl>();
            gameObject.AddComponent<DynamicFontTextureRebuildTracker>();
            ServicePointManager.DefaultConnectionLimit = 512;
            ServicePointManager.MaxServicePoints = 512;
            AppFacade.Instance.StartUp();   //启动游戏
        }
    }
}
