/*
 * Defines a protobuf-net message describing a server entry: a required string identifier, two
 * optional ints and nine optional strings under tags 2 through 12. Every optional field's
 * initializer equals its DefaultValue attribute, so a field left at 0 or empty is skipped when
 * writing and comes back as that same value when its tag is missing on read. Unknown tags are kept
 * in the extension object for round-tripping.
 */
namespace protos.Common
{
  [global::System.Serializable, global::ProtoBuf.ProtoContract(Name=@"PBServer")]
  public class PBServer : global::ProtoBuf.IExtensible
  {
    public PBServer() {}
    
    /// <summary>
    /// Unlike the optional strings, _serverId has no initializer, so it stays null until set or
    /// read.
    /// </summary>
    private string _serverId;
    [global::ProtoBuf.ProtoMember(1, IsRequired = true, Name=@"serverId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string serverId
    {
      get { return _serverId; }
      set { _serverId = value; }
    }
    /// <summary>
    /// A value of 0 matches DefaultValue, so an id of 0 is never put on the wire; TwosComplement
    /// writes it as a plain varint, where a negative id takes ten bytes.
    /// </summary>
    private int _id = default(int);
    [global::ProtoBuf.ProtoMember(2, IsRequired = false, Name=@"id", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int id
    {
      get { return _id; }
      set { _id = value; }
    }
    private int _sort = default(int);
    [global::ProtoBuf.ProtoMember(3, IsRequired = false, Name=@"sort", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    [global::System.ComponentModel.DefaultValue(default(int))]
    public int sort
    {
      get { return _sort; }
      set { _sort = value; }
    }
    /// <summary>
    /// Starting at string.Empty keeps the field in line with DefaultValue(""): an empty roomId is
    /// omitted, and a message without tag 4 leaves it empty rather than null.
    /// </summary>
    private string _roomId = string.Empty;
    [global::ProtoBuf.ProtoMember(4, IsRequired = false, Name=@"roomId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string roomId
    {
      get { return _roomId; }
      set { _roomId = value; }
    }
    private string _name = string.Empty;
    [global::ProtoBuf.ProtoMember(5, IsRequired = false, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string name
    {
      get { return _name; }
      set { _name = value; }
    }
    private string _sStatus = string.Empty;
    [global::ProtoBuf.ProtoMember(6, IsRequired = false, Name=@"sStatus", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sStatus
    {
      get { return _sStatus; }
      set { _sStatus = value; }
    }
    private string _sType = string.Empty;
    [global::ProtoBuf.ProtoMember(7, IsRequired = false, Name=@"sType", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sType
    {
      get { return _sType; }
      set { _sType = value; }
    }
    /// <summary>
    /// sIp and sPort are both strings, so any value is carried as text, with no format check in
    /// these setters.
    /// </summary>
    private string _sIp = string.Empty;
    [global::ProtoBuf.ProtoMember(8, IsRequired = false, Name=@"sIp", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sIp
    {
      get { return _sIp; }
      set { _sIp = value; }
    }
    private string _sPort = string.Empty;
    [global::ProtoBuf.ProtoMember(9, IsRequired = false, Name=@"sPort", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sPort
    {
      get { return _sPort; }
      set { _sPort = value; }
    }
    private string _sOnline = string.Empty;
    [global::ProtoBuf.ProtoMember(10, IsRequired = false, Name=@"sOnline", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sOnline
    {
      get { return _sOnline; }
      set { _sOnline = value; }
    }
    private string _sMate = string.Empty;
    [global::ProtoBuf.ProtoMember(11, IsRequired = false, Name=@"sMate", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sMate
    {
      get { return _sMate; }
      set { _sMate = value; }
    }
    private string _sVersion = string.Empty;
    [global::ProtoBuf.ProtoMember(12, IsRequired = false, Name=@"sVersion", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue("")]
    public string sVersion
    {
      get { return _sVersion; }
      set { _sVersion = value; }
    }

    /// <summary>
    /// Null until GetExtensionObject is called with createIfMissing true;
    /// Extensible.GetExtensionObject then creates the object and stores it through the ref.
    /// </summary>
    private global::ProtoBuf.IExtension extensionObject;
    global::ProtoBuf.IExtension global::ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
      { return global::ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing); }
  }
  
}
