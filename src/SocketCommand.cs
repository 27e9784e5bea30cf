using PureMVC.Interfaces;
using PureMVC.Patterns;
using System.Collections.Generic;
using LuaFramework;

/// <summary>
/// ClassName:SocketCommand - PureMVC Controller
/// Description:简单消息处理
/// </summary>
public class SocketCommand : ControllerCommand 
{
    /// <summary>
    /// Executes the specified message.
    /// </summary>
    /// <param name="message">Message.</param>
    public override void Execute(IMessage message)
    {
        object data = message.Body;
         
        // A message with no body is ignored.
        if (data == null) return;

        // The body must be a boxed KeyValuePair<int, SocketData>. Any other type throws
        // InvalidCastException.
        KeyValuePair<int, SocketData> socketData = (KeyValuePair<int, SocketData>)data;
        int socketId = socketData.Key;
        // Forwards the socket id and its data to OnSocket in the Lua Network module.
        Util.CallMethod("Network", "OnSocket", socketId, socketData.Value);
    }
}
