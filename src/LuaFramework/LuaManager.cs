using LuaInterface;

namespace LuaFramework
{
    /// <summary>
    /// Lua 虚拟机管理器: 创建虚拟机, 注册绑定, 运行 Lua/Main.lua 的 Main()
    /// </summary>
    public class LuaManager : Manager
    {
        private LuaState lua;

        public void InitStart()
        {
            lua = new LuaState();
            // 解包或更新到数据目录的 Lua 文件优先, 包内的 Lua 目录在后
            lua.AddSearchPath(Util.DataPath + "lua");
            LuaBinder.Bind(lua);
            DelegateFactory.Init();
            lua.Start();
            lua.DoFile("Main.lua");
            CallFunction("Main");
        }

        public object[] DoFile(string filename)
        {
            return lua.DoFile(filename);
        }

        /// <summary>
        /// 调用全局函数, 名字可带模块 ("Network.OnSocket"); 函数不存在时返回 null
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            LuaFunction func = lua == null ? null : lua.GetFunction(funcName);
            if (func == null) return null;
            object[] r = func.Call(args);
            func.Dispose();
            return r;
        }

        public void Close()
        {
            if (lua == null) return;
            lua.Dispose();
            lua = null;
        }
    }
}
