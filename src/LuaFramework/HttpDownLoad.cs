/*
 * Downloads one URL on a background thread while Lua polls state, progress and newStat on the main
 * thread. Download cancels any transfer in progress, resets the counters, sets state 1 and starts
 * Run. Run streams the body into downFile in 8 KB chunks, moves it to filePath when the two
 * differ, then sets state 2, or -1 on failure. Each download captures its own
 * CancellationTokenSource, so a cancelled thread checks its own token and returns without
 * overwriting the state of the download that replaced it.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace LuaFramework
{
    /// <summary>
    /// 线程下载: Lua 轮询 state / progress, newStat 表示有新的状态 (由 Lua 置回 false)
    /// state: 0 未开始, 1 下载中, 2 完成, -1 失败
    /// </summary>
    public class HttpDownLoad
    {
        static readonly HttpClient http = new HttpClient();
        CancellationTokenSource cts;
        long received, total;

        public bool newStat;
        public int state;
        /// <summary>
        /// With a known Content-Length, 4096 of 8192 bytes gives 0.5; without one, total stays 0
        /// and progress is 0 until state 2, then 1.
        /// </summary>
        public float progress { get { return total > 0 ? (float)Interlocked.Read(ref received) / total : (state == 2 ? 1 : 0); } }

        /// <summary>
        /// 下载到 filePath
        /// </summary>
        public void Download(string url, string filePath)
        {
            Download(url, filePath, filePath);
        }

        /// <summary>
        /// 先写入 downFile, 下载完成后移到 filePath
        /// </summary>
        public void Download(string url, string downFile, string filePath)
        {
            // Starting a new download cancels the previous one first.
            Close();
            // The local copy keeps this download's token even after a later Download or Close
            // replaces or clears cts.
            CancellationTokenSource token = cts = new CancellationTokenSource();
            received = total = 0;
            SetState(1);
            new Thread(() => Run(url, downFile, filePath, token.Token)) { IsBackground = true }.Start();
        }

        void Run(string url, string downFile, string filePath, CancellationToken token)
        {
            try
            {
                // ResponseHeadersRead returns once the headers arrive, so the body can be streamed
                // and progress counted as it comes.
                using (HttpResponseMessage resp = http.GetAsync(url, HttpCompletionOption.ResponseHeadersRead, token).GetAwaiter().GetResult())
                {
                    // A non-success status throws here and ends in the catch with state -1.
                    resp.EnsureSuccessStatusCode();
                    total = resp.Content.Headers.ContentLength ?? 0;
                    string dir = Path.GetDirectoryName(Path.GetFullPath(downFile));
                    Directory.CreateDirectory(dir);
                    using (Stream src = resp.Content.ReadAsStream(token))
                    using (FileStream dst = File.Create(downFile))
                    {
                        byte[] buf = new byte[8192];
                        int n;
                        while ((n = src.Read(buf, 0, buf.Length)) > 0)
                        {
                            // Cancellation is checked after each chunk is read.
                            token.ThrowIfCancellationRequested();
                            dst.Write(buf, 0, n);
                            // received is 64-bit and read by progress on another thread, so it is
                            // updated with Interlocked.
                            Interlocked.Add(ref received, n);
                            newStat = true;
                        }
                    }
                }
                if (downFile != filePath)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
                    // The third argument true overwrites an existing filePath.
                    File.Move(downFile, filePath, true);
                }
                SetState(2);
            }
            catch (Exception e)
            {
                // A cancelled download leaves state unchanged and logs nothing.
                if (token.IsCancellationRequested) return;
                UnityEngine.Debug.LogError("HttpDownLoad " + url + ": " + e.Message);
                SetState(-1);
            }
        }

        void SetState(int s)
        {
            state = s;
            newStat = true;
        }

        /// <summary>
        /// 取消下载
        /// </summary>
        public void Close()
        {
            if (cts != null) cts.Cancel();
            cts = null;
        }
    }
}
