/*
 * Converts protobuf-net message objects to byte arrays and back through a MemoryStream; Serialize
 * picks the contract from the object's runtime type, Deserialize from T.
 */
using System.IO;
using ProtoBuf;

/// <summary>
/// 协议体编解码 (protobuf)
/// </summary>
public static class PackCodec
{
    public static byte[] Serialize(object msg)
    {
        using (MemoryStream ms = new MemoryStream())
        {
            Serializer.NonGeneric.Serialize(ms, msg);
            return ms.ToArray();
        }
    }

    public static T Deserialize<T>(byte[] data)
    {
        using (MemoryStream ms = new MemoryStream(data))
        {
            return Serializer.Deserialize<T>(ms);
        }
    }
}
