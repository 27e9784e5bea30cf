/*
 * Runs queued events on one background worker thread and delivers their completion callbacks on
 * the main thread. AddEvent enqueues under a lock on the events queue and pulses it. The worker
 * waits on that queue, takes one event at a time and handles only UPDATE_DOWNLOAD, by fetching the
 * file and writing it. A successful download is put on the done queue, which Update empties each
 * frame, calling each callback on the Unity main thread. OnDestroy sets stopped and wakes the
 * worker so its loop returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 线程事件: 事件名与参数
    /// </summary>
    public class ThreadEvent
    {
        public string Key;
        public List<object> evParams = new List<object>();
    }

    /// <summary>
    /// 线程通知数据
    /// </summary>
    public class NotiData
    {
        public string evName;
        public object evParam;
        public NotiData(string name, object param) { evName = name; evParam = param; }
    }

    /// <summary>
    /// 线程管理器: 事件在工作线程上依次执行, 完成通知在主线程回调
    /// </summary>
    public class ThreadManager : Manager
    {
        static readonly HttpClient http = new HttpClient();
        /// <summary>
        /// The events queue is also the monitor object that AddEvent, the worker and OnDestroy
        /// lock, wait on and pulse.
        /// </summary>
        readonly Queue<KeyValuePair<ThreadEvent, Action<NotiData>>> events = new Queue<KeyValuePair<ThreadEvent, Action<NotiData>>>();
        readonly Queue<KeyValuePair<Action<NotiData>, NotiData>> done = new Queue<KeyValuePair<Action<NotiData>, NotiData>>();
        /// <summary>
        /// volatile makes the worker thread see the flag set by OnDestroy on the main thread.
        /// </summary>
        volatile bool stopped;

        void Awake()
        {
            // A background thread does not keep the process alive at shutdown.
            new Thread(OnUpdate) { IsBackground = true, Name = "ThreadManager" }.Start();
        }

        /// <summary>
        /// 添加到事件队列
        /// </summary>
        public void AddEvent(ThreadEvent ev, Action<NotiData> func)
        {
            lock (events)
            {
                events.Enqueue(new KeyValuePair<ThreadEvent, Action<NotiData>>(ev, func));
                Monitor.Pulse(events);
            }
        }

        void OnUpdate()
        {
            while (!stopped)
            {
                KeyValuePair<ThreadEvent, Action<NotiData>> e;
                lock (events)
                {
                    while (events.Count == 0 && !stopped) Monitor.Wait(events);
                    if (stopped) return;
                    e = events.Dequeue();
                }
                // Events with any other key are taken off the queue and dropped.
                if (e.Key.Key == NotiConst.UPDATE_DOWNLOAD) OnDownloadFile(e.Key.evParams, e.Value);
            }
        }

        /// <summary>
        /// 下载文件 (url, 本地文件), 成功后通知
        /// </summary>
        void OnDownloadFile(List<object> evParams, Action<NotiData> func)
        {
            // The parameters must be [0] the URL and [1] the local file path.
            string url = evParams[0].ToString();
            string file = evParams[1].ToString();
            try
            {
                byte[] data = http.GetByteArrayAsync(url).GetAwaiter().GetResult();
                File.WriteAllBytes(file, data);
                // Only a success is queued, so a failed download calls no callback and is only
                // logged.
                lock (done) done.Enqueue(new KeyValuePair<Action<NotiData>, NotiData>(func, new NotiData(NotiConst.UPDATE_DOWNLOAD, file)));
            }
            catch (Exception ex)
            {
                Debug.LogError("download " + url + " failed: " + ex.Message);
            }
        }

        void Update()
        {
            // Empties the whole queue each frame, releasing the lock before each callback so the
            // worker can keep queueing.
            while (true)
            {
                KeyValuePair<Action<NotiData>, NotiData> d;
                lock (done)
                {
                    if (done.Count == 0) return;
                    d = done.Dequeue();
                }
                if (d.Key != null) d.Key(d.Value);
            }
        }

        void OnDestroy()
        {
            stopped = true;
            // PulseAll wakes the worker out of Monitor.Wait so it sees stopped and returns.
            lock (events) Monitor.PulseAll(events);
        }
    }
}
