/*
 * Declares protobuf-net contracts for fish-game desk data: a prop entry, a seated player, the full
 * desk state and a spawned fish. Each property's ProtoMember number is its wire tag, so both sides
 * must agree on those numbers, and changing a tag breaks decoding of existing data. Integers use
 * TwosComplement, which is a plain varint, so a negative int takes ten bytes on the wire. Every
 * class keeps an extensionObject through IExtensible, which lets protobuf-net hold fields with
 * unknown tags and write them back out.
 */
using UnityEngine;
using ProtoBuf;
using System.Collections.Generic;
namespace protos.FishNet
{
	/// <summary>
	/// [Serializable] is separate from the protobuf contract; it only marks the class for .NET and
	/// Unity serialization.
	/// </summary>
	[System.Serializable]
	[ProtoBuf.ProtoContract(Name = @"FishPropInfo")]
	public class FishPropInfo : ProtoBuf.IExtensible
	{
		private int _id;
		/// <summary>
		/// id and count are required, so protobuf-net writes them even when they are zero.
		/// </summary>
		[ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _count;
		[ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"count", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int count
		{
			get { return _count; }
			set { _count = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoBuf.ProtoContract(Name = @"DeskRole")]
	public class DeskRole : ProtoBuf.IExtensible
	{
		/// <summary>
		/// roleId and pos are always written. The optional fields after them carry a DefaultValue
		/// equal to their initial value, so a value still at that default is left off the wire and
		/// reads back as the same default.
		/// </summary>
		private long _roleId;
		[ProtoBuf.ProtoMember(1, IsRequired = true, Name = @"roleId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public long roleId
		{
			get { return _roleId; }
			set { _roleId = value; }
		}
		private int _pos;
		[ProtoBuf.ProtoMember(2, IsRequired = true, Name = @"pos", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int pos
		{
			get { return _pos; }
			set { _pos = value; }
		}
		private long _gold = default(long); [System.ComponentModel.DefaultValue(default(long))]
		[ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"gold", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public long gold
		{
			get { return _gold; }
			set { _gold = value; }
		}
		private int _vip = default(int); [System.ComponentModel.DefaultValue(default(int))]
		[ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"vip", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int vip
		{
			get { return _vip; }
			set { _vip = value; }
		}
		private int _icon = default(int); [System.ComponentModel.DefaultValue(default(int))]
		[ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"icon", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int icon
		{
			get { return _icon; }
			set { _icon = value; }
		}
		private int _weapon = default(int); [System.ComponentModel.DefaultValue(default(int))]
		[ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"weapon", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int weapon
		{
			get { return _weapon; }
			set { _weapon = value; }
		}
		private int _rate = default(int); [System.ComponentModel.DefaultValue(default(int))]
		[ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"rate", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int rate
		{
			get { return _rate; }
			set { _rate = value; }
		}
		/// <summary>
		/// nick starts as string.Empty rather than null, so a message without a name still yields a
		/// non-null string.
		/// </summary>
		private string _nick = string.Empty; [System.ComponentModel.DefaultValue("")]
		[ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"nick", DataFormat = ProtoBuf.DataFormat.Default)]
		public string nick
		{
			get { return _nick; }
			set { _nick = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoBuf.ProtoContract(Name = @"DeskRoles")]
	public class DeskRoles : ProtoBuf.IExtensible
	{
		/// <summary>
		/// Repeated fields are readonly lists exposed without a setter. protobuf-net adds decoded
		/// items to the existing list, and an empty list writes nothing.
		/// </summary>
		private readonly System.Collections.Generic.List<DeskRole> _deskRoles = new System.Collections.Generic.List<DeskRole>();
		[ProtoBuf.ProtoMember(1, Name = @"deskRoles", DataFormat = ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<DeskRole> deskRoles
		{
			get { return _deskRoles; }
		}

		/// <summary>
		/// restTimeOfFishTide is optional and defaults to 0; like the other optional members, it is
		/// left off the wire while it is 0.
		/// </summary>
		private int _restTimeOfFishTide = default(int); [System.ComponentModel.DefaultValue(default(int))]
		[ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"restTimeOfFishTide", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		public int restTimeOfFishTide
		{
			get { return _restTimeOfFishTide; }
			set { _restTimeOfFishTide = value; }
		}
		/// <summary>
		/// myDeskRole stays null when tag 3 is absent. The kill handler in ParseFishMsg checks it
		/// for null before reading pos.
		/// </summary>
		private DeskRole _myDeskRole = null;
		[ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"myDeskRole", DataFormat = ProtoBuf.DataFormat.Default)]
		[System.ComponentModel.DefaultValue(default(DeskRole))]
		public DeskRole myDeskRole
		{
			get { return _myDeskRole; }
			set { _myDeskRole = value; }
		}

		/// <summary>
		/// redTask and propList follow the same repeated-list pattern as deskRoles. Each
		/// FishPropInfo entry carries a required id and count.
		/// </summary>
		private readonly System.Collections.Generic.List<RedTask> _redTask = new System.Collections.Generic.List<RedTask>();
		[ProtoBuf.ProtoMember(4, Name = @"redTask", DataFormat = ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<RedTask> redTask
		{
			get { return _redTask; }
		}

		/// <summary>
		/// point, monthly, roomId and roomType default to zero and are omitted from the wire while
		/// zero.
		/// </summary>
		private long _point = default(long);
		[ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"point", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(long))]
		public long point
		{
			get { return _point; }
			set { _point = value; }
		}
		private long _monthly = default(long);
		[ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"monthly", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(long))]
		public long monthly
		{
			get { return _monthly; }
			set { _monthly = value; }
		}
		private int _roomId = default(int);
		[ProtoBuf.ProtoMember(7, IsRequired = false, Name = @"roomId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int roomId
		{
			get { return _roomId; }
			set { _roomId = value; }
		}
		private int _roomType = default(int);
		[ProtoBuf.ProtoMember(8, IsRequired = false, Name = @"roomType", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int roomType
		{
			get { return _roomType; }
			set { _roomType = value; }
		}

		private readonly System.Collections.Generic.List<FishPropInfo> _propList = new System.Collections.Generic.List<FishPropInfo>();
		[ProtoBuf.ProtoMember(9, Name = @"propList", DataFormat = ProtoBuf.DataFormat.Default)]
		public System.Collections.Generic.List<FishPropInfo> propList
		{
			get { return _propList; }
		}

		/// <summary>
		/// The extension holder is created only when protobuf-net asks with createIfMissing set;
		/// until then it stays null.
		/// </summary>
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoBuf.ProtoContract(Name = @"OutFishRs")]
	public class OutFishRs : ProtoBuf.IExtensible
	{
		/// <summary>
		/// Every OutFishRs field is optional and defaults to 0, so a spawn reply missing a field
		/// reads as 0 there. A fishId of 0 lies inside the 0 to 26 range that ParseFishMsg accepts
		/// without logging.
		/// </summary>
		private int _id = default(int);
		[ProtoBuf.ProtoMember(1, IsRequired = false, Name = @"id", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int id
		{
			get { return _id; }
			set { _id = value; }
		}
		private int _type = default(int);
		[ProtoBuf.ProtoMember(2, IsRequired = false, Name = @"type", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int type
		{
			get { return _type; }
			set { _type = value; }
		}
		private int _fishId = default(int);
		[ProtoBuf.ProtoMember(3, IsRequired = false, Name = @"fishId", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int fishId
		{
			get { return _fishId; }
			set { _fishId = value; }
		}
		private int _num = default(int);
		[ProtoBuf.ProtoMember(4, IsRequired = false, Name = @"num", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int num
		{
			get { return _num; }
			set { _num = value; }
		}
		private int _ratio = default(int);
		[ProtoBuf.ProtoMember(5, IsRequired = false, Name = @"ratio", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int ratio
		{
			get { return _ratio; }
			set { _ratio = value; }
		}
		private int _line = default(int);
		[ProtoBuf.ProtoMember(6, IsRequired = false, Name = @"line", DataFormat = ProtoBuf.DataFormat.TwosComplement)]
		[System.ComponentModel.DefaultValue(default(int))]
		public int line
		{
			get { return _line; }
			set { _line = value; }
		}
		private ProtoBuf.IExtension extensionObject;
		ProtoBuf.IExtension ProtoBuf.IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return ProtoBuf.Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
