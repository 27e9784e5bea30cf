namespace LuaFramework
{
    /// <summary>
    /// 模块资源包加载进度 (DelegateFactory 的 Action&lt;MudleAssetBundleProgress&gt; 用到此类型)
    /// </summary>
    public class MudleAssetBundleProgress
    {
    }
}
