using System.IO;
using System.Security.Cryptography;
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
    }
}
