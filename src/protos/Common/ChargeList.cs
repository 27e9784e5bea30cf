/*
 * Wraps a repeated list of ChargeInfo messages under tag 1 so a whole set can travel as one
 * protobuf-net message, with each element written as its own length-prefixed submessage.
 */
namespace protos.Common
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"ChargeList")]
  public class ChargeList : global::ProtoBuf.IExtensible
  {
    public ChargeList() {}
    
    /// <summary>
    /// Created with the instance and never replaced; an empty list writes no bytes for tag 1.
    /// </summary>
    private readonly global::System.Collections.Generic.List<global::protos.Common.ChargeInfo> _chargeInfo = new global::System.Collections.Generic.List<global::protos.Common.ChargeInfo>();
    [global::ProtoBuf.ProtoMember(1, Name=@"chargeInfo", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public global::System.Collections.Generic.List<global::protos.Common.ChargeInfo> chargeInfo
    {
      get { return _chargeInfo; }
    }

    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
