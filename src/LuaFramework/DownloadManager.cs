/*
 * Downloads a game's resource set from a server into the local data directory, driven from Lua.
 * DownloadToPath records the URL, folder name and two Lua callbacks, then starts the
 * OnUpdateResource coroutine. That coroutine fetches the files.txt manifest, compares each listed
 * file's MD5 with the local copy, and downloads missing or changed files one at a time. Each
 * download is handed to a ThreadManager event; OnThreadCompleted adds the finished path to
 * downloadFiles, and the coroutine polls that list every frame before moving on.
 */
using UnityEngine;
using System.Collections;
namespace LuaFramework
{
    using LuaInterface;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;

    public class DownloadManager : MonoBehaviour
    {
        /// <summary>
        /// Receives progress numbers: the manifest line count at the start and end, and the
        /// manifest index of each file about to be downloaded.
        /// </summary>
        LuaFunction loadCallback;
        /// <summary>
        /// Receives the outcome: 0 when the pass finishes, 404 when the manifest is not found, and
        /// -1 for any other request error.
        /// </summary>
        LuaFunction luacallback;
        //待下载的文件
        List<string> downloadFiles = new List<string>();

        string currGamePath = string.Empty;
        string currDownloadUrl = string.Empty;
        string currGameFileName = string.Empty;

        void Awake()
        {
            Init();
        }

