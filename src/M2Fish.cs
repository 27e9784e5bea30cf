// 子弹用到的武器与鱼的种类
namespace M2Fish
{
	public enum WeaponKind
	{
		BATTERY_NETGUN = 6,   // 网枪: 一发可网住两条鱼
		TI_ACE_KING = 20,
		TI_SKILL_AOE = 21,    // 超能炮
		TI_SKILL_DRILL = 22,  // 钻头炮
	}

	// 与 Defines.em_Fish_Type 同值
	public enum FishSpecialType
	{
		FISHKING = 3,
		FISHGROUP = 4,
		FISHBOOM = 6,
	}
}

namespace AppD { }
namespace gameNetwork { }
