/*
 * Holds the string keys under which managers are looked up; for example, WebSocketProxy fetches
 * its manager with the same text as LuaFuncManager here.
 */
namespace LuaFramework {
    public class ManagerName {
        public const string Lua = "LuaManager";
        public const string Game = "GameManager";
        /// <summary>
        /// The value is TimeManager rather than the constant's name Timer, so lookups must use the
        /// constant's value and not its name.
        /// </summary>
        public const string Timer = "TimeManager";        
        public const string Sound = "SoundManager";        
        public const string Panel = "PanelManager";
        public const string Network = "NetworkManager";
        public const string Resource = "ResourceManager"; 
        public const string MyResource = "MyResourceManager"; 
        public const string Thread = "ThreadManager";
        public const string ObjectPool = "ObjectPoolManager";
        public const string LuaFuncManager = "LuaFuncManager";
    }
}
