/*
 * Supplies a small message-and-manager framework: commands are registered by message name and
 * created afresh for each message, and managers are components added to one persistent object and
 * looked up by name. AppFacade registers the startup and dispatch commands, and StartUp runs the
 * startup command, which adds the Lua, panel, thread, game and resource managers. Singleton<T>
 * gives lazily created shared instances of plain classes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;

/// <summary>
/// 框架基类: 管理器与视图的共同基类
/// </summary>
public class Base : MonoBehaviour
{
}

public interface IManager { }

public interface IView
{
    void OnMessage(IMessage message);
}

public interface IMessage
{
    string Name { get; }
    object Body { get; set; }
    string Type { get; set; }
}

public interface ICommand
{
    void Execute(IMessage message);
}

/// <summary>
/// 消息对象
/// </summary>
public class Message : IMessage
{
    public Message(string name, object body = null, string type = null) { Name = name; Body = body; Type = type; }
    public string Name { get; private set; }
    public object Body { get; set; }
    public string Type { get; set; }
}

namespace PureMVC.Interfaces
{
    public interface IFacade
    {
        void RegisterCommand(string commandName, Type commandType);
        void SendMessageCommand(string message, object body = null);
    }
}

namespace PureMVC.Patterns
{
    /// <summary>
    /// 外观: 命令按消息名执行, 管理器挂在名为 "GameManager" 的对象上并按名字登记
    /// </summary>
    public class Facade : IFacade
    {
        readonly Dictionary<string, Type> m_commands = new Dictionary<string, Type>();
        readonly Dictionary<string, object> m_managers = new Dictionary<string, object>();
        GameObject m_GameManager;

        /// <summary>
        /// Registering a name again replaces its command type.
        /// </summary>
        public void RegisterCommand(string commandName, Type commandType) { m_commands[commandName] = commandType; }

        public void SendMessageCommand(string message, object body = null)
        {
            Type type;
            // Names with no registered command are ignored; each send builds a new command
            // instance, which needs a public parameterless constructor.
            if (m_commands.TryGetValue(message, out type))
                ((ICommand)Activator.CreateInstance(type)).Execute(new Message(message, body));
        }

        GameObject AppGameManager
        {
            get
            {
                if (m_GameManager == null)
                {
                    // Reuses an object already named ManagerName.Game if one exists, otherwise
                    // creates it; either way it survives scene loads.
                    m_GameManager = GameObject.Find(LuaFramework.ManagerName.Game) ?? new GameObject(LuaFramework.ManagerName.Game);
                    UnityEngine.Object.DontDestroyOnLoad(m_GameManager);
                }
                return m_GameManager;
            }
        }

        public T AddManager<T>(string typeName) where T : Component
        {
            object result;
            // A second add under the same name returns the component already registered instead of
            // adding another.
            if (m_managers.TryGetValue(typeName, out result)) return (T)result;
            T c = AppGameManager.AddComponent<T>();
            m_managers[typeName] = c;
            return c;
        }

        public T GetManager<T>(string typeName) where T : class
        {
            object result;
            // Null when nothing is registered under the name or the entry is not a T.
            return m_managers.TryGetValue(typeName, out result) ? result as T : null;
        }
    }
}

namespace LuaFramework
{
    public class AppFacade : PureMVC.Patterns.Facade
    {
        private static AppFacade _instance;

        public static AppFacade Instance
        {
            // Created on first use; the constructor registers both commands before StartUp can
            // send START_UP.
            get { return _instance ?? (_instance = new AppFacade()); }
        }

        protected AppFacade()
        {
            RegisterCommand(NotiConst.START_UP, typeof(StartUpCommand));
            RegisterCommand(NotiConst.DISPATCH_MESSAGE, typeof(SocketCommand));
        }

        /// <summary>
        /// 启动框架
        /// </summary>
        public void StartUp()
        {
            SendMessageCommand(NotiConst.START_UP);
        }
    }

    /// <summary>
    /// 启动命令: 添加各管理器
    /// </summary>
    public class StartUpCommand : ControllerCommand
    {
        public override void Execute(IMessage message)
        {
            // All managers are added to the same GameObject in this order.
            AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua);
            AppFacade.Instance.AddManager<LuaFuncManager>(ManagerName.LuaFuncManager);
            AppFacade.Instance.AddManager<PanelManager>(ManagerName.Panel);
            AppFacade.Instance.AddManager<ThreadManager>(ManagerName.Thread);
            // GameManager's key is also the name of the host object.
            AppFacade.Instance.AddManager<GameManager>(ManagerName.Game);
            AppFacade.Instance.AddManager<MyResourceManager>(ManagerName.MyResource);
        }
    }

    /// <summary>
    /// 工程设置 (Resources/appConfig)
    /// </summary>
    public class AppConfig : ScriptableObject
    {
        public static AppConfig appConfig;
    }

    /// <summary>
    /// 本地资源加载实现
    /// </summary>
    public class LocalResLoaderImpl : MonoBehaviour { }

    /// <summary>
    /// 动态字体纹理重建跟踪
    /// </summary>
    public class DynamicFontTextureRebuildTracker : MonoBehaviour { }

    public class Singleton<T> where T : class, new()
    {
        private static T _instance;
        private static readonly object _lock = new object();

        public static T Instance
        {
            get
            {
                // The lock makes concurrent first calls share one instance.
                lock (_lock)
                {
                    if (_instance == null) _instance = new T();
                    return _instance;
                }
            }
        }

        /// <summary>
        /// Instance never calls Init; callers do so themselves.
        /// </summary>
        public virtual void Init() { }
    }
}
