/// <summary>
/// 控制器 Command 基类.  
/// </summary>
public class ControllerCommand : ICommand
{

    /// <summary>
    /// 构造函数
    /// </summary>
    public ControllerCommand() : base() { }

    /// <summary>
    /// 执行消息
    /// </summary>
    /// <param name="message"></param>
    public virtual void Execute(IMessage message) { }
}
