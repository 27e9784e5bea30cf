namespace Defines
{
	/// <summary>
	/// 鱼的特殊种类 (服务器 OutFishRs.type, fishObject.SpecialType); XDZ 与 QPZD、DZ 与 JBZD 是同一种炸弹的两个名字
	/// </summary>
	public enum em_Fish_Type
	{
		em_Type_YWDJ = 0,   // 一网打尽: 同类鱼一起死
		em_Type_TSLH = 1,   // 铁索连环: 三条连锁鱼
		em_Type_QL = 2,
		em_Type_ZD = 3,
		em_Type_Group = 4,  // 鱼群
		em_Type_QPZD = 5,   // 全屏炸弹
		em_Type_XDZ = 5,
		em_Type_JBZD = 6,   // 局部炸弹
		em_Type_DZ = 6,
	}

	public enum IosPayTypeE
	{
		PIOT_NONE = 0,
	}

	/// <summary>
	/// 提示框类型, 决定确定和取消按钮的行为
	/// </summary>
	public class Def_Tip_Type
	{
		public const int TipType_Only = 0;
		public const int TipType_LoseConnection = 1;
		public const int TipType_Network_Update = 2;
		public const int TipType_Update = 3;
		public const int TipType_Login_TimeOut = 4;
		public const int TipType_LossSubsidy = 5;
		public const int TipType_Quit = 6;
		public const int TipType_LvActivity = 7;
		public const int TipType_LvUp = 8;
		public const int TipType_UnLockActivityGun = 9;
		public const int TipType_Hall_Reward = 10;
	}
}
