/// <summary>
/// 视图基类.  
/// </summary>
public class View : Base, IView
{
    /// <summary>
    /// 构造函数.  
    /// </summary>
    public View() : base() { }

    /// <summary>
    /// 消息处理.  
    /// </summary>
    /// <param name="message"></param>
    public virtual void OnMessage(IMessage message) { }

}
