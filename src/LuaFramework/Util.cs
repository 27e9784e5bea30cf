/*
 * Static helpers: the data directory path, a file's MD5 as hex, and calls into Lua, either by
 * dotted global name through LuaManager or as a function taken from a LuaTable.
 */
using System.IO;
using System.Security.Cryptography;
using LuaInterface;
using UnityEngine;

namespace LuaFramework
{
    public static class Util
    {
        /// <summary>
        /// 数据目录: 解包和更新的文件放在这里
        /// </summary>
        public static string DataPath
        {
            get
            {
                // AppName is lowercased: "Fish" gives persistentDataPath + "/fish/". The trailing
                // slash lets callers append file names directly.
                string game = EngineConfig.Instance.AppName.ToLower();
                return Application.persistentDataPath + "/" + game + "/";
            }
        }

        /// <summary>
        /// 计算文件的MD5值
        /// </summary>
        public static string md5file(string file)
        {
            using (FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            using (MD5 md5 = MD5.Create())
            {
                byte[] retVal = md5.ComputeHash(fs);
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                for (int i = 0; i < retVal.Length; i++)
                    sb.Append(retVal[i].ToString("x2"));
                return sb.ToString();
            }
        }

        /// <summary>
        /// 调用 Lua 模块函数 module.func; 没有 Lua 管理器时返回 null
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
            if (luaMgr == null) return null;
            // module "Network" and func "OnSocket" make the name "Network.OnSocket", which
            // LuaManager.CallFunction looks up.
            return luaMgr.CallFunction(module + "." + func, args);
        }

        /// <summary>
        /// 调用 Lua 表的函数 (self 由调用者放在参数里); 表里没有该函数时返回 null
        /// </summary>
        public static object[] CallTableMethod(LuaTable table, string func, params object[] args)
        {
            LuaFunction f = table.GetLuaFunction(func);
            if (f == null) return null;
            object[] r = f.Call(args);
            // The function is fetched on each call and disposed after use, so no reference is held
            // between calls.
            f.Dispose();
            return r;
        }
    }
}
