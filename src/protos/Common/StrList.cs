/*
 * Small protobuf-net messages reused as generic payloads. GameServerStandIn, for example, reads
 * the login token and the desk entry fields from a string list and sends a single int for weapon
 * switches. One class declares no fields, so its body encodes as zero bytes. Each class keeps an
 * extension object through IExtensible, so fields it does not declare are held when read and
 * written back.
 */
using System.Collections.Generic;
using ProtoBuf;
namespace protos.Common
{
	[System.Serializable]
	[ProtoContract(Name = @"StrList")]
	public class StrList : IExtensible
	{
		[ProtoMember(1)]
		public List<string> strs { get; } = new List<string>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"IntLong")]
	public class IntLong : IExtensible
	{
		/// <summary>
		/// IsRequired makes protobuf-net write v1 and v2 even when they are 0, so a receiver always
		/// sees both fields.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public int v1 { get; set; }
		[ProtoMember(2, IsRequired = true)]
		public long v2 { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"RepStrReaptStr")]
	public class RepStrReaptStr : IExtensible
	{
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"PBInt32")]
	public class PBInt32 : IExtensible
	{
		[ProtoMember(1, IsRequired = true)]
		public int value { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
