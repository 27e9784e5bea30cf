/*
 * Defines a protobuf-net message pairing a required int under tag 1 with a repeated list of
 * IntLong submessages under tag 2, and keeps undeclared incoming fields in a lazily made extension
 * object.
 */
namespace protos.Common
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"JettonOther")]
  public class JettonOther : global::ProtoBuf.IExtensible
  {
    public JettonOther() {}
    
    private int _animalId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"animalId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int animalId
    {
      get { return _animalId; }
      set { _animalId = value; }
    }
    /// <summary>
    /// No setter: deserializing into an existing instance appends to this list rather than
    /// replacing it, so a reused object accumulates entries.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::protos.Common.IntLong> _jettonInfo = new global::System.Collections.Generic.List<global::protos.Common.IntLong>();
    [global::ProtoBuf.ProtoMember(2, Name=@"jettonInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::protos.Common.IntLong> jettonInfo
    {
      get { return _jettonInfo; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
