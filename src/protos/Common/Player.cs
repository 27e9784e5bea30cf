/*
 * Defines a protobuf-net message with nine required fields under tags 1 to 9, mixing int, long and
 * string values, and one optional string under tag 10. The required fields are written even when
 * they are 0, while address is dropped when it is empty. Unknown tags are kept in the extension
 * object.
 */
namespace protos.Common
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"Player")]
  public class Player : global::ProtoBuf.IExtensible
  {
    public Player() {}
    
    private int _no;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"no", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int no
    {
      get { return _no; }
      set { _no = value; }
    }
    private int _alias;
    [global::ProtoBuf.ProtoMember(2, IsRequired = true, Name=@"alias", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int alias
    {
      get { return _alias; }
      set { _alias = value; }
    }
    /// <summary>
    /// userId, userGold and amount are long, so they encode as 64-bit varints; a negative value
    /// such as -1 still costs ten bytes.
    /// </summary>
    private long _userId;
    [global::ProtoBuf.ProtoMember(3, IsRequired = true, Name=@"userId", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long userId
    {
      get { return _userId; }
      set { _userId = value; }
    }
    private int _icon;
    [global::ProtoBuf.ProtoMember(4, IsRequired = true, Name=@"icon", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int icon
    {
      get { return _icon; }
      set { _icon = value; }
    }
    /// <summary>
    /// _nick has no initializer, unlike _address, so it is null until a value is set or read.
    /// </summary>
    private string _nick;
    [global::ProtoBuf.ProtoMember(5, IsRequired = true, Name=@"nick", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string nick
    {
      get { return _nick; }
      set { _nick = value; }
    }
    private long _userGold;
    [global::ProtoBuf.ProtoMember(6, IsRequired = true, Name=@"userGold", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long userGold
    {
      get { return _userGold; }
      set { _userGold = value; }
    }
    private int _playTimes;
    [global::ProtoBuf.ProtoMember(7, IsRequired = true, Name=@"playTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int playTimes
    {
      get { return _playTimes; }
      set { _playTimes = value; }
    }
    private long _amount;
    [global::ProtoBuf.ProtoMember(8, IsRequired = true, Name=@"amount", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public long amount
    {
      get { return _amount; }
      set { _amount = value; }
    }
    private int _winTimes;
    [global::ProtoBuf.ProtoMember(9, IsRequired = true, Name=@"winTimes", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public int winTimes
    {
      get { return _winTimes; }
      set { _winTimes = value; }
    }
    /// <summary>
    /// Empty by default to match DefaultValue(""), so a player read without tag 10 has an empty
    /// address, not null.
    /// </summary>
    private string _address = string.Empty;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"address", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string address
    {
      get { return _address; }
      set { _address = value; }
    }

    /// <summary>
    /// Created lazily through the ref in GetExtensionObject; each message instance holds its own.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
