/*
 * Reads engine settings from the JSON text asset named config under Resources and exposes them
 * through read-only properties of a singleton. Init parses the text with JsonUtility into
 * EngineConfigData. Every property then returns the parsed field. If mData is null because Init
 * has not run, the asset is missing or its text is empty, each property returns a fixed fallback
 * instead: false for most flags, true for WithResIn, empty strings, port 0, frame rate 30 and
 * timer interval 1.
 */
using System;
using UnityEngine;

namespace LuaFramework
{
    /// <summary>
    /// JsonUtility fills only public fields of a type marked Serializable, so both the attribute
    /// and the public fields are needed for Init to populate this class.
    /// </summary>
    [Serializable]
    class EngineConfigData
    {
        public bool UpdateMode = false;        //更新模式-默认关闭 
        public bool LuaByteMode = false;       //Lua字节码模式-默认关闭 
        public bool LuaBundleMode = false;     //Lua代码AssetBundle模式
        public bool UseEncrypt = false;        //是否使用通信协议加密
        public bool WithResIn = true;          //资源是否被打到包里边
        public bool UseUmeng = false;       //友盟统计
        public bool DebugMode = true;       //打印日志
        public string AppName = string.Empty;       //应用程序名称
        public string Version = string.Empty;       //应用程序版本
        public string MsgUrl = string.Empty;        ////用于向GameServer交换AssetBundle列表的url
        public string ExtName = string.Empty;        ////文件扩展名
        public string AssetDir = string.Empty;     //素材目录 
        public string ChannelNo = string.Empty;     //自定义的渠道号
        public string SocketAddress = string.Empty; //服务器IP地址
        public int SocketPort = 0;                  //服务器端口
        public int GameFrameRate;                  // 游戏帧频
        public int TimerInterval;                   // 计时器缩放比例
        public bool IsDevelop = false;
    }

    /// <summary>
    /// 引擎参数配置
    /// </summary>
    public class EngineConfig : Singleton<EngineConfig>
    {
        /// <summary>
        /// Null until Init parses a non-empty config; every property checks it before reading a
        /// field.
        /// </summary>
        private EngineConfigData mData;
        /// <summary>
        /// Leaves mData null, and so every property on its fallback, when the asset is absent or
        /// its text is empty; malformed JSON makes JsonUtility.FromJson throw.
        /// </summary>
        public override void Init()
        {
            TextAsset configFile = Resources.Load("config") as TextAsset;
            if (configFile == null)
                return;
            string configStr = configFile.text;
            if (configStr.Length > 0)
            {
                mData = JsonUtility.FromJson<EngineConfigData>(configStr);
            }
        }

        /// <summary>
        /// Falls back to false when no config was read, the opposite of the true initializer in
        /// EngineConfigData.
        /// </summary>
        public bool DebugMode
        {
            get
            {
                if (mData == null)
                    return false;
                return mData.DebugMode;
            }
        }
        public bool UpdateMode
        {
            get
            {
                if (mData == null)
                    return false;
                return mData.UpdateMode;
            }
        }
        public bool LuaByteMode
        {
            get
            {
                if (mData == null)
                    return false;
                return mData.LuaByteMode;
            }
        }
        public bool LuaBundleMode
        {
            get
            {
                if (mData == null)
                    return false;
                return mData.LuaBundleMode;
            }
        }

        public bool UseEncrypt
        {
            get
            {
                if (mData == null)
                    return false;
                return mData.UseEncrypt;
            }
        }

        /// <summary>
        /// This is the only flag whose fallback is true when no config was read.
        /// </summary>
        public bool WithResIn
        {
            get
            {
                if (mData == null)
                    return true;
                return mData.WithResIn;
            }
        }

        public bool UseUmeng
        {
            get
            {
                if (mData == null)
                    return false;
                return mData.UseUmeng;
            }
        }

        public string MsgUrl
        {
            get
            {
                if (mData == null)
                    return string.Empty;
                return mData.MsgUrl;
            }
        }

        public string AppName
        {
            get
            {
                if (mData == null)
                    return string.Empty;
                return mData.AppName;
            }
        }

        public string ExtName
        {
            get
            {
                if (mData == null)
                    return string.Empty;
                return mData.ExtName;
            }
        }

        public string AssetDir
        {
            get
            {
                if(mData ==null)
                    return string.Empty;
                return mData.AssetDir;
            }
        }

        public string Version
        {
            get
            {
                if (mData == null)
                    return string.Empty;
                return mData.Version;
            }
        }

        public string ChannelNo
        {
            get
            {
                if (mData == null)
                    return string.Empty;
                return mData.ChannelNo;
            }
        }

        public string SocketAddress
        {
            get
            {
                if (mData == null)
                    return string.Empty;
                return mData.SocketAddress;
            }
        }

        public int SocketPort
        {
            get
            {
                if (mData == null)
                    return 0;
                return mData.SocketPort;
            }
        }

        /// <summary>
        /// Falls back to 30 when no config was read; once a file is parsed, its value is returned
        /// as is, even 0.
        /// </summary>
        public int GameFrameRate
        {
            get
            {
                if (mData == null)
                    return 30;

                return mData.GameFrameRate;
            }
        }

        /// <summary>
        /// Falls back to 1 when no config was read; a parsed value is returned unchanged.
        /// </summary>
        public int TimerInterval
        {
            get
            {
                if (mData == null)
                    return 1;

                return mData.TimerInterval;
            }
        }

        public bool IsDevelop
        {
            get
            {
                if (mData == null)
                    return false;

                return mData.IsDevelop;
            }
        }
    }
}
