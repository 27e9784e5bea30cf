/*
 * Lets any thread queue calls to Lua table functions, which the manager runs on the main thread.
 * PushLuaFunc adds calls under a lock, and Update takes them off one at a time and runs each
 * through Util.CallTableMethod.
 */
using System.Collections.Generic;
using LuaInterface;
using LuaFramework;

/// <summary>
/// 任意线程排队的 Lua 表函数调用, 每帧在主线程执行
/// </summary>
public class LuaFunInfo
{
    public LuaTable luaTable;
    public string funcName;
    public object[] args;

    public LuaFunInfo(LuaTable luaTable, string funcName, object[] args)
    {
        this.luaTable = luaTable;
        this.funcName = funcName;
        this.args = args;
    }
}

public class LuaFuncManager : Manager
{
    private readonly Queue<LuaFunInfo> queue = new Queue<LuaFunInfo>();

    public void PushLuaFunc(LuaFunInfo info)
    {
        lock (queue) queue.Enqueue(info);
    }

    private void Update()
    {
        while (true)
        {
            LuaFunInfo info;
            lock (queue)
            {
                // The loop empties the queue, including calls pushed while it runs, and returns as
                // soon as it finds the queue empty.
                if (queue.Count == 0) return;
                info = queue.Dequeue();
            }
            // The call runs outside the lock, so other threads can push while Lua runs.
            Util.CallTableMethod(info.luaTable, info.funcName, info.args);
        }
    }
}