        /// <summary>
        /// Keeps this object alive across scene loads and stops the screen from sleeping while
        /// downloads run.
        /// </summary>
        void Init()
        {
            DontDestroyOnLoad(gameObject);  //防止销毁自己
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        /// <summary>
        /// 通过catch 获取地址访问状态
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public bool CheckUrlVisit(string url)
        {
            // Blocking request that returns true only for a 200 response. A WebException, which
            // covers error statuses and connection failures, gives false after closing any
            // response it carries; other exception types propagate.
            try
            {
                HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(url);
                using (HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse())
                if (httpWebResponse.StatusCode == HttpStatusCode.OK)
                {
                    // 返回OK表示访问到了该地址  
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (WebException e)
            {
                if (e.Response != null) e.Response.Close();
                return false;
            }
        }

        /// <summary>
        /// The coroutine reads only the fields set here, so they must be set before
        /// CheckExtractResource runs; file names both the server subfolder and the local folder
        /// under Util.DataPath.
        /// </summary>
        public void DownloadToPath(string url,string file,LuaFunction _loadCallback, LuaFunction func) {
            currDownloadUrl = url;
            currGameFileName = file;
            currGamePath = Util.DataPath + file;
            luacallback = func;
            loadCallback = _loadCallback;
            CheckExtractResource();
        }

        //检查解压资源or更新资源
        public void CheckExtractResource()
        {
            bool isExists = Directory.Exists(currGamePath) && File.Exists(currGamePath + "/files.txt");
            StartCoroutine(OnUpdateResource());
        }

        /// <summary>
        /// 启动更新下载，这里只是individual下载
        /// </summary>
        /// <returns></returns>
        IEnumerator OnUpdateResource()
        {
            Directory.CreateDirectory(currGamePath);
            string message = string.Empty;

            // A timestamp to the second, appended as a query string so a cache cannot serve a
            // stale manifest or file.
            string random = DateTime.Now.ToString("yyyyMMddHHmmss"); //限制每次下载列表
            string listUrl = currDownloadUrl + currGameFileName  + "/files.txt?v=" + random;
            Debug.LogWarning("LoadUpdate---->>>" + listUrl);

            WWW www = new WWW(listUrl);
            yield return www;

            // Any error string containing 404 is reported as 404 and every other failure as -1;
            // nothing is written locally in either case.
            if (www.error != null)
            {
                //足以说明是404了
                if (www.error.Contains("404"))
                {
                    luacallback.Call<int>(404);
                }
                else
                {
                    //检查网络连接
                    luacallback.Call<int>(-1);
                }
                yield break;
            }

            File.WriteAllBytes(currGamePath + "/files.txt", www.bytes);
            string filesText = www.text;
            // Each line is expected as name|md5. Splitting on newline leaves an empty last entry
            // when the text ends with one, and the loop skips it.
            string[] files = filesText.Split('\n');

            //通知进度
            loadCallback.Call(files.Length);

            for (int i = 0; i < files.Length; i++)
            {
                if (string.IsNullOrEmpty(files[i])) continue;
                string[] keyValue = files[i].Split('|');
                string f = keyValue[0];
                string localfile = (Util.DataPath + "/" + currGameFileName + "/" + f).Trim();
                // Skips manifest entries that resolve outside the game folder, such as a name
                // beginning with ../.
                if (!IsInsideFolder(Util.DataPath + "/" + currGameFileName, localfile)) continue;

                string path = Path.GetDirectoryName(localfile);
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                string fileUrl = currDownloadUrl + currGameFileName + "/" + f + "?v=" + random;
                // A missing file is always fetched. An existing one is fetched only when the
                // manifest MD5 differs, and the stale copy is deleted first; an existing file
                // whose line has no '|' throws at keyValue[1].
                bool canUpdate = !File.Exists(localfile);
                if (!canUpdate)
                {
                    //比较md5
                    string remoteMd5 = keyValue[1].Trim();
                    string localMd5 = Util.md5file(localfile);
                    canUpdate = !remoteMd5.Equals(localMd5);
                    //本地该文件已存在，删除并重新加入线程下载
                    if (canUpdate) File.Delete(localfile);
                }
                if (canUpdate) {

                    loadCallback.Call(i);

                    #region 单线程版本
                    {
                        // Clearing any earlier completion entry for this path makes the wait below
                        // end only on this download's own completion callback.
                        downloadFiles.Remove(localfile);
                        BeginDownload(fileUrl, localfile);

                        // Polls once per frame; the coroutine does not continue past here until
                        // OnThreadCompleted reports this exact path.
                        while (!(IsDownOK(localfile)))
                        {
                            yield return new WaitForEndOfFrame();
                        }
                    }
                    #endregion
                }
            }

            yield return new WaitForEndOfFrame();

            //通知进度
            loadCallback.Call(files.Length);
            luacallback.Call(0);
        }

        //防止有遗漏的文件 files.txt 均校验
        IEnumerator OnExtractResource()
        {
            // Rebuilds the game folder, copies files.txt to the output path built from
            // currDownloadUrl, then copies each listed entry, yielding a frame between files, and
            // finally starts OnUpdateResource.
            if (Directory.Exists(currGamePath))
            {
                Directory.Delete(currGamePath, true);
            }
            Directory.CreateDirectory(currGamePath);

            string infile = currGamePath + "/files.txt";
            string outfile = currDownloadUrl + currGameFileName + "/files.txt";
            if (File.Exists(outfile)) File.Delete(outfile);

            string message = "正在解包文件:>files.txt";
            // On Android the source is read through WWW and its bytes are written out; other
            // platforms use File.Copy with overwrite.
            if (Application.platform == RuntimePlatform.Android)
            {
                WWW www = new WWW(infile);
                yield return www;

                if (www.isDone)
                {
                    File.WriteAllBytes(outfile, www.bytes);
                }
                yield return 0;
            }
            else File.Copy(infile, outfile, true);

            yield return new WaitForEndOfFrame();

            //释放所有文件到数据目录
            string[] files = File.ReadAllLines(outfile);

            foreach (var file in files)
            {
                string[] fs = file.Split('|');
                infile = currGamePath + "/" + fs[0];
                outfile = currDownloadUrl + "/" + fs[0];

                message = "正在解包文件:>" + fs[0];
                Debug.Log("正在解包文件:>" + infile);

                string dir = Path.GetDirectoryName(outfile);
                if (!Directory.Exists(dir)) Directory.CreateDirectory(dir);

                if (Application.platform == RuntimePlatform.Android)
                {
                    WWW www = new WWW(infile);
                    yield return www;

                    if (www.isDone)
                    {
                        File.WriteAllBytes(outfile, www.bytes);
                    }
                    yield return 0;
                }
                else
                {
                    if (File.Exists(outfile))
                    {
                        File.Delete(outfile);
                    }
                    File.Copy(infile, outfile, true);
                }
                yield return new WaitForEndOfFrame();
            }

            message = "解包完成!!!";
            yield return new WaitForSeconds(0.1f);

            message = string.Empty;

            //释放完成，开始启动更新资源
            StartCoroutine(OnUpdateResource());
        }

        private bool IsDownOK(string file)
        {
            return downloadFiles.Contains(file);
        }

        private static bool IsInsideFolder(string baseDir, string path)
        {
            // Normalises the base to an absolute path with exactly one trailing separator, so
            // /data/game does not also match /data/game2/x.
            string root = Path.GetFullPath(baseDir.Trim()).TrimEnd('/', '\\') + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            // Example: base /data/game and path /data/game/../other/a resolve to root /data/game/
            // and full /data/other/a, so the ordinal prefix test fails.
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        private void OnUpdateFailed(string file)
        {
            string message = "下载失败!>" + file;
        }
        /// <summary>
        /// 开始更新文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="file"></param>
        private void BeginDownload(string url, string file)
        {
            // Parameter order is url, then local file path; completion comes back through
            // data.evParam.
            object[] param = new object[] { url, file };

            ThreadEvent ev = new ThreadEvent();
            ev.Key = NotiConst.UPDATE_DOWNLOAD;
            ev.evParams.AddRange(param);
            // Requires a scene object named ManagerName.Game that has a ThreadManager attached;
            // otherwise this line throws.
            ThreadManager thread = GameObject.Find(ManagerName.Game).GetComponent<ThreadManager>();
            thread.AddEvent(ev, OnThreadCompleted);  //线程下载
        }
        /// <summary>
        /// 线程完成
        /// </summary>
        /// <param name="data"></param>
        void OnThreadCompleted(NotiData data)
        {
            switch (data.evName)
            {
                case NotiConst.UPDATE_EXTRACT:  //解压文件阶段
                    break;
                case NotiConst.UPDATE_DOWNLOAD: //下载更新文件完成阶段
                    // Records the finished path that IsDownOK polls for; extract completions are
                    // ignored.
                    downloadFiles.Add(data.evParam.ToString());
                    break;
            }
        }
    }
}
