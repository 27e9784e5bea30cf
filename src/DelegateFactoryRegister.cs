/// <summary>
/// DelegateFactory 的另一半: Init() 调用的 Register()
/// </summary>
public partial class DelegateFactory
{
    /// <summary>
    /// src 里没有 Wrap 把 Lua 函数转成这些委托, 没有要登记的
    /// </summary>
    static void Register()
    {
    }
}
