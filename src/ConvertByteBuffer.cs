/// <summary>
/// 收到的一条消息 (4字节消息ID + 消息体) 的字节
/// </summary>
public class ConvertByteBuffer
{
    public readonly byte[] buffer;

    public ConvertByteBuffer(byte[] data)
    {
        buffer = data;
    }
}
