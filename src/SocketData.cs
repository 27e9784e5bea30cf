/// <summary>
/// 交给 Lua 的套接字消息: 消息字节与长度
/// </summary>
public class SocketData
{
    public readonly ConvertByteBuffer byteBuffer;
    public readonly int length;

    public SocketData(ConvertByteBuffer byteBuffer, int length)
    {
        this.byteBuffer = byteBuffer;
        this.length = length;
    }
}
