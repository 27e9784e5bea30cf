/*
 * Protobuf-net contracts for the fishing table: player identity, item notices, bullets fired and
 * relayed, hits and deaths, fish locking, weapon switches, prop use and red-task rewards. Each
 * pairs with a MsgID value. In GameServerStandIn a shot is answered once per bullet and relayed to
 * the other seats, a hit that kills is announced to the whole desk, and prop and reward requests
 * get a result with the new gold. Every class keeps an IExtensible extension object so undeclared
 * fields survive a round trip.
 */
using System.Collections.Generic;
using ProtoBuf;
namespace protos.FishNet
{
	[System.Serializable]
	[ProtoContract(Name = @"RoleInfo")]
	public class RoleInfo : IExtensible
	{
		/// <summary>
		/// Required, so roleId is written even when 0; GameServerStandIn numbers roles from 10001
		/// in login order.
		/// </summary>
		[ProtoMember(1, IsRequired = true)]
		public long roleId { get; set; }
		/// <summary>
		/// Starts as empty text, so a message read without field 2 leaves nick as "" rather than
		/// null; the other string fields here start the same way.
		/// </summary>
		[ProtoMember(2)]
		public string nick { get; set; } = string.Empty;
		[ProtoMember(3)]
		public int portrait { get; set; }
		[ProtoMember(4)]
		public int vip { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"ItemNoticeRs")]
	public class ItemNoticeRs : IExtensible
	{
		/// <summary>
		/// Get-only lists are created with the object and filled in place when read, so they are
		/// never null; an empty list writes no field.
		/// </summary>
		[ProtoMember(1)]
		public List<protos.Common.IntLong> items { get; } = new List<protos.Common.IntLong>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// GameServerStandIn records each bullet by paodanId with the shot's paoVal and relays the
	/// PBPaoDan entries to the other seats unchanged.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"PBPaoDan")]
	public class PBPaoDan : IExtensible
	{
		[ProtoMember(1)]
		public string fPosition { get; set; } = string.Empty;
		[ProtoMember(2)]
		public int paodanId { get; set; }
		[ProtoMember(3)]
		public int paoType { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// In GameServerStandIn a shot costs paoVal times the number of paodan entries: paoVal 100 with
	/// 3 entries takes 300 gold and adds 300 to point; an empty list or too little gold drops the
	/// request with no reply.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"ShootFishRq")]
	public class ShootFishRq : IExtensible
	{
		[ProtoMember(1)]
		public int weaponType { get; set; }
		[ProtoMember(2)]
		public int paoVal { get; set; }
		[ProtoMember(3)]
		public int paodans { get; set; }
		/// <summary>
		/// Copied unchanged into the SynShootFishRs sent to the other seats.
		/// </summary>
		[ProtoMember(4)]
		public int lockfishId { get; set; }
		[ProtoMember(5)]
		public List<PBPaoDan> paodan { get; } = new List<PBPaoDan>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// GameServerStandIn sends one per bullet, each carrying gold and point after the whole shot's
	/// cost, so with 100000 gold and the shot above all three replies say 99700.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"ShootFishRs")]
	public class ShootFishRs : IExtensible
	{
		[ProtoMember(1)]
		public int paodanId { get; set; }
		[ProtoMember(2)]
		public long gold { get; set; }
		[ProtoMember(3)]
		public long point { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"PBFish")]
	public class PBFish : IExtensible
	{
		[ProtoMember(1)]
		public int id { get; set; }
		[ProtoMember(2)]
		public int type { get; set; }
		[ProtoMember(3)]
		public int fishId { get; set; }
		[ProtoMember(4)]
		public int ratio { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// GameServerStandIn honours a paodanId once, and only for a bullet it recorded; the fish at
	/// fishId dies when its hit count reaches its ratio, and then every boomFishIds entry still on
	/// the desk dies with it, a repeated id counted once.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"HitFishRq")]
	public class HitFishRq : IExtensible
	{
		[ProtoMember(1)]
		public int paodanId { get; set; }
		[ProtoMember(2)]
		public int fishId { get; set; }
		[ProtoMember(3)]
		public List<int> boomFishIds { get; } = new List<int>();
		[ProtoMember(4)]
		public PBFish hitFish { get; set; }
		[ProtoMember(5)]
		public List<PBFish> hitFishs { get; } = new List<PBFish>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"SynShootFishRs")]
	public class SynShootFishRs : IExtensible
	{
		/// <summary>
		/// The shooter's seat, 0 to 3; GameServerStandIn sends this to every seat but the shooter.
		/// </summary>
		[ProtoMember(1)]
		public int posNo { get; set; }
		[ProtoMember(2)]
		public long gold { get; set; }
		/// <summary>
		/// Long here but int in ShootFishRq; the int is widened when copied across.
		/// </summary>
		[ProtoMember(3)]
		public long paoVal { get; set; }
		[ProtoMember(4)]
		public int lockfishId { get; set; }
		[ProtoMember(5)]
		public List<PBPaoDan> paodan { get; } = new List<PBPaoDan>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// gainGold sums ratio times bullet value over the fish that died: a ratio-5 fish plus a
	/// ratio-3 boom fish hit by a 100 bullet give 800, and gold is the shooter's balance after
	/// adding it.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"DeadFishRs")]
	public class DeadFishRs : IExtensible
	{
		[ProtoMember(1)]
		public int posNo { get; set; }
		[ProtoMember(2)]
		public long gold { get; set; }
		[ProtoMember(3)]
		public List<int> deadFishIds { get; } = new List<int>();
		[ProtoMember(4)]
		public long gainGold { get; set; }
		[ProtoMember(5)]
		public int torpedoId { get; set; }
		[ProtoMember(6)]
		public int torpedoNum { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"FishNoticeRs")]
	public class FishNoticeRs : IExtensible
	{
		[ProtoMember(1)]
		public int id { get; set; }
		[ProtoMember(2)]
		public int tideId { get; set; }
		[ProtoMember(3)]
		public int newFishStartId { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// Used as both request and reply: GameServerStandIn replaces pos with the sender's seat before
	/// relaying it to the other seats, so whatever pos the client sent is discarded.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"LockFish")]
	public class LockFish : IExtensible
	{
		[ProtoMember(1)]
		public int pos { get; set; }
		[ProtoMember(2)]
		public int fishId { get; set; }
		[ProtoMember(3)]
		public int type { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// GameServerStandIn sends this to every seat, the switching player included.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"SwitchWeaponRs")]
	public class SwitchWeaponRs : IExtensible
	{
		[ProtoMember(1)]
		public int pos { get; set; }
		[ProtoMember(2)]
		public int weapon { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// In GameServerStandIn ids 10 to 14 pay (tier + 1) x 10000 per unit, tier being the id's place
	/// in its torpedo list: id 12 with count 2 gives 3 x 10000 x 2 = 60000 coins.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"FishUseProp")]
	public class FishUseProp : IExtensible
	{
		[ProtoMember(1)]
		public int id { get; set; }
		[ProtoMember(2)]
		public int count { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"FishTaskReward")]
	public class FishTaskReward : IExtensible
	{
		/// <summary>
		/// GameServerStandIn sends rewardType 1 with rewardNum set to the coins paid.
		/// </summary>
		[ProtoMember(1)]
		public int rewardType { get; set; }
		[ProtoMember(2)]
		public int rewardNum { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	/// <summary>
	/// result is 1 on success and stays 0 otherwise, gold then being the unchanged balance; in
	/// GameServerStandIn a stage of 4000 reached with 4500 point pays 400 coins and resets point to
	/// 0.
	/// </summary>
	[System.Serializable]
	[ProtoContract(Name = @"FishRewardResult")]
	public class FishRewardResult : IExtensible
	{
		[ProtoMember(1)]
		public int result { get; set; }
		[ProtoMember(2)]
		public long gold { get; set; }
		[ProtoMember(3)]
		public List<FishTaskReward> taskReward { get; } = new List<FishTaskReward>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"FishUsePropResult")]
	public class FishUsePropResult : IExtensible
	{
		[ProtoMember(1)]
		public int result { get; set; }
		[ProtoMember(2)]
		public long gold { get; set; }
		[ProtoMember(3)]
		public int propId { get; set; }
		/// <summary>
		/// Units still held: after success the held count minus those used, after failure the held
		/// count unchanged, 0 for an id never held.
		/// </summary>
		[ProtoMember(4)]
		public int residueNum { get; set; }
		[ProtoMember(5)]
		public List<FishTaskReward> taskReward { get; } = new List<FishTaskReward>();
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}

	[System.Serializable]
	[ProtoContract(Name = @"RedTask")]
	public class RedTask : IExtensible
	{
		[ProtoMember(1)]
		public int id { get; set; }
		[ProtoMember(2)]
		public string name { get; set; } = string.Empty;
		/// <summary>
		/// The point a stage needs; GameServerStandIn gives room 2 three stages of 2000, 4000 and
		/// 6000 and other rooms none.
		/// </summary>
		[ProtoMember(3)]
		public long number { get; set; }
		private IExtension extensionObject;
		IExtension IExtensible.GetExtensionObject(bool createIfMissing)
		{
			return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
		}
	}
}
