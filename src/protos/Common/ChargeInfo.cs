/*
 * Defines a protobuf-net message carrying one required int, one optional int and a repeated list
 * of strings, and keeps any fields it does not declare in an extension object so they survive a
 * read-and-write round trip.
 */
namespace protos.Common
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChargeInfo")]
  public class ChargeInfo : global::ProtoBuf.IExtensible
  {
    public ChargeInfo() {}
    
    private int _v1;
    /// <summary>
    /// Required, so v1 is written even when it is 0.
    /// </summary>
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"v1", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int v1
    {
      get { return _v1; }
      set { _v1 = value; }
    }
    private int _v2 = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"v2", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int v2
    {
      get { return _v2; }
      set { _v2 = value; }
    }
    /// <summary>
    /// Readonly with only a getter, so the list is never null and deserializing adds incoming
    /// strings to it.
    /// </summary>
    private readonly global::System.Collections.Generic.List<string> _v3 = new global::System.Collections.Generic.List<string>();
    [global::ProtoBuf.ProtoMember(3, Name=@"v3", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<string> v3
    {
      get { return _v3; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
