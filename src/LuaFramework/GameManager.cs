/*
 * Starts the Lua framework. On Awake it keeps its object across scene loads, initialises config
 * and CSV data, turns off screen sleep and sets the frame rate, then runs a coroutine that
 * prepares resources before the Lua VM starts. CheckExtractResource runs up to two CopyFiles
 * passes: it extracts from StreamingAssets when WithResIn is set and no files.txt exists yet, then
 * updates from MsgUrl in update mode. The two share the copyFailed flag, which stops the run
 * before OnResourceInited. Progress and errors reach the loading UI through SendMessage, and
 * Restart closes the VM and reruns the same check.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 初始化阶段
    /// </summary>
    public enum eInitStat
    {
        Extract,    //解包资源
        Update,     //更新资源
        Inited,     //资源就绪
        Error,      //出错
    }

    public class GameManager : Manager
    {
        void Awake()
        {
            Init();
        }

        void Init()
        {
            DontDestroyOnLoad(gameObject);
            EngineConfig.Instance.Init();
            Singleton<CSVLoadMgr>.Instance.PreCsvLoad();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = EngineConfig.Instance.GameFrameRate;
            StartCoroutine(CheckExtractResource());
        }

        /// <summary>
        /// 资源在包内时解包到数据目录, 更新模式时从 MsgUrl 更新, 然后初始化
        /// </summary>
        public IEnumerator CheckExtractResource()
        {
            string dataPath = Util.DataPath;
            // Cleared at the start of each run, so a failure from an earlier run does not block a
            // later one started by Restart.
            copyFailed = false;
            // CopyFiles writes files.txt only after every file is copied, so its presence marks a
            // finished extraction; an interrupted extraction is redone on the next start.
            if (EngineConfig.Instance.WithResIn && !File.Exists(dataPath + "files.txt"))
                yield return CopyFiles(Application.streamingAssetsPath + "/", dataPath, eInitStat.Extract);
            // TrimEnd plus "/" turns both "x/res" and "x/res/" into "x/res/" before "files.txt" is
            // appended.
            if (!copyFailed && EngineConfig.Instance.UpdateMode && EngineConfig.Instance.MsgUrl.Length > 0)
                yield return CopyFiles(EngineConfig.Instance.MsgUrl.TrimEnd('/') + "/", dataPath, eInitStat.Update);
            // 解包或更新出错: 停在加载界面的出错提示 (请重启游戏重试)
            if (copyFailed)
                yield break;
            OnResourceInited();
        }

        /// <summary>
        /// A coroutine can't return a value, so CopyFiles reports failure through this field, which
        /// CheckExtractResource reads after each pass.
        /// </summary>
        bool copyFailed;

        /// <summary>
        /// 按 files.txt (每行 "文件|md5") 把文件从源目录或网址复制到数据目录
        /// </summary>
        IEnumerator CopyFiles(string from, string to, eInitStat stat)
        {
            // The read runs as a Task, and WaitUntil checks it once per frame so the main thread
            // keeps rendering.
            Task<string> list = ReadText(from + "files.txt");
            yield return new WaitUntil(() => list.IsCompleted);
            // The error progress tells the UI which stage failed, 1 for update and 0 for extract;
            // UpdateInitProgress sends it to ShowError as an int.
            if (list.IsFaulted) { copyFailed = true; UpdateInitProgress(eInitStat.Error, stat == eInitStat.Update ? 1 : 0); yield break; }
            Directory.CreateDirectory(to);
            // Splitting on both '\n' and '\r' with RemoveEmptyEntries handles CRLF line endings
            // and blank lines.
            string[] files = list.Result.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < files.Length; i++)
            {
                // The name is the text before the first '|'; a line without '|' is used whole.
                string name = files[i].Split('|')[0];
                Task<byte[]> file = ReadBytes(from + name);
                yield return new WaitUntil(() => file.IsCompleted);
                if (file.IsFaulted) { copyFailed = true; UpdateInitProgress(eInitStat.Error, stat == eInitStat.Update ? 1 : 0); yield break; }
                // Names may contain folders, so each file's directory is created before it is
                // written.
                Directory.CreateDirectory(Path.GetDirectoryName(to + name));
                File.WriteAllBytes(to + name, file.Result);
                // Progress is the fraction of files done; with 4 files it reports 0.25, 0.5, 0.75
                // and 1.
                UpdateInitProgress(stat, (i + 1f) / files.Length);
            }
            File.WriteAllText(to + "files.txt", list.Result);
        }

        static readonly HttpClient http = new HttpClient();
        /// <summary>
        /// Any path containing "://" is fetched with the shared HttpClient; anything else is read
        /// from the local file system.
        /// </summary>
        static Task<string> ReadText(string path) => path.Contains("://") ? http.GetStringAsync(path) : File.ReadAllTextAsync(path);
        static Task<byte[]> ReadBytes(string path) => path.Contains("://") ? http.GetByteArrayAsync(path) : File.ReadAllBytesAsync(path);

        /// <summary>
        /// 报告初始化进度: 解包和更新的进度与出错交给加载界面 (Loading)
        /// </summary>
        public void UpdateInitProgress(eInitStat stat, float progress = 1f)
        {
            Debug.Log("UpdateInitProgress " + stat + " " + progress);
            // Inited maps to no method, so it is only logged and nothing is sent.
            string method = stat == eInitStat.Extract ? "UpdateProgess" : stat == eInitStat.Update ? "DownloadProgess" : stat == eInitStat.Error ? "ShowError" : null;
            if (method == null) return;
            object value = stat == eInitStat.Error ? (object)(int)progress : progress;
            // Distinct makes each GameObject receive the message once even if it has several
            // MonoBehaviours; DontRequireReceiver allows objects that lack the method.
            foreach (GameObject go in FindObjectsOfType<MonoBehaviour>().Select(mb => mb.gameObject).Distinct())
                go.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// 资源初始化结束
        /// </summary>
        public void OnResourceInited()
        {
            UpdateInitProgress(eInitStat.Inited);
            Debug.Log("OnResourceInited");
            // The Lua VM starts only here, after resources are in the data directory.
            AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).InitStart();
        }

        /// <summary>
        /// 重启: 关闭 Lua 虚拟机, 再重新初始化
        /// </summary>
        public void Restart()
        {
            StartCoroutine(RestartLua());
        }

        IEnumerator RestartLua()
        {
            // Closing first lets LuaManager.InitStart build a new LuaState when the resource check
            // finishes again.
            yield return CloseLuaVM();
            yield return CheckExtractResource();
        }

        /// <summary>
        /// 关闭 Lua 虚拟机; 等一帧, 不在 Lua 的调用之中关闭
        /// </summary>
        public IEnumerator CloseLuaVM()
        {
            // Waiting one frame lets a call that came from Lua return before its VM is disposed.
            yield return null;
            AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).Close();
        }
    }
}
