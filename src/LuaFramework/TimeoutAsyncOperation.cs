/*
 * Wraps an AsyncOperation as a yield instruction that stops waiting when the operation finishes or
 * a real-time deadline passes, and IsTimeout records which of the two happened.
 */
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// 带超时的异步操作: 操作完成或超时 (毫秒, 真实时间) 即结束等待
    /// </summary>
    public class TimeoutAsyncOperation : CustomYieldInstruction
    {
        readonly AsyncOperation operation;
        readonly float deadline;

        public bool IsTimeout { get; private set; }

        public TimeoutAsyncOperation(AsyncOperation operation, int timeout)
        {
            this.operation = operation;
            // The timeout is in milliseconds: 3000 sets the deadline 3 seconds after construction,
            // measured in real time and unaffected by Time.timeScale.
            deadline = Time.realtimeSinceStartup + timeout / 1000f;
        }

        public override bool keepWaiting
        {
            get
            {
                // Completion is checked first, so an operation that finishes at the deadline
                // leaves IsTimeout false.
                if (operation.isDone) return false;
                IsTimeout = Time.realtimeSinceStartup >= deadline;
                return !IsTimeout;
            }
        }
    }
}
